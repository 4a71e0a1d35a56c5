/*
 * Opens the alert window and hides the game GUI, either on press or when Escape is pressed.
 */
using UnityEngine;

public class PulsanteEsci : Pulsante {
	public GameObject FinestraAlert;
	public Game game;
	public override void AzionePulsante(){
		FinestraAlert.SetActive (true);
		game.mostraGui = false;
	}
	
	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape))
			AzionePulsante();
	}
}
