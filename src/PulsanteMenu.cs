/*
 * Loads the scene numbered numeroScena asynchronously when pressed.
 */
using UnityEngine;

public class PulsanteMenu : Pulsante {
	
	public int numeroScena;
	
	public override void AzionePulsante(){
		Application.LoadLevelAsync(numeroScena);
	}
}
