using UnityEngine;

public class EnemyUFO : EnemyBase {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
