using UnityEngine;

public class Screenshot : MonoBehaviour {
	
	public SpriteRenderer stella;
	public SpriteRenderer faccia;
	
	// Use this for initialization
	void Start () {
		
		// The star is shown only when a user id is stored, using games played and won.
		if( PlayerPrefs.HasKey ("id_utente") )
             stella.sprite = Stella.GetStellaPartite( PlayerPrefs.GetInt("giocate"), PlayerPrefs.GetInt("vinte") );
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setFaccia( Sprite f )
	{
		faccia.sprite = f;	
	}
}
