/*
 * Static helpers that give the ratio of two values and sort game objects by name.
 */
using UnityEngine;
using System;

public class MyMaths
{
    /// <summary>
    /// Returns a fraction, not a percent: 25 of 100 gives 0.25.
    /// </summary>
    public static float Percentage(float current, float max)
    {
        return current / max;
    }

    public static GameObject[] SortAlphabetically(GameObject[] input)
    {
        return SortAlphabetically(input, true);
    }

    /// <summary>
    /// Sorts the names, then for each sorted name takes the first input object with that name. For
    /// example, objects named C, A, B come back as A, B, C, or as C, B, A when sorting descending.
    /// </summary>
    public static GameObject[] SortAlphabetically(GameObject[] input, bool sortAscending)
    {
        string[] tempName = new string[input.Length];
        GameObject[] tempNames = new GameObject[input.Length];

        for (int i = 0; i < input.Length; i++)
        {
            tempName[i] = input[i].name;
        }

        Array.Sort(tempName);

        if (sortAscending == false)
            Array.Reverse(tempName);

        for (int i = 0; i < input.Length; i++)
        {
            for (int j = 0; j < input.Length; j++)
            {
                if (tempName[i].Equals(input[j].name))
                {
                    tempNames[i] = input[j];
                    break;
                }
            }
        }

        return tempNames;
    }
}
