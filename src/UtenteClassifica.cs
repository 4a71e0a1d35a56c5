/*
 * Shows one leaderboard row in four text meshes and restyles three of them when the row belongs to
 * the logged-in user.
 */
using UnityEngine;

public class UtenteClassifica : MonoBehaviour {
	
	public TextMesh User;
	public TextMesh Posizione;
	public TextMesh Punti;
	public TextMesh GiocateVinte;
	
	public Color coloreLoggato;
	Color coloreNormale = new Color(1f,1f,1f,1f);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetUtenteLoggato(bool loggato){
		// A logged-in row gets bold User, Posizione and Punti in coloreLoggato; GiocateVinte is
		// not touched in either branch.
		if(loggato){
			User.fontStyle = FontStyle.Bold;
			Posizione.fontStyle = FontStyle.Bold;
			Punti.fontStyle = FontStyle.Bold;
			User.fontSize = 100;
			Posizione.fontSize = 100;
			Punti.fontSize = 100;
			User.color = coloreLoggato;
			Posizione.color = coloreLoggato;
			Punti.color = coloreLoggato;
		}else{
			// Only the style returns to normal here, and the colors keep their last values.
			User.fontStyle = FontStyle.Normal;
			Posizione.fontStyle = FontStyle.Normal;
			Punti.fontStyle = FontStyle.Normal;
			User.fontSize = 100;
			Posizione.fontSize = 100;
			Punti.fontSize = 100;
		}
	}
}
