using UnityEngine;

public abstract class Dragable : Contenitore {

	// Use this for initialization
	protected Dragable () {}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Receives a card dropped here. Each subclass decides whether to accept it.
	/// </summary>
	public abstract void MouseUp(Carta carta);
}
