/*
 * Validates the form and, if it returns data, logs in with its Email and Pwd entries;
 * menu.waitingWindow stays set until the Ok or Error callback clears it and shows the matching
 * alert.
 */
using UnityEngine;
using System.Collections;

public class PulsanteLogin : Pulsante{

	public MenuRegistrazione menu;
	public Form form;

	public override void AzionePulsante(){
		System.Collections.Generic.IDictionary<string, string> dati = form.validate ();
		// A null result means the form failed validation, and nothing is sent.
		if( dati == null){
			Debug.Log ("Form non validato");
			return;
		}
		menu.waitingWindow = true;
		SocialPlugin.vaiLogin(dati["Email"],dati["Pwd"],new delegatoSocial(Ok), new delegatoSocial(Error),this);
	}

	void Ok(){
		menu.waitingWindow = false;
		menu.alertOkLogin.SetActive (true);
		menu.formLogin.SetActive (false);
		menu.pulsanti.SetActive (false);
		menu.testoLogin.text = "Benvenuto "+PlayerPrefs.GetString ("nomeUtente");
	}
	void Error(){
		menu.waitingWindow = false;
		menu.alertNoLogin.SetActive(true);
	}
}
