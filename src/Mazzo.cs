using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The deck. It deals one card after another to the seats, and on the player's turn a click on it
/// draws the card the server announced.
/// </summary>
public class Mazzo : MonoBehaviour {

	public Carta prefabCarta;
	public Game game;
	[HideInInspector]
	public Semi seme_prossima;
	[HideInInspector]
	public int numero_prossima;

	private Queue<Carta> daDare = new Queue<Carta>();
	private Vector3 portaCartaPrimoPiano = new Vector3(0, 0, 10f);

	public void Distribuisci(Giocatore g, Semi seme, int numero) {
		Carta c = (Carta) Instantiate(prefabCarta, transform.position, transform.rotation);
		c.seme = seme;
		c.numero = numero;
		c.gameObject.SetActive(false);
		// The card joins the hand at once, so that a move the seat makes meanwhile finds it.
		g.InsertCarta(c);
		daDare.Enqueue(c);
		if (daDare.Count == 1)
			Dai();
	}

	void Dai() {
		Carta c = daDare.Peek();
		c.gameObject.SetActive(true);
		game.SuonoCartaTavolo.Play();
		c.MoveTo(iTween.Hash("position", c.giocatore.PosizioneCarta(c) - portaCartaPrimoPiano, "time", 0.4f,
		                     "oncomplete", "FineAnimazioneCarta", "oncompletetarget", gameObject,
		                     "oncompleteparams", c));
	}

	void FineAnimazioneCarta(Carta c) {
		c.animazione = null;
		c.transform.position = c.giocatore.PosizioneCarta(c);
		if (c.numero == 0)
			c.gameObject.SetActive(false);
		daDare.Dequeue();
		if (daDare.Count != 0)
			Dai();
	}

	void OnMouseUp() {
		if (!game.turnoGiocatore || game.pescato) {
			game.MostraNoTurno();
			return;
		}
		game.pescato = true;
		game.monteScarti.singolaPescata = null;
		Distribuisci(game.squadre[0].giocatori[0], seme_prossima, numero_prossima);
		game.connessione.Invia(TipoRichiesta.Pesca);
	}
}
