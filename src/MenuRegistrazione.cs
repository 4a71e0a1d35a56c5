using UnityEngine;

/// <summary>
/// The registration scene: the buttons show its alerts, and a waiting window is drawn while a
/// request is on its way.
/// </summary>
public class MenuRegistrazione : MonoBehaviour {

	public GUISkin skinAllert;
	public GameObject formLogin;
	public GameObject pulsanti;
	public GameObject alertOkLogin;
	public GameObject alertNoLogin;
	public GameObject alertRegistrato;
	public GameObject alertOkRegistrazione;
	public TextMesh testoLogin;
	[HideInInspector]
	public bool waitingWindow;

	void OnGUI () {
		if (waitingWindow) {
			GUI.skin = skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, FinestraAttesa, string.Empty);
		}
	}

	void FinestraAttesa (int windowID) {
		GUI.Label(RisoluzioneGui.alert.testoUnaRiga, "Attendere...");
	}
}
