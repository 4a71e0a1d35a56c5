/*
 * A scene-loading button that ignores presses while disabled; Attiva sets that flag and tints the
 * sprite, using opaque white when enabled.
 */
using UnityEngine;

public class pulsanteMenuDisattivabile : PulsanteMenu {
	public Color coloreDisattivato;
	
	/// <summary>
	/// White with full alpha leaves the sprite's own colours unchanged.
	/// </summary>
	private Color coloreAttivo = new Color(1f,1f,1f,1f);
	public SpriteRenderer pulsante;
	
	bool attivato = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void AzionePulsante(){
		if (attivato == true)
			base.AzionePulsante ();
	}
	public void Attiva(bool attiva){
		if (attiva)
			pulsante.color = coloreAttivo;
		else
			pulsante.color = coloreDisattivato;
		attivato = attiva;
	}
	
	public void SetSprite(Sprite sprite){
		pulsante.sprite = sprite;
	}
}
