/*
 * Runs the trophies and stars menu. On start it initialises purchases, fits the two side borders
 * to the visible screen edges and counts the experience display up from zero. Each frame it checks
 * the stored experience against the last value shown. When they differ, it animates from the old
 * value to the new one. Escape loads scene index 2.
 */
using UnityEngine;

public class MenuTrofeiStelle : MonoBehaviour {

	public Transform latoSinistro;
	public Transform latoDestro;
	public LayerMask rayPanno;
	public TextMesh punti;
	/// <summary>
	/// Last experience value animated to, used to notice changes written to PlayerPrefs elsewhere.
	/// </summary>
	int vecchiPunti;
	// Use this for initialization
	void Start () {
		AcquistoUniBill.Inizializza();
		sistemaBordi();
		vecchiPunti = PlayerPrefs.GetInt("esperienza");
		Debug.Log(PlayerPrefs.GetInt("esperienza"));
		// Over one second, iTween passes each interpolated float to modificaPunti on this object.
		iTween.ValueTo(punti.gameObject, iTween.Hash("time", 1,
		                                             "from",0f,
		                                             "to",(float)PlayerPrefs.GetInt("esperienza"),
		                                             "onupdate", "modificaPunti",
		                                             "onupdatetarget", gameObject));
	}
	
	// Update is called once per frame
	void Update () {
		if(vecchiPunti != PlayerPrefs.GetInt("esperienza")) {
			iTween.ValueTo(punti.gameObject, iTween.Hash("time", 1,
			                                             "from",(float)vecchiPunti,
			                                             "to",(float)PlayerPrefs.GetInt("esperienza"),
			                                             "onupdate", "modificaPunti",
			                                             "onupdatetarget", gameObject));
			// Refreshed right away so that one change starts only one animation.
			vecchiPunti = PlayerPrefs.GetInt("esperienza");
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel(2);	
		}
	}

	private void modificaPunti(float p) {
		// Truncates the float, for example 41.8 is shown as 41.
		punti.text = ""+(int)p;
	}
	
	private void sistemaBordi() {
		Vector2 a;
		a = new Vector2();
		a.x = 0;
		a.y = Screen.height/2;
		Ray ray = Camera.main.ScreenPointToRay (a);
		RaycastHit hit;
		// The ray through the left edge at mid-height hits the rayPanno layer, and the border
		// moves inward by the offset but no further right than 3.3. Example: a hit at 1.0 gives
		// 1.63119, and a hit at 3.0 gives 3.3. On a miss the border stays where it is.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, rayPanno)) {
			if(hit.point.x + 0.63119f < 3.3f) {
				latoSinistro.position = new Vector3(hit.point.x + 0.63119f, latoSinistro.position.y,latoSinistro.position.z);
			}
			else {
				latoSinistro.position = new Vector3(3.3f, latoSinistro.position.y,latoSinistro.position.z);		
			}
		}
		a.x = Screen.width;
		ray = Camera.main.ScreenPointToRay (a);
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, rayPanno)) {
			if(hit.point.x - 0.63119f > 23.19704f) {
				// The right border moves inward and no lower than 23.19704, and it takes its y and
				// z from latoSinistro.
				latoDestro.position = new Vector3(hit.point.x - 0.63119f, latoSinistro.position.y,latoSinistro.position.z);
			}
			else {
				latoDestro.position = new Vector3(23.19704f, latoSinistro.position.y,latoSinistro.position.z);		
			}
		}
	}
	
}
