/*
 * Buys the star given to set() as the half-price product, only when the player has half its
 * punti_esperienza; set() checks this and picks the matching sprite.
 */
using UnityEngine;

public class PulsanteAcquistoMezzo : Pulsante{
	SpriteRenderer sprite;
	StellaLista stella;
	bool attivo = false;
	
	public override void AzionePulsante(){
		if (attivo == false) return;
		// The half-price product sits after the full one: index "3" gives 7, where the full-price
		// button uses 6.
		AcquistoUniBill.acquista(int.Parse(stella.indiceStella)*2 + 1, new delegatoAcquisto(OkAcquisto), null);
	}
	
	public void set(StellaLista _stella){
		this.stella = _stella;
		if (sprite == null)
			sprite = GetComponent<SpriteRenderer>();
		if (SocialPlugin.have_esperienza(stella.punti_esperienza/2)){
			attivo = true;
			sprite.sprite = Resources.Load<Sprite>("TrofeiStelle/bottone"+stella.euro*100+"M");
		}else{
			attivo = false;
			sprite.sprite = Resources.Load<Sprite>("TrofeiStelle/bottone"+stella.euro*100+"Mno");
		}
	}
	
	public void OkAcquisto(){
		// Passes half the experience points, where the full-price button passes 0.
		SocialPlugin.acquistaStella(stella.punti_esperienza/2, stella.indiceStella, this);	
		stella.comprata();
	}
}
