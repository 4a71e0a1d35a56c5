/*
 * Clicking this object logs an analytics event, then cancels everything in the linked
 * new-combination object.
 */
using UnityEngine;

public class AnnullaCombinazione : MonoBehaviour {
    public CombinazioneNuova combiNuova;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnMouseUp() {
        Analytics.Evento("Burraco", "Partite", "Gioco", "AnnullaCombinazione", 0);
        combiNuova.AnnullaTutto();
    }
}
