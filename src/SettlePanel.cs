/*
 * Result screen. SetCurScore receives the final score, and UpdateData shows it beside the stored
 * high score, storing the new score when it is higher.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettlePanel : PanelObj
{
    public Text SCurScore;
    public Text SHistoryScore;
    public Button BackStartPanelBtn;

    int historyScore;
    int curScore;

    public override void Init(UISystem manager)
    {
        base.Init(manager);

        BackStartPanelBtn.onClick.AddListener(() => BackToStartPanel());
    }

    public override void UpdateData()
    {
        base.UpdateData();

        // A missing key reads as 0, so any positive first score becomes the high score.
        historyScore = PlayerPrefs.GetInt(LocalSaveUtil.HighScoreData);

        SCurScore.text = string.Format("您的得分: <color=\"#FF0000\"> {0} </color>", curScore);
        SHistoryScore.text = string.Format("最高分: <color=\"#FF0000\"> {0} </color>", historyScore);

        // The label above still shows the previous best; only the stored value is raised.
        if (historyScore < curScore)
        {
            PlayerPrefs.SetInt(LocalSaveUtil.HighScoreData, curScore);
        }
    }

    public void SetCurScore(int value)
    {
        curScore = value;
    }


    public void BackToStartPanel()
    {
        manager.ShowSpecialPanel(PanelType.StartPanel);
    }
}
