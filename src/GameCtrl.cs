/*
 * Runs a 7 by 7 board of merging cells. Init builds every cell once. StartGame either restores
 * saved progress or seeds four tiles of value 1. Each accepted tap on an empty cell ends in
 * GenerateRandomScore, which spawns tiles on random empty cells, counts the tap, saves, and ends
 * the game once no cell is empty. CurAvailableGridObj is shared with GridObj, whose
 * SetPowOffsetCount adds or removes ids as cells empty or fill; here the list is only cleared and
 * read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Equals rowCount times colCount. Cell ids run 0 to 48, and the loops here and the saved board
    /// all use this count.
    /// </summary>
    public static readonly int MaxCount = 49;
    [HideInInspector]
    public int rowCount =7;
    [HideInInspector]
    public int colCount =7;

    public bool isGameOver;
    public bool isGenerateRandom;

    public GameObject GridObj;
    public GameObject GridContentBg;

    public Transform GridGroup;
    public Transform FrontLayer;
    GridObj[] gridObjs;

    public List<int> CurAvailableGridObj; //Record usable gird object index

    GamePanel gamePanel;

    public void Init()
    {
        gridObjs = new GridObj[MaxCount];
        for (int i = 0; i < MaxCount; i++)
        {
            gridObjs[i] = GenerateNewGridObj();
            gridObjs[i].Init( this, i);
        }

        CurAvailableGridObj = new List<int>();
        gamePanel = GameManager.instance.UI.HGamePanel;

    }

    public void StartGame()
    {
        // The list is cleared first and then every cell is set to 0, which refills it, because
        // SetScore(0) marks a cell empty and adds its id back.
        CurAvailableGridObj.Clear();
        isGameOver = false;
        for (int i = 0; i < gridObjs.Length; i += 1)
        {
            gridObjs[i].SetScore(0);
        }

        if (LocalSaveUtil.HasPause())
        {
            ResumeGame();
            return;
        }

        gamePanel.Score = 0;
        gamePanel.TouchCount = 0;
        

        setScoreByPos(2, 4, 1);
        setScoreByPos(4, 2, 1);
        setScoreByPos(2, 1, 1);
        setScoreByPos(4, 5, 1);
        LocalSaveUtil.SaveData();
        // State 1 makes the next StartGame resume this board instead of seeding a new one.
        LocalSaveUtil.SetPauseState(1);
    }

    public void ResumeGame()
    {
        ResumeData data = LocalSaveUtil.LoadData();

        gamePanel.Score = data.Score;
        gamePanel.TouchCount = data.TouchCount;

        for(int i=0;i< gridObjs.Length; i += 1)
        {
            // Saved values are exponents, with -1 for empty, so they go to SetPowOffsetCount
            // rather than SetScore.
            gridObjs[i].SetPowOffsetCount(data.gridObjsData [i]);
        }
    }


    public void GenerateRandomScore()
    {
        if (isGenerateRandom) return;
        isGenerateRandom = true;//To confitm to only generate once.

        WeightObj weightObj = null;

        // TouchCount picks the spawn tier: up to 100 uses tier 0, 101 to 300 tier 1, 301 to 500
        // tier 2, and anything above uses tier 3.
        if (gamePanel.TouchCount <= 100)
        {
            weightObj = WeightObj.GlobalArray[0];
        }
        else if (gamePanel.TouchCount > 100 && gamePanel.TouchCount <= 300)
        {
            weightObj = WeightObj.GlobalArray[1];
        }
        else if (gamePanel.TouchCount > 300 && gamePanel.TouchCount <= 500)
        {
            weightObj = WeightObj.GlobalArray[2];
        }
        else
        {
            weightObj = WeightObj.GlobalArray[3];
        }


        int genNewNumCount = GenNewNumCount(weightObj);

        // The spawn count is the drawn amount capped by the number of empty cells, so a nearly
        // full board never asks for more positions than exist.
        int count = (CurAvailableGridObj.Count > weightObj.GenNums[genNewNumCount]) ? weightObj.GenNums[genNewNumCount] : CurAvailableGridObj.Count;

        for (int i = 0; i < count; i += 1)
        {
            int index = GetIndexByWeight(weightObj.PowOffsetCountsWeights);
            Vector2 randomPos = getRandomPos();
            // The drawn value goes through SetScore, which turns a plain value into an exponent.
            setScoreByPos((int)randomPos.x, (int)randomPos.y, weightObj.PowOffsetCounts[index]);
        }

        gamePanel.TouchCount += 1;

        isGenerateRandom = false;//Open Gate

        LocalSaveUtil.SaveData();

        // The save above runs first, and gameOver then sets the pause state to 0, so that saved
        // board is not resumed.
        if (CurAvailableGridObj.Count <= 0)
        {
            gameOver();
        }

    }

    public void AddScore(int value)
    {
        gamePanel.Score += value;
    }


    int GenNewNumCount(WeightObj weightObj)
    {
        // A single entry needs no draw and gives index 0.
        if (weightObj.NumWeights.Length == 1) return 0;

        return GetIndexByWeight(weightObj.NumWeights);
    }

    /// <summary>
    /// Treats the weights as consecutive bands starting at 0 and returns the band the random number
    /// falls in. With weights {0.8, 0.2}, a draw of 0.5 gives 0 and a draw of 0.9 gives 1. If no
    /// band matches, 0 is returned.
    /// </summary>
    int GetIndexByWeight(float[] weights)
    {
        int index = 0;
        float randomNum = Random.Range(0f, 1f);
        float lastWeight = 0;
        for (int i = 0; i < weights.Length; i += 1)
        {
            if (randomNum > lastWeight && randomNum < lastWeight + weights[i])
            {
                index = i;
                break;
            }
            lastWeight += weights[i];
        }
        return index;
    }

  



    Vector2 getRandomPos()
    {
        // Entries in the list are ids of empty cells, and the loop redraws while the picked cell
        // is occupied.
        int count = Random.Range(0, CurAvailableGridObj.Count);
        GridObj obj = gridObjs[CurAvailableGridObj[count]];

        while (obj.GetPowOffsetCount() != -1)
        {
            count = Random.Range(0, CurAvailableGridObj.Count);
            obj = gridObjs[CurAvailableGridObj[count]];
        }
        return new Vector2(obj.X, obj.Y);
    }

    void setScoreByPos(int x, int y, int value)
    {
        // Cells are row-major: (2, 4) gives 2 + 4 * 7 = 30, the same id that GridObj.Init maps
        // back to x 2, y 4.
        int index = x + y * rowCount;
        gridObjs[index].SetScore(value);
    }

    public GridObj[] GetGridObjs()
    {
        return gridObjs;
    }

    GridObj GenerateNewGridObj()
    {
        GameObject gridObj = Instantiate(GridObj);
        gridObj.transform.SetParent(GridGroup);

        Vector3 pos = gridObj.transform.localPosition;
        pos.z = 0;
        gridObj.transform.localPosition = pos;

        return gridObj.GetComponent<GridObj>();
    }

    void gameOver()
    {
        isGameOver = true;
        gamePanel.GameOver();

        // Clearing the board also returns every id to the empty list.
        ClearGridsGroup();

        LocalSaveUtil.SetPauseState(0);

        Debug.Log("Game Over");
    }

    /// <summary>
    /// Empties every cell without saving, so stored progress stays as it was last saved.
    /// </summary>
    public void ClearGridsGroup()
    {
        for (int i = 0; i < gridObjs.Length; i += 1)
        {
            gridObjs[i].SetScore(0);
        }
    }


}
