/*
 * Shares a square screenshot of the trophy view: the camera is moved on x before capture, and both
 * callbacks move it to a second x before showing the ok or error object, with only success
 * awarding points.
 */
using UnityEngine;

public class PulsanteCondiviTrofei : Pulsante{

	public SpriteRenderer stella;
	public SpriteRenderer faccia;
	public SpriteRenderer[] trofei;
	
	public GameObject condividiOk;
	public GameObject condividiNo;
	
	public override void AzionePulsante(){
		Camera.main.transform.position = new Vector3(-51.31695f,Camera.main.transform.position.y,Camera.main.transform.position.z);
		// The square is Screen.height wide and centred, so on a 1920×1080 screen it starts at x
		// 420 and spans 1080 pixels.
		SocialPlugin.CondividiScreenShot(new Rect(Screen.width/2-Screen.height/2,0,Screen.height,Screen.height),new delegatoSocial(ok),new delegatoSocial(error) ,"Guardate quanti trofei ho vinto!! E che bella la mia stella!!!",this);
	}
	
	void ok(){
		Camera.main.transform.position = new Vector3(12.77728f,Camera.main.transform.position.y,Camera.main.transform.position.z);
		SocialPlugin.cambiaPunti (SocialPlugin.puntiCondividiTrofei, null, this);
		condividiOk.SetActive (true);
	}
	
	void error(){
		Camera.main.transform.position = new Vector3(12.77728f,Camera.main.transform.position.y,Camera.main.transform.position.z);
		condividiNo.SetActive(true);
	}	
}
