using UnityEngine;
using System.Collections;

public sealed class Analytics : MonoBehaviour {

	public static Analytics instance;
	public void Awake() { instance = this; }
	public static Analytics Instance { get { return instance; } }
	
	//https://developers.google.com/analytics/resources/articles/gaTrackingTroubleshooting
	//Desktop
	//http://code.google.com/mobile/analytics/docs/web/ Track App or Game
	
	private static string accountid = "UA-XXXXXXXX-X";
	private static string domain = "http://www.gamestudio.example";
	private static Hashtable requestParams = new Hashtable();
	
	/// <summary>
	/// These random values fill the __utma cookie fields. utToday is computed once at class load,
	/// so every hit in a run carries the same timestamps.
	/// </summary>
	public static long utCookie = UnityEngine.Random.Range(10000000, 99999999);
	public static long utRandom = UnityEngine.Random.Range(1000000000, 2000000000);
	public static long utToday = GetEpochTime();
	
	public static void Settings(string p_accountid, string p_domain) {
		domain = p_domain;
		accountid = p_accountid;
	}
	
	public static void Pagina(string page) {
		Evento(page, string.Empty, string.Empty, string.Empty, 0);
	}
	
	public static void Evento(string page, string category, string action, string opt_label, int opt_value = 0) {
		
		// The hit is built on the main thread because it reads Screen and Application and creates
		// a WWW, which Unity allows only there.
		Loom.QueueOnMainThread( () => {
			
			// An empty domain turns tracking off.
			if(domain.Length==0) {
				return;
			}
			
			string vd = "%3D";
			string vP = "%7C";
			string utmaStr = utCookie + "." + utRandom + "." + utToday + "." + utToday + "." + utToday + ".2" + WWW.EscapeURL(";") + WWW.EscapeURL("+");
			string utmzStr = "utmcsr" + vd + "(direct)" + vP + "utmccn" + vd + "(direct)" + vP + "utmcmd" + vd + "(none)" + WWW.EscapeURL(";");
			string utmzStrC = utCookie + "." + utToday + ".2.2.2." + utmzStr;
			
			// An empty page falls back to the current scene name.
			if(page.Length==0) page = Application.loadedLevelName;
			
			// requestParams is shared static state and is cleared for every hit. Hashtable order
			// is not fixed, so the order of parameters in the URL can vary.
			requestParams.Clear();
			requestParams.Add("utmwv", "4.6.5");
			requestParams.Add("utmn", utRandom.ToString()); //Important to have a unique random
			requestParams.Add("utmhn", WWW.EscapeURL(domain)); //Domain it has been sent from
			requestParams.Add("utmcs", "ISO-8859-1");
			requestParams.Add("utmsr", Screen.currentResolution.width+"x"+Screen.currentResolution.height); //Screen resolution
			requestParams.Add("utmsc", "24-bit");
			requestParams.Add("utmul", "nl"); // Language
			requestParams.Add("utmje", "0");//Java "0"
			requestParams.Add("utmfl", "-"); //Flash Version
			requestParams.Add("utmdt", WWW.EscapeURL(page));//Page Title
			requestParams.Add("utmhid", utRandom.ToString());
			requestParams.Add("utmr", "-"); //Referer String
			requestParams.Add("utmp", page);//page
			requestParams.Add("utmac", accountid);
			requestParams.Add("utmcc", "__utma"+vd+utmaStr+  "__utmz"+vd+utmzStrC);//Cookie Values
			
			//Extra Data if Event
			if (category.Length > 0 && action.Length > 0) {
				// With category "Partite", action "Gioco", label "AnnullaCombinazione" and value
				// 0, this gives 5(Partite*Gioco*AnnullaCombinazione)(0). Without a label the value
				// is dropped.
				string utmeStr = "5(" + category + "*" + action;
				if (opt_label.Length > 0) {
					utmeStr += "*" + opt_label + ")(" + opt_value.ToString() + ")";
				}
				else {
					utmeStr += ")";
				}
				requestParams.Add("utme", utmeStr);
				requestParams.Add("utmt", "event");
			}
			
			//FINAL URL
			ArrayList requestParamsList = new ArrayList( );
			foreach(string key in requestParams.Keys) {
				requestParamsList.Add(key + "=" + requestParams[key]);
			}
			string requestString = "http://www.google-analytics.com/__utm.gif?" + string.Join("&", (string[])requestParamsList.ToArray(typeof(string)));
			
			//Run Request
			new WWW(requestString);
		});
	}
	
	/// <summary>
	/// Whole seconds since the Unix epoch, measured from local DateTime.Now.
	/// </summary>
	private static long GetEpochTime() {
	 
		// Find out what the current time is.
		System.DateTime now = System.DateTime.Now;
	 
		// The first epoch date. So, count how many
		// seconds the current time is ahead of this date.
		System.DateTime firstEpochDateTime = System.Convert.ToDateTime("1/1/1970 0:00:00 AM");
	 
		// Work out the difference between the two dates.
		System.TimeSpan timePassedSinceFirstEpoch = now.Subtract(firstEpochDateTime);
	 
		// Calculate the total number of seconds from the
		// above timespan.
		long numberOfSecondsBetweenNowAndFirstEpoch =
		   ((timePassedSinceFirstEpoch.Days * 24 +
		   timePassedSinceFirstEpoch.Hours) * 60 +
		   timePassedSinceFirstEpoch.Minutes) *
		   60 + timePassedSinceFirstEpoch.Seconds;
	 
		// Return the result
		return numberOfSecondsBetweenNowAndFirstEpoch;
		
	}
	
}
