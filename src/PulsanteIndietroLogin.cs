using UnityEngine;

/// <summary>
/// Slides the button group down and shrinks the popup; when the scale ends, iTween calls fineAnim
/// by name to deactivate the popup.
/// </summary>
public class PulsanteIndietroLogin : Pulsante{

	public GameObject pulsanti;
	public GameObject popup;

	
	public override void AzionePulsante(){
		iTween.MoveTo(pulsanti,iTween.Hash("position", new Vector3(0,-11.89271f,0),"time",1));
		iTween.ScaleTo(popup, iTween.Hash("scale", new Vector3(0.01369095f,0.01369095f,0.01369095f), "time", 0.7f, "oncompletetarget", gameObject, "oncomplete", "fineAnim"));

	}

	/// <summary>
	/// Keep this method public and keep its name, since iTween finds it from the "fineAnim" string.
	/// </summary>
	public void fineAnim(){
	
		popup.SetActive(false);
	}
}
