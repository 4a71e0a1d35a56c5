using UnityEngine;

/// <summary>
/// Only holds the mazzo vector set in the Inspector.
/// </summary>
public class Misure : MonoBehaviour {
	public Vector2 mazzo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
