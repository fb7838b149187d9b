using UnityEngine;

/// <summary>
/// fifty is true about half the time, thirty about 30%.
/// </summary>
public class Percentage
{
    public static bool fifty()
    {
        return Random.value < 0.5f;
    }

    public static bool thirty()
    {
        return Random.value < 0.3f;
    }
}
