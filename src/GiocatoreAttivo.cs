using UnityEngine;

/// <summary>
/// The local hand: cards laid out in centred rows, each later card a little nearer the camera.
/// </summary>
public class GiocatoreAttivo : Giocatore {

	public static float offsetX = 0.55f;
	public static int cartePerRigaI = 15;
	public static int cartePerRiga = 15;
	float offsetY = -0.9f;

	public override bool InsertCarta(Carta carta) {
		base.InsertCarta(carta);
		// The new card is moved by whoever gave it; the others make room.
		foreach (Carta c in carte) {
			if (c != carta)
				Sposta(c);
		}
		return true;
	}

	public override Carta GetCarta(Carta carta) {
		Carta tolta = base.GetCarta(carta);
		// The cards left close the gap.
		if (tolta != null)
			riposiziona();
		return tolta;
	}

	public override Vector3 PosizioneCarta(Carta carta) {
		int i = carte.IndexOf(carta);
		int riga = i / cartePerRiga;
		int inRiga = Mathf.Min(cartePerRiga, carte.Count - riga * cartePerRiga);
		float x = (i % cartePerRiga - (inRiga - 1) / 2f) * offsetX;
		return transform.position + new Vector3(x, offsetY * riga, -0.01f * i);
	}

	public void riposiziona() {
		foreach (Carta c in carte)
			Sposta(c);
	}

	void Sposta(Carta c) {
		// A card still flying in from a deal keeps its tween, whose end hands on the deal.
		if (c.animazione != null && c.animazione.ContainsKey("oncomplete") && iTween.Count(c.gameObject) > 0)
			return;
		Vector3 pos = PosizioneCarta(c);
		if (c.isSelezionata)
			pos += new Vector3(0f, 0.337f, 0f);
		iTween.MoveTo(c.gameObject, iTween.Hash("position", pos, "time", 0.3f));
	}

	public override void spostaCarta(Carta carta, Carta destinazione) {
		carte.Remove(carta);
		carte.Insert(carte.IndexOf(destinazione), carta);
		carta.ritorna = false;
		riposiziona();
	}

	public override void Ordina(bool perNumero) {
		Carta.OrdinaPerNumero = perNumero;
		carte.Sort();
		riposiziona();
	}
}
