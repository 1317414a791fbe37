using UnityEngine;

/// <summary>
/// Holds an integer as quotient*divisor + remainder, with a random divisor taken from [min, max).
/// </summary>
public class HazyNumber {

    private float quotient = 0;

    private float remainder = 0;

    private float divisor = 0;

    private int min = 0;

    private int max = 0;

    /// <summary>
    /// the private member variable of number mixing
    /// </summary>
    /// <param name="minimum"></param>
    /// <param name="maximum"></param>
    public HazyNumber(int minimum = 4, int maximum = 19)
    {
        min = minimum;
        max = maximum;
        // Integer Random.Range excludes max. With the (2, 3) used for stars, the divisor is always
        // 2.
        divisor = Random.Range(min, max);
    }

    /// <summary>
    /// reset the oggided bled number
    /// </summary>
    public void Reset()
    {
            // resetting value
            divisor = Random.Range(4, 19);
            // Reset always draws the divisor from 4..18, not from the instance's own min and max.
            remainder = 0;
            quotient = 0;
    }

    /// <summary>
    /// add the new hazy number value amd recalibrate ggrouping
    /// </summary>
    /// <param name="addNumber"></param>
    public void Add(int addNumber)
    {
        float newDivisor = Random.Range(min, max);
        // The stored value plus addNumber is split again over a newly drawn divisor. Example: 17
        // with divisor 5 becomes quotient 3 and remainder 2.
        float newQuotient = ((quotient * divisor) + remainder + addNumber) / newDivisor;
        float newRemainder = ((quotient * divisor) + remainder + addNumber) % newDivisor;
        divisor = newDivisor;
        quotient = (int)newQuotient;
        remainder = newRemainder;
    }

    /// <summary>
    /// get the summation of hazy number by slectintg peices randomnly
    /// </summary>
    /// <returns></returns>
    public int GetNumber()
    {
        // Recombines the parts; this is the stored number.
        return (int)((quotient * divisor) + remainder);
    }
}
