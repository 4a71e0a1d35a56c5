using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using Boomlagoon.JSON;

public class Classifica : MonoBehaviour
{
	private const string IXVANOR_URL = "http://www.jalvonex.it/Ajax/";

	public PulsanteCollezione[] pulsanti;
	public GameObject[] collezioniGO;

	public UtenteClassifica prefUtenteClass;

	public GUIStyle StileLabel;
	public GUIStyle windowStyle;
	public GUIStyle buttonStyle;

	private int classificheCaricate = 0;
	private Rect finestraAspetta;
	private Rect labelAspetta;
	private Rect pulsanteBack;
	private bool error;

	public Transform latoSinistro;
	public Transform latoDestro;
	public LayerMask rayPanno;

	public float yInizio = -22.7f;
	public float offsetY = 0.7f;

	// Use this for initialization
	void Start ()
	{
		string userId = string.Empty;
		// A stored id of 0 is treated like no id, so the request goes out with an empty id
		// parameter.
		if ( PlayerPrefs.HasKey("id_utente") && PlayerPrefs.GetInt("id_utente") != 0)
		{ 
			userId = PlayerPrefs.GetInt("id_utente").ToString();
		}

		finestraAspetta = new Rect( 0, 0, Screen.width, Screen.height);
		labelAspetta = new Rect( Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 200);
		pulsanteBack = new Rect( Screen.width / 2 - 100, Screen.height / 2 + 50, 200, 75);
		// Only the collection at index 1 is requested and shown, so collezioniGO and pulsanti need
		// at least two entries.
		StartCoroutine (GetClassifica ("Burraco/JsonClassificaBurraco.php?id=" + userId, collezioniGO[1]));
		VisualizzaCollezione (1);

		// Viene inizializzato per i controlli da fare ad ogni frame della connessione locale
		Loom.initialized = false;
		Loom.Initialize();
		Analytics.Evento("Burraco", "Azioni", "Classifica", "Vedi", 0);
		sistemaBordi();
	}

	void OnGUI()
	{
		// The waiting window stays up until one leaderboard has loaded; on a parse failure the
		// counter never rises and the window switches to the error text.
		if (classificheCaricate < 1)
			GUI.Window (0, finestraAspetta, DoWindow, string.Empty, windowStyle);
	}

