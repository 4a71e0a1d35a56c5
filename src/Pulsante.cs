/*
 * Base for pressable buttons. Pressing scales the object to scalaPremuto, and releasing scales it
 * back to scalaNormale and plays the shared click sound. The subclass's AzionePulsante runs when
 * the release tween completes.
 */
using UnityEngine;

public abstract class Pulsante : MonoBehaviour {
	public Vector3 scalaPremuto;
	public Vector3 scalaNormale;
	private AudioSource audio;
	// Use this for initialization
	void Start () {
		audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		// The stored integer becomes the volume, with 1 (full volume) when the key is missing.
		audio.volume = PlayerPrefs.GetInt("Effetti", 1);
	}

	void OnMouseDown() {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scalaPremuto, "Time", 0.15f));
	}

	void OnMouseUp() {
		
		Debug.Log("Ho premuto sul pulsante");
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scalaNormale, "Time", 0.15f,
		                                       "oncompletetarget", gameObject,
		                                       "oncomplete", "AzionePulsante" ));
		// Covers a release that happens before Start has found the sound.
		if(audio==null)
		{
			audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		}
		audio.Play();
	}

	/// <summary>
	/// Invoked about 0.15 s after release, through the tween's oncomplete.
	/// </summary>
	public abstract void AzionePulsante();
}
