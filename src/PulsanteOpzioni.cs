/*
 * Toggles a 0/1 PlayerPrefs option on mouse release, defaulting to 1, and shows the Resources
 * sprite whose path is at index stato of sprites.
 */
using UnityEngine;

public class PulsanteOpzioni : MonoBehaviour {

	public string[] sprites;
	public string playerPrefKey;
	
	private int stato;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey(playerPrefKey)){
			stato = PlayerPrefs.GetInt(playerPrefKey);
		}else{
			stato = 1;
		}
		
		// sprites needs at least two entries, one for each state.
		GetComponent<SpriteRenderer> ().sprite =  Resources.Load<Sprite>(sprites[stato]);
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	void OnMouseUp(){
		Debug.Log ("Stato cambiato di "+playerPrefKey);
		stato = (stato==1)?0:1;
		PlayerPrefs.SetInt(playerPrefKey, stato);
		GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(sprites[stato]);
	}
}
