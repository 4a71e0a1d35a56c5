/*
 * Answers the take-the-discard-pile prompt: true takes the pile, logs it and plays a sound, while
 * false returns the cards.
 */
using UnityEngine;

public class RispostaMonteScarti : Pulsante {
	
	public bool response;
	public MonteScarti montescarti;
	public Game game;
	
	public override void AzionePulsante()
	{
		if( response )
		{
			Analytics.Evento("Burraco", "Partite", "Gioco", "ScartiPresi", 0 );
			montescarti.GetMonteScartiAttivo();
			game.SuonoCartaTavolo.Play();
		}
		else
		{
			montescarti.RitornaCarte();
		}
	}
}
