/*
 * Manages a meld already on the table: it stacks cards vertically, scores them, and shows a glow
 * when the meld becomes a burraco. Each insert goes through the base class check, then through
 * Posiziona. Posiziona lays the cards out, grows the collider and takes the card from both team
 * players. A one-second coroutine puts the stack back to its resting depth after the tweens
 * finish. Once attivaRestringi switches the stack to compressed mode, it squeezes the cards into a
 * fixed-height area, and every later insert of a seventh or further card calls Restringi. That
 * call repeats the same cumulative spacing and scale step.
 */
using UnityEngine;
using System.Collections;
using System;

public class CombinazioneCreata : Combinazione {

	public Sprite BurracoPulito;
	public Sprite BurracoSporco;

	private float posYcarte;
	private bool restringi;
	public float posZ;
	/// <summary>
	/// Vertical step between cards in local units. calcoloMisureRestringi lowers it cumulatively,
	/// so its value depends on every step already applied.
	/// </summary>
	private float deltaCarte = 0.54f;
	[HideInInspector]
	public Vector3 objScale = new Vector3(1.1f,1.1f,1.1f);
	private float diffScalaY = 0.08f;


	/// <summary>
	/// Fixed collider size and centre used from compressed mode on, in place of the per-card
	/// growth.
	/// </summary>
	private Vector3 colliderChiuso = new Vector3(1.1f,4.4f,0.2f);
	private Vector3 colliderChiusoCentro = new Vector3(0,-1.4f,0);

	private float offsetZ = 0.05f;

	
	// Use this for initialization
	void Start () {
		bagliore = this.transform.Find ("bagliore").GetComponent<SpriteRenderer>();
		bagliore.sprite = null; // inizializzo il bagliore
		if (burraco == 1) {
			team.burraco = true;
			if(bagliore == null) {
				bagliore = this.transform.Find ("bagliore").GetComponent<SpriteRenderer>();
			}
			bagliore.sprite = BurracoSporco;
			game.SuonoSporco.Play();
		}
		if (burraco == 2) {
			team.burraco = true;
			Debug.Log ("bagliore3");
			if(bagliore == null) {
				Debug.Log ("bagliore4");
				bagliore = this.transform.Find ("bagliore").GetComponent<SpriteRenderer>();
			}
			bagliore.sprite = BurracoPulito;
			game.SuonoPulito.Play();
		}
	}
		
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 0 for fewer than 7 cards. At 7 or more it gives 1 if a jolly or pinella position is
	/// recorded, otherwise 2. For example, seven natural cards give 2, and the same seven with a
	/// pinella give 1.
	/// </summary>
	public int burraco {
		private set{} 
		get{
			if(carte.Count >= 7){
				if(posizioneJolly != -1 || posizionePinella != -1){
					return 1; //burraco sporco
				}
				else
					return 2;//burraco pulito
			}
			return 0;
		}
	}

	public SpriteRenderer bagliore;

	public override void MouseUp(Carta carta){
		if(!game.turnoGiocatore)
			return;
		inseritaConPulsante = false;
		InsertCarta (carta);
	}

	/// <summary>
	/// Sums a value for each card by its number. Numbers 3–7 score 5, 8–13 score 10, 1 scores 15, 2
	/// scores 20 and 14 scores 30. Example: cards 2, 8, 9 give 20+10+10 = 40.
	/// </summary>
	public int PuntiCarte(){
		
		int punti = 0;
		foreach (Carta carta in carte) {
			if(carta.numero >= 3 && carta.numero <= 7 ){
				punti += 5;
				continue;
			}
			if(carta.numero >= 8 && carta.numero <= 13){
				punti += 10;
				continue;
			}
			if(carta.numero == 1){
				punti += 15;
				continue;
			}
			if(carta.numero == 2){
				punti += 20;
				continue;
			}
			if(carta.numero == 14)
				punti += 30;
		}
		return punti;
	}

