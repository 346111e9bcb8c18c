using UnityEngine;
using Shooter;

public class TurretStatic : MonoBehaviour
{
        
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
