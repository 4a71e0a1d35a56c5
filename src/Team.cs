using System.Collections.Generic;
using UnityEngine;
public class Team : MonoBehaviour{
	
	[HideInInspector]
	public List<cellaMatriceCombi>[] matriceCombi;
	public bool pozzetto;
	public CombinazioneCreata prefabCombiCreata;
	public CombinazioneNuova combiNuova;
	public bool partitaChiusa;
	public Game game;
	public static int combinazioniPerRigaI = 6;
	public static int combinazioniPerRiga = 1;
	public int PuntiInMano;
	[HideInInspector]
	public static int cartePerColonna = 12;
	public static float offSetX = 1.3f;
	float offsetY = -4.612099f;
	public bool burraco;
	
	public Giocatore[] giocatori = new Giocatore[2];
	
	public List<CombinazioneCreata> combinazioni = new List<CombinazioneCreata>();
	
	int numeroRighe = 2;
	// Colonne guadagnate da questa squadra a griglia piena: i valori statici restano quelli dello schermo.
	int colonneAggiunte = 0;

	public class cellaMatriceCombi{
		public CombinazioneCreata combi;
	}

	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		matriceCombi = new List<cellaMatriceCombi>[numeroRighe];
		for(int i = 0; i < numeroRighe; i++){
			matriceCombi[i] = new List<cellaMatriceCombi>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public bool Burraco(){
		return burraco;
	}

	/// <summary>
	/// The meld is added to combinazioni before its position is computed, so a grid relayout also
	/// moves it. On the local player's turn the first three cards are sent to the opponent, so
	/// carte needs at least three.
	/// </summary>
	public CombinazioneCreata NuovaCombinazione(List<Carta> carte){
		CombinazioneCreata combi = Instantiate(prefabCombiCreata);
		combi.game = game;
		combi.transform.parent = transform;
		combinazioni.Add(combi);
		game.SuonoCombinazione.Play();
		Vector2 pos = NewCombiPositionXY(combi);
		// Each later meld gets a lower z (the third sits at -0.3), so it is drawn in front of
		// earlier ones.
		Vector3 posCombi = new Vector3(pos.x,pos.y,-(0.1f*combinazioni.Count));
		combi.transform.position = posCombi;
		combi.posZ = -(0.1f*combinazioni.Count);
		combi.team = this;
		foreach(Carta carta in carte){
			combi.InsertCarta(carta);
		}
		 if(game.turnoGiocatore){
		game.connessione.Invia(TipoRichiesta.CreaCombinazione,
			""+carte[0].numero,
			""+(int)carte[0].seme,
			""+carte[1].numero,
			""+(int)carte[1].seme,		                       
			""+carte[2].numero,
			""+(int)carte[2].seme);
		 }
		return combi;
	}
	
	public int GetNumeroCombinazioni(){
		return combinazioni.Count;
	}

	public void setCombinazioniCreatePosition(CombinazioneCreata combinazione){
	}
	/// <summary>
	/// Fills row 0 left to right, then row 1. Cells are offSetX (0.2 less per column gained) apart in x and offsetY apart in y.
	/// </summary>
	Vector2 NewCombiPositionXY(CombinazioneCreata combi){
		cellaMatriceCombi cella = new cellaMatriceCombi();
		cella.combi = combi;
		for(int i = 0; i < numeroRighe; i++){
			for(int j = 0; j < combinazioniPerRiga + colonneAggiunte; j++){
				if(matriceCombi[i].Count - 1 < j){
					matriceCombi[i].Add(cella);
					float x = transform.position.x + (offSetX - 0.2f*colonneAggiunte)*j;
					float y = transform.position.y + offsetY*i;
					// A row-1 meld sits under the meld in the same column of row 0, so both get
					// attivaRestringi.
					if(i == 1){
						matriceCombi[0][j].combi.attivaRestringi();
						matriceCombi[1][j].combi.attivaRestringi();
					}
					return new Vector2(x,y);
				}
			}
		}
		// When the grid is full this team's grid gains a column and its spacing tightens by 0.2;
		// the other team and later matches keep the shared starting values.
		colonneAggiunte++;
		
		matriceCombi = new List<cellaMatriceCombi>[numeroRighe];
		for(int i = 0; i < numeroRighe; i++){
			matriceCombi[i] = new List<cellaMatriceCombi>();
		}
		
		// Capacity grows from 2k to 2k+2 while there are 2k+1 melds, so this recursion always
		// finds a cell.
		for(int i = 0; i < combinazioni.Count; i++){
			CombinazioneCreata c = combinazioni[i];
			Vector2 combiPosition = NewCombiPositionXY(c);
			iTween.MoveTo(c.gameObject,iTween.Hash("time",1,"position",new Vector3(combiPosition.x,combiPosition.y,-(0.1f*i))));
		}
		
		// The zero vector is only a start point. The MoveTo above carries every meld, this one
		// included, to its cell.
		return new Vector2();
	}
	public int getNumeroBurracoPuliti(){
		int num = 0;
		foreach(CombinazioneCreata c in combinazioni){
			if(c.burraco == 2){
				num++;
			}
		}
		return num;
	}
}