	public override bool InsertCarta(Carta carta){
		if(base.InsertCarta (carta)){
			// The sound plays only for cards added after the first three, that is, past the meld's
			// initial creation.
			if(carte.Count>3)
				game.SuonoCartaTavolo.Play();
			if(!inseritaConPulsante)
				PulsanteCala.reset();
			// Brings the meld one unit forward while the cards tween in, so it draws above nearby
			// objects. fineAnimazioneInserimento restores posZ after the one-second animations.
			this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.z - 1);
			Posiziona(carta, true);
			if(posizioneJolly != -1) {
				// Re-lays the jolly or pinella card with r = false. Its position may have changed
				// after the insert, and r = false stops the collider from growing a second time.
				Posiziona(carte[posizioneJolly], false);
			}
			else if(posizionePinella != -1) {
				Posiziona(carte[posizionePinella], false);
			}
			StartCoroutine(fineAnimazioneInserimento());

			// Sends the card on only when it is added by this player during their turn and no
			// request window is open.
			if(!mostraRichiesta && carte.Count > 3 && game.turnoGiocatore)
				InviaCarta(carta);
			
			// Checked only at exactly 7 cards, so the glow sprite and sound fire once, at the
			// moment the meld becomes a burraco.
			if(carte.Count == 7){
				if(burraco == 1){
					team.burraco = true;
					if(bagliore == null) {
						bagliore = this.transform.Find ("bagliore").GetComponent<SpriteRenderer>();
					}
					bagliore.sprite = BurracoSporco;
					game.SuonoSporco.Play();
				}
				if(burraco == 2){
					team.burraco = true;
					Debug.Log ("bagliore3");
					if(bagliore == null) {
						Debug.Log ("bagliore4");
						bagliore = this.transform.Find ("bagliore").GetComponent<SpriteRenderer>();
					}
					bagliore.sprite = BurracoPulito;
					game.SuonoPulito.Play();
				}
			}
			// Each insert past six cards stretches the glow by 0.175 in y. In compressed mode the
			// glow keeps the fixed scale set by attivaRestringi instead.
			if(carte.Count > 6 && !restringi) {
				iTween.ScaleTo(bagliore.gameObject,iTween.Hash("scale",(bagliore.transform.localScale + new Vector3(0f,0.175f,0f)),"time",1));
			}
			return true;
		}
		return false;
		
	}
	
	public override void Posiziona(Carta carta, bool r){
		carta.gameObject.layer = (int) LayerNum.World;
		int index = carte.IndexOf (carta);
		// Local target is (0, -0.54·index, -0.05·index). For example, index 3 goes to (0, -1.62,
		// -0.15), so later cards sit lower and in front. The loop also moves every following card,
		// so an insert in the middle pushes the rest down.
		iTween.MoveTo(carta.gameObject,iTween.Hash("position",new Vector3(0,-deltaCarte*index ,-offsetZ*index),"time",1f, "isLocal",true));
		for (; index < carte.Count; index++) {
			iTween.MoveTo(carte[index].gameObject,iTween.Hash("position",new Vector3(0,-deltaCarte*index ,-offsetZ*index),"time",1f, "isLocal",true));
		}
		iTween.ScaleTo (carta.gameObject, iTween.Hash("scale",objScale,"time",1));
		iTween.RotateTo(carta.gameObject,iTween.Hash("z",0,"time",1));

		//modifica del collider
		BoxCollider collider = (BoxCollider)this.collider;
		// The height grows by one card step and the centre drops by half a step, so the top edge
		// stays put and the box extends downward. This happens only for new cards (r) past the
		// first three, and never in compressed mode.
		if (carte.Count > 3 && !restringi && r) {
			float y = collider.size.y + 0.54f;
			float z = collider.size.z;
			collider.size = new Vector3 (collider.size.x, y, z);
			collider.center -= new Vector3(0,0.27f,0);
		}
		
		carta.transform.parent = this.transform;
		
		
		// Hands the card to GetCarta of both team players, so whichever one holds it gives it up.
		team.giocatori [0].GetCarta (carta);
		team.giocatori [1].GetCarta (carta);
		if (carte.Count >= 7 && restringi && r) {
			Restringi();
		}
	}

	/// <summary>
	/// The one-second wait matches the tween duration used in Posiziona.
	/// </summary>
	IEnumerator fineAnimazioneInserimento(){
		yield return new WaitForSeconds(1f);
		this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,posZ);
	}

	/// <summary>
	/// Applies one compression step for a stack of count cards and changes deltaCarte, objScale and
	/// posYcarte in place. Example at count 7: 0.54 − 0.54/6 = 0.45. Above 8 cards it also shrinks
	/// the y scale by 0.08 and adds a per-count correction to posYcarte and deltaCarte. It returns
	/// true only in that case, which tells the caller to rescale.
	/// </summary>
	private bool calcoloMisureRestringi(int count){
		deltaCarte -= deltaCarte / (count-1);
		if (count > 8) {
			objScale.y -= diffScalaY;
			switch(count) {
			case 9: { posYcarte+=0.081f;
				deltaCarte+=posYcarte / (count-5.5f);
				break;
			}
			case 10:  { posYcarte+=0.081f; 
				deltaCarte+=posYcarte / (count-2.5f);
				break;
			}
			case 11: { posYcarte+=0.09f;
				deltaCarte+=posYcarte / (count+2.7f);
				break;
			}
			case 12: { posYcarte+=0.002f;
				deltaCarte+=0.002f;
				break;
			}
			case 13: { posYcarte+=0.002f;
				deltaCarte+=0.002f;
				break;
			}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the step for the current count, then re-places all cards at posYcarte −
	/// deltaCarte·i.
	/// </summary>
	public void Restringi(){
		if (calcoloMisureRestringi (carte.Count)) {
			for (int i = 0; i < carte.Count; i++) {
				iTween.ScaleTo (carte [i].gameObject, iTween.Hash ("scale", objScale, "time", 1));
			}
		}
		for (int i = 0; i < carte.Count; i++) {
			iTween.MoveTo (carte [i].gameObject, iTween.Hash ("position", new Vector3 (0, posYcarte - deltaCarte * i ,-offsetZ*i), "time", 1f, "isLocal", true));
		}
	}

	/// <summary>
	/// Runs only once. It replays the steps for counts 7 up to the current size, so the cumulative
	/// fields end as if compression had been on from the seventh card. With fewer than 7 cards it
	/// only sets the flag, and Posiziona compresses later.
	/// </summary>
	public void attivaRestringi() {
		if (!restringi) {
			restringi = true;
			if (carte.Count >= 7) {

				bool conScale = false;
				for(int i = 7; i < carte.Count+1; i++) {
					// conScale keeps only the result of the last step, which is the current card
					// count.
					conScale = calcoloMisureRestringi(i);
				} 
				if (conScale) {
					for (int i = 0; i < carte.Count; i++) {
						iTween.ScaleTo (carte [i].gameObject, iTween.Hash ("scale", objScale, "time", 1));
					}
				}

				for (int i = 0; i < carte.Count; i++) {
					iTween.MoveTo (carte [i].gameObject, iTween.Hash ("position", new Vector3 (0, posYcarte - deltaCarte * i ,-offsetZ*i), "time", 1f, "isLocal", true));
				}
				BoxCollider collider = (BoxCollider)this.collider;
				collider.size = colliderChiuso;
				collider.center = colliderChiusoCentro;
				iTween.ScaleTo (bagliore.gameObject, iTween.Hash ("scale", new Vector3 (1.7f, 1.615f, 1f), "time", 1));
			}

		}
	}

	void OnGUI(){
		
		// All three alerts share window id 0.
		if (this.mostraNoBurraco) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoNoBurracoWindow ,string.Empty);
		}
		
		
		if (this.mostraNoScarto) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoNoScartoWindow ,string.Empty);
		}
		
		if (this.mostraRichiesta) {
			GUI.skin = game.skinAllert;
			GUI.Window(0, RisoluzioneGui.alert.finestra, DoPosWindow ,string.Empty);
		}
	}
}
