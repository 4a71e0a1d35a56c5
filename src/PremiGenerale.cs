using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
public class PremiGenerale : MonoBehaviour {

	private Texture texture;
	private Premio premio;
	IEnumerator Start () {
		if (PlayerPrefs.HasKey ("session")) {
			string session = PlayerPrefs.GetString ("session");
			
			WWW premi = new WWW (Login.sito+"/PremioGenerale.php?session="+session); 
			yield return premi;
			if(premi.error == null)
			{
				JSONObject json =JSONObject.Parse(premi.text);
				if(json != null)
				{
					bool status = json.GetBoolean("status");
					if(status)
					{
						premio = Premio.decode(json);
						if(premio != null)
						{
							WWW immagine = new WWW(Login.sito+"/PremiGenerale/premio.jpg");
							yield return immagine;
							texture = immagine.texture;
							PlayerPrefs.SetInt("giocoSenzaLogin",0);
							yield return true;
							yield break;
						}

					}
				}
				
			}
		} 
		giocoSenzaLogin ();
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	
	void OnGUI()
	{
		if (texture != null) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture); //mostro immagine
			if(GUI.Button (new Rect (10, 10, 150, 50), "Scarica App"))
			{
				string link = string.Empty;
#if UNITY_ANDROID
                link = premio.link_android;
                Debug.Log(link);
				Application.OpenURL(link);
#elif UNITY_IPHONE
                link = premio.link_iphone;
				Application.OpenURL(link);
#else
                link = premio.link_windows;
				Application.OpenURL(link);
#endif
			}
			if(GUI.Button (new Rect (200, 10, 150, 50), "Salta"))
			{
				
				Application.LoadLevel (Application.loadedLevel + 1);
			}
		}
	}

	public void giocoSenzaLogin() {
		System.DateTime t = System.DateTime.Now;
		float ultimoAccesso = (float) t.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		int integritaMinuti = (int)((ultimoAccesso - PlayerPrefs.GetFloat ("ultimoAccesso", ultimoAccesso))/60);
		int puntiDaSalvare = PlayerPrefs.GetInt ("puntiGenerale") + integritaMinuti;

		PlayerPrefs.SetFloat ("ultimoAccesso", ultimoAccesso);
		PlayerPrefs.SetInt ("puntiGenerale", puntiDaSalvare);
		PlayerPrefs.SetInt("giocoSenzaLogin",1);
		Debug.Log("gioco senza login");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
