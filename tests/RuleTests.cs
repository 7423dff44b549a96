using UnityEngine;
using Xunit;

/// <summary>
/// The merge, tap, label and weight rules that the jobs rest on.
/// </summary>
public class RuleTests : PlayTest
{
    /// <summary>
    /// Starts a new game, empties the board and sets the tiles above, below, left and right of (3,3)
    /// two cells away; -1 leaves one out.
    /// </summary>
    void Around(int up, int down, int left, int right)
    {
        Start();
        Click(ui.HStartPanel.StartBtn);
        game.GetGameCtrl().ClearGridsGroup();
        Cell(3, 1).SetPowOffsetCount(up);
        Cell(3, 5).SetPowOffsetCount(down);
        Cell(1, 3).SetPowOffsetCount(left);
        Cell(5, 3).SetPowOffsetCount(right);
    }

    [Theory]
    [InlineData(2, 2, 2, 2, 4, 4)]
    [InlineData(2, 2, 2, -1, 3, 8)]
    [InlineData(1, 1, 2, 2, 3, 6)]
    public void MergeLeavesOnlyTappedTile(int up, int down, int left, int right, int power, int score)
    {
        // Four equal jump two powers; three equal score double; of two pairs the higher merges and
        // the other is scored and emptied.
        Around(up, down, left, right);

        Cell(3, 3).CheckForCalculate();

        Assert.Equal(power, Cell(3, 3).GetPowOffsetCount());
        Assert.Equal(score, ui.HGamePanel.Score);
        Assert.Equal(1, Tiles());
    }

    [Theory]
    [InlineData(2, -1, -1, -1)]
    [InlineData(1, 2, 3, 4)]
    public void FewerThanTwoOrFourDifferentMergeNothing(int up, int down, int left, int right)
    {
        Around(up, down, left, right);
        string board = Board();

        Cell(3, 3).CheckForCalculate();

        Assert.Equal(board, Board());
        Assert.Equal(0, ui.HGamePanel.Score);
    }

    [Fact]
    public void TapOnFilledCellOrAfterGameOverChangesNothing()
    {
        Start();
        Click(ui.HStartPanel.StartBtn);
        string board = Board();

        Click(Cell(2, 4).Btn);
        game.GetGameCtrl().isGameOver = true;
        Click(Cell(2, 5).Btn);

        Assert.Equal(board, Board());
        Assert.Equal(0, ui.HGamePanel.TouchCount);
    }

    [Fact]
    public void LargeTilesAreLabelledFrom1KTo1M()
    {
        Start();
        string[] labels = { "512", "1K", "2K", "4K", "8K", "16K", "32K", "64K", "128K", "256K", "512K", "1M" };
        for (int power = 9; power <= 20; power++)
        {
            cells[0].SetPowOffsetCount(power);
            Assert.Equal(labels[power - 9], cells[0].ScoreTxt.text);
        }
    }

    [Fact]
    public void WeightsAreKeptAsFractionsOfTheirSum()
    {
        WeightObj weights = new WeightObj(new int[] { 1, 2 }, new int[] { 4, 1 }, new int[] { 1, 2 }, new int[] { 1, 3 });

        Assert.Equal(new float[] { 0.8f, 0.2f }, weights.NumWeights);
        Assert.Equal(new float[] { 0.25f, 0.75f }, weights.PowOffsetCountsWeights);
    }
}
