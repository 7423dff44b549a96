/*
 * Game screen. It keeps the score and tap count in step with their labels and wires the back
 * button. Each UpdateData starts or resumes the board through GameCtrl. On the first visit it runs
 * a pulsing tip and shakes cell 16 until the first merge check stops both.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GamePanel : PanelObj
{
    public Text TouchCountText;
    public Text Tips;

    int touchCount;
    public int TouchCount
    {
        get { return touchCount; }
        set
        {
            touchCount = value;
            // Every assignment rewrites the label, including restores from a save.
            TouchCountText.text = string.Format("点击次数: {0}", touchCount);
        }
    }

    public Text ScoreText;
    float score;
    public float Score
    {
        get { return score; }
        set
        {
            score = value;
            ScoreText.text = string.Format("当前分数: {0}", score);
        }
    }


    public Button BackToStartBtn;


    GameCtrl gameCtrl;
    public override void Init(UISystem manager)
    {
        base.Init(manager);

        gameCtrl = GameManager.instance.GetGameCtrl();

        // Clears the board without saving or changing the pause state, so the next StartGame
        // resumes the last saved board.
        BackToStartBtn.onClick.AddListener(() =>
        {
            manager.ShowSpecialPanel(PanelType.StartPanel);
            gameCtrl.ClearGridsGroup();
        });

        if (LocalSaveUtil.IsFirstTimeEnterGame())
        {
            TipsAnimation();
        }

    }

    public void TipsAnimation()
    {
        Sequence seq = DOTween.Sequence();

        seq.Append(Tips.transform.DOScale(Vector3.one * 0.55f,1))
            .SetEase(Ease.InSine);
        seq.Append(Tips.transform.DOScale(Vector3.one * 0.5f, 0.9f))
            .SetEase(Ease.OutSine);

        // -1 loops the pulse until the first merge kills it by its target, Tips; the tweens nested
        // in the sequence are not reached by that kill, so the sequence itself takes the target.
        seq.SetLoops(-1);
        seq.SetTarget(Tips.transform);

    }


    public override void UpdateData()
    {
        base.UpdateData();
        gameCtrl.StartGame();
       
        if (LocalSaveUtil.IsFirstTimeEnterGame())
        {
            // Cell 16 is x 2, y 2. With the seeded tiles, its nearest neighbours are three 1s (up,
            // down and right), so tapping it merges them into a 2 worth 2 points.
            gameCtrl.GetGridObjs()[16].transform.DOShakeScale(0.4f, 0.1f, 10, 90f)
                .SetLoops(-1);
  
        }
    }

    public void GameOver()
    {
        // The settle panel receives the score before it is shown.
        manager.HSettlePanel.SetCurScore((int)Score);
        manager.ShowSpecialPanel(PanelType.SettlePanel);
    }
}
