using UnityEngine;

/// <summary>
/// attivo is decided in set, so the action does nothing until set runs.
/// </summary>
public class PulsanteAcquistoEsperienza : Pulsante {
	//l'immagine del bottone
	private SpriteRenderer sprite;
	//riferimento al trofeostellalista
	private StellaLista stella;
	//se il pulsante attivo
	private bool attivo;
	// Use this for initialization
	public override void AzionePulsante () {
		//se ho punti esperienza sufficienti
		if(attivo) {
			SocialPlugin.acquistaStella(stella.punti_esperienza,stella.indiceStella,this);
			stella.comprata();
		}
	}

	//setto il pulsante
	public void set(StellaLista _stella) {
		stella = _stella;
		if(sprite == null) {
			sprite = GetComponent<SpriteRenderer>();
		}
		if(SocialPlugin.have_esperienza(stella.punti_esperienza)) {
			attivo = true;
			// The sprite name is "bottone" plus the points, with a "no" suffix when unaffordable.
			sprite.sprite = Resources.Load<Sprite>("TrofeiStelle/bottone"+stella.punti_esperienza);
		}
		else {
			attivo = false;
			sprite.sprite = Resources.Load<Sprite>("TrofeiStelle/bottone"+stella.punti_esperienza+"no");
		}
	}
}
