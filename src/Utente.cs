/*
 * Holds an account record decoded from a server JSON reply. decode requires id, punti,
 * ultimo_accesso and ultimo_premio to be numbers and email and password to be non-empty, and
 * returns null otherwise. sesso, nome, cognome and the two dates are copied without checks.
 */
using Boomlagoon.JSON;
public class Utente {
		
		//le variabili devono chiamarsi esattamente come il JSon per poterlo utilizzare

		public double id;
		public string email;
		public string password;
		public double sesso;
		public string nome;
		public string cognome;
		public string data_nascita;
		public string data_iscrizione;
		public double punti;
		/// <summary>
		/// Login.controlloIntegrita compares this with the locally stored seconds counted from
		/// 1970.
		/// </summary>
		public double ultimo_accesso;
		public double ultimo_premio;

		/// <summary>
		/// A null result makes Login fall back to offline play.
		/// </summary>
		public static Utente decode(JSONObject json) {
			Utente u = new Utente();

			u.id = json.GetNumber ("id");
			if (double.IsNaN(u.id)) {
				return null;
			}

			u.email = json.GetString ("email");
			if (u.email == string.Empty) {
				return null;
			}
			
			u.password = json.GetString ("password");
			if (u.password == string.Empty) {
				return null;
			}
            
            u.punti = json.GetNumber("punti");
            if (double.IsNaN(u.punti))
            {
                return null;
            }
            u.ultimo_accesso = json.GetNumber("ultimo_accesso");
            if (double.IsNaN(u.ultimo_accesso))
            {
                return null;
            }
            u.ultimo_premio = json.GetNumber("ultimo_premio");
            if (double.IsNaN(u.ultimo_premio)) { 
                return null;
            }
            
			// Unchecked, so sesso can be NaN on a valid record.
			u.sesso = json.GetNumber ("sesso");
			u.nome = json.GetString ("nome");
			u.cognome = json.GetString ("cognome");
			u.data_nascita = json.GetString ("data_nascita");
			u.data_iscrizione = json.GetString ("data_iscrizione");
			
			return u;
		}
	}
