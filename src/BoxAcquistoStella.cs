/*
 * Drives a star purchase box. Apri bounces the box into view, passes the chosen star to its three
 * purchase buttons and shows the star's face, and chiudi slides it back. The star container swings
 * without end, because each iTween rotation's completion callback starts the opposite rotation.
 * setAttiva records the current star entry and first marks the previous one as bought.
 */
using UnityEngine;

public class BoxAcquistoStella : MonoBehaviour {
    public PulsanteAcquistoEsperienza esperienza;
    public PulsanteAcquistoEuro euro;
    public PulsanteAcquistoMezzo mezzo;
    public SpriteRenderer stella;
    private StellaLista stellaAttiva;
    public SpriteRenderer faccia;
    public GameObject conStella;
    public Vector3 rotazioneSinistra;
    public float tempoRotazione;
    /// <summary>
    /// The right-hand target is left at zero, so the swing runs between rotazioneSinistra and no
    /// rotation.
    /// </summary>
    private Vector3 rotazioneDestra = new Vector3();

    void Start() {
        // The star sprite comes from the saved games played and won, but only once a user id is
        // stored.
        if (PlayerPrefs.HasKey("id_utente")) {
            stella.sprite = Stella.GetStellaPartite(PlayerPrefs.GetInt("giocate"), PlayerPrefs.GetInt("vinte"));
        }
        fRotazioneSinistra();
    }

    void fRotazioneDestra() {
        // iTween calls "oncomplete" by method name on oncompletetarget, so renaming
        // fRotazioneSinistra or fRotazioneDestra silently ends the loop.
        iTween.RotateTo(conStella, iTween.Hash("time", tempoRotazione,
                                                "rotation", rotazioneDestra,
                                                "oncomplete", "fRotazioneSinistra",
                                                "oncompletetarget", gameObject,
                                                "easetype", iTween.EaseType.easeInOutQuad));
    }

    void fRotazioneSinistra() {
        iTween.RotateTo(conStella, iTween.Hash("time", tempoRotazione,
                                                "rotation", rotazioneSinistra,
                                                "oncomplete", "fRotazioneDestra",
                                                "oncompletetarget", gameObject,
                                                "easetype", iTween.EaseType.easeInOutQuad));
    }

    void Update() {

    }

    public void Apri(StellaLista stella) {
        iTween.MoveTo(
            gameObject,
            iTween.Hash(
                "time", 1,
                "position", new Vector3(12.8762f, -18.46099f, -2.598764f),
                "easetype", iTween.EaseType.easeOutBounce
            )
        );
        esperienza.set(stella);
        euro.set(stella);
        mezzo.set(stella);
        faccia.sprite = stella.spriteFaccia;
    }

    public void chiudi() {
        iTween.MoveTo(
            gameObject,
            iTween.Hash(
                "time", 1,
                "position", new Vector3(12.8762f, -11.6197f, -2.598764f)
            )
        );
    }

    public void setAttiva(StellaLista stella) {
        if (stellaAttiva != null) {
            stellaAttiva.comprata();
        }
        stellaAttiva = stella;
    }
}
