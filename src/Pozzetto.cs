/*
 * Deals cards from this pile one at a time. Distribuisci queues a player, suit and number.
 * Animazione takes the queue head, makes a card from the prefab, gives it to the player and tweens
 * it to its slot. When the tween ends, FineAnimazioneCarta places the card, removes the head and
 * starts the next. Once the queue is empty, the pile waits 0.6 s and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class Pozzetto : MonoBehaviour {
	public Carta prefabCarta;
	public Team team;
	public Game game;
	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// A struct, so every assignment or boxing copies it.
	/// </summary>
	private struct ParametriAnimazione {
		public Giocatore giocatore;
		public Carta carta;
		public Semi seme;
		public int numero;
	}
	private System.Collections.Generic.List<ParametriAnimazione> animazioni = new System.Collections.Generic.List<ParametriAnimazione>();
	private Vector3 portaCartaPrimoPiano = new Vector3(0, 0, 10f);

	public void Distribuisci(Giocatore g, Semi seme, int numero) {
		ParametriAnimazione parametri = new ParametriAnimazione();
		parametri.giocatore = g;
		parametri.seme = seme;
		parametri.numero = numero;

		animazioni.Add(parametri);
		
		// Only the first queued entry starts the chain. Example: three calls in a row start one
		// animation, and the other two are started by completions.
		if (animazioni.Count == 1) {
			Debug.Log("Distribuisco:" + numero + "#" + seme);
			Animazione();
		}
	}

	public void Animazione () {
		// The head stays in the list until its tween ends, which keeps Count at 1 or more so
		// Distribuisci starts nothing else.
		ParametriAnimazione parAnim = animazioni[0];

		Carta c = (Carta) Instantiate(	//Creo un clone della carta selezionata dall'animazione di pesca
		                              prefabCarta,
		                              transform.position,
		                              transform.rotation
		                              );

		c.seme = parAnim.seme;
		c.numero = parAnim.numero;
		c.giocatore = parAnim.giocatore;

		parAnim.giocatore.InsertCarta(c);
		// This sets carta on a local copy. It reaches FineAnimazioneCarta only through
		// oncompleteparams, and the listed entry never has it.
		parAnim.carta = c;
		Giocatore g = parAnim.giocatore;

		game.SuonoCartaTavolo.Play();
		// The tween ends 10 units lower in z than the slot; FineAnimazioneCarta then snaps the
		// card to the exact slot.
		c.MoveTo(	//Imposto le proprietà di Animazione - coordinate target - tempo - funzione su termine Animazione
		         iTween.Hash("position", g.PosizioneCarta(c) - portaCartaPrimoPiano, "time", 0.4f, 
		             "oncomplete", "FineAnimazioneCarta", "oncompletetarget", gameObject,
		             "oncompleteparams", parAnim
		            )
		         );
	}

	public System.Collections.IEnumerator FineAnimazioneCarta(object parAnim) {
		ParametriAnimazione par = (ParametriAnimazione) parAnim;
		par.carta.animazione = null;
		par.carta.transform.position = par.giocatore.PosizioneCarta(par.carta);
		// Cards numbered 0 are hidden once placed.
		if(par.carta.numero == 0)
			par.carta.gameObject.SetActive(false);
		animazioni.RemoveAt(0);
		if(animazioni.Count != 0) {
			Animazione();
		}
		else {
			//distribuzione terminata
			yield return new WaitForSeconds(0.6f);
			gameObject.SetActive(false);
		}
	}
}
