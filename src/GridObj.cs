/*
 * One board cell, holding its value as a power of two, with -1 meaning empty. A tap on an empty
 * cell looks for the nearest filled cell in each of the four directions. Two or more equal ones
 * are pulled into the tapped cell, which takes a higher value, and the score rises; GameCtrl then
 * spawns new tiles. Every value change goes through SetPowOffsetCount, which keeps GameCtrl's list
 * of empty cells, the label and the background in step. Tweens and particles carry the visuals.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GridObj : MonoBehaviour
{
    public static readonly float GridSize = 92;
    public static readonly Vector2 GridObjOffset = new Vector2(7, 7); //距离格子边缘的大小

    /// <summary>
    /// Stays -1 until Init gives the cell its place in GameCtrl's array.
    /// </summary>
    int id = -1;

    int x;
    int y;

    public int _ID { get { return id; } }
    public int X { get { return x; } }
    public int Y { get { return y; } }

    /// <summary>
    /// Exponent of the shown value: 0 is 1, 3 is 8, and -1 is an empty cell.
    /// </summary>
    int powCount = -1;

    bool isShaking;


    [HideInInspector]
    public RectTransform rectTransform;
    public Image ContentBg;
    public Text ScoreTxt;
    public ParticleSystem explosion1;

    [HideInInspector]
    public Button Btn;

    AudioSource player;
    ActionCallback handle;


    GameCtrl manager;
    public void Init(GameCtrl manager,int ID)
    {
        this.manager = manager;
        this.id = ID;

        // Inverse of GameCtrl's row-major index: id 30 gives x 2, y 4.
        x = ID % manager.colCount;
        y = ID / manager.rowCount;
        rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = Vector2.one * GridSize;

        rectTransform.localScale = Vector3.one;

        player = GetComponent<AudioSource>();

        Btn = GetComponentInChildren<Button>();
        Btn.onClick.AddListener(() =>
        {
            if (GameManager.instance.UI.isPlayAudio)
            {
                player.Play();
            }
            // Multi-touch taps are dropped after the sound has played.
            if (Input.touchCount > 1) return;

            // Only empty cells react, and none react after game over.
            if (manager.isGameOver || powCount != -1) return;

            CheckForCalculate();
            // Spawning follows every accepted tap, merge or not. Cells emptied by a merge are
            // already cleared at this point and can receive new tiles.
            manager.GenerateRandomScore();

        });

        SetScore(0);
    }


    public void CheckForCalculate()
    {
        GridObj[] gridObjs = manager.GetGridObjs();
        Dictionary<string, GridObj> dirGridObjs = new Dictionary<string, GridObj>();
        Dictionary<int, List<GridObj>> dirSameGridObjs = new Dictionary<int, List<GridObj>>();

        int curIndex = x + y * manager.colCount;
        // The scan length is the larger distance to a row end: x 2 gives max(5, 2) = 5 steps, and
        // the bounds checks stop the shorter side.
        int leftOrRight = (manager.colCount - x) > x ? (manager.colCount - x) : x;
        for (int i = 1; i <= leftOrRight; i += 1)
        {
            int rightIndex = curIndex + i;
            // Only the first filled cell in each direction is kept; the ContainsKey check skips
            // cells further out.
            if ((x + i) < manager.colCount && !dirGridObjs.ContainsKey("right") && gridObjs[rightIndex].GetPowOffsetCount() > -1)
            {
                dirGridObjs.Add("right", gridObjs[rightIndex]);
            }

            int leftIndex = curIndex - i;
            if ((x - i) >= 0 && !dirGridObjs.ContainsKey("left") && gridObjs[leftIndex].GetPowOffsetCount() > -1)
            {
                dirGridObjs.Add("left", gridObjs[leftIndex]);
            }

            if (dirGridObjs.ContainsKey("right") && dirGridObjs.ContainsKey("left"))
            {
                break;
            }
        }

        int upOrDown = (manager.rowCount - y) > y ? (manager.colCount - y) : y;
        for (int i = 1; i <= upOrDown; i += 1)
        {
            // Moving one row changes the index by the row length, 7.
            int downIndex = curIndex + i * manager.rowCount;

            if ((y + i) < manager.rowCount && !dirGridObjs.ContainsKey("down") && gridObjs[downIndex].GetPowOffsetCount() > -1)
            {
                dirGridObjs.Add("down", gridObjs[downIndex]);
            }

            int upIndex = curIndex - i * manager.rowCount;
            if ((y - i) >= 0 && !dirGridObjs.ContainsKey("up") && gridObjs[upIndex].GetPowOffsetCount() > -1)
            {
                dirGridObjs.Add("up", gridObjs[upIndex]);
            }

            if (dirGridObjs.ContainsKey("down") && dirGridObjs.ContainsKey("up"))
            {
                break;
            }
        }

        // A merge needs at least two neighbours; with fewer, the cell just shakes.
        if (dirGridObjs.Count < 2)
        {
            ShakeAction();
            return;
        }

        CalculateNewNumber(dirGridObjs, dirSameGridObjs);
    }

    /// <summary>
    /// Groups the found neighbours by exponent and merges the largest group into this cell. When
    /// two groups have equal size, the higher value wins.
    /// </summary>
    void CalculateNewNumber(Dictionary<string, GridObj> dirObjs, Dictionary<int, List<GridObj>> sameDic)
    {
        //运算
        foreach (KeyValuePair<string, GridObj> item in dirObjs)
        {
            int index = item.Value.GetPowOffsetCount();
            if (!sameDic.ContainsKey(index))
            {
                sameDic.Add(index, new List<GridObj>());
                sameDic[index].Add(item.Value);
            }
            else
            {
                sameDic[index].Add(item.Value);
            }
        }

        // Four groups means all four neighbours differ, so nothing can merge.
        if (sameDic.Count == 4)
        {
            ShakeAction();
            return;
        }

        IEnumerable<KeyValuePair<int, List<GridObj>>> orderByDescending = sameDic.OrderByDescending(kvp => kvp.Value.Count); //按件数/数量降序


        if (sameDic.Count == 2)
        {
            // With two groups of equal size (two and two, or one and one), the higher exponent
            // comes first.
            if(sameDic.First().Value.Count == sameDic.Last().Value.Count)
            {
                orderByDescending = sameDic.OrderByDescending(kvp => kvp.Key); //按数值降序
            }
        }

        var groupEnum = orderByDescending.GetEnumerator();
        groupEnum.MoveNext();

        var item1 = groupEnum.Current; //次数最多的【走你】
        var objs = item1.Value; //次数最多的物体列表
        if (objs.Count >= 2)
        {
            // Example: three neighbours of 4 (exponent 2) make this cell 8 and add 8 points. Two
            // make it 8 and add 4. Four make it 16 and add 4.
            int offset = objs.Count == 4 ? 2 : 1;
            SetPowOffsetCount(offset + item1.Key);

            int getScore = objs.Count == 3 ? 1 << (item1.Key + 1) : 1 << item1.Key;
            manager.AddScore(getScore);

            ActionCallback callback = () =>
            {
                GenerateExplosion();
                FlipYAction();
            };


            // The explosion and flip run only after the last moving copy arrives.
            MoveActions(objs, callback);
        }

        // Runs once a merge check gets this far, whether or not anything merged, and ends the
        // tutorial hints started by GamePanel.
        if (LocalSaveUtil.IsFirstTimeEnterGame())
        {
            LocalSaveUtil.SetFirstEnterState(1);
            DOTween.Kill(manager.GetGridObjs()[16].transform);
            DOTween.Kill(GameManager.instance.UI.HGamePanel.Tips.transform);
            manager.GetGridObjs()[16].transform.localScale = Vector3.one;
        }

        // Example with two groups of two, 8s and 2s: the 8s raise this cell to 16 for 8 points,
        // and the 2s are removed for 2 points without changing the cell.
        if (sameDic.Count < 2) return;

        groupEnum.MoveNext();
        var item2 = groupEnum.Current; //次数第二多的
        objs = item2.Value; //次数第二多的物体列表
        if (objs.Count >= 2)
        {
            int getScore = 1 << item2.Key;
            manager.AddScore(getScore);
            MoveActions(objs, () =>
            {
            });
        }

    }

    void ShakeAction()
    {
        // The flag blocks overlapping shakes until the current shake's callback clears it.
        if (isShaking) return;
        isShaking = true;

        // Scale is reset first so a shake never starts from a partly shaken size.
        transform.localScale = Vector3.one;
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOShakeScale(0.5f, 1, 10, 90f));
        seq.AppendCallback(()=>
        {
            isShaking = false;
        });

    }

    void FlipYAction()
    {
        Sequence seq = DOTween.Sequence();
        ContentBg.transform.localScale = Vector3.zero;
        seq.Append( ContentBg.transform.DOScale(Vector3.one,1));
        seq.Join(ContentBg.transform.DOLocalRotate(new Vector3(0, 360, 0), 1, RotateMode.FastBeyond360))
            .SetEase(Ease.InOutBack);
    }

   
    /// <summary>
    /// For each source cell, hides its background, makes a copy carrying its label, empties the
    /// real cell, then flies the copy to this cell over 0.2 s. The copy is made before SetScore(0)
    /// so it still holds the old label.
    /// </summary>
    void MoveActions(List<GridObj> gridObj, ActionCallback handle)
    {
        for (int i = 0; i < gridObj.Count; i += 1)
        {
            GridObj curObj = gridObj[i];
            curObj.ContentBg.gameObject.SetActive(false);
            // Declared in the loop, so each copy's callback keeps its own value.
            ActionCallback callback = (i == gridObj.Count - 1) ? handle : null;
            GameObject tempObj = GenerateFakeGridObj(curObj);

            curObj.SetScore(0);
            Sequence seq = DOTween.Sequence();
            seq.Append(tempObj.transform.DOLocalMove(transform.localPosition, 0.2f, false))
                .SetEase(Ease.InCubic);
            seq.AppendCallback(() =>
            {
                // Only the last copy carries the handle, so the handle runs once per group.
                if (callback != null) callback();
                Destroy(tempObj);
                curObj.ContentBg.gameObject.SetActive(true);

            });
        }


    }

    GameObject GenerateFakeGridObj(GridObj curObj)
    {
        GameObject tempObj = Instantiate(manager.GridContentBg);
        tempObj.transform.SetParent(manager.FrontLayer);
        tempObj.transform.localScale = Vector3.one;
        tempObj.transform.localPosition = curObj.transform.localPosition;
        tempObj.GetComponentInChildren<Text>().text = curObj.ScoreTxt.text;

        return tempObj;
    }

    void GenerateExplosion()
    {
        Transform explosion = Instantiate(explosion1).transform;
        explosion.SetParent(manager.FrontLayer);
        Vector3 pos = transform.localPosition; pos.z -= 10;
        explosion.transform.localPosition = pos;

        explosion.transform.localScale = Vector3.one;
    }

    public void SetPowOffsetCount(int value)
    {
        powCount = value;

        // -1 hides the label and makes the background transparent white; any other value shows it
        // opaque.
        ScoreTxt.enabled = !(powCount == -1);
        ContentBg.color = powCount != -1 ? GameManager.GetNewColor("#FFFFFFFF") : GameManager.GetNewColor("#FFFFFF00");

        if (powCount == -1)
        {
            // The Contains guard keeps each empty id listed once, since a cell can be cleared
            // again while already empty.
            if (!manager.CurAvailableGridObj.Contains(_ID))
            {
                manager.CurAvailableGridObj.Add(_ID);
            }
        }
        else
        {
            manager.CurAvailableGridObj.Remove(_ID);
        }

        if (ScoreTxt.enabled)
        {
            // Exponents 10 to 20 use K and M labels (10 is 1K, 20 is 1M). Every other exponent
            // prints 1 << powCount, so 3 gives "8".
            string label = "";
            switch (powCount)
            {
                case 10:
                    label = "1K";
                    break;
                case 11:
                    label = "2K";
                    break;
                case 12:
                    label = "4K";
                    break;
                case 13:
                    label = "8K";
                    break;
                case 14:
                    label = "16K";
                    break;
                case 15:
                    label = "32K";
                    break;
                case 16:
                    label = "64K";
                    break;
                case 17:
                    label = "128K";
                    break;
                case 18:
                    label = "256K";
                    break;
                case 19:
                    label = "512K";
                    break;
                case 20:
                    label = "1M";
                    break;
                default:
                    label = (1 << powCount).ToString();
                    break;
            }

            ScoreTxt.text = label;

            FlipYAction();
        }

    }

    /// <summary>
    /// Converts a plain value to its exponent by counting halvings: 8 goes to 4, 2, 1, 0, giving
    /// exponent 3. A value of 1 gives 0, and 0 gives -1, so SetScore(0) empties the cell. Values
    /// that are not powers of two round down, so 6 gives 2.
    /// </summary>
    public void SetScore(int value)
    {
        int index = -1;
        while (value != 0)
        {
            index++;
            value = value / 2;
        }
        SetPowOffsetCount(index);
    }



    public int GetPowOffsetCount()
    {
        return powCount;
    }

    public int GetScore()
    {
        // Plain value of the cell, or 0 when it is empty.
        return powCount == -1 ? 0 : 1 << powCount;
    }


}
