/*
 * Shows the active-star info box. apri reactivates it and grows it to full size, and chiudi
 * shrinks it almost to nothing before deactivating it. As in the purchase box, the star container
 * swings back and forth through paired iTween rotation callbacks. The star sprite comes from the
 * saved games played and won.
 */
using UnityEngine;

public class BoxInfoAttivo : MonoBehaviour {
    public SpriteRenderer stella;
    public SpriteRenderer faccia;
    public GameObject conStella;
    public Vector3 rotazioneSinistra;
    public float tempoRotazione;
    private Vector3 rotazioneDestra = new Vector3();

    void Start() {
        if (PlayerPrefs.HasKey("id_utente")) {
            stella.sprite = Stella.GetStellaPartite(PlayerPrefs.GetInt("giocate"), PlayerPrefs.GetInt("vinte"));
        }
        fRotazioneSinistra();
    }

    void Update() {

    }

    void fRotazioneDestra() {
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

    public void set(StellaLista _stella) {
        faccia.sprite = _stella.spriteFaccia;
    }

    public void apri() {
        // Reactivated first, because chiudi leaves the object inactive once its shrink ends.
        gameObject.SetActive(true);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2.271228f, 2.271228f, 2.271228f), "time", 1));
    }

    public void chiudi() {
        // Deactivation waits for the shrink to finish through the ritornoChiudi callback;
        // deactivating here would cut the animation short.
        iTween.ScaleTo(gameObject,
            iTween.Hash(
                "scale", new Vector3(0.04433231f, 0.044332318f, 0.04433231f),
                "time", 0.4f,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "ritornoChiudi",
                "oncompletetarget", gameObject
            )
        );
    }

    /// <summary>
    /// iTween calls this by name when the closing scale ends.
    /// </summary>
    void ritornoChiudi() {
        gameObject.SetActive(false);
    }
}
