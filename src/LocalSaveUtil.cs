/*
 * Keeps progress in PlayerPrefs. Two flags, whether a board is saved and whether the tutorial was
 * seen, are cached in static fields. A snapshot stores the score, the tap count and every cell's
 * exponent. Init must run before the flags are read, and the setters write PlayerPrefs and the
 * cache together.
 */
using System.Text;
using UnityEngine;

public static class LocalSaveUtil
{

    public static readonly string HighScoreData = "HighScore";
    public static readonly string HasSaveData = "IsPause";
    public static readonly string IsFirstEnterGame = "IsFirstEnterGame";

    public static readonly string ScoreRecord = "PauseScoreRecord";
    public static readonly string TouchCountRecord = "PauseTouchCountRecord";
    public static readonly string GridObjsScoreRecoed = "GridObjsScoreRecoed";

    static int isPause = 0;
    static int notFirstEnterGame = 0; //1表示进过一次


    public static void Init()
    {
        // GetInt yields 0 for a missing key, so a first launch counts as having no saved board and
        // as a first visit.
        isPause = PlayerPrefs.GetInt(HasSaveData);
        notFirstEnterGame = PlayerPrefs.GetInt(IsFirstEnterGame);
    }

    public static void SetPauseState(int value) //判断暂停保存字段
    {
        PlayerPrefs.SetInt(HasSaveData, value);
        isPause = value;
    }

    public static void SetFirstEnterState(int value)
    {
        PlayerPrefs.SetInt(IsFirstEnterGame, value);
        notFirstEnterGame = value;
    }

    public static bool HasPause() //暂停状态 true 暂停中
    {
        return isPause == 1;
    }

    public static bool IsFirstTimeEnterGame()
    {
        return notFirstEnterGame == 0;
    }

    public static void SaveData()//保存当前进度
    {
        var UIManager = GameManager.instance.UI;
        GameCtrl gameCtrl = GameManager.instance.GetGameCtrl();
        // The score is stored truncated to int.
        PlayerPrefs.SetInt(ScoreRecord, (int)UIManager.HGamePanel.Score);
        PlayerPrefs.SetInt(TouchCountRecord, UIManager.HGamePanel.TouchCount);

        GridObj[] gridObjs = gameCtrl.GetGridObjs();
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < gridObjs.Length; i += 1)
        {
            // Writes 49 exponents, each followed by a comma, such as "0,-1,...,-1,", with -1 for
            // empty cells.
            builder.Append(gridObjs[i].GetPowOffsetCount().ToString());
            builder.Append(",");
        }
        PlayerPrefs.SetString(GridObjsScoreRecoed, builder.ToString());
    }

    public static void SaveHighScore(int Score)
    {
        PlayerPrefs.SetInt(HighScoreData, Score);
    }

    public static ResumeData LoadData()
    {
        GameCtrl gameCtrl = GameManager.instance.GetGameCtrl();

        ResumeData data = new ResumeData();
        data.Score = PlayerPrefs.GetInt(ScoreRecord);
        data.TouchCount = PlayerPrefs.GetInt(TouchCountRecord);
        // The trailing comma leaves one empty element after the values: "0,-1," splits into "0",
        // "-1" and "". Only the first MaxCount elements are read.
        string[] ScoresStrArr = PlayerPrefs.GetString(GridObjsScoreRecoed).Split(',');

        data.gridObjsData = new int[GameCtrl.MaxCount];
        for (int i = 0; i < GameCtrl.MaxCount; i += 1)
        {
            data.gridObjsData[i] = System.Convert.ToInt32(ScoresStrArr[i]);
        }

        return data;
    }

    public static void ClearForTest()
    {
        PlayerPrefs.SetInt(HighScoreData, 0);
        PlayerPrefs.SetInt(HasSaveData, 0);
        PlayerPrefs.SetInt(ScoreRecord, 0);
        PlayerPrefs.SetInt(TouchCountRecord, 0);
        PlayerPrefs.SetInt(IsFirstEnterGame, 0);
        PlayerPrefs.SetString(GridObjsScoreRecoed, "");
        // The cached flags follow what was just stored.
        Init();
    }

}
