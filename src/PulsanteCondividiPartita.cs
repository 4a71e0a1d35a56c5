/*
 * Shares a full-screen screenshot with a fixed message; success awards puntiCondividiPartita and
 * shows condividiOk, and failure shows condividiNo.
 */
using UnityEngine;

public class PulsanteCondividiPartita : Pulsante{
	
	public GameObject condividiOk;
	public GameObject condividiNo;

	public override void AzionePulsante(){
		SocialPlugin.CondividiScreenShot(new Rect(0,0,Screen.width,Screen.height),new delegatoSocial(ok),new delegatoSocial(error),"Mamma mia che partita!!!",this);
	}
	
	void ok(){
		SocialPlugin.cambiaPunti (SocialPlugin.puntiCondividiPartita, null, this);
		condividiOk.SetActive (true);
	}
	
	void error(){
		condividiNo.SetActive(true);
	}	
}
