/*
 * Shows one trophy tile. On start it asks SocialPlugin for the completion of trophy indice, and
 * only at exactly 100 does it show the unlocked sprite and the light-blue background. Particles
 * play only if the plugin says the trophy was just completed. Pressing shrinks the tile to unit
 * scale; releasing restores its larger scale, opens the info box on this trophy and plays the
 * click sound.
 */
using UnityEngine;

public class Trofeo : MonoBehaviour {
	public string nome;
	public string descrizione;
	public int indice;
	public Sprite sprite;
	SpriteRenderer sp;
	public BoxInfoTrofeo box;
	[HideInInspector]
	public int completamento;
	AudioSource audio;
	public SpriteRenderer spriteScreen;
	public SpriteRenderer sfondoScreen;
	public Sprite sfondoAzzurro;
	public ParticleSystem particellare1,particellare2;
	
	// Use this for initialization
	void Start () {
		audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		completamento = SocialPlugin.statoTrofeo(indice);
		if(completamento == 100){
			sp = transform.FindChild("sprite").GetComponent<SpriteRenderer>();
			sp.sprite = sprite;
			
			spriteScreen.sprite = sprite;
			sfondoScreen.sprite = sfondoAzzurro;
			
		}
		if(SocialPlugin.trofeoAppenaCompletato(indice)){
			particellare1.Play();
			particellare2.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"Time",0.15f));
	}
	void OnMouseUp(){
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(1.219543f,1.265848f,1f),"Time",0.15f,"oncompletetarget",gameObject));
		box.apri(this);
		if(audio == null)
			audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		// Stopping first makes repeated taps restart the click from its beginning.
		audio.Stop();
		audio.Play();
	}
}
