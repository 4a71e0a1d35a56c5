/*
 * Reads saved tutorial flags when the scene wakes to choose which tutorial objects show, and on a
 * click swaps the first group of objects for the second.
 */
using UnityEngine;

public class Spiegzioni1Step : MonoBehaviour {
	
	public GameObject[] spiegazioni;
	public GameObject[] primoStep;
	public GameObject[] secondoStep;
	public Game game;
	public GameObject nuovaCalata;
	
	void Awake(){
		// GetInt returns 0 for a missing key, so until that flag is saved nothing here changes and
		// the first step stays visible.
		if(PlayerPrefs.GetInt("spiegazioni") == 1){
			
			
			if(PlayerPrefs.GetInt("nuovaCalata") == 1){
				
				for(int i=0; i<spiegazioni.Length; i++)
				{
					spiegazioni[i].SetActive(false);			
				}
				game.AvvioPartita();
			}else{
				for(int i=0; i<primoStep.Length; i++)
				{
					primoStep[i].SetActive(false);			
				}
				nuovaCalata.SetActive(true);
				
			}
		}
	}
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
		
		for(int i=0; i<primoStep.Length; i++)
		{
			primoStep[i].SetActive(false);			
		}
		for(int i=0; i<secondoStep.Length; i++)
		{
			secondoStep[i].SetActive(true);			
		}
	}
}
