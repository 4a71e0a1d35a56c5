/*
 * Keeps one persistent menu camera: it starts the menu music if needed, destroys any duplicate,
 * logs in on the first instance and sets the music volume from the saved preference.
 */
using UnityEngine;

public class CameraMenu : MonoBehaviour {
    public static CameraMenu istanza;

    void Awake() {
        try {
            GameObject musica = GameObject.FindGameObjectWithTag("MusicaMenu");
            if (musica != null) {
                AudioSource audioMusica = musica.GetComponent<AudioSource>();
                if (!audioMusica.isPlaying) {
                    audioMusica.Play();
                }

            }
        } catch (UnityException) { } 

        if (istanza != null && istanza != this) {
            Debug.Log("distrutto"); 
            Destroy(gameObject);
        } else {
            istanza = this;
            Login.login();
        }
        DontDestroyOnLoad(gameObject);
        // The volume is read from istanza, so it is the surviving camera that gets set.
        AudioSource audio = istanza.GetComponent<AudioSource>();
        audio.volume = PlayerPrefs.GetInt("Musica", 1);
    }
}
