/*
 * Loads scene 2 synchronously when pressed.
 */
using UnityEngine;

public class PulsanteIndietro : Pulsante {

	public override void AzionePulsante(){
		Application.LoadLevel(2);
	}
}
