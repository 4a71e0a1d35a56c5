using UnityEngine;

/// <summary>
/// Flags "RegChiamata" before loading the scene, so that scene knows registration was asked for.
/// </summary>
public class PulsanteRegistrazione : PulsanteMenu {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void AzionePulsante(){
		PlayerPrefs.SetInt("RegChiamata",1);
		base.AzionePulsante ();
	}
}
