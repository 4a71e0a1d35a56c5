/*
 * Loads scene 5 when SocialPlugin reports a just-completed trophy and scene 2 otherwise, both
 * asynchronously.
 */
using UnityEngine;

public class PulsanteContinuaPunteggi : Pulsante{
	
	public override void AzionePulsante(){
		if (SocialPlugin.hasTrofeoAppenaCompletato())
			Application.LoadLevelAsync(5);
		else
			Application.LoadLevelAsync(2);
	}
	
	public void SetSprite(Sprite s){
		GetComponent<SpriteRenderer> ().sprite = s;	
	}
}
