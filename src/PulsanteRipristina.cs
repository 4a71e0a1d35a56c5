/*
 * Shows the mex object when pressed.
 */
using UnityEngine;

public class PulsanteRipristina : Pulsante{
	public GameObject mex;
		
	public override void AzionePulsante(){
		mex.SetActive (true);
	}
}
