/*
 * Random numbers for game choices, over UnityEngine.Random: an int range with the maximum
 * excluded (Range(1, 10) gives 1 to 9), a float range with both ends included, and a coin flip.
 */
using UnityEngine;

public static class CCRandom
{
    public static int Range(int pMin, int pMax)
    {
        return Random.Range(pMin, pMax);
    }

    public static float Range(float pMin, float pMax)
    {
        return Random.Range(pMin, pMax);
    }

    public static bool Bool
    {
        get
        {
            return Random.Range(0, 2) == 0;
        }
    }
}
