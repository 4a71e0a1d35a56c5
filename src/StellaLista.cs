using UnityEngine;

public class StellaLista : MonoBehaviour {
	
	public string indiceStella;
	
	public int punti_esperienza;
	public float euro;
	
	SpriteRenderer stella;
	SpriteRenderer azione;
	SpriteRenderer faccia;
	GameObject effettoClick;
	
	public BoxAcquistoStella box;
	public BoxInfoAttivo attivo;
	
	[HideInInspector]
	public Sprite spriteFaccia;
	
	/// <summary>
	/// Left at 0 (to buy) unless Start finds this entry in the prefs.
	/// </summary>
	int stato; // 0 da comprare, 1 da usare, 2 ultilizzato
	
	AudioSource audio;
	
	public Screenshot screenshot;

	// Use this for initialization
	void Start () {
		
		audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		
		effettoClick = transform.FindChild("effettoClick").gameObject;
		stella = effettoClick.transform.FindChild("stella").GetComponent<SpriteRenderer>();
		faccia = effettoClick.transform.FindChild("faccia").GetComponent<SpriteRenderer>();
		azione = transform.FindChild("azione").GetComponent<SpriteRenderer>();
		spriteFaccia = faccia.sprite;
		
		// se haky è applicata
		if(PlayerPrefs.HasKey("stella_applicata") && 
			string.Compare(indiceStella, string.Empty + PlayerPrefs.GetInt("stella_applicata")) == 0){
				// se è quella applicata va renderizzata subito e non passa per il controllo di lista comprata
				attivo.set(this);
				screenshot.setFaccia(faccia.sprite);
				stato = 2;
		}else{
			string stelle = PlayerPrefs.GetString("stelle_comprate");
			if(stelle.Length != 0){
				string[] sprites = stelle.Split(',');
				foreach (string s in sprites) {
					if(string.Compare(indiceStella, s) == 0){
						stato = 1;
	                    break;                        
					}
				}
			}
		}
		
		// controllo in base alla lista comprata.
	
		switch(stato){
			case 1:
				comprata();
				break;
			case 2:
				attiva();
				// The applied entry also registers itself as active in the purchase box.
				box.setAttiva(this);
				break;
		}
		// verifico la stella
		if(PlayerPrefs.HasKey("id_utente")){
			stella.sprite = Stella.GetStellaPartite(PlayerPrefs.GetInt("giocate"), PlayerPrefs.GetInt("vinte"));
		}
		
	}
	
	void OnMouseUp(){
		Click();
	}

	/// <summary>
	/// onClick.
	/// </summary>
	public void Click(){
		// Shrinks on click; ritornaScala runs on completion and restores scale 1.
		iTween.ScaleTo(effettoClick.gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(0.8f, 0.8f, 0.8f), 
	        "oncomplete", "ritornaScala", "oncompletetarget", gameObject));
		// scegliere la stessa che l'altra azione
        if(stato == 0){
            box.Apri(this);
			attivo.chiudi();
        }else{
            box.chiudi();
            if(stato == 1){
				attiva();
                box.setAttiva(this);
            }else{
				// la mia nuova faccia
				attivo.apri();
			}
        }
		// Fetched again if Start has not yet run or the reference was lost.
		if(audio == null){
			audio = Camera.main.transform.FindChild("click").GetComponent<AudioSource>();
		}	
		audio.Stop();
		audio.Play();
	}
	
	/// <summary>
	/// Comprata this instance.
	/// </summary>
	public void comprata(){
		azione.sprite = Resources.Load<Sprite>("TrofeiStelle/cambia");
		stato = 1;
		box.chiudi();
		azione.sortingOrder = 0;
		stella.sortingOrder = 0;
	}

	/// <summary>
	/// Attiva this instance.
	/// </summary>
	public void attiva(){
		azione.sprite = Resources.Load<Sprite>("TrofeiStelle/attivo");
		stato = 2;
		box.chiudi();
		// applicaStella parses indiceStella with int.Parse, so it must be numeric. The choice is
		// stored locally even without a registered user.
		SocialPlugin.applicaStella(indiceStella, this);
	}
	
	/// <summary>
	/// Ritornas the scala.
	/// </summary>
	void ritornaScala(){
        iTween.ScaleTo(effettoClick.gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(1f, 1f, 1f)));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
