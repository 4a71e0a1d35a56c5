/*
 * Toggles an audio setting stored in PlayerPrefs under NomePlayerPref, with 1 meaning on and a
 * missing key counted as on, and mirrors it in the logo and light sprites.
 */
using UnityEngine;

public class PulsanteAudioMenu : Pulsante {

	public Sprite ImmagineOn;
	public Sprite ImmagineOff;
	public Sprite LuceVerde;
	public Sprite LuceRossa;
	public SpriteRenderer Logo;
	public SpriteRenderer Luce;
	public string NomePlayerPref;
	int valPlayerPref;

	// Use this for initialization
	void Awake () {
		if (!PlayerPrefs.HasKey (NomePlayerPref))
						valPlayerPref = 1;
				else
						valPlayerPref = PlayerPrefs.GetInt (NomePlayerPref);
		ImpostaLogo ();
	}

	public override void AzionePulsante(){
		if (valPlayerPref == 1)
						valPlayerPref = 0;
				else
						valPlayerPref = 1;	
		PlayerPrefs.SetInt (NomePlayerPref, valPlayerPref);
		if(NomePlayerPref=="Effetti")
			Camera.main.transform.FindChild("click").GetComponent<AudioSource> ().volume = valPlayerPref;
		else
			GameObject.Find("musica").GetComponent<AudioSource>().volume = valPlayerPref;
		ImpostaLogo ();
	}

	void ImpostaLogo(){
		if (valPlayerPref == 1) {
						Logo.sprite = ImmagineOn;
						Luce.sprite = LuceVerde;
				} else {
						Logo.sprite = ImmagineOff;
						Luce.sprite = LuceRossa;
				}
	}


}
