/*
 * Steps through a list of positions three ways: back and forth with GetNext, a single pass with
 * GetNextOneDirection and a repeating loop with GetNextLoop. All three share one index, which
 * stays null until the first step or SetCurrentIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPoints
{
    private int? index;
    private List<Vector3> _points;

    private int incrementor = 1;

    public WayPoints()
    {

    }

    public WayPoints(List<Vector3> inPoints)
    {
        points = inPoints;
    }

    public List<Vector3> points
    {
        get { return _points ?? (_points = new List<Vector3>()); }
        set { _points = value; }
    }

    public Vector3 GetCurrent()
    {
        // Needs the index set first, since Value throws on null; after a one-pass or loop step the
        // index sits one past the returned point, so this gives the following point.
        return points[index.Value];
    }

    public Vector3 GetNext()
    {
        // With three points the sequence is 0, 1, 2, 1, 0, 1 and so on; the direction flips at
        // either end and Clamp keeps the index in range.
        if (index == 0 && incrementor == -1)
        {
            incrementor = 1;
        }
        if (index == points.Count - 1)
        {
            incrementor = -1;
        }

        if (index.HasValue)
            index = Mathf.Clamp(index.Value + incrementor, 0, points.Count - 1);
        else
            index = 0;
        return points[index.Value];
    }

    public Vector3 GetNextOneDirection()
    {
        incrementor = 1;
        if (index.HasValue)
        {
            index = index.Value + 1;
        }
        else
            index = 1;

        if ((index - 1) >= points.Count)
        {
            // Past the end every further call returns Vector3.zero.
            return Vector3.zero;
        }

        return points[index.Value - 1];
    }

    public Vector3 GetNextLoop()
    {
        incrementor = 1;
        if (index.HasValue)
        {
            index = index.Value + 1;
        }
        else
            index = 1;

        if ((index - 1) >= points.Count)
        {
            // Wraps to the first point, so three points give 0, 1, 2, 0, 1.
            index = 1;
        }

        return points[index.Value - 1];
    }

    public Vector3 GetRandom()
    {
        // The int overload excludes its upper bound, so any index from 0 to Count-1.
        return points[Random.Range(0, points.Count)];
    }

    public void SetCurrentIndex(int indexValue)
    {
        index = indexValue;
    }
}
