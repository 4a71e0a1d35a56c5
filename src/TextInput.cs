using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class TextInput : MonoBehaviour {
	
	public enum tipoInput{
		Nessuno,
		Email,
		Intero,
		Float
	}
	
	public bool focused; // Variabile che sta ad indicare se la textBox è attiva
	Form form; // Oggetto che permette di gestire piùcampi di testo tra loro con il focus ed il tab
	
	TouchScreenKeyboard keyboard; // Tastiera virtuale per iOS e android
	public string testo; // Testo presente nella casella
	public TextMesh textMesh; // Oggetto 3D Text in cui viene stampato il testo
	public int maxCaratteri; // Massimo numero di caratteri consentiti
	public tipoInput tipo; // Parametro che indica il tipo di input
	SpriteRenderer sprite; // Immagine del componente
	
	public Sprite okSprite; // Sprite di input corretto
	public Sprite errorSprite; // Sprite di input non corretto
	public bool okTesto; // Booleana di input corretto
	
	TouchScreenKeyboardType tipoKey; // Tipo di tastiera disponibile nei vari device mobile

	// Use this for initialization
	void Start () {
		focused = false; // Imposta l'input di default come non in focus
		form = transform.parent.GetComponent<Form>(); // Trova l'oggetto form tra i parenti
		if(textMesh != null)
			textMesh.text = testo; // Stampa del testo di default
		sprite = GetComponent<SpriteRenderer>(); // Carica il renderer
		switch(tipo){ // Imposta le tastiere virtuali in base al tipo di input
			case tipoInput.Nessuno:
				tipoKey = TouchScreenKeyboardType.Default;
				break;
			case tipoInput.Email:
				tipoKey = TouchScreenKeyboardType.EmailAddress;
				break;
			case tipoInput.Intero:
				tipoKey = TouchScreenKeyboardType.NumberPad;
				break;
			case tipoInput.Float:
				tipoKey = TouchScreenKeyboardType.NumberPad;
				break;
		}
	}
	
	void OnGUI(){
	}
	
	/// <summary>
	/// Forces the error state from outside. The next input change re-validates and may clear it.
	/// </summary>
	public void errore(){
		sprite.sprite = errorSprite;
		okTesto = false;
	}
	
	/// <summary>
	/// Checks testo without its outer spaces, which stay in the field while typing (the form
	/// sends it trimmed). Nessuno always passes.
	/// </summary>
	bool controlloInput(){
		string testo = this.testo.Trim();
		switch(tipo){
			case tipoInput.Nessuno:
				return true;
			case tipoInput.Email:
				// Each domain label must start with a letter or digit. The local part
				// allows the listed symbols, with single dots between runs.
				if(Regex.IsMatch(testo, @"\A(?:[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?)\Z"))
					return true;
				else
					return false;
			// TryParse uses the current culture, and an empty field fails.
			case tipoInput.Intero:
				int valore;
				return int.TryParse(testo,out valore);
			case tipoInput.Float:
				float valoref;
				return float.TryParse(testo,out valoref);
		}
		return true;
	}
	bool inputCambiato;
	// Update is called once per frame
	void Update () {
		// On Android, text comes only from the mobile keyboard.
		if(focused && Application.platform != RuntimePlatform.Android){ // Se la casella in focus non è su Android
			// If a backspace appears anywhere in this frame's input, the other characters of that
			// frame are dropped and only one character is removed.
			if(Input.inputString.IndexOf('\b') == -1){ // Se il backspace non sta venendo premuto
				testo += Input.inputString; // Aggiungi il carattere
			}else{ // Altrimenti
				if(testo.Length != 0) // Se il testo non è vuoto
					testo = testo.Substring(0, testo.Length - 1); // Cancella l'ultimo carattere
			}
			if(Input.inputString.Length != 0) // Se c'è stata una variazione di input
				inputCambiato = true; // Segnala che l'input è cambiato
		}
		if(keyboard != null){
			if(keyboard.active && focused){ // Se la tastiera è attiva su device mobile
				testo = keyboard.text; // Cattura il testo della tastiera
			}
		}
		// maxCaratteri 0 means no limit. Truncation runs every frame, before validation, but does
		// not itself trigger a refresh.
		if(maxCaratteri != 0 && maxCaratteri <= testo.Length){ // Se ci sono troppi caratteri nel testo
			testo = testo.Substring(0,maxCaratteri); // Tagliali
		}
		if(keyboard != null){
			// Keyboard text is copied every frame while the keyboard is active, but it is checked
			// only when input is done.
			if(keyboard.done && focused){ // Se la tastiera sta vendendo utilizzata ed è finito l'input
				inputCambiato = true; // Imposta l'input cambiato a vero
			}
		}
		if(inputCambiato){ // Se l'input è cambiato
			inputCambiato = false;
			if(controlloInput()){ // Effettua i test
				sprite.sprite = okSprite; // Cambia lo sprite, input corretto
				okTesto = true;
			}else{
				sprite.sprite = errorSprite; // Cambia lo sprite, input non corretto
				okTesto = false;
			}
			if(textMesh != null)
				textMesh.text = testo; // Aggiorna il testo
		}
	}
	
	public void OnMouseUp(){
		if(form != null){
			form.CambiaFocus(this); // Appena premuto metti il focus alla textbox
		}
		keyboard = TouchScreenKeyboard.Open(testo,tipoKey,false); // Apri la tastiera mobile
	}
}
