/*
 * Shares a full-screen screenshot with a fixed message; success awards puntiCondividiClassifica
 * and shows condividiOk, and failure shows condividiNo.
 */
using UnityEngine;

public class PulsanteCondivdiClassifica : Pulsante{
	
	public GameObject condividiOk;
	public GameObject condividiNo;

	public override void AzionePulsante(){
		SocialPlugin.CondividiScreenShot(new Rect(0,0,Screen.width,Screen.height),new delegatoSocial(ok),new delegatoSocial(error), "Chi riesce a superarmi? Al burraco sono imbattible!!",this);
	}

	void ok(){
		Debug.Log ("ok");
		SocialPlugin.cambiaPunti (SocialPlugin.puntiCondividiClassifica, null, this);
		condividiOk.SetActive (true);
	}

	void error(){
		condividiNo.SetActive(true);
	}	
}
