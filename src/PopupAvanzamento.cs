/*
 * Shows a rank popup using the star sprite at index stellaAttuale. It picks background 0 when
 * stellaAttuale is above stellaPrec and background 1 otherwise, and clicking the popup destroys
 * it.
 */
using UnityEngine;

public class PopupAvanzamento : MonoBehaviour {

	// Use this for initialization
	public Sprite[] stelle;
	public Sprite[] sfondi;
	public int stellaAttuale;
	public int stellaPrec;
	void Start () {
		SpriteRenderer sfondo = transform.FindChild("messaggio").GetComponent<SpriteRenderer>();
		SpriteRenderer stella = transform.FindChild("stella").GetComponent<SpriteRenderer>();
		stella.sprite = stelle[stellaAttuale];
		if(stellaAttuale > stellaPrec) {
			sfondo.sprite = sfondi[0];
		}
		else {
			sfondo.sprite = sfondi[1];
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseUp() {
		Destroy(gameObject);
	}
}
