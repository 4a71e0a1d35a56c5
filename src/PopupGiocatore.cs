/*
 * Fills and animates the player info popup. setInfoGiocatore writes the stats and shows them in
 * place of the not-registered notice. Apri and Chiudi scale the popup over one second and record
 * the state in aperto.
 */
using UnityEngine;

public class PopupGiocatore : MonoBehaviour {
	public TextMesh nome;
	public TextMesh giocate;
	public TextMesh vinte;
	public TextMesh rating;
	public TextMesh data;
	public TextMesh punti;

	public GameObject testoNome;
	public GameObject nonRegistrato;
	public bool aperto;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//setto le informazioni iniziali del giocatore
	public void setInfoGiocatore(Giocatore g) {
		// A giocate value of -1 leaves the texts untouched and keeps the not-registered notice
		// visible.
		if(g.giocate != -1) {
			nome.text = g.nome;
			giocate.text = "Partite Giocate: "+g.giocate;
			vinte.text = "Partite Vinte: "+g.vinte;
			// Wins divided by games, to two decimals. Example: 7 of 20 gives 0.35, and 0 games
			// gives 0.00 instead of dividing by zero.
			rating.text = "Rating: "+(g.giocate > 0 ? (float)g.vinte/g.giocate : 0f).ToString("0.00");
			data.text = "Gioca dal "+g.data;
			punti.text = "Victory Point: "+g.punti;
			nome.gameObject.SetActive(true);
			giocate.gameObject.SetActive(true);
			vinte.gameObject.SetActive(true);
			rating.gameObject.SetActive(true);
			data.gameObject.SetActive(true);
			punti.gameObject.SetActive(true);
			nonRegistrato.SetActive(false);
		}
	}

	//apro il popup
	public void Apri() {
		iTween.ScaleTo(gameObject, iTween.Hash("time", 1,
		                                       "scale", new Vector3(0.7692308f,0.7692308f,1f)));
		// Set when the animation starts, not when it finishes.
		aperto = true;
	}

	//chiudo il popup
	public void Chiudi() {
		iTween.ScaleTo(gameObject, iTween.Hash("time", 1,
		                                       "scale", new Vector3(0.07199962f,0.07199962f,1f)));
		aperto = false;
	}
}
