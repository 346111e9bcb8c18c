/*
 * Static helpers for angles, random picks, path sampling and saving. Path points are built around
 * zero-based input shifted by the main camera's position, and saved data round-trips as XML in one
 * PlayerPrefs string.
 */
using UnityEngine;
using System.Collections.Generic;
using Splines;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

public class Helper : MonoBehaviour {

    /// <summary>
    /// Returns degrees from A to B in the range -180 to 180, ignoring z; (0,0) to (0,1) gives 90.
    /// </summary>
    public static float GetAngle (Vector3 pointA, Vector3 pointB) {

        float deltaX = pointB.x - pointA.x;
        float deltaY = pointB.y - pointA.y;
        
        return Mathf.Atan2 (deltaY, deltaX) * 180 / Mathf.PI;
    }

    // rotation of gameobject expressed as euler angles but stored as floats.
    public static Vector2 GetForceVectorFromRotation (float rotation) {
		// Turns the right vector by rotation degrees about z and scales it to length 25, so 90
		// gives (0,25).
		return (Quaternion.AngleAxis(rotation, Vector3.forward) * Vector3.right) * 25;
    }

    public static Vector2 GetNormalizedForceVectorFromRotation (float rotation) {
		return (Quaternion.AngleAxis(rotation, Vector3.forward) * Vector3.right).normalized;
    }

    /// <summary>
    /// Gives the zero vector when both positions match, because normalizing zero yields zero.
    /// </summary>
    public static Vector2 GetRelativeVector(Vector2 myPosition, Vector2 objectPosition) {
		return (objectPosition - myPosition).normalized * 25;
    }

    public static int GetZeroOrOne() {
        return Random.Range(0, 100) < 50 ? 0 : 1;
    }

    public static int GetOneTwoOrThree() {
        // Range over ints excludes 100, so 0–32 gives 1, 33–65 gives 2 and 66–99 gives 3, which
        // makes 3 slightly more likely (34 of 100).
        int rValue = Random.Range(0, 100);
        return rValue < 33 ? 1 : (rValue < 66 ? 2 : 3);
    }

    public static int GetOneToFour() {
        int rValue = Random.Range(0, 100);
        return rValue < 25 ? 1 : (rValue < 50 ? 2 : (rValue < 75 ? 3 : 4));
    }

    public static Vector3 ScreenCentre() {
        // With no object tagged MainCamera this is null, and the next line throws.
        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Vector3 cameraPosition = mainCamera.transform.position;
        return new Vector3(cameraPosition.x, cameraPosition.y, 0);
    }

	// Adjust waypoints from a 0,0 base to cameras position with z = 0
	public static List<Vector3> AdjustVectorsToScreen(List<Vector3> vectors) {
		Vector3 centre = ScreenCentre();
		return vectors.Select (v => v + centre).ToList ();
	}

    public static WayPoints GetSplinedWayPoints(List<Vector3> zeroBasedPoints, float increment) {
		CRSpline spline = new CRSpline (AdjustVectorsToScreen (zeroBasedPoints).ToArray ());
		List<Vector3> splinedPoints = new List<Vector3>();
		splinedPoints.Add(spline.Interp(0));
        // The loop stops below 1, so the end point is appended after it; an increment of 0.25
        // samples 0, 0.25, 0.5 and 0.75 inside the loop.
        for(float p = 0;p < 1.0f; p+=increment) {
			splinedPoints.Add(spline.Interp(p));
		}
		splinedPoints.Add(spline.Interp(1));
        return new WayPoints(splinedPoints);
    }

	public static List<Vector2> GetCubezPoints (Vector2  start, Vector2 ctrl1, Vector2 ctrl2, Vector2 end, float increment) {
		// The constructor takes the end point second and the control points last, in a different
		// order from this method's parameters.
		CubicBez bezier = new CubicBez (start, end, ctrl1, ctrl2);
		List<Vector2> points = new List<Vector2> ();
		// Accumulated float steps can overshoot 1, so the end point is included only when the sum
		// reaches it exactly, as it does with 0.25.
		for(float x = 0; x <= 1f; x+=increment) {
			points.Add ((Vector2)bezier.Interp (x));
		}
		return points;
	}

	public static SavedData GetSavedData() {
		string xmlSavedData = PlayerPrefs.GetString("SavedData");
		if (xmlSavedData == string.Empty) {
            // Create new instance which will set the default values
            SavedData savedData = new SavedData();
            // Immediately save it
            SaveGameData(savedData);
            // Return it
            return savedData;
		}

        XmlSerializer deserializer = new XmlSerializer(typeof(SavedData));
        TextReader reader = new StringReader(xmlSavedData);
        return (SavedData) deserializer.Deserialize(reader);
	}

    public static void SaveGameData(SavedData savedData) {
		XmlSerializer serializer = new XmlSerializer(typeof(SavedData));
		TextWriter writer = new StringWriter(); 
	    serializer.Serialize(writer, savedData); 
		// Written under the same key that GetSavedData reads.
		PlayerPrefs.SetString("SavedData", writer.ToString());
	}
}
