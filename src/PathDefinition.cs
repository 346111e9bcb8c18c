/*
 * Holds the waypoints of a path, hands them out as an endless back-and-forth sequence, and draws
 * the path as connected lines in the Unity editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathDefinition : MonoBehaviour
{
    public Transform[] Points;

    /// <summary>
    /// Ping-pong order: with three points it yields 0, 1, 2, 1, 0, 1 and so on forever. A single
    /// point repeats itself; null or empty ends at once and leaves Current null.
    /// </summary>
    public IEnumerator<Transform> GetPathEnumerator()
    {
        if ( this.Points == null || this.Points.Length < 1 ) yield break;

        int direction = 1;
        int index = 0;

        while ( true )
        {
            yield return this.Points[index];

            if ( this.Points.Length == 1 ) continue;

            if ( index <= 0 )
            {
                direction = 1;
            }
            else if ( index >= this.Points.Length - 1 )
            {
                direction = -1;
            }
            
            index += direction;
        }
    }

    public void OnDrawGizmos()
    {
        if ( this.Points == null || this.Points.Length < 2 ) return;

        for ( var pointIndex = 1; pointIndex < this.Points.Length; pointIndex++ )
        {
            Gizmos.DrawLine( this.Points[pointIndex - 1].position, this.Points[pointIndex].position );
        }
    }
}
