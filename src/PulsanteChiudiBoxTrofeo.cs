/*
 * Closes the BoxInfoTrofeo assigned in box when pressed.
 */
using UnityEngine;

public class PulsanteChiudiBoxTrofeo : Pulsante {

	public BoxInfoTrofeo box;
	
	public override void AzionePulsante(){
		box.chiudi();	
	}
}
