/*
 * Sets this sprite to the star rank worked out from the saved games played and won; when that rank
 * differs from the stored one, it opens an advancement popup and saves the new rank.
 */
using UnityEngine;

public class StellaMenu : MonoBehaviour {
	
	public PopupAvanzamento popup;

	void Start () {
		Verifica();
	}

	public void Verifica () {
        int stella;
        int stellaPrec;
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
        if (!PlayerPrefs.HasKey("stella"))
        {
            PlayerPrefs.SetInt("stella", 0);
            stella = 0;
        }
        else
        {
            stella = PlayerPrefs.GetInt("stella");
        }
        
        // With no saved email, rank 0 is used, which selects the sprite at index 0.
        if (!PlayerPrefs.HasKey("email"))
        {
            Debug.Log("Non sei registrato");
            stellaPrec = 0;
        }
        else
        {
            Debug.Log("Sei registrato");
            if (PlayerPrefs.HasKey("giocate"))
            {
                int giocate = PlayerPrefs.GetInt("giocate");
                int vinte = PlayerPrefs.GetInt("vinte");
                stellaPrec = Stella.NumeroStella(giocate, vinte);
            }
            else
            {
                stellaPrec = Stella.NumeroStella(0, 0);
            }
            
            
        }
		sr.sprite = Stella.GetStella(stellaPrec);
		Debug.Log("Stellla__________________"+sr.sprite);
        // For example, stored rank 1 with 12 games and 8 wins gives NumeroStella 2 (8/12 ≈ 0.67,
        // but fewer than 20 games), so the popup shows 2 as current and 1 as previous.
        if (stellaPrec != stella)
        {
            PopupAvanzamento Popup = Instantiate(popup);
            Popup.stellaAttuale = stellaPrec;
            Popup.stellaPrec = stella;
            PlayerPrefs.SetInt("stella", stellaPrec);
            
            
        }
	}
}
