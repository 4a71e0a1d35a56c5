/*
 * Builds the end-of-game score screen. It reads both teams' totals through their PunteggioSquadra
 * children and turns the point difference into a victory-point split that always sums to 20. It
 * then sets the result badge, button sprite and sound, and records analytics and trophy counters.
 * Finally it starts an upload of Squadra1's victory points. Squadra1 and Squadra2 must be assigned
 * before Start runs.
 */
using UnityEngine;
using System.Collections;

public class FinestraPunteggio : MonoBehaviour {

	public ParticleSystem coriandoli;
	public PulsanteContinuaPunteggi pulsante;
	[HideInInspector] public Team Squadra1;
	[HideInInspector] public Team Squadra2;
	private const string IXVANOR_URL = "http://www.ixvanorgames.it/";

    private SpriteRenderer bollinoRisultato;
	private PunteggioSquadra sq1;
	private PunteggioSquadra sq2;
	public FinestraPunteggio() {
	}

	// Use this for initialization
	void Start () {
		sq1 = this.transform.Find("Squadra1").GetComponent<PunteggioSquadra>();
		sq2 = this.transform.Find("Squadra2").GetComponent<PunteggioSquadra>();
        bollinoRisultato = this.transform.Find("BollinoRisultato").GetComponent<SpriteRenderer>();

		int punteggioSq1 = sq1.SetPunteggi (Squadra1);
		int punteggioSq2 = sq2.SetPunteggi (Squadra2);
		// A positive difference means Squadra1 leads. Example: 1350 − 1100 = 250 falls in 205–300,
		// so the split is 13–7 and Squadra1 wins.
		int diffTot = punteggioSq1 - punteggioSq2;
		int diff = Mathf.Abs (diffTot);

		if (Squadra1.getNumeroBurracoPuliti() >= SocialPlugin.impresaDiPulizie)
			SocialPlugin.incrementaTrofeo(1);

		SocialPlugin.incrementaTrofeo(4);

		// A difference of 40 or less is a draw at 10 victory points each.
		if (diff >= 0 && diff <= 40) {
			sq1.SetVictoryPoints (10);
			sq2.SetVictoryPoints (10);
            bollinoRisultato.sprite = Resources.Load<Sprite>("pareggio");
			coriandoli.Play();
			pulsante.SetSprite (Resources.Load<Sprite> ("pulsante_continua/pareggio"));
			Analytics.Evento("Burraco","Partite","Fine","Pareggio",0);
			SocialPlugin.resetTrofeo(3);//resetto il contatore di vittorie di fila

			Squadra1.game.SuonoVittoria.Play();
			StartCoroutine(UploadPunteggio(false,10));

		} else if (diff >= 45 && diff <= 120) {
			SetVictoryPoints (11, 9,diffTot);
		} else if (diff >= 125 && diff <= 200) {
			SetVictoryPoints (12, 8,diffTot);
		} else if (diff >= 205 && diff <= 300) {
			SetVictoryPoints (13, 7,diffTot);
		} else if (diff >= 305 && diff <= 400) {
			SetVictoryPoints (14, 6,diffTot);
		} else if (diff >= 405 && diff <= 500) {
			SetVictoryPoints (15, 5,diffTot);
		} else if (diff >= 505 && diff <= 620) {
			SetVictoryPoints (16, 4,diffTot);
		} else if (diff >= 625 && diff <= 740) {
			SetVictoryPoints (17, 3,diffTot);
		} else if (diff >= 745 && diff <= 870) {
			SetVictoryPoints (18, 2,diffTot);
		} else if (diff >= 875 && diff <= 1000) {
			SetVictoryPoints (19, 1,diffTot);
		} else {
			SetVictoryPoints (20, 0,diffTot);
		}

	}

	/// <summary>
	/// The sign of diffTot decides which team gets vpWinner. The uploaded score is always
	/// Squadra1's share: vpWinner on a win, vpLoser on a loss.
	/// </summary>
	private void SetVictoryPoints(int vpWinner, int vpLoser,int diffTot) {
        bool vinta;
        int punteggio;
		if (diffTot > 0) {
			sq1.SetVictoryPoints (vpWinner);
			sq2.SetVictoryPoints (vpLoser);
            bollinoRisultato.sprite = Resources.Load<Sprite>("vinto");
			coriandoli.Play();
            vinta = true;
            punteggio = vpWinner;
			pulsante.SetSprite 
				(Resources.Load<Sprite> ("pulsante_continua/vinto"));
			Analytics.Evento("Burraco","Partite","Fine","Vinto",0);
			//incremento contatore di vittorie
			SocialPlugin.incrementaTrofeo(0);
			SocialPlugin.incrementaTrofeo(3);
			Squadra1.game.SuonoVittoria.Play();
			// Only the largest margin, worth 20 points, counts toward this trophy.
			if(vpWinner == 20)
				SocialPlugin.incrementaTrofeo(2);
			
		} else {
			sq1.SetVictoryPoints (vpLoser);
			sq2.SetVictoryPoints (vpWinner);
            bollinoRisultato.sprite = Resources.Load<Sprite>("perso");
            vinta = false;
            punteggio = vpLoser;

			pulsante.SetSprite 
				(Resources.Load<Sprite>("pulsante_continua/sconfitta"));
			Analytics.Evento("Burraco","Partite","Fine","Perso",0);
			SocialPlugin.resetTrofeo(3);
			Squadra1.game.SuonoSconfitta.Play();
		}
		StartCoroutine(UploadPunteggio(vinta, punteggio));
	}
	/// <summary>
	/// Uploads only when a user id is stored. It sends the id, points, a win flag of "1" or "0" and
	/// the trophy string as a GET query, then waits for the request to finish without reading the
	/// reply.
	/// </summary>
	private IEnumerator UploadPunteggio(bool vinta, int punti) {
		if(PlayerPrefs.HasKey("id_utente")) {
			string v = vinta ? "1": "0";
			int id = PlayerPrefs.GetInt("id_utente");
			string link = IXVANOR_URL + "Ajax/Burraco/JsonUpdatePunti.php?id="+id +"&punti="+punti+"&vinte="+v+"&trofei="+SocialPlugin.stringaTrofei();
			WWW comunicazione = new WWW(link);
			Debug.Log(link);
			yield return comunicazione;
		} else {
			yield return new WaitForSeconds(0);
		}
	}

}
