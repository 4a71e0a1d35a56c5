/*
 * Hides its own object when the click is released on it.
 */
using UnityEngine;

public class MexCondividi : MonoBehaviour {

	void OnMouseUp () {
		gameObject.SetActive(false);
	}
}