	void DoWindow(int id)
	{
		if (error)
		{
			GUI.Label(labelAspetta, "Impossibile stabilire \nuna connessione", StileLabel);

			// Permette di far tornare al menù iniziale dopo aver effettuato un tasto back
			if ( GUI.Button(pulsanteBack, "Menù Iniziale", buttonStyle) )
			{
				Application.LoadLevel(2);
			}
		}
		else
			GUI.Label(labelAspetta, "Caricamento...", StileLabel);
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown("escape")) {
			Application.LoadLevel("mainMenu");}
	}

	/// <summary>
	/// Metodo per visualizzare a video il GameObject della classifica con la relativa collezione
	/// </summary>
	/// <param name="i"></param>
	public void VisualizzaCollezione(int i)
	{
		// pulsanti is indexed with the same index as collezioniGO, so it needs at least as many
		// entries.
		for (int v = 0; v < collezioniGO.Length; v++)
		{
			if (v == i)
			{
				collezioniGO[v].SetActive(true);
				pulsanti[v].Selezionato (true);
			}
			else
			{
				collezioniGO[v].SetActive(false);
				pulsanti[v].Selezionato (false);
			}
		}
	}

    IEnumerator GetClassifica (string url, GameObject goClassifica)
    {
		// Si stabilisce la connessione con il server in PhP e faccio la richiesta
		WWW comunicazione = new WWW (IXVANOR_URL + url);
		Debug.Log (IXVANOR_URL + url);
		yield return comunicazione;
		Debug.Log(comunicazione.text);
		try
		{
			// Faccio il parsing del Json con la richiesta
			// All'interno c'è un array con la classifica e un'oggetto con la propria collezione
			JSONObject classifica = JSONObject.Parse (comunicazione.text);
			JSONArray classArray = classifica.GetArray("classifica");
			JSONObject mioUtente = classifica.GetObject("utente");
			bool trovato = false;

			// Utilizzo della posizione X del GameObject relativo alla classifica
			// Posizione Y invece si calcola prima di creare un'elemento e si incrementa in base al valore dell'indice
			float x = goClassifica.transform.position.x;
			
			// Ciclo lungo la dimensione dell'array per inserire gli elementi in classifica
			for (int i = 0; i < classArray.Length; i++)
			{
				JSONObject utente = classArray[i].Obj;
				// Rows go downward from yInizio; with the default values row 3 sits at -22.7 - 0.7
				// * 3 = -24.8.
				float y = yInizio - offsetY * i;

				// Istanzio la classifica alla posizione con il prefab
				UtenteClassifica uc = (UtenteClassifica)Instantiate(prefUtenteClass, new Vector3(x, y, -1.0f), Quaternion.identity);

				// Imposto i valori del gameObject
				uc.Posizione.text = utente.GetNumber("Posizione").ToString();
				uc.User.text = utente.GetString("utente");
				uc.Punti.text = string.Empty+utente.GetNumber("Punti");
				uc.transform.parent = goClassifica.transform;

				//Se è l'utente loggato imposto colore in base al caso
				if (utente.GetString("id") == mioUtente.GetString("id"))
				{
					uc.SetUtenteLoggato(true);
					trovato = true;
				}
			}

			// Se la mia posizione non è visibile aggiungo la mia iscrizione all'ultimo posto 
			if (!trovato || trovato)
			{
				// The own row sits as if it were row 10, plus a small gap; with the default values
				// -22.7 - 7.0 - 0.14 = -29.84.
				float y = yInizio - offsetY * 10 - 0.14f;
				UtenteClassifica uc = (UtenteClassifica)Instantiate(prefUtenteClass, new Vector3(x, y, -1.0f), Quaternion.identity);
				// Utilizzo una tecnica sporca in attesa di capire problemi Prefab
				if (mioUtente.GetNumber("Posizione") != 0)
				{
					uc.Posizione.text = mioUtente.GetNumber("Posizione").ToString();
				}
				uc.User.text = mioUtente.GetString("utente");

				// Lo stesso sistema come sopra, in quanto ritorna nel JSON -1
				double punti = mioUtente.GetNumber("Punti");
				// A score of -1 is shown as an empty field.
				if (punti != -1)
				{
					uc.Punti.text = string.Empty + mioUtente.GetNumber("Punti");
				}
				else
				{
					uc.Punti.text = string.Empty;
				}
				
				uc.transform.parent = goClassifica.transform;
				uc.SetUtenteLoggato(true);

				uc.User.fontSize = 125;
				uc.Posizione.fontSize = 125;
				uc.Punti.fontSize = 125;
			}

			classificheCaricate++;
		}
		catch
		{
			error = true;
		}
	}

	// posiziono i bordi laterali
	void sistemaBordi()
	{
		Debug.Log ("sistema bordi");
		Vector2 posizione = new Vector2 ();
		posizione.x = 0.0f;
		posizione.y = Screen.height / 2;
		Ray ray = Camera.main.ScreenPointToRay (posizione);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit,Mathf.Infinity,rayPanno))
		{
			// Each border is moved 0.63119 units inward from where the screen edge meets the layer
			// in rayPanno. If the ray hits nothing, the border stays where it is.
			latoSinistro.position = new Vector3(hit.point.x + 0.63119f, latoSinistro.position.y, latoSinistro.position.z);
		}
		posizione.x = Screen.width;
		ray = Camera.main.ScreenPointToRay (posizione);
		if(Physics.Raycast(ray,out hit,Mathf.Infinity,rayPanno))
		{
			// The right border reuses the left border's y and z, so both sides stay level.
			latoDestro.position = new Vector3(hit.point.x - 0.63119f, latoSinistro.position.y, latoSinistro.position.z);
		}
	}
}
