/*
 * Shows a team's end-of-hand score breakdown in child TextMesh labels. Awake looks the labels up
 * once by child name, SetPunteggi adds up the team's points, writes each part and returns the
 * total, and SetVictoryPoints fills the victory-point label on its own. Awake must have run before
 * either setter is called.
 */
using UnityEngine;

public class PunteggioSquadra : MonoBehaviour {
	
	private TextMesh carte;
	private TextMesh burracoPulito;
	private TextMesh burracoSporco;
	private TextMesh pozzetto;
	private TextMesh chiusura;
	private TextMesh totale;
	private TextMesh victoryPoint;
	
	private TextMesh nomiGiocatori;
	
	void Awake() 
	{
		// Each child must exist under these exact names and carry a TextMesh, or Awake fails
		// before any label is cached.
		carte = transform.FindChild("Carte").GetComponent<TextMesh>();
		burracoPulito = transform.FindChild("BurracoPulito").GetComponent<TextMesh>();
		burracoSporco = transform.FindChild("BurracoSporco").GetComponent<TextMesh>();
		pozzetto = transform.FindChild("Pozzetto").GetComponent<TextMesh>();
		chiusura = transform.FindChild("Chiusura").GetComponent<TextMesh>();
		totale = transform.FindChild("Totale").GetComponent<TextMesh>();
		victoryPoint = transform.FindChild("VictoryPoint").GetComponent<TextMesh>();
		
		nomiGiocatori = transform.FindChild("Giocatori").GetComponent<TextMesh>();
	}
	
	// Use this for initialization
	void Start () {	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public int SetPunteggi(Team squadra)
	{
		int bPuliti = 0;
		int bSporchi = 0;
		int pozz = 0;
		int bonusChiusura = 0;
		int pCarte = 0;
		int pMano = 0;
		
		int total;
		
		if( squadra.combinazioni != null )
		{
			foreach( CombinazioneCreata c in squadra.combinazioni )
			{
				// A burraco value of 1 adds 100 and 2 adds 200; any other value adds nothing,
				// though the combination's card points still count.
				if( c.burraco == 1 )
					bSporchi+=100;
				else if( c.burraco == 2 )
					bPuliti+=200;
				
				pCarte += c.PuntiCarte();
			}
		}
		
		if( ! squadra.pozzetto )
			pozz = -100;
				
		if( squadra.partitaChiusa )
			bonusChiusura = 100;
			
		pMano = squadra.PuntiInMano;
		
		// Example: 350 card points, one clean burraco, pozzetto taken, game closed and 40 left in
		// hand give 350 + 200 + 0 + 100 - 40 = 610.
		total = pCarte + bPuliti + bSporchi + pozz + bonusChiusura - pMano;
		
		// The hand penalty is folded into this label, so the shown parts add up to the total.
		carte.text = (pCarte - pMano).ToString();
		burracoPulito.text = bPuliti.ToString();
		burracoSporco.text = bSporchi.ToString();
		pozzetto.text = pozz.ToString();
		chiusura.text = bonusChiusura.ToString();
		
		totale.text = total.ToString();
		
		// Players 0 and 1 are read, so the team needs at least two.
		nomiGiocatori.text = AccorciaNomi(squadra.giocatori[0].nome) + " - " + AccorciaNomi(squadra.giocatori[1].nome);
	
		squadra.gameObject.SetActive(false);
		
		return total; 
	}
	
	public void SetVictoryPoints(int vp)
	{
		victoryPoint.text = vp.ToString();
	}
	
	private string AccorciaNomi( string nome )
	{
		// Names over 9 characters become their first 6 plus "...", so a 12-letter name shows as 9
		// characters.
		if( nome.Length > 9 )
			return  nome.Substring(0,6) + "...";
	
		return nome;
	}
}
