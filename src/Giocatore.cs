using UnityEngine;

/// <summary>
/// A seat's hand. The other seats hold face-down cards; clicking the seat opens or closes the
/// popup with its player's information.
/// </summary>
public class Giocatore : Contenitore {

	public Team team;
	public PopupGiocatore popup;
	public NomeScorrevole nomeScorrevole;
	public GameObject indicatoreTurno;

	[HideInInspector]
	public string nome;
	[HideInInspector]
	public int giocate;
	[HideInInspector]
	public int vinte;
	[HideInInspector]
	public string punti;
	[HideInInspector]
	public int stellaApplicata;
	[HideInInspector]
	public string data;
	[HideInInspector]
	public bool mioTurno;

	public void Turno(bool turno) {
		mioTurno = turno;
		indicatoreTurno.SetActive(turno);
	}

	public void SetInfoGiocatore(string nome, int giocate, int vinte, string punti, int stellaApplicata, string data) {
		this.nome = nome;
		this.giocate = giocate;
		this.vinte = vinte;
		this.punti = punti;
		this.stellaApplicata = stellaApplicata;
		this.data = data;
		popup.setInfoGiocatore(this);
		nomeScorrevole.SetNome(nome);
	}

	public override bool InsertCarta(Carta carta) {
		carte.Add(carta);
		carta.transform.parent = transform;
		carta.giocatore = this;
		return true;
	}

	public virtual Vector3 PosizioneCarta(Carta carta) {
		return transform.position;
	}

	/// <summary>
	/// The seat played carta, which was made visible for it: one of its face-down cards leaves the
	/// hand. The card object is left alone, since the deal may still be moving it.
	/// </summary>
	public void Scarta(Carta carta) {
		if (carte.Count != 0)
			carte.RemoveAt(0);
	}

	public virtual void spostaCarta(Carta carta, Carta destinazione) {
	}

	public virtual void Ordina(bool perNumero) {
	}

	void OnMouseUp() {
		if (popup.aperto)
			popup.Chiudi();
		else
			popup.Apri();
	}
}
