using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Boomlagoon.JSON;
#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID
using Facebook;
#endif

public class SocialPlugin
{
	
	private const string IXVANOR_URL = "http://www.jalvonex.it/";
	private const int numeroTrofei = 5;
	
	public const int puntiRegistrazione = 500;
	public const int puntiRegistrazioneFacebook = 1000;
	public const int puntiCondividiTrofei = 100;
	public const int puntiCondividiClassifica = 100;
	public const int puntiCondividiApp = 100;
	public const int puntiCondividiPartita = 100;
	
	public const int impresaDiPulizie = 4;
	
	private static MonoBehaviour context;
	
	private static delegatoSocial okLoginFacebook;
	private static delegatoSocial errorLoginFacebook;
	private static delegatoSocial okRegistraFacebook;
	private static delegatoSocial errorRegistraFacebook;
	
	public static string[] faccieStelle = new string[]{"pirata", "pischella", "signora", "bellone", "piparolo", 
		"diavolo", "milf", "bona", "linguato", "re", "serva"};
	private static string permessiFB = "public_profile, email, publish_actions, user_birthday, user_friends";
	public static int[] incrementiTrofei = new int[] { 4, 100, 100, 20, 1 };
	
	#region Login Facebook
	
	/// <summary>
	/// Initialization Facebook Complete
	/// </summary>
	private static void InitComplete()
    {
        if (FB.IsLoggedIn){
            Debug.Log("Inizializzazione completata e utente loggato");
            FB.API("/me?", Facebook.HttpMethod.GET, MeCallback);
        }else{
            Debug.Log("Inizializzazione completata e utente non loggato");
            FB.Login(permessiFB, LoginCallback);
        }
    }
	
