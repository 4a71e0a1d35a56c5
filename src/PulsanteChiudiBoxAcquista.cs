/*
 * Closes the BoxAcquistoStella assigned in box when pressed.
 */
using UnityEngine;

public class PulsanteChiudiBoxAcquista : Pulsante {
	
	public BoxAcquistoStella box;
	
	
	public override void AzionePulsante(){
		box.chiudi();
	}
}
