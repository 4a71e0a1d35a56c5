/*
 * Leaves the match by closing the game's connection, if there is one, and loading scene index 2.
 */
using UnityEngine;

public class PulsanteAbbandonaPartita : Pulsante {
	public Game game;
	// Use this for initialization
	public override void AzionePulsante() {
		if(game.connessione != null)
			game.connessione.chiudi();
		Application.LoadLevel(2);
		
	}
}
