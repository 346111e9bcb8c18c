using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Three types of enemies, who are hard coded for now.
///   One type moves to the left, then returns
///   Second one comes down, comes up, then returns
///   The third comes down, goes towards the left edge of the level, then up, then back down.
/// </summary>
public class EnemySplinedSnake2 : EnemySplinedSnakeBase {

	protected override void SetupWayPoints() {
    int yMultiplier = 1;
    if (invertYCoords) {
      yMultiplier = -1;
    }
    
    List<Vector3> nodes = new List<Vector3>();
    nodes.Add(new Vector3(10, 3.5f * yMultiplier));   // 0
    nodes.Add(new Vector3(7.5f, 3.5f * yMultiplier));   // 1
    nodes.Add(new Vector3(-6.5f, 3.5f * yMultiplier));   // 2
    nodes.Add(new Vector3(-7f, 2.5f * yMultiplier));   // 3
    nodes.Add(new Vector3(-6, 1.5f * yMultiplier));  // 4
    nodes.Add(new Vector3(6, 1.5f * yMultiplier));   // 5
    nodes.Add(new Vector3(7, 0 * yMultiplier));   // 6
    nodes.Add(new Vector3(6, -1.5f * yMultiplier));   // 7
    nodes.Add(new Vector3(-6f, -1.5f * yMultiplier));  // 8
    nodes.Add(new Vector3(-7, -2.5f * yMultiplier));   // 9
    nodes.Add(new Vector3(-6f, -3.5f * yMultiplier));  // 10
    nodes.Add(new Vector3(6, -3.5f * yMultiplier));   // 11
    nodes.Add(new Vector3(7.75f, 3.5f * yMultiplier));   // 12
    nodes.Add(new Vector3(7f, 3.5f * yMultiplier));   // 13
    nodes.Add(new Vector3(0, -3f * yMultiplier));  // 14
    nodes.Add(new Vector3(-1f, -3.5f * yMultiplier));  // 15
    nodes.Add(new Vector3(-2f, -3f * yMultiplier));  // 16
    nodes.Add(new Vector3(-6.5f, 3f * yMultiplier));   // 17
    nodes.Add(new Vector3(-6.5f, 3.5f * yMultiplier));   // 18
    nodes.Add(new Vector3(-5.5f, 3.5f * yMultiplier));   // 19
    nodes.Add(new Vector3(-1, 3.5f * yMultiplier));  // 20
    nodes.Add(new Vector3(3, -3f * yMultiplier));  // 21
    nodes.Add(new Vector3(4, -3.5f * yMultiplier));  // 22
    nodes.Add(new Vector3(5, -3.5f * yMultiplier));  // 23
    nodes.Add(new Vector3(8, 0 * yMultiplier));   // 24
    nodes.Add(new Vector3(10, -3.75f * yMultiplier));  // 25
    
    _wayPoints = Helper.GetSplinedWayPoints(nodes, 0.01f);
	}
}
