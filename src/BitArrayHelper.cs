/*
 * Counts the true bits of a BitArray by visiting every bit in turn, so an empty array gives zero.
 */
using UnityEngine;
using System.Collections;

public static class BitArrayHelper
{
    public static int GetValidCount(this System.Collections.BitArray data)
    {
        int pointCount = 0;
        foreach (bool bitValue in data)
        {
            if (bitValue)
                pointCount++;
        }

        return pointCount;
    }
}
