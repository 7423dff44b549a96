using System.Linq;

/// <summary>
/// One tier of spawn weights, chosen by tap count; weights are kept as fractions of their sum, so
/// {4, 1} becomes {0.8, 0.2}.
/// </summary>
public class WeightObj
{
    public static WeightObj[] GlobalArray = new WeightObj[4];

    public int[] GenNums;
    public float[] NumWeights;
    public int[] PowOffsetCounts;
    public float[] PowOffsetCountsWeights;

    public WeightObj(int[] genNums, int[] numWeights, int[] powOffsetCounts, int[] powOffsetCountsWeights)
    {
        GenNums = genNums;
        NumWeights = ToFractions(numWeights);
        PowOffsetCounts = powOffsetCounts;
        PowOffsetCountsWeights = ToFractions(powOffsetCountsWeights);
    }

    static float[] ToFractions(int[] weights)
    {
        float sum = weights.Sum();
        return weights.Select(weight => weight / sum).ToArray();
    }
}
