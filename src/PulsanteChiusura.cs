/*
 * Quits the application when pressed.
 */
using UnityEngine;

public class PulsanteChiusura : Pulsante {
	
	public override void AzionePulsante(){
		Application.Quit();
	}
}
