/*
 * Starts Facebook access through SocialPlugin with four callbacks, for login and registration
 * success or failure. menu.waitingWindow is set before the call, and each callback clears it
 * before showing its alert.
 */
using UnityEngine;

public class PulsanteFacebook : Pulsante {
	
	public MenuRegistrazione menu;
	public override void AzionePulsante(){
		menu.waitingWindow = true;
		SocialPlugin.vaiFacebook(new delegatoSocial(Ok), new delegatoSocial(Error),new delegatoSocial(OkRegistra),new delegatoSocial(ErrorRegistra) ,this);
	}

	void Ok(){
		menu.waitingWindow = false;
		menu.alertOkLogin.SetActive (true);
		menu.formLogin.SetActive (false);
		menu.pulsanti.SetActive (false);
		// The greeting reads the name from the nomeUtente PlayerPrefs key.
		menu.testoLogin.text = "Benvenuto "+PlayerPrefs.GetString ("nomeUtente");
	}
	void Error(){
		menu.waitingWindow = false;
		menu.alertNoLogin.SetActive(true);
	}
	
	void ErrorRegistra(){
		menu.waitingWindow = false;
		menu.alertRegistrato.SetActive(true);
		menu.pulsanti.SetActive (true);
	}
	
	void OkRegistra(){
		menu.waitingWindow = false;
		menu.pulsanti.SetActive (false);
		menu.alertOkRegistrazione.SetActive (true);
	}
}
