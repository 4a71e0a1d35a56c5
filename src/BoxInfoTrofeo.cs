/*
 * Fills a trophy detail panel: apri closes the active-star box and writes the image, the
 * upper-cased name, a two-line description and the completion status, then drops the panel into
 * view. chiudi slides it back down.
 */
using UnityEngine;

public class BoxInfoTrofeo : MonoBehaviour {
	public SpriteRenderer immagine;
	public TextMesh nome;
	public TextMesh descrizione1;
	public TextMesh descrizione2;
	public TextMesh stato;
	public TextMesh percentuale;
    public BoxInfoAttivo attivo;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void apri(Trofeo t) {
        attivo.chiudi();

		immagine.sprite = t.sprite;
		
		nome.text = t.nome.ToUpper();
		
		
		
		// Descriptions of 35 or more characters break at the last space in the first 35; with that
		// space at index 30, characters 0–29 go on line one and 31 onward on line two.
		if(t.descrizione.Length>=35) {
			string descrizioneCorta = t.descrizione.Substring(0,35);
			int trovaSplit = descrizioneCorta.LastIndexOf(' ');
			descrizione1.text = t.descrizione.Substring(0,trovaSplit); 
			descrizione2.text = t.descrizione.Substring(trovaSplit+1);
		} else {
			descrizione1.text = t.descrizione;
			descrizione2.text = string.Empty;
		}

		
		// Only exactly 100 shows as complete, in green.
		if(t.completamento==100) {
			stato.text="Completato";
			stato.color = Color.green;
			percentuale.color = Color.green;
		} else {
			stato.text="Da completare";
			stato.color = Color.yellow;
			percentuale.color = Color.yellow;
		}
		percentuale.text = t.completamento+"%";

        iTween.MoveTo(gameObject, iTween.Hash("time", 1, "position", new Vector3(transform.position.x, -23.82299f, transform.position.z), "easetype", iTween.EaseType.easeOutBounce));
	}

	public void chiudi() {
        iTween.MoveTo(gameObject, iTween.Hash("time", 1, "position", new Vector3(transform.position.x, -33.01025f, transform.position.z)));
	}
}
