/*
 * Restores a saved account at startup. With a stored email and password, it posts them to the
 * server's login page, waits for the reply, decodes the JSON into a Utente and reconciles the
 * local points and last-access time with it. Without credentials, or when any step fails, it
 * switches to offline play and stamps the current time. While credentials are missing it also
 * counts launches, so that after five such launches the registration scene loads instead.
 * controlloIntegrita and the offline path share the PlayerPrefs keys ultimoAccesso and
 * puntiGenerale.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class Login {

    /// <summary>
    /// Base address that every server page in these files is appended to.
    /// </summary>
    public static string sito = "http://203.0.113.72:8888/Ixvanor/Sito/Ajax";

	public static Utente login () {
        if (!PlayerPrefs.HasKey("email") || !PlayerPrefs.HasKey("password")) {
			int cont = PlayerPrefs.GetInt("numeroAvvio");
			giocoSenzaLogin();
			// Example: launches with numeroAvvio 0 to 4 raise it to 5. From then on the counter
			// stays at 5, and every launch without credentials loads Registrazione.
			if(cont<5) {
				PlayerPrefs.SetInt("numeroAvvio",cont+1);
            } else {
				Application.LoadLevel("Registrazione");

			}
			return null;
        }

        string email = PlayerPrefs.GetString("email");
        string pwd = PlayerPrefs.GetString("password");

        WWWForm datiLogin = new WWWForm();
        datiLogin.AddField("password", pwd);
        // The email is escaped into the query string, while the password travels in the POST body.
        WWW dati = new WWW(sito+"/Login.php?email=" + WWW.EscapeURL(email), datiLogin);

        // Blocks the caller until the request ends, so the outcome is known before login returns.
        while (!dati.isDone)
        { }
        if (dati.error == null) {
            JSONObject risposta = JSONObject.Parse(dati.text);

            if (risposta != null) {
                bool stato = risposta.GetBoolean("status");
                if (stato) {
                    string session = risposta.GetString("session");
                    if (session != string.Empty) {
                        // The session is saved so later requests, such as the prize request, can
                        // send it.
                        PlayerPrefs.SetString("session", session);
                        Utente u = Utente.decode(risposta);

						if (u != null) {
							Login.controlloIntegrita(u);//controllo se l'orario è stato modificato
							PlayerPrefs.SetInt("giocoSenzaLogin",0);
							return u;
						}
                    }
                }
            }
        }
		// Reached on a network error, unparsable text, a false status, an empty session or an
		// undecodable user.
		giocoSenzaLogin();
        return null;
	}

	public static void salvaInfoNoLogin() {
		int punti = PlayerPrefs.GetInt("puntiGenerale");
		// The request is started and its reply is never read.
		new WWW (Login.sito+"/Integrita.php?punti="+punti);
	}


	private static void giocoSenzaLogin() {
		System.DateTime t = System.DateTime.Now;
		float ultimoAccesso = (float) t.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		PlayerPrefs.SetFloat("ultimoAccesso", ultimoAccesso);
		PlayerPrefs.DeleteKey("session");
		PlayerPrefs.SetInt("giocoSenzaLogin",1);
		Debug.Log("gioco senza login");
	}

	public static void controlloIntegrita(Utente u) {
		float ultimoAccessoMemoria = PlayerPrefs.GetFloat("ultimoAccesso");
		// Example: server 1000 and local 1200 means the local record is newer, so local points are
		// sent. Server 1300 means the server time and points replace the local ones.
		if (u.ultimo_accesso < ultimoAccessoMemoria) {
			salvaInfoNoLogin();
			Debug.Log("Modifico");
		} else {
			PlayerPrefs.SetFloat("ultimoAccesso", (float) u.ultimo_accesso);
			PlayerPrefs.SetInt("puntiGenerale", (int)u.punti);
		}
	}
}
