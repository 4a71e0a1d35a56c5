using UnityEngine;

public static class Stella{
	
	private static string[] stelle = {
		"stellaSconosciuto",
		"stellaBronzo",
		"stellaArgento",
		"stellaOro"
	};
	/// <summary>
	/// Numeros the stella.
	/// </summary>
	/// <returns>
	/// The stella.
	/// </returns>
	/// <param name='giocate'>
	/// Giocate.
	/// </param>
	/// <param name='vinte'>
	/// Vinte.
	/// </param>
	public static int NumeroStella(int giocate, int vinte){
		// Guards the division below; no games counts as the lowest rank.
		if(giocate == 0){
			return 1;
		}
		// Returns only 1 to 3, never index 0. Example: 12 played, 6 won gives 0.5, so 2. Under 10
		// games is always 1; under 20 is at most 2.
		float percentuale = (float)vinte / (float)giocate;
		if((percentuale < 0.4f) || giocate < 10){
			return 1;
		}
		if((percentuale < 0.65f) || giocate < 20){
			return 2;
		}
		
		return 3;
	}
	
	/// <summary>
	/// Gets the stella partite.
	/// </summary>
	/// <returns>
	/// The stella partite.
	/// </returns>
	/// <param name='giocate'>
	/// Giocate.
	/// </param>
	/// <param name='vinte'>
	/// Vinte.
	/// </param>
	public static Sprite GetStellaPartite(int giocate, int vinte){
		int stella = NumeroStella(giocate, vinte);
		return Resources.Load<Sprite>(stelle[stella]);
	}
	
	/// <summary>
	/// Gets the stella.
	/// </summary>
	/// <returns>
	/// The stella.
	/// </returns>
	/// <param name='nStella'>
	/// N stella.
	/// </param>
	public static Sprite GetStella(int nStella){
		// nStella must be 0 to 3 to index stelle.
		Debug.Log(Resources.Load<Sprite>(stelle[nStella]));
		return Resources.Load<Sprite>(stelle[nStella]);
	}
}
