/*
 * Collects and checks a list of TextInput fields, returning their trimmed text keyed by object
 * name. It also moves focus to the next field on Tab, wrapping from the last field to the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Form : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Tab) && focused != -1 && testi[focused].focused) {
			FocusAvanti();
		}
	}
	
	public IDictionary<string, string> validate() {
		IDictionary<string,string> form = new Dictionary<string,string> ();
		bool errori = false;
		// After the first invalid field the loop stops adding values but still marks every later
		// invalid field. Duplicate names keep the first value because the ArgumentException is
		// swallowed.
		for (int i = 0; i < testi.Count; i++) {
			if(!testi[i].okTesto)  {
				testi[i].errore();
				errori = true;
			}
			if(!errori) {
				try {
					form.Add(testi[i].name, testi[i].testo.Trim());
				}
				catch(System.ArgumentException) {
				} 
			}
		}
		if(!errori) {
			return form;
		}
		return null;
	}

	public void setErrore(string nome) {
		for (int i = 0; i < testi.Count; i++) {
									
			// Matching ignores case, and only the first match is marked.
			if(string.Compare(testi[i].name, nome,true) == 0) {
				testi[i].errore();
				return;
			}			
		}
	}

	public void CambiaFocus(TextInput testo) {
		// Clears focus on every TextInput in the scene, not only on this form's fields.
		foreach (TextInput t in FindObjectsOfType<TextInput>())
			t.focused = false;
		int i = testi.IndexOf (testo);
		testi[i].focused = true;
		focused = i;
	}

	public void FocusAvanti() {
		
		if (focused == testi.Count - 1)
			testi [0].OnMouseUp ();
		else
			testi [focused + 1].OnMouseUp ();
	}

	/// <summary>
	/// -1 means no field has focus yet, so Tab does nothing.
	/// </summary>
	private int focused = -1;

	public List<TextInput> testi;
}
