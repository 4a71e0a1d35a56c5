using UnityEngine;

/// <summary>
/// Opens or closes the two sort buttons and slides itself between startY and endY; aperto flips at
/// once, so a press during the animation reverses it.
/// </summary>
public class pulsanteZip : Pulsante
{

	public float startY;
	public float endY;
	
	public PulsanteOrdinamento pulsante1;
	public PulsanteOrdinamento pulsante2;
	
	bool aperto = false;
	
	public override void AzionePulsante(){
		if (aperto == false) {
						// The staggered delays make the buttons open one after the other.
						pulsante1.Apri(0.4f);
						pulsante2.Apri(0.45f);
						aperto = true;

						iTween.MoveTo (gameObject, iTween.Hash ("y", endY , "time",0.6f, "easetype", iTween.EaseType.easeInBack)); 
				}
		else{
						pulsante1.Chiudi(0.15f);
						pulsante2.Chiudi(0.1f);
						aperto = false;
						iTween.MoveTo (gameObject, iTween.Hash ("y", startY , "time",0.8f)); 
				}
	}
}
