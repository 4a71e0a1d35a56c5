/*
 * Buys the star given to set() at full price, using twice its index as product, and OkAcquisto
 * then records the purchase and marks the star bought.
 */
using UnityEngine;




public class PulsanteAcquistoEuro : Pulsante{
	SpriteRenderer sprite;
	StellaLista stella;
	
	public override void AzionePulsante(){
		AcquistoUniBill.acquista(int.Parse(stella.indiceStella)*2, new delegatoAcquisto(OkAcquisto), null);
	}
	
	public void set(StellaLista _stella){
		this.stella = _stella;
		if (sprite == null)
			sprite = GetComponent<SpriteRenderer>();
		sprite.sprite = Resources.Load<Sprite>("TrofeiStelle/bottone"+stella.euro*100);
	}
	
	public void OkAcquisto(){
		SocialPlugin.acquistaStella(0, stella.indiceStella, this);	
		stella.comprata();
	}
}
