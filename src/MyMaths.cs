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
        string[] sortedNames = new string[input.Length];
        GameObject[] sortedObjects = new GameObject[input.Length];

        for (int i = 0; i < input.Length; i++)
        {
            sortedNames[i] = input[i].name;
        }

        Array.Sort(sortedNames);

        if (sortAscending == false)
            Array.Reverse(sortedNames);

        for (int i = 0; i < input.Length; i++)
        {
            for (int j = 0; j < input.Length; j++)
            {
                if (sortedNames[i].Equals(input[j].name))
                {
                    sortedObjects[i] = input[j];
                    break;
                }
            }
        }

        return sortedObjects;
    }
}
