using UnityEngine;

public class pulsanteUrl : Pulsante
{
	//variabile che serve a salvare l'url
	public string url;
	
	/// <summary>
	/// Opens the URL set on the button.
	/// </summary>
	public override void AzionePulsante(){
		//apre l'url
		Application.OpenURL(url);
	}
}
