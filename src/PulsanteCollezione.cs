/*
 * Asks classifica to show collection numeroCollezione when pressed, while Selezionato swaps
 * between the selected and unselected sprites.
 */
using UnityEngine;

public class PulsanteCollezione : Pulsante{
	
	public int numeroCollezione;
	public Classifica classifica;
	
	public Sprite spriteSel;
	public Sprite spriteNonSel;
	
	public override void AzionePulsante(){
		classifica.VisualizzaCollezione(numeroCollezione);
	}
	
	public void Selezionato(bool selezionato){
		// Looked up on each call rather than cached.
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (selezionato){
			sprite.sprite = spriteSel;
		}else{
			sprite.sprite = spriteNonSel;
		}
	}
}
