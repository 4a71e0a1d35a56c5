/*
 * A playing card that picks its sprite from suit and number, can be dragged and springs back, and
 * toggles selection on short clicks. Sorting compares suit then number, or only number when the
 * static OrdinaPerNumero is set. Selected cards collect in a static list shared by all cards. Each
 * selection change makes the game's lay-down button recheck them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Carta : MonoBehaviour, System.IComparable<Carta> {

	
	private bool jop;

    public Semi seme;
	public int numero;
	
	private Vector3 screenPoint;
    private Vector3 offset;
    private Vector3 posizioneRitorno;
    public bool ritorna;
    public bool trascinabile = true;
    [HideInInspector]
    public bool isSelezionata;
    public static bool OrdinaPerNumero;
    public Hashtable animazione;
    public Game game;
    public static float tempoPerClick = 0.2f;
    [HideInInspector]
    public float tempoClick;
    public static List<Carta> carteSelezionate = new List<Carta>();

    /// <summary>
    /// With OrdinaPerNumero false, a lower seme enum value sorts first whatever the number; equal
    /// suits fall back to comparaNumero.
    /// </summary>
    int System.IComparable<Carta>.CompareTo(Carta other) {
        if (OrdinaPerNumero) return comparaNumero(other);
        int comparaSeme = (int)seme;
        int comparaSeme2 = (int)other.seme;
        if (comparaSeme == comparaSeme2) return comparaNumero(other);
        if (comparaSeme > comparaSeme2) return 1;
        return -1;
    }

    public Giocatore giocatore { get; set; }
    
    // Use this for initialization
    void Start () {
		SetTexture();
        game = Camera.main.GetComponent<Game>();
	}
	
	void LateUpdate () {
        posizione();
	}

    void OnMouseDown() {
        if (trascinabile) {
            // While the card is held it moves one unit along -z; posizione adds that unit back
            // once the return completes.
            transform.position -= new Vector3(0f, 0f, 1f);
            ritorna = false;
            posizioneRitorno = transform.position;
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The offset keeps the grab point under the cursor, so the card's centre does not jump
            // to the mouse.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
        tempoClick = Time.time;
    }

    void MouseUp(Carta c) {
        // A press shorter than tempoPerClick (0.2 s by default) toggles selection; a longer one
        // asks giocatore to move c relative to this card.
        if (Time.time - c.tempoClick < tempoPerClick) {
            c.Selezionata();
        } else {
            giocatore.spostaCarta(c,this);
            ritorna = false;
        }
    }

    public void Selezionata() {
        tempoClick = 0f;
        isSelezionata = !isSelezionata;
        if (isSelezionata) {
            // Selecting raises the card by 0.337 and tilts it 7.4 degrees; the return position
            // rises too, so the card springs back to its raised spot.
            transform.position += new Vector3(0f, 0.337f, 0f);
            posizioneRitorno += new Vector3(0f, 0.337f, 0f);
            transform.Rotate(new Vector3(0f,0f,7.4f));
            carteSelezionate.Add(this);
        } else {
            transform.position -= new Vector3(0f, 0.337f, 0f);
            posizioneRitorno -= new Vector3(0f, 0.337f, 0f);
            transform.Rotate(new Vector3(0f, 0f, -7.4f));
            carteSelezionate.Remove(this);
        }
        game.pulsanteCala.controlloCarteSelezionate();
    }

    /// <summary>
    /// Lowers and untilts without checking isSelezionata, and leaves carteSelezionate unchanged.
    /// </summary>
    public void rimuoviSelezione() {
        tempoClick = 0f;
        isSelezionata  = false;
        transform.position -= new Vector3(0f, 0.337f, 0f);
        posizioneRitorno -= new Vector3(0f, 0.337f, 0f);
        transform.Rotate(new Vector3(0f, 0f, -7.4f));
        game.pulsanteCala.controlloCarteSelezionate();
    }

    void OnMouseDrag() {
        // A zero return position means no press has been recorded, so drags are ignored until one
        // is.
        if (trascinabile && posizioneRitorno != new Vector3(0f, 0f, 0f)) {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
    }

    void OnMouseUp() {
        if (posizioneRitorno != new Vector3(0f, 0f, 0f)) {
            ritorna = true;
        }
    }

    void SetTexture() {
        Sprite textureD = null;
        // Number 14 loads JR for Cuori or Quadri and JN for other suits; number 0 loads TOP.
        if (numero == 14) {
            if (seme == Semi.Cuori || seme == Semi.Quadri)
                textureD = Resources.Load<Sprite>("JR");
            else
                textureD = Resources.Load<Sprite>("JN");
        } else if (numero == 0) {
            textureD = Resources.Load<Sprite>("TOP");
        } else {
            // Other cards load suit folder, rank and suit letter: Cuori with 12 gives "cuori/QC"
            // and Fiori with 7 gives "fiori/7F".
            string path = string.Empty;
            char id = ' ';

            switch (seme) {
                case Semi.Cuori:
                    path += "cuori/";
                    id = 'C';
                    break;
                case Semi.Fiori:
                    path += "fiori/";
                    id = 'F';
                    break;

                case Semi.Picche:
                    path += "picche/";
                    id = 'P';
                    break;

                case Semi.Quadri:
                    path += "quadri/";
                    id = 'Q';
                    break;

            }

            switch (numero) {
                case 11:
                    path += "J";
                    break;
                case 12:
                    path += "Q";
                    break;
                case 13:
                    path += "K";
                    break;
                case 1:
                    path += "A";
                    break;
                default:
                    path += numero;
                    break;
            }
            path += id;
            textureD = Resources.Load<Sprite>(path);
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = textureD;
    }

    void posizione() {
        if (trascinabile && ritorna) {
            // Each frame closes a Time.deltaTime*10 share of the remaining gap; Unity's
            // approximate Vector3 equality ends the return once the card is very close.
            transform.position = Vector3.Lerp(transform.position, posizioneRitorno, Time.deltaTime * 10);
            if(transform.position == posizioneRitorno) {
            	ritorna = false;
                transform.position += new Vector3(0f,0f,1f);
            }
        }
    }

    public void Sparisci() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// New keys are merged into the stored table, so settings from earlier calls persist unless
    /// overwritten; any running tween is stopped first.
    /// </summary>
    public void MoveTo(Hashtable hash) {
        if (animazione == null) 
            animazione = hash;
        else {
            foreach (string key in hash.Keys)
                animazione[key] = hash[key];
        }
        if (iTween.Count(gameObject) > 0) iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, animazione);
    }

    private int comparaNumero(Carta other) {
        if (numero == other.numero) return 0;
        if (numero > other.numero) return 1;
        return -1;
    }
}
