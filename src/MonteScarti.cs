using UnityEngine;

//per gestire il montescarti
public class MonteScarti : Dragable {
	public GiocatoreAttivo giocatoreAttivo;
	public Game game;
	public GameObject finestraMonteScarti;
	public GUISkin alertSkin;

	public RispostaMonteScarti[] risps;

	public Carta singolaPescata;
	public Sprite noCarte;
	public Vector3 posizioneProssima;
	private bool avvisoUltimaCarta;

	/*inizializzo la posizione della prossima carta che verrà pescata*/
	void Start () {
		posizioneProssima = transform.position;
	}
	
	void Update () {
		/* se non ci sono carte nel montescarti */
		if(GetComponent<SpriteRenderer>().sprite.name == "JR" && carte.Count != 0) {
			GetComponent<SpriteRenderer>().sprite = carte[carte.Count-1].GetComponent<SpriteRenderer>().sprite;
		}
	}

	/// <summary>
	/// Shows the joker alert until its OK button clears avvisoUltimaCarta.
	/// </summary>
	private void OnGUI() {
		if(avvisoUltimaCarta) {
			GUI.skin = alertSkin;
			GUI.Window(0, RisoluzioneGui.alert.finestra,doUltimaCartaWindow, string.Empty);
		}
	}
	private void doUltimaCartaWindow(int id) {
		GUI.Label(RisoluzioneGui.alert.testoDueRighe[0], "Non e' possibile");
		GUI.Label(RisoluzioneGui.alert.testoDueRighe[1], "scartare un Jolly");
		if(GUI.Button(RisoluzioneGui.alert.pulsanteOk, "OK")) {
			avvisoUltimaCarta = false;
		}
	}

	/*scarto la carta rilasciata sul montescarti e passo il turno*/
	public override void MouseUp(Carta carta) {
		// Drops of a card already inside the pile are ignored.
		if (carta.gameObject.transform.IsChildOf(transform)) { //se la carta è già nel montescarti ignora l'evento
			return;
		}
		
		// The card taken alone from the pile cannot be discarded straight back.
		if (singolaPescata != null && carta.seme == singolaPescata.seme && carta.numero == singolaPescata.numero) {
			game.MostraNoScarto();
			return;
		}
		/*Controllo di avere pescato*/
		if(!game.turnoGiocatore || !game.pescato) {
			game.MostraNoTurno();
			return;
		}
		// Only a successful insert ends the turn and sends the card as number and suit index.
		if(InsertCarta(carta)) {
			GetComponent<SpriteRenderer>().sprite = carta.GetComponent<SpriteRenderer>().sprite;
			carta.gameObject.layer = (int) LayerNum.World;
			game.squadre[0].giocatori[0].Turno(false);
			game.connessione.Invia(TipoRichiesta.Scarta, new string[]{""+carta.numero, ""+(int) carta.seme});
		}

	}

	void OnMouseUp() {
		// Opens only when closed and non-empty.
		if (!finestraMonteScarti.activeInHierarchy && carte.Count > 0) {
			finestraMonteScarti.SetActive(true);//attivo la finestra montescarti
			GameObject plane = finestraMonteScarti.transform.FindChild("Plane").gameObject;//trovo la texture all'interno della finestra
			int colonne = 7;
			Vector3 vettorecorrezione = new Vector3(0.3f, -1f, -0.1f);
			//calcolo della posizione delle carte all'interno della finestra
			float l = finestraMonteScarti.transform.position.x - plane.renderer.bounds.size.x / 2;
			float u = finestraMonteScarti.transform.position.y + plane.renderer.bounds.size.y / 2;
			float z = finestraMonteScarti.transform.position.z;
			int riga = -1;
			for (int i = 0; i < carte.Count; i++) {
				//se devo andare a capo
				if (i % colonne == 0) {
					riga++;
				}
				//coordinate x y z della carta

				float x = l + carte[i].renderer.bounds.size.x / 2 + carte[i].renderer.bounds.size.x * (i % colonne) + 0.3f;
				float y = u - carte[i].renderer.bounds.size.y / 2 - carte[i].renderer.bounds.size.y * riga - 0.3f;

				Vector3 pos = new Vector3(x, y, z)+vettorecorrezione;
				carte[i].transform.rotation = Quaternion.Euler(Vector3.zero); //carte ruotate ...
				carte[i].gameObject.SetActive(true);
				iTween.MoveTo(carte[i].gameObject, iTween.Hash("position", pos,
				                                               "time", 1));
			}
			// Next free slot; with 9 cards it is column 2, row 1. It is computed without the 0.3
			// margins and vettorecorrezione used for the cards.
			float x2 = l + carte[0].renderer.bounds.size.x/2 + carte[0].renderer.bounds.size.x * (carte.Count % colonne);
			float y2 = u - carte[0].renderer.bounds.size.y/2 - carte[0].renderer.bounds.size.y * (carte.Count / colonne);
			posizioneProssima = new Vector3(x2, y2, z);
			//lascio come immagine di sfondo solo la scritta No_scarti
			GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("no_scarti");
			//passo i riferimenti per i montescarti per le risposte
			risps[0].montescarti = risps[1].montescarti = this;
			/*L'operazione di scarto è disponibile solo se è il tuo turno */
			if(!game.turnoGiocatore) {
				// The discard answer (risps[0]) is offered only on the player's turn.
				risps[0].gameObject.SetActive(false);
			}
			else {risps[0].gameObject.SetActive(true);}
		}
	}

