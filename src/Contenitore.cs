using UnityEngine;
using System.Collections.Generic;

public abstract class Contenitore : MonoBehaviour {

	protected List<Carta> carte;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Contenitore(){
		carte = new List<Carta>();
	}

	public abstract bool InsertCarta(Carta carta);

	/// <summary>
	/// Returns the card only if this container held it. Otherwise returns null and nothing changes.
	/// </summary>
	public virtual Carta GetCarta(Carta carta){
		if (carte.Remove(carta))
			return carta;
		return null;
	}

	public int NumeroCarte(){
		return carte.Count;
	}

}
