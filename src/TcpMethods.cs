/// <summary>
/// Converts the server's two-letter reply codes into TipoRisposta values and turns TipoRichiesta
/// values into the two-letter codes sent in requests. An unknown reply code maps to AccessoAnomalo,
/// and a request type without a case gives null.
/// </summary>
internal static class TipoRispostaMethods{

	public static TipoRisposta getTipo(string s){
		switch(s){
		case "AA" : return TipoRisposta.AccessoAnomalo;
		case "OK" : return TipoRisposta.OK;
		case "EP" : return TipoRisposta.ErrorePassword;
		case "EI" : return TipoRisposta.ErroreInterno;
		case "NG" : return TipoRisposta.NumeroGiocatori;
		case "AP" : return TipoRisposta.AvvioPartita;
		case "CA" : return TipoRisposta.CartaAttivo;
		case "CP" : return TipoRisposta.CartaPassivo;
		case "PG" : return TipoRisposta.PosizioneGiocatore;
		case "TG" : return TipoRisposta.TurnoGiocatore;
		case "PP" : return TipoRisposta.PozzettoPreso;
		case "CC" : return TipoRisposta.CombinazioneCreata;
		case "AC" : return TipoRisposta.CartaCombinazione;
		case "CS" : return TipoRisposta.CartaScartata;
		case "SP" : return TipoRisposta.ScartiPescati;
		case "PT" : return TipoRisposta.FinePartita;
		default : return TipoRisposta.AccessoAnomalo;
		}
	}
}

internal static class TipoRichiestaMethods{
	
	public static string getString(this TipoRichiesta t){
		switch (t) {
		case TipoRichiesta.Login: return "LU"; 
		case TipoRichiesta.Pesca: return "PC";
		case TipoRichiesta.Scarta: return "SC";
		case TipoRichiesta.AggiungiACombinazione: return "AC";
		case TipoRichiesta.CreaCombinazione: return "CC";
		case TipoRichiesta.PescaScarti: return "PS";
		case TipoRichiesta.Alive: return "AL";
		
		default : return null;
		
		}
	}
}