	/// <summary>
	/// A joker (numero 14) coming from a parent is refused with an alert and returns false. A card
	/// without a parent skips that check.
	/// </summary>
	public override bool InsertCarta(Carta carta) {
		Transform t = carta.transform.parent;
		if (t !=null)//prendo il giocatore corrente
		{
			Giocatore gc = t.GetComponent<Giocatore>();
			if (carta.numero == 14)//se è un jolly avviso il giocatore
			{
				avvisoUltimaCarta = true;
				return false;
			}
			//se è stato scartato un carta resetto il fatto che sta per calare
			PulsanteCala.reset();
			gc.GetCarta(carta);
		}
		//la inserisco come figlio del giocatore e abilito le azioni che può fare il giocatore
		carte.Add(carta);
		carta.gameObject.SetActive(false);
		carta.transform.parent = transform;
		carta.trascinabile = false;
		carta.ritorna = false;
		carta.giocatore = null;
		GetComponent<SpriteRenderer>().sprite = carta.GetComponent<SpriteRenderer>().sprite;
		return  true;
	}
	public void RitornaCarte() {
		finestraMonteScarti.SetActive(false);
		foreach (Carta carta in carte) {
			// The top card is offset -0.5 on z before returning.
			if (carte.IndexOf(carta) == carte.Count-1) {
				carta.transform.position = carta.transform.position + new Vector3(0, 0, -0.5f);
			}
			iTween.MoveTo(carta.gameObject, iTween.Hash("position", transform.position, 
			                                            "time", 0.5f, 
			                                            "oncomplete", "FineAnimazioneRitorno",
			                                            "oncompletetarget", gameObject,
			                                            "oncompleteparams", carta));
		}
		posizioneProssima = transform.position;
	}
	private void OnApplicationFocus(bool focusStatus) {

	}
	public void FineAnimazioneRitorno(object card) {
		Carta carta = (Carta)card;
		carta.gameObject.SetActive(false);
		// Only the top card restores the pile sprite when its animation ends.
		if (carte.IndexOf(carta) == carte.Count-1) {
			GetComponent<SpriteRenderer>().sprite = carta.GetComponent<SpriteRenderer>().sprite;
		}
	}

	/// <summary>
	/// The local player takes the whole pile. If they already drew this turn, the cards go back
	/// instead.
	/// </summary>
	public void GetMonteScartiAttivo() {
		finestraMonteScarti.SetActive(false);
		/*Controllo di non aver già pescato*/
		if (game.pescato) {
			game.MostraNoTurno();
			RitornaCarte();
			return;
		}
		game.pescato = true;
		// singolaPescata is set only when exactly one card is taken, so MouseUp can block
		// discarding it back.
		if (carte.Count == 1 ) {
			singolaPescata = carte[0];
		} else {
			singolaPescata = null;
		}
		foreach(Carta carta in carte) {
			carta.trascinabile = true;
			carta.animazione = null;
			giocatoreAttivo.InsertCarta(carta);
			carta.gameObject.layer = (int) LayerNum.Default;
		}
		
		giocatoreAttivo.riposiziona();
		// Cleared after the loop, since changing the list inside foreach would throw.
		carte.Clear();
		posizioneProssima = transform.position;
		GetComponent<SpriteRenderer>().sprite = noCarte;
		game.connessione.Invia(TipoRichiesta.PescaScarti, new string[]{});
	}
	
	/// <summary>
	/// Another player takes the whole pile; the cards animate to that player's position.
	/// </summary>
	public void GetMontescarti(Giocatore g) {
		
		//riconduco la pesca ad un giocatore
		finestraMonteScarti.SetActive(false);
		//il giocatore pesca le carte visibli nella finestra
		Vector3 posiniziale = g.transform.position;
		foreach(Carta carta in carte) {
			carta.gameObject.SetActive(true);
			g.InsertCarta(carta);
			carta.MoveTo(iTween.Hash("position", posiniziale + new Vector3(0, 0, -10),
			                         "time", 1,
			                         "oncomplete","fineAnimazioneScartoPassivo",
			                         "oncompletetarget", gameObject,
			                         "oncompleteparams", carta));
		}
		carte.Clear();
		posizioneProssima = transform.position;
		//lascio come immagine di sfondo solo la scritta No_scarti
		GetComponent<SpriteRenderer>().sprite = noCarte;
	}

	private void fineAnimazioneScartoPassivo(Carta c) {
		c.gameObject.SetActive(false);
		Destroy(c);
	}
}
