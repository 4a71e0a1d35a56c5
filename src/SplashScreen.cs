/*
 * Plays an intro movie full screen and then loads the next scene in build order; a left click or
 * tap in Update skips straight there.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
	private float tempo = 0;
	
	void Awake(){
	}
	
	
	// Use this for initialization
	void Start (){
		StartCoroutine(PlayVideoCoroutine());
	}
	
        private IEnumerator PlayVideoCoroutine()
        {
                Handheld.PlayFullScreenMovie ("VideoIxvanor.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
				yield return new WaitForEndOfFrame();
                // Adding 1 to the loaded index needs another scene after this one in the build
                // list.
                Application.LoadLevel(Application.loadedLevel + 1);
        }

	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	
	void OnApplicationFocus( bool focusStatus ) {
		Debug.Log (focusStatus);
	}
}
