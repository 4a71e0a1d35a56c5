/*
 * Shows a name on a display area. A name that fits is centred. A wider name slides left and back
 * with linear iTween moves, so all of it is seen in turn.
 */
using UnityEngine;

public class NomeScorrevole : MonoBehaviour {

	public GameObject schermoNome;
	public float xCentro;
	public TextMesh txtNome;
	private float startPos;
	private float endPos;
	/// <summary>
	/// First pause before scrolling; Completa raises it to 6 s for later passes.
	/// </summary>
	private float waitTime = 1.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetNome(string nome) {
		txtNome.text = nome;
		// The overflow is the scroll distance. Example: a text 5 wide on a display 3 wide moves 2
		// units left of its start.
		if(renderer.bounds.size.x> schermoNome.renderer.bounds.size.x) {
			float corsa = renderer.bounds.size.x - schermoNome.renderer.bounds.size.x;
			endPos = transform.position.x - corsa;
			startPos = transform.position.x;

			Inizia ();
		}
		else {
			// Centring uses the anchor plus the local x set to xCentro.
			txtNome.anchor = TextAnchor.MiddleCenter;
			Vector3 v = txtNome.transform.localPosition;
			v.x = xCentro;
			txtNome.transform.localPosition = v;
		}
	}

	private void Inizia () {
		iTween.MoveTo(gameObject,iTween.Hash("x",endPos,
		                                     "time",6f,
		                                     "delay",waitTime,
		                                     "oncompletetarget",gameObject,
		                                     "oncomplete","Completa",
		                                     "easetype",iTween.EaseType.linear));
	}

	private void Completa() {
		waitTime = 6f;
		// Inizia and Completa start each other on completion, so scrolling repeats while the
		// object exists.
		iTween.MoveTo(gameObject, iTween.Hash("x", startPos,
		                                      "time", 6f,
		                                      "delay", 1.5f,
		                                      "oncompletetarget",gameObject,
		                                      "oncomplete","Inizia",
		                                      "easetype", iTween.EaseType.linear));
	}
}
