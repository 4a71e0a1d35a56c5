/*
 * Shares the app on Facebook through SocialPlugin; success awards puntiCondividiApp and shows
 * condividiOk, and failure shows condividiNo.
 */
using UnityEngine;

public class PulsanteCondividiApp : Pulsante{
	
	public GameObject condividiOk;
	public GameObject condividiNo;

	public override void AzionePulsante(){
		SocialPlugin.CondividiAppFacebook(this, new delegatoSocial(okCondividi),new delegatoSocial(errorCondividi));
	}
	
	void okCondividi(){
		Debug.Log("condiviso");
		SocialPlugin.cambiaPunti (SocialPlugin.puntiCondividiApp, null, this);
		condividiOk.SetActive(true);
	}
	
	void errorCondividi(){
		Debug.Log("no condiviso");
		condividiNo.SetActive(true);
	}	
}
