/*
 * Drives the game as a player would, through the scene Scene.Build makes: PlayTest rebuilds and
 * starts it, clicks by invoking onClick, and reads panel texts, each cell's power offset and
 * PlayerPrefs. Cells form a 7 by 7 grid indexed x + y * 7; an offset of -1 marks an empty cell and
 * offset n shows 2 to the n, so 0 shows "1" and 1 shows "2". Start deletes the prefs file unless
 * told not to, so each fact begins with nothing saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

// The game keeps static state (GameManager.instance, LocalSaveUtil, WeightObj.GlobalArray).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start's scene as a player does.
/// </summary>
public abstract class PlayTest
{
    protected GameManager game;
    protected UISystem ui;
    protected GridObj[] cells;

    /// <summary>
    /// Starts GameManager in a newly built scene, over the saved data unless it is cleared first.
    /// </summary>
    protected void Start(bool clearSaved = true)
    {
        // Passing false keeps the file, so the new scene starts as a relaunch would, over what the
        // last game saved.
        if (clearSaved) PlayerPrefs.DeleteAll();
        Scene.Build().SendMessage("Start");
        game = GameManager.instance;
        ui = game.UI;
        // Read once per Start; a later Start builds a new scene and refetches them.
        cells = game.GetGameCtrl().GetGridObjs();
    }

    protected GridObj Cell(int x, int y)
    {
        // For example (2,4) is 2 + 4 * 7 = 30.
        return cells[x + y * 7];
    }

    protected static void Click(Button button)
    {
        button.onClick.Invoke();
    }

    protected string Board()
    {
        // Empty cells give -1, so a new board reads mostly -1 with 0 at the four starting tiles.
        return string.Join(",", cells.Select(cell => cell.GetPowOffsetCount()));
    }

    protected int Tiles()
    {
        return cells.Count(cell => cell.GetPowOffsetCount() != -1);
    }

    protected static bool Shown(PanelObj panel)
    {
        return panel.gameObject.activeSelf;
    }
}

/// <summary>
/// Each job of the game, one test a job.
/// </summary>
public class GameTests : PlayTest
{
    /// <summary>
    /// By x + y * 7 these are (2,4), (4,2), (2,1) and (4,5), indices 30, 18, 9 and 37.
    /// </summary>
    static readonly int[] NewGameTiles = { 2 + 4 * 7, 4 + 2 * 7, 2 + 1 * 7, 4 + 5 * 7 };

    void AssertNewGame()
    {
        Assert.True(Shown(ui.HGamePanel));
        for (int i = 0; i < cells.Length; i++)
        {
            // Checks every cell, so a new game's four 1s are always in these places and nothing
            // else is on the board.
            Assert.Equal(NewGameTiles.Contains(i) ? 0 : -1, cells[i].GetPowOffsetCount());
        }
        Assert.Equal("1", Cell(2, 4).ScoreTxt.text);
        Assert.Equal("当前分数: 0", ui.HGamePanel.ScoreText.text);
        Assert.Equal("点击次数: 0", ui.HGamePanel.TouchCountText.text);
        Assert.Equal(1, PlayerPrefs.GetInt(LocalSaveUtil.HasSaveData));
        // The saved record is the same list with a comma after every value, the last included.
        Assert.Equal(Board() + ",", PlayerPrefs.GetString(LocalSaveUtil.GridObjsScoreRecoed));
    }

    /// <summary>
    /// From a new game, a tap at (2,5) merges the 1s at (2,4) and (4,5).
    /// </summary>
    void PlayOneTap()
    {
        Click(ui.HStartPanel.StartBtn);
        Click(Cell(2, 5).Btn);
    }

    [Fact]
    public void StartShowsStartPanelWithEmptyBoard()
    {
        Start();

        Assert.True(Shown(ui.HStartPanel));
        Assert.False(Shown(ui.HGamePanel) || Shown(ui.HSettlePanel) || Shown(ui.HMakesurePanel));
        Assert.Equal(49, cells.Length);
        Assert.All(cells, cell => Assert.False(cell.ScoreTxt.enabled));
        Assert.Equal(0, Tiles());
    }

    [Fact]
    public void StartBtnWithNothingSavedStartsNewGame()
    {
        Start();
        Click(ui.HStartPanel.StartBtn);

        AssertNewGame();
        Assert.False(Shown(ui.HStartPanel));
    }

    [Fact]
    public void TapMergesNearestPairThenSpawns()
    {
        Start();
        PlayOneTap();

        Assert.Equal(1, Cell(2, 5).GetPowOffsetCount());
        Assert.Equal("2", Cell(2, 5).ScoreTxt.text);
        Assert.Equal(1, ui.HGamePanel.Score);
        Assert.Equal("点击次数: 1", ui.HGamePanel.TouchCountText.text);
        // The 1s at (4,2) and (2,1) stay; one or two new 1s are spawned.
        int ones = cells.Count(cell => cell.GetPowOffsetCount() == 0);
        // Two of the four starting 1s remain after the merge, plus one or two spawned, giving 3 or
        // 4; Tiles counts those and the merged 2.
        Assert.InRange(ones, 3, 4);
        Assert.Equal(ones + 1, Tiles());
        Assert.Equal(Board() + ",", PlayerPrefs.GetString(LocalSaveUtil.GridObjsScoreRecoed));
    }

    [Fact]
    public void FillingLastCellEndsGame()
    {
        Start();
        // Lower than the 50 scored below, so the settle panel shows the old best of 30 while the
        // saved best becomes 50.
        LocalSaveUtil.SaveHighScore(30);
        Click(ui.HStartPanel.StartBtn);
        // All cells filled but (3,3), whose four neighbours differ, so the spawn must fill it.
        for (int i = 0; i < cells.Length; i++)
        {
            // Index 24 is (3,3); its neighbours 17, 23, 25 and 31 get 17 % 10 + 1 = 8, 4, 6 and 2.
            if (i != 24) cells[i].SetPowOffsetCount(i % 10 + 1);
        }
        ui.HGamePanel.Score = 50;

        Click(Cell(3, 3).Btn);

        Assert.True(Shown(ui.HSettlePanel));
        Assert.False(Shown(ui.HGamePanel));
        Assert.Equal("您的得分: <color=\"#FF0000\"> 50 </color>", ui.HSettlePanel.SCurScore.text);
        Assert.Equal("最高分: <color=\"#FF0000\"> 30 </color>", ui.HSettlePanel.SHistoryScore.text);
        Assert.Equal(50, PlayerPrefs.GetInt(LocalSaveUtil.HighScoreData));
        // After the game ends nothing is saved, so the Start button below opens a new game.
        Assert.Equal(0, PlayerPrefs.GetInt(LocalSaveUtil.HasSaveData));

        Click(ui.HSettlePanel.BackStartPanelBtn);
        Assert.True(Shown(ui.HStartPanel));
        Click(ui.HStartPanel.StartBtn);
        AssertNewGame();
    }

    [Fact]
    public void LeavingKeepsGameForStartBtnAndRestart()
    {
        Start();
        PlayOneTap();
        string board = Board();

        Click(ui.HGamePanel.BackToStartBtn);
        Assert.True(Shown(ui.HStartPanel));
        Assert.False(Shown(ui.HGamePanel));
        // Leaving empties the shown board, yet the saved data brings it back on the next Start
        // button.
        Assert.Equal(0, Tiles());

        Click(ui.HStartPanel.StartBtn);
        Assert.Equal(board, Board());
        Assert.Equal(1, ui.HGamePanel.Score);
        Assert.Equal(1, ui.HGamePanel.TouchCount);

        Start(clearSaved: false);
        Click(ui.HStartPanel.StartBtn);
        Assert.Equal(board, Board());
        Assert.Equal("当前分数: 1", ui.HGamePanel.ScoreText.text);
        Assert.Equal("点击次数: 1", ui.HGamePanel.TouchCountText.text);
    }

    [Fact]
    public void NewGameBtnAsksBeforeDroppingSavedGame()
    {
        Start();
        PlayOneTap();
        Click(ui.HGamePanel.BackToStartBtn);

        Click(ui.HStartPanel.NewGameBtn);
        Assert.True(Shown(ui.HMakesurePanel) && Shown(ui.HStartPanel));
        // While the popup is up, isPause makes the start panel ignore this click.
        Click(ui.HStartPanel.StartBtn);
        Assert.False(Shown(ui.HGamePanel));

        Click(ui.HMakesurePanel.CancelBtn);
        Assert.False(Shown(ui.HMakesurePanel));
        Assert.True(Shown(ui.HStartPanel));

        Click(ui.HStartPanel.NewGameBtn);
        Click(ui.HMakesurePanel.MakesureBtn);
        Assert.False(Shown(ui.HMakesurePanel) || Shown(ui.HStartPanel));
        AssertNewGame();
    }

    [Fact]
    public void ClearingSavedDataStartsNewGameAsFirstEntry()
    {
        Start();
        PlayOneTap();
        Click(ui.HGamePanel.BackToStartBtn);

        // Run with the game panel hidden, after a game was saved.
        game.ClearLocalDataForTest();
        Click(ui.HStartPanel.StartBtn);

        AssertNewGame();
        Assert.True(LocalSaveUtil.IsFirstTimeEnterGame());
    }

    [Fact]
    public void AtlasGivesSpriteAndCutTexture()
    {
        Start();
        Texture2D atlasTexture = new Texture2D(4, 4);
        // Red of pixel i is i / 16, rows kept from the bottom, so (x, y) is index y * 4 + x.
        Color[] pixels = Enumerable.Range(0, 16).Select(i => new Color(i / 16f, 0, 0, 1)).ToArray();
        atlasTexture.SetPixels(pixels);
        Sprite sprite = Sprite.Create(atlasTexture, new Rect(1, 2, 2, 2), Vector2.one * 0.5f);
        sprite.name = "tile";
        game.atlas = new SpriteAtlas(sprite);

        Assert.Same(sprite, game.GetAltasSprite("tile"));
        Texture2D cut = (Texture2D)game.getTextureByName("tile");
        Assert.Equal(2, cut.width);
        Assert.Equal(2, cut.height);
        // Rect(1, 2, 2, 2) covers x 1 to 2 on rows 2 and 3: indices 2 * 4 + 1 = 9, 10, 3 * 4 + 1 =
        // 13 and 14, with the cut's bottom row first.
        Assert.Equal(new[] { pixels[9], pixels[10], pixels[13], pixels[14] }, cut.GetPixels(0, 0, 2, 2));
    }
}
