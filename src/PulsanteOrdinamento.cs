/*
 * Calls Ordina on the active player with perNumero and plays the game's sort sound; Apri and
 * Chiudi scale its x to 1 or 0 after a delay.
 */
using UnityEngine;

public class PulsanteOrdinamento : Pulsante {
	
	public Giocatore giocatoreAttivo;
	public bool perNumero;
	
	public Game game;
	
	public override void AzionePulsante(){
		Debug.Log("Ordinamento Avviato");
		giocatoreAttivo.Ordina(perNumero);
		game.SuonoOrdina.Play();
	}
	
	public void Apri(float delay){
		iTween.ScaleTo(gameObject,iTween.Hash("x", 1, "time", 0.25f,"delay",delay));
	}
	
	public void Chiudi(float delay){
		iTween.ScaleTo(gameObject,iTween.Hash("x", 0, "time", 0.25f,"delay",delay));		
	}
}
