/*
 * Closes the BoxInfoAttivo assigned in box when pressed.
 */
using UnityEngine;

public class PulsanteChiudiAttivo : Pulsante {
	
	public BoxInfoAttivo box;
	
	public override void AzionePulsante(){
		box.chiudi();	
	}
}
