/*
 * Slides the button group down and shows the popup, activating it before scaling it to full size
 * so the tween is visible.
 */
using UnityEngine;

public class PulsanteIxvanor : Pulsante {
	
	public SocialPlugin plugin;
	public GameObject pulsanti;
	public GameObject popup;
	
	public override void AzionePulsante(){
		iTween.MoveTo(pulsanti,iTween.Hash("position", new Vector3(0,-13.67481f,0),"time",1));
		popup.SetActive(true);
		iTween.ScaleTo(popup, iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 1));
	}
}
