/*
 * Acts as the staging area where the player builds a new meld of up to three cards, fanned out in
 * a fixed pattern. When the third card lands, the cards either go to the team as a new meld
 * straight away or wait behind a confirmation window, depending on a stored preference. "No" in
 * that window returns only the last card to the hand. AnnullaTutto returns every staged card and
 * resets the meld state.
 */
using UnityEngine;
using System.Collections;

public class CombinazioneNuova : Combinazione {

	private bool mostraFinestra = false;
	public AnnullaCombinazione annullaCombinazione;
	private Carta ultima;

	/// <summary>
	/// 1 means the meld is created without asking and 0 means a confirmation window is shown.
	/// PlayerPrefs.GetInt returns 0 when the key is missing, so asking is the default.
	/// </summary>
	private int richiediInserimento = 1;

	// Use this for initialization
	void Start () {
		richiediInserimento = PlayerPrefs.GetInt("richiediInserimento");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hands the staged cards to the team as a new meld, then empties this area and clears the
	/// jolly, pinella and type flags for the next meld.
	/// </summary>
	private void trasformaInCreata(){
		ultima = null;
		team.NuovaCombinazione (carte);
		carte.Clear();
		posizionePinella = -1;
		posizioneJolly = -1;
		isTris = false;
		isScala = false;
	}

	void DoWindow (int windowID){
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [0] ,"Sicuro di voler creare");
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [1] ,"la combinazione?");
		if (GUI.Button (RisoluzioneGui.alert.pulsantiCreaCombi [0], "Si")) {
			trasformaInCreata();
			mostraFinestra = false;
			//richiesta di fine turno
			team.giocatori [0].Turno (true);
		}
		
		if (GUI.Button (RisoluzioneGui.alert.pulsantiCreaCombi [1], "No")) {
			AnnullaCarta(ultima);
			mostraFinestra = false;

			//richiesta di fine turno  -> rimesso il turno per permettere altre combinazioni
			team.giocatori [0].Turno (true);
		}
		// Creates the meld and stores 1, so from then on both this session and later ones skip the
		// question.
		if (GUI.Button (RisoluzioneGui.alert.pulsantiCreaCombi [2], "Sempre")) {
			trasformaInCreata();
			PlayerPrefs.SetInt("richiediInserimento",1);
			richiediInserimento = 1;
			mostraFinestra = false;
			//richiesta di fine turno
			team.giocatori [0].Turno (true);
		}
	}

	void OnGUI(){

		if (mostraFinestra && richiediInserimento == 0) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoWindow ,string.Empty);
		} else if (mostraFinestra && richiediInserimento == 1) {
			trasformaInCreata();
			mostraFinestra = false;
		} else if (this.mostraNoBurraco) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoNoBurracoWindow ,string.Empty);		
		} else if (this.mostraNoScarto) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoNoScartoWindow ,string.Empty);		
		}
	}

	public override void MouseUp(Carta carta){
		// Cards beyond the third are ignored. An accepted card can no longer be dragged or sent
		// back on its own.
		if(carte.Count < 3 && InsertCarta (carta)){
			carta.ritorna = false;
			carta.trascinabile = false;
			if (carte.Count == 3) {
				mostraFinestra = true;
				ultima = carta;
				// Pauses the turn while the confirmation window is open. Every button in DoWindow
				// calls Turno(true) again.
				if (richiediInserimento == 0) {
                    team.giocatori [0].Turno (false);
				}
			}
		}
	}

	public override bool InsertCarta(Carta carta){
		if(!game.turnoGiocatore)
			return false;
		if(base.InsertCarta (carta)){
			Posiziona(carta, false);
			return true;
		}
		return false;
	}

	public override void Posiziona(Carta carta, bool r){
		carta.gameObject.layer = (int) LayerNum.World;

		Vector3 objScale = new Vector3(0.8404551f, 0.8404551f,
		                               0.8404551f);
		if(carta.animazione == null) {
			carta.animazione = new Hashtable();
		}
		Vector3 posizioneCarta;
		float angolo;
		// Carte.Count already includes the new card, so it picks that card's slot. The first card
		// goes left, tilted 13.46°, the third goes right, tilted −22.03°, and z steps −0.25 per
		// slot so later cards sit in front.
		if (carte.Count == 1) {
			posizioneCarta = new Vector3(-0.2580860f, 0.04f,  -0.25f);
			angolo = 13.45929f;
		} else if (carte.Count == 2) {
			posizioneCarta = new Vector3(-0.05834144f,0.04f,-0.5f);
			angolo = -4.465881f;
		} else {
			posizioneCarta = new Vector3(0.09463963f,-0.04f,-0.75f);
			angolo = -22.03406f;
		}


		// Reuses the card's own animazione hashtable, created on first use, for the move tween.
		carta.animazione["position"] = posizioneCarta;
		carta.animazione["time"] = 1;
		carta.animazione["islocal"] = true;
		iTween.MoveTo	(carta.gameObject,carta.animazione);
		iTween.ScaleTo (carta.gameObject, iTween.Hash("scale",objScale,"time",1));
		iTween.RotateTo(carta.gameObject,iTween.Hash("z",angolo,"time",1));
		carta.transform.parent = this.transform;
		
		
		team.giocatori [0].GetCarta (carta);
	}
	
	public void AnnullaTutto(){

		GiocatoreAttivo attivo = team.giocatori [0] as GiocatoreAttivo;
		foreach (Carta carta in carte) {
			carta.trascinabile = true;
			carta.gameObject.layer = (int) LayerNum.Default;
			attivo.InsertCarta(carta);
			iTween.MoveTo (carta.gameObject, iTween.Hash("position" , attivo.PosizioneCarta(carta),
			                                             "time" , 1.5f ,
			                                             "islocal" , false));
			iTween.ScaleTo (carta.gameObject, iTween.Hash("scale" , new Vector3(1.2f,1.2f,1.0f) ,
			                                              "time" , 1.5f) );
			iTween.RotateTo (carta.gameObject, iTween.Hash("z" , 0 , "time" , 1.5f) );
		}
		posizionePinella = -1;
		posizioneJolly = -1;
		isTris = false;
		isScala = false;
		carte.Clear();
		
	}

	/// <summary>
	/// The pinella index is checked before Remove, which would shift the indices.
	/// </summary>
	private void AnnullaCarta(Carta carta){
		GiocatoreAttivo attivo = team.giocatori [0] as GiocatoreAttivo;
		carta.trascinabile = true;
		attivo.InsertCarta(carta);
		iTween.MoveTo (carta.gameObject, iTween.Hash("position" , attivo.PosizioneCarta(carta),
		                                             "time" , 1.5f ,
		                                             "islocal" , false));
		iTween.ScaleTo (carta.gameObject, iTween.Hash("scale" , new Vector3(1.2f,1.2f,1.2f) ,
		                                              "time" , 1.5f) );
		iTween.RotateTo (carta.gameObject, iTween.Hash("z" , 0 , "time" , 1.5f) );
		if(posizionePinella == carte.IndexOf (carta)) {
			posizionePinella = -1;
		}
		carte.Remove(carta);
		carta.gameObject.layer = (int) LayerNum.Default;
		ultima = null;
	}
}
