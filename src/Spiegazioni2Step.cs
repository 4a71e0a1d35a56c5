using UnityEngine;

public class Spiegazioni2Step : MonoBehaviour {

	public GameObject[] spiegazioni;
	public Game game;
	// Use this for initialization
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	void OnMouseDown(){
		// 1 volta sola
		PlayerPrefs.SetInt("spiegazioni", 1);
		// Setting both keys makes Spiegzioni1Step.Awake skip the tutorial and start the match at
		// once.
		PlayerPrefs.SetInt("nuovaCalata", 1);
		for(int i=0; i<spiegazioni.Length; i++)
		{
			spiegazioni[i].SetActive(false);			
		}
		game.AvvioPartita();
	}
}
