/*
 * Validates the registration form, then checks the birth date and the password confirmation, and
 * sends the registration only when both pass; Ok and Errore clear menu.waitingWindow and show the
 * matching alert.
 */
using UnityEngine;
using System.Collections;

public class PulsanteRegistrami : Pulsante{

	public MenuRegistrazione menu;
	public Form form;
	public override void AzionePulsante(){
		System.Collections.Generic.IDictionary<string, string> dati = form.validate ();
		if( dati == null){
			Debug.Log ("Form non validato");
			return;
		}
		System.DateTime date;
		bool dataValida = true;
		// Built as month/day/year, and read so whatever the device's culture.
		if (System.DateTime.TryParse (dati ["Mese"] + "/" + dati ["Giorno"] + "/" + dati ["Anno"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date)) {
			
			System.TimeSpan span = System.DateTime.Now.Subtract(date);
			System.DateTime zeroTime = new System.DateTime (1, 1, 1);
			// Adding the elapsed span to year 1 turns it into a calendar count, so twenty and a
			// half years lands in year 21 and gives age 20.
			var currentAge = (zeroTime + span).Year - 1;
			
			// Ages up to 14 are refused, as is a date that cannot be read.
			if (currentAge <= 14)
				dataValida = false;
		} else
			dataValida = false;
		
		// Both checks run before returning, so every failing field is marked at once.
		if (!dataValida) {
			form.setErrore ("Mese");
			form.setErrore ("Giorno");
			form.setErrore ("Anno");
		}
		
		bool passwordUguali = true;
		// The comparison is case-sensitive: "Abc" and "abc" do not match.
		if (string.Compare (dati ["Pwd"], dati ["Conferma"], false) != 0) {
			form.setErrore ("Pwd");
			form.setErrore ("Conferma");
			passwordUguali = false;
		}
		
		if (!passwordUguali || !dataValida) {
			Debug.Log ("Form non validato2");
			return;
		}
		
		menu.waitingWindow = true;
		// Anno, Mese and Giorno go to the plugin as the raw form strings, not the parsed date.
		SocialPlugin.vaiRegistrazione(dati["Cognome"], dati["Anno"],dati["Mese"],dati["Giorno"],dati["Email"],dati["Nome"],dati["Pwd"], new delegatoSocial(Ok), new delegatoSocial(Errore),this);
		Debug.Log ("Form validato");
	}
	
	void Ok(){
		menu.waitingWindow = false;
		menu.pulsanti.SetActive (false);
		menu.alertOkRegistrazione.SetActive (true);
	}
	void Errore(){
		menu.waitingWindow = false;
		menu.alertRegistrato.SetActive(true);
		menu.pulsanti.SetActive (true);
	}
}