	/// <summary>
	/// Gioco è nascosto event
	/// </summary>
	/// <param name='isGameShown'>
	/// Is game shown.
	/// </param>
	private static void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Unity è nascosto:" + isGameShown);
    }

    /// <summary>
    /// Login callback.
    /// </summary>
    /// <param name='result'>
    /// Result.
    /// </param>
    private static void LoginCallback(FBResult result){
        if (result.Error != null){
		    Debug.Log("Error Response:\n" + result.Error);
			if(errorLoginFacebook != null)
			{
				errorLoginFacebook();
			}
	  	}else if (!FB.IsLoggedIn){
		    Debug.Log("Login cancelled by Player");
			if(errorLoginFacebook != null)
			{
				errorLoginFacebook();
			}
	  	}else{
		    Debug.Log("Login was successful!");
		    FB.API("/me?", Facebook.HttpMethod.GET, MeCallback);
	  	}
	}
    
    /// <summary>
    /// Me the callback.
    /// </summary>
    /// <param name='result'>
    /// Result.
    /// </param>
    private static void MeCallback(FBResult result)
    {
        Debug.Log(result.Text);
        if (result.Error != null){
            if(errorLoginFacebook != null)
            {
                errorLoginFacebook();
            }
            return;
        }
        JSONObject usrInfo = JSONObject.Parse(result.Text);
		// inizio!
		context.StartCoroutine(LoginFacebook(usrInfo, okLoginFacebook, errorLoginFacebook,okRegistraFacebook,errorRegistraFacebook));
    }
	
	/// <summary>
	/// Vais the facebook.
	/// </summary>
	public static void vaiFacebook(delegatoSocial ok, delegatoSocial error, delegatoSocial okRegistra, 
			delegatoSocial errorRegistra, MonoBehaviour _context){
		okLoginFacebook = ok;
		errorLoginFacebook = error;
		okRegistraFacebook = okRegistra;
		errorRegistraFacebook = errorRegistra;
		context = _context;
		// inizializza Facebook
		if(!FB.IsInitialized){
			FB.Init(InitComplete, OnHideUnity);
		}else{
			if(!FB.IsLoggedIn){
				FB.Login(permessiFB, LoginCallback);
			}else{
				FB.API("/me?", Facebook.HttpMethod.GET, MeCallback);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Vais the registrazione.
	/// </summary>
	/// <param name='_cognome'>
	/// Cognome.
	/// </param>
	/// <param name='_aaCompli'>
	/// Aa compli.
	/// </param>
	/// <param name='_mmCompli'>
	/// Mm compli.
	/// </param>
	/// <param name='_ddCompli'>
	/// Dd compli.
	/// </param>
	/// <param name='_email'>
	/// Email.
	/// </param>
	/// <param name='_nome'>
	/// Nome.
	/// </param>
	/// <param name='_password'>
	/// Password.
	/// </param>
	/// <param name='ok'>
	/// Ok.
	/// </param>
	/// <param name='error'>
	/// Error.
	/// </param>
	/// <param name='_context'>
	/// _context.
	/// </param>
	public static void vaiRegistrazione(string _cognome, string _aaCompli, string _mmCompli, string _ddCompli,
		 string _email, string _nome, string _password, 
		delegatoSocial ok, delegatoSocial error, MonoBehaviour _context){
		
		context = _context;
		
		context.StartCoroutine(Iscriviti(_cognome, _aaCompli + '-' +_mmCompli + '-' + _ddCompli, _email, _nome, _password, 0, string.Empty, string.Empty, ok, error));
	}
	
	/// <summary>
	/// Vais the login.
	/// </summary>
	/// <param name='_email'>
	/// Email.
	/// </param>
	/// <param name='_password'>
	/// Password.
	/// </param>
	/// <param name='ok'>
	/// Ok.
	/// </param>
	/// <param name='error'>
	/// Error.
	/// </param>
	/// <param name='_context'>
	/// _context.
	/// </param>
	public static void vaiLogin(string _email, string _password, delegatoSocial ok, delegatoSocial error, MonoBehaviour _context){
		context = _context;
		
		context.StartCoroutine(Login(_email, _password, ok, error));
	
	}
	
	/// <summary>
	/// Cambiaes the punti.
	/// </summary>
	/// <param name='punti'>
	/// Punti.
	/// </param>
	public static void cambiaPunti(int punti, delegatoSocial ok, MonoBehaviour _context){
		// la iscrizione ha bisogno dell'internet
		if(!PlayerPrefs.HasKey("id_utente")){
			return;
		}
		
		PlayerPrefs.SetInt("esperienza", PlayerPrefs.GetInt("esperienza") + punti);
		_context.StartCoroutine(uploadPunti(punti, ok));
		
	}
	
	public static void acquistaStella(int punti, string stella, MonoBehaviour _context){
		if(PlayerPrefs.GetString("stelle_comprate").Length == 0)
		{
			PlayerPrefs.SetString("stelle_comprate", string.Empty + stella);
		}else{
			PlayerPrefs.SetString("stelle_comprate", PlayerPrefs.GetString("stelle_comprate") + "," + stella);
		}
		// la iscrizione ha bisogno dell'internet
		if(!PlayerPrefs.HasKey("id_utente")){
			return;
		}
		
		PlayerPrefs.SetInt("esperienza", PlayerPrefs.GetInt("esperienza") - punti);
		_context.StartCoroutine(uploadStella(punti, stella));
		
	}
	
	
	public static void applicaStella(string stella, MonoBehaviour _context){
		PlayerPrefs.SetInt("stella_applicata", int.Parse(stella));
		// la iscrizione ha bisogno dell'internet
		if(!PlayerPrefs.HasKey("id_utente")){
			return;
		}
		
		_context.StartCoroutine(uploadApplica(stella));
	}
	
	private static IEnumerator uploadApplica(string stella){
		int id = PlayerPrefs.GetInt("id_utente");
		
		WWW comunicazione = new WWW(IXVANOR_URL + "Ajax/Burraco/JsonUpdatePunti.php?id=" + id + "&stella=" + stella);
		yield return comunicazione;
	}

	private static IEnumerator uploadStella(int punti, string stella){
		int id = PlayerPrefs.GetInt("id_utente");
		
		WWW comunicazione = new WWW(IXVANOR_URL + "Ajax/Burraco/JsonUpdatePunti.php?id=" + id + "&esperienza=" + -1 * punti + "&stella_compra=" + stella);
		yield return comunicazione;
	}
	
	private static IEnumerator uploadPunti(int punti, delegatoSocial ok){
		int id = PlayerPrefs.GetInt("id_utente");
		
		WWW comunicazione = new WWW(IXVANOR_URL + "Ajax/Burraco/JsonUpdatePunti.php?id=" + id + "&esperienza=" + punti);
		yield return comunicazione;
		if(ok != null){
			ok();	
		}
	}
	public static bool have_esperienza(int esperienza){
		if(PlayerPrefs.GetInt("esperienza") >= esperienza){
			return true;
		}
		return false;
	}
	
	public static void resetTrofeo(int indiceTrofeo){
		// la iscrizione ha bisogno dell'internet
		if(!PlayerPrefs.HasKey("id_utente")){
			return;
		}
		
		if(PlayerPrefs.GetInt("trofeo_" + indiceTrofeo) != 100)
		{
			PlayerPrefs.SetInt("trofeo_" + indiceTrofeo, 0);
		}
	}
	/// <summary>
	/// Incrementas the trofeo.
	/// </summary>
	/// <param name='indiceTrofeo'>
	/// Indice trofeo.
	/// </param>
	public static void incrementaTrofeo(int indiceTrofeo){
		// la iscrizione ha bisogno dell'internet
		if(!PlayerPrefs.HasKey("id_utente")){
			return;
		}
		
		if(PlayerPrefs.GetInt("trofeo_" + indiceTrofeo) != 100)
		{
			int incremento = incrementiTrofei[indiceTrofeo];
			PlayerPrefs.SetInt("trofeo_" + indiceTrofeo, PlayerPrefs.GetInt("trofeo_" + indiceTrofeo) + incremento);
			if(PlayerPrefs.GetInt("trofeo_" + indiceTrofeo) == 100)
			{
				PlayerPrefs.SetInt("trofeo_completato_" + indiceTrofeo, 1);
			}
		}
	}
	
	public static bool trofeoAppenaCompletato(int indiceTrofeo)
	{
		if(PlayerPrefs.HasKey("trofeo_completato_" + indiceTrofeo))
		{
			PlayerPrefs.DeleteKey("trofeo_completato_" + indiceTrofeo);
			return true;
		}else{
			return false;
		}
	}
	
	public static int statoTrofeo(int indice)
	{
		return PlayerPrefs.GetInt("trofeo_" + indice);
	}
	
	public static bool hasTrofeoAppenaCompletato()
	{
		for(int i=0; i<numeroTrofei; i++)
		{
			if(PlayerPrefs.HasKey("trofeo_completato_" + i))
			{
				return true;
			}
		}
		return false;
	}
	
	public static string stringaTrofei()
	{
		string ritorno = string.Empty;
		for(int i=0; i<numeroTrofei; i++)
		{
			if(i != 0)
			{
				ritorno += ",";
			}
			ritorno += string.Empty + PlayerPrefs.GetInt("trofeo_" + i);
		}
		return ritorno;
	}
	/// <summary>
	/// Iscriviti the specified cognome, data_nascita, email, nome, password, sesso and usrJson.
	/// </summary>
	/// <returns>
	/// The iscriviti.
	/// </returns>
	/// <param name='cognome'>
	/// Cognome.
	/// </param>
	/// <param name='data_nascita'>
	/// Data_nascita.
	/// </param>
	/// <param name='email'>
	/// Email.
	/// </param>
	/// <param name='nome'>
	/// Nome.
	/// </param>
	/// <param name='password'>
	/// Password.
	/// </param>
	/// <param name='sesso'>
	/// Sesso.
	/// </param>
	private static IEnumerator Iscriviti(string cognome, string data_nascita, string email, string nome, 
		string password, int sesso, string usrJson, string social, delegatoSocial ok, delegatoSocial error){
		
		string urlConnessione = IXVANOR_URL + "Iscrizione.php?cognome=" + WWW.EscapeURL(cognome) + "&data_nascita=" + WWW.EscapeURL(data_nascita) + 
			"&email=" + WWW.EscapeURL(email) + "&nome=" + WWW.EscapeURL(nome) + 
			"&sesso=" + sesso;
		
		WWWForm postData = new WWWForm();
		postData.AddField("json", usrJson);
		postData.AddField("social", social);
		postData.AddField("password", password);
		WWW comunicazione = new WWW(urlConnessione, postData);
		
		yield return comunicazione;
		
		JSONObject info = JSONObject.Parse(comunicazione.text);
		
		if(info != null && info.GetBoolean("status")){
			// registrato con successo
			PlayerPrefs.SetInt("id_utente",(int)info.GetNumber("id"));
			PlayerPrefs.SetString("email", info.GetString("email"));
			PlayerPrefs.SetString("password", info.GetString("password"));
			PlayerPrefs.SetString("session", info.GetString("session"));
			PlayerPrefs.SetInt("punti", (int)info.GetNumber("punti"));
			PlayerPrefs.SetInt("ultimo_accesso", (int)info.GetNumber("ultimo_accesso"));
			
			PlayerPrefs.SetInt("esperienza", 0);
			PlayerPrefs.SetInt("stella_applicata", -1);
			PlayerPrefs.SetString("stelle_comprate", string.Empty);
			
			
			PlayerPrefs.SetString("trofei", string.Empty);
			splitTrofei();
			
			PlayerPrefs.SetString("data", "00/00/0000");
			if(string.Compare(social, "facebook", true) == 0){
				// sei arrivato da fb
				cambiaPunti(puntiRegistrazioneFacebook, ok, context);
			}else{
				cambiaPunti(puntiRegistrazione, ok, context);
			}
			
			yield return comunicazione;
			
		}else{
			if(error != null){
				error();
			}
		}
	}
	
	public static void splitTrofei(){
		if(PlayerPrefs.GetString("trofei").Length != 0)
		{
			string[] trofei = PlayerPrefs.GetString("trofei").Split(',');
			for(int i = 0; i < numeroTrofei ; i++)
			{
				PlayerPrefs.SetInt("trofeo_" + i, int.Parse(trofei[i]));
			}
		}else{
			for(int i = 0; i < numeroTrofei ; i++)
			{
				PlayerPrefs.SetInt("trofeo_" + i, 0);
			}
		}
	}
	
	/// <summary>
	/// Login the specified email and password.
	/// </summary>
	/// <returns>
	/// The login.
	/// </returns>
	/// <param name='email'>
	/// Email.
	/// </param>
	/// <param name='password'>
	/// Password.
	/// </param>
	private static IEnumerator Login(string email, string password, delegatoSocial ok, delegatoSocial error){
		Debug.Log("Sono entrato nel login");
		string urlConnessione = IXVANOR_URL + "Ajax/Burraco/Login.php?email=" + WWW.EscapeURL(email);
		// la password va nel corpo della POST, non nell'indirizzo
		WWWForm postData = new WWWForm();
		postData.AddField("password", password);
		WWW comunicazione = new WWW(urlConnessione, postData);
		
		yield return comunicazione;
		
		JSONObject info = JSONObject.Parse(comunicazione.text);
		PlayerPrefs.DeleteKey("session");
		if(info != null && info.GetBoolean("status")){
			int giocate = (int) info.GetNumber("giocate");
			int vinte = (int)info.GetNumber("vinte");
			// era stata eseguita la registrazione, login riuscito
			PlayerPrefs.SetInt("id_utente",int.Parse(info.GetString("id")));
			PlayerPrefs.SetString("email", info.GetString("email"));
			PlayerPrefs.SetString("password", info.GetString("password"));
			PlayerPrefs.SetString("session", info.GetString("session"));
			PlayerPrefs.SetInt("punti", (int)info.GetNumber("punti"));
			PlayerPrefs.SetInt("giocate", giocate);
			PlayerPrefs.SetInt("vinte", vinte);
			PlayerPrefs.SetInt("stella", Stella.NumeroStella(giocate, vinte));
			PlayerPrefs.SetInt("esperienza", (int)info.GetNumber("punti_esperienza"));
			PlayerPrefs.SetInt("stella_applicata", (int)info.GetNumber("stella"));
			PlayerPrefs.SetString("stelle_comprate", info.GetString("stelle_comprate"));
			PlayerPrefs.SetString("trofei", info.GetString("trofei"));
			splitTrofei();
			PlayerPrefs.SetString("data", info.GetString("data").Replace("\\", string.Empty));
			
		
			string[] emailSplit = info.GetString("email").Split('@');
			PlayerPrefs.SetString("nomeUtente", emailSplit[0]);
			
			if(ok != null){
				ok();
			}
		}else{
			if(error != null){
				error();
			}
		}
	}
	
	/// <summary>
	/// Login the specified usr_info.
	/// </summary>
	/// <returns>
	/// The login.
	/// </returns>
	/// <param name='info'>
	/// Usr_info.
	/// </param>
	private static IEnumerator LoginFacebook(JSONObject info, delegatoSocial ok, delegatoSocial error,
				delegatoSocial okRegistra, delegatoSocial errorRegistra){
		string email = string.Empty;
		string cognome = info.GetString("last_name");
		string data_nascita;
		if(info.ContainsKey("email")){
			data_nascita = info.GetString("birthday").Replace("\\/", "-");
			email = info.GetString("email").Replace("u0040", "@").Replace("\\", string.Empty);
		}else{
			data_nascita = "00-00-0000";
			// un indirizzo per ogni utente, ricavato dal suo id
			email = "burraco_test_user+" + info.GetString("id") + "@player.example";
		}
		string nome = info.GetString("first_name");
		
	    
		yield return 0;
		string password = info.GetString("id");
		// zero rimane il maschio!
		int sesso = info.GetString("gender") == "male" ?0:1;
		
		Debug.Log("Eseguo il login per i socialnetwork");
		
		// eseguo il login
		
	    yield return context.StartCoroutine(Login(email, password, ok, null));
		// se non è confermata la sessione la registro
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("session"))){
			
			Debug.Log("Eseguo la registrazione per i socialnetwork");
			
			yield return context.StartCoroutine(Iscriviti(cognome, data_nascita, 
					email,nome,password, 
					sesso, info.ToString(), "Facebook", okRegistra, errorRegistra));
		}else{
			Debug.Log("non ho bisogno di eseguire la registrazione.");
		}
	}
	
	#region Screenshot su facebook
	
	private static Rect sizeScreen;
	private static string mexScreen;
	/// <summary>
	/// Condividis the screen shot.
	/// </summary>
	/// <param name='_size'>
	/// _size.
	/// </param>
	/// <param name='mex'>
	/// Mex.
	/// </param>
	public static void CondividiScreenShot(Rect _size, delegatoSocial ok, delegatoSocial error, string mex, MonoBehaviour _context){
		okScreenFacebook = ok;
		errorScreenFacebook = error;
		context = _context;
		sizeScreen = _size;
		mexScreen = mex;
		Debug.Log("InizioCondividi");
		if(!FB.IsInitialized || !FB.IsLoggedIn){
			vaiFacebook(ScreenShot, error, ScreenShot, error, _context);
		}else{
			ScreenShot();
		}
	}
	
	/// <summary>
	/// Screens the shot.
	/// </summary>
	private static void ScreenShot(){
		context.StartCoroutine(yieldScreenFacebook());
	}
	
	/// <summary>
	/// Yields the screen facebook.
	/// </summary>
	/// <returns>
	/// The screen facebook.
	/// </returns>
	private static IEnumerator yieldScreenFacebook(){
		
		yield return new WaitForEndOfFrame();
		
		Texture2D tex = new Texture2D(
			(int)sizeScreen.width, 
			(int)sizeScreen.height, 
			TextureFormat.RGB24,
			false);
		
		tex.ReadPixels(sizeScreen, 0, 0);
		tex.Apply();
		
		byte[] screenshot = tex.EncodeToPNG();
		
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("source", screenshot, "IlBurraco.png", "image/png");
		wwwForm.AddField("message", mexScreen);
		Debug.Log("Prima api");
		FB.API("me/photos", Facebook.HttpMethod.POST, ritornoScreenShot, wwwForm);
	}
	
	/// <summary>
	/// Ritornoes the screen shot.
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	private static void ritornoScreenShot(FBResult result){
		if (result.Error != null){
		    Debug.Log("Error screenshot:\n" + result.Error);
			if(errorScreenFacebook != null)
			{
				errorScreenFacebook();
			}
	  	}else{
			Debug.Log("Ok screenshot");
			if(okScreenFacebook != null)
			{
				okScreenFacebook();
			}
		}
	}
	#endregion
	
	#region Condividi Screen
	// gli stessi di prima
	private static delegatoSocial okScreenFacebook;
	private static delegatoSocial errorScreenFacebook;
	
	#endregion
	
	#region Condividi Applicazione
	
	private static delegatoSocial okCondividiApp;
	private static delegatoSocial noCondividiApp;
	
	/// <summary>
	/// Condividis the app facebook.
	/// </summary>
	/// <param name='_context'>
	/// _context.
	/// </param>
	/// <param name='ok'>
	/// Ok.
	/// </param>
	/// <param name='error'>
	/// Error.
	/// </param>
	public static void CondividiAppFacebook(MonoBehaviour _context, delegatoSocial ok, delegatoSocial error)
	{
		okCondividiApp = ok;
		noCondividiApp = error;
		vaiFacebook(ritornoCondividiApp, error, ritornoCondividiApp, error, _context);
	}
	
	/// <summary>
	/// Ritornoes the condividi app.
	/// </summary>
	private static void ritornoCondividiApp()
	{
		var wwwForm = new WWWForm();
		// questo tipo di postaggio va bene
		wwwForm.AddField("message", "Il burraco come non lo avete mai visto su smartphone!!");
		wwwForm.AddField("link","http://burraco.jalvonex.it/");
		
		FB.API("me/feed", Facebook.HttpMethod.POST, ritornoApp, wwwForm);
	}
	
	/// <summary>
	/// Ritornoes the app.
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	private static void ritornoApp(FBResult result)
	{
		if (result.Error != null){
		    Debug.Log("Errore in condividi app");
			if(noCondividiApp != null)
			{
				noCondividiApp();
			}
		}else{
			if(okCondividiApp != null)
			{
				okCondividiApp();
			}
		}
	
	}
	#endregion
}
