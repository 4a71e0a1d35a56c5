/*
 * Hides this button's parent object and, if a Game is set, shows its GUI again.
 */
using UnityEngine;

public class PulsanteChiudiFinestra : Pulsante {
	
	public Game game;

	public override void AzionePulsante(){
		transform.parent.gameObject.SetActive(false);
		if (game != null)
			game.mostraGui=true;
	}
}
