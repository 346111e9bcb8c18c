/*
 * Moves its object along a PathDefinition. Each frame it steps toward the current waypoint and, on
 * arrival, asks the path's enumerator for the next one. In BySwitch mode it stays still until a
 * "SwitchFlipped" notification carrying its SwitchID and ON enables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathFollow : MonoBehaviour
{
    public enum MoveType { MoveTowards, Lerp, Slerp }
    public enum ControlType { AlwaysOn, BySwitch }

    public MoveType type = MoveType.MoveTowards;
    public ControlType controlType = ControlType.AlwaysOn;

    public PathDefinition path;
    private IEnumerator<Transform> _currentPoint;

    public string SwitchID = "Switch_PathFollow_01";
    public float speed = 1.5f;
    public float acceptableDistance = 0.1f;

    private bool pathEnabled = true;

    private void Start()
    {
        if ( this.path == null )
        {
            Debug.LogError( "Path cannot be null", gameObject );
            return;
        }

        this._currentPoint = path.GetPathEnumerator();

        // The first waypoint becomes the start position, so the first Update finds it reached and
        // moves on to the next one.
        this._currentPoint.MoveNext();

        if ( this._currentPoint.Current == null ) return;

        transform.position = this._currentPoint.Current.position;

        // Setup as switch
        if ( this.controlType == ControlType.BySwitch )
        {
            this.pathEnabled = false;
            NotificationCenter.DefaultCenter().AddObserver( this, "SwitchFlipped" );
        }
    }

    private void Update()
    {
        // Null when the path was missing or had no points.
        if ( this._currentPoint == null || this._currentPoint.Current == null ) return;

        if ( this.pathEnabled == false ) return;

        if ( this.type == MoveType.MoveTowards )
        {
            this.transform.position = Vector3.MoveTowards( this.transform.position, this._currentPoint.Current.position, Time.deltaTime * this.speed );
        }
        else if ( this.type == MoveType.Lerp )
        {
            // Lerp and Slerp move a fraction of the remaining gap, so they slow near the target:
            // speed 1.5 at 60 fps gives t = 0.025, or 2.5% per frame. MoveTowards keeps a steady
            // 1.5 units per second.
            this.transform.position = Vector3.Lerp( this.transform.position, this._currentPoint.Current.position, Time.deltaTime * this.speed );
        }
        else if ( this.type == MoveType.Slerp )
        {
            this.transform.position = Vector3.Slerp( this.transform.position, this._currentPoint.Current.position, Time.deltaTime * this.speed );
        }

        // Comparing squared values avoids a square root: acceptableDistance 0.1 is tested as 0.01.
        var distanceSquared = ( this.transform.position - this._currentPoint.Current.position ).sqrMagnitude;

        if ( distanceSquared < this.acceptableDistance * this.acceptableDistance )
        {
            this._currentPoint.MoveNext();
        }
    }

    private void SwitchFlipped( Notification note )
    {
        // Check for this switch
        var data = ( (string)note.data ).Split( '|' );

        // Payload is "switchID|state"; any state other than ON stops movement.
        if ( this.SwitchID != data[0] ) return;

        // Toggle
        if ( data[1] == "ON" )
        {
            this.pathEnabled = true;
        }
        else
        {
            this.pathEnabled = false;
        }
    }
}
