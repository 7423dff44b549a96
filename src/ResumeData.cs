/*
 * Saved score, tap count and 49 cell exponents, with -1 meaning empty.
 */
using UnityEngine;

public class ResumeData
{
    public int Score;
    public int TouchCount;
    public int[] gridObjsData;
}
