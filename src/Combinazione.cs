using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Interfaccia dalla quale eriditiamo le altre due subclass per la Team
/// In modo tale da gestire facilmente la Team gestendo solo le due ereditate
/// </summary>
public abstract class Combinazione : Dragable {
	public Team team;
    public Game game;
	public int nextPos;

    private Vector3 screenPoint;
    private Vector3 offset;

	protected bool isTris; //Variabile per tenere conto se è un tris o no
	protected bool isScala; //Variabile per tenere conto se è una scalinata
	protected Semi seme;
	
	/// <summary>
	/// Index in carte of the jolly (14) or of the 2 used as a wild card (pinella). -1 means there
	/// is none; most code paths keep at most one of the two set.
	/// </summary>
	protected int posizioneJolly = -1;
	protected int posizionePinella = -1;

	protected bool mostraRichiesta = false;
	protected bool mostraNoBurraco = false;
	protected bool mostraNoScarto = false;

	protected Rect finestra;
	protected GUISkin skinGui;

	[HideInInspector]
	public bool sostituita = false;

	/// <summary>
	/// Second card placed into an empty combination. controlloPenultima compares against it to find
	/// which end the wild card goes on.
	/// </summary>
	private Carta penul;

	[HideInInspector]
	public bool inseritaConPulsante = false;
	
	//Metodi
	public abstract override void MouseUp(Carta carta); //Metodo da implementare per il trascinamento delle carte
	public abstract void Posiziona(Carta carta, bool r);  
	
	void Awake () {
		skinGui = Resources.Load<GUISkin> ("GUISkins/SkinAllert");
		finestra = new Rect (110, 55, 500, 300);
	}

	// Use this for initialization
	void Start () {


	}

	// Update is called once per frame
	void Update () {
	}
 
	public string ToString()
	{
		string ritorno = string.Empty;
		for(int i = 0; i < carte.Count; i++)
		{
			ritorno += "#" + carte[i].seme + "-" + carte[i].numero;
		}
		return ritorno;
	}
	
	//Metodo per ordinare le prime tre carte prese in input
	private void ordina()
	{
		//Mette la carta col numero più alto come prima--> si esegue 2 volte
		int pos = carte[0].numero;
		for(int i = 1;i < 3;i++)
		{
			if(carte[i].numero>pos)
			{
				pos = carte[i].numero;
				Carta tmp = carte[i];
				carte.Remove(tmp);
				carte.Insert(0, tmp);
			}
		}

		if(carte[2].numero>carte[1].numero)
		{
			Carta tmp = carte[2];
			carte.Remove(tmp);
			carte.Insert(1, tmp);
		}

		if(carte[0].numero == 14)
		{
			Carta tmp = carte[0];
			carte.Remove(tmp);
			carte.Add(tmp);
		}
		return;
	}
	
	
	/*
	 * Controlla il tris e lo posiziona nel caso sia stato trovato
	 * 
	 * NB: isTris == true, isScala == false.
	 */
	private bool controlloTris()
	{
		if(carte[0].numero == carte[1].numero && carte[0].numero == carte[2].numero && carte[1].numero == carte[2].numero)
		{
			if(carte[0].numero != 2 && carte[0].numero != 14)
			{
				isTris = true;
				isScala = false;
				posizioneJolly = -1;
				posizionePinella = -1;
				return true;
			}
			else
				return false;
		}
		if(carte[0].numero == carte[1].numero && carte[0].numero != 2 && carte[0].numero != 14 &&
		   (carte[2].numero == 2 || carte[2].numero == 14) || (carte[1].numero == 1 && carte[2].numero == 1 && carte[0].numero == 2))
		{
			isTris = true;
			isScala = false;
			if(carte[2].numero == 2 )
			{
				posizioneJolly = -1;
				posizionePinella = 2;
			}
			else if(carte[2].numero == 14)
			{
				posizioneJolly = 2;
				posizionePinella = -1;
			}
			else
			{
				posizioneJolly = -1;
				posizionePinella = 0;
			}
			return true;
		}
		return false;
	}



	/// <summary>
	/// Sets isScala before testing. Every branch that succeeds reorders carte so the wild card
	/// index it records matches the card's place in the run.
	/// </summary>
	private bool controlloScala()
	{
		isTris = false;
		isScala = true;
		if (carte[0].numero == carte[1].numero+1 && carte[1].numero==carte[2].numero+1 && carte[0].seme == carte[1].seme && carte[1].seme == carte[2].seme)
		{
			posizioneJolly = -1;
			posizionePinella = -1;
			seme = carte[0].seme;
			return true;
			
		}else if(carte[0].numero == carte[1].numero + 1 && carte[0].seme == carte[1].seme)
		{
			if(carte[2].numero == 2 || carte[2].numero == 14)
			{
				// Checks whether the second card placed equals the top card. If so, the wild card
				// is moved to the front and becomes the new top.
				bool val = controlloPenultima();
				if(carte[val ? 0 : 2].numero==2)
				{
					if(!val)
					{
						posizioneJolly = -1;
						posizionePinella = 2;
					}
					else
					{
						posizioneJolly = -1;
						posizionePinella = 0;
					}
				}
				else
				{
					if(!val)
					{
						posizioneJolly = 2;
						posizionePinella = -1;
					}
					else
					{
						posizioneJolly = 0;
						posizionePinella = -1;
					}
				}
				seme = carte[1].seme;
				return true;
			}
		}
		// There is a gap of one between the two natural cards, so the wild card is moved into the
		// middle at index 1.
		if(carte[0].numero == carte[1].numero + 2 && carte[0].seme == carte[1].seme)
		{
			if(carte[2].numero == 2 || carte[2].numero == 14)
			{
				Carta tmpCarta = carte[2];
				carte.Remove(tmpCarta);
				carte.Insert(1, tmpCarta);
				if(carte[1].numero == 2)
				{
					posizioneJolly = -1;
					posizionePinella = 1;
				}
				else
				{
					posizioneJolly = 1;
					posizionePinella = -1;
				}
				seme = carte[0].seme;
				return true;
			}
		}
		//nota: aggiunta scala con matta pinella in mezzo con ordinamento (oppure non con asso in testa,e asso in coda). Aggiunta scala con matta jolly in testa
		
		if(carte[0].numero == 13 && carte[2].numero == 1 &&  carte[0].seme == carte[2].seme && carte[1].numero == 2)
		{
			Carta tmpCarta = carte[2];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);
			//Sistema riordina
			posizioneJolly = -1;
			posizionePinella = 2;
			seme = carte[0].seme;
			return true;
		}
		else if(carte[0].numero == 13 && carte[1].numero == 1 && carte[0].seme == carte[1].seme && carte[2].numero == 14)
		{
			Carta tmpCarta = carte[1];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);
			posizioneJolly = 2;
			posizionePinella = -1;
			seme = carte[0].seme;
			return true;
		}
		
		//nota: aggiunta jolly etc con ordinamento e 2 con matta.
		else if(carte[0].numero == 12 && carte[2].numero == 1 &&  carte[0].seme == carte[2].seme && carte[1].numero == 2)
		{
			Carta tmpCarta = carte[2];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);
			tmpCarta = carte[1];
			carte.Remove(tmpCarta);
			carte.Insert(2, tmpCarta);
			//Sistema riordina
			posizioneJolly = -1;
			posizionePinella = 1;
			seme = carte[0].seme;
			return true;
		}
		else if(carte[0].numero == 12 && carte[1].numero == 1 && carte[0].seme == carte[1].seme && carte[2].numero == 14)
		{
			Carta tmpCarta = carte[1];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);
			//Sistema ordinamento
			tmpCarta = carte[1];
			carte.Remove(tmpCarta);
			carte.Insert(2, tmpCarta);
			posizioneJolly = 1;
			posizionePinella = -1;
			seme = carte[0].seme;
			return true;
		}
		
		
		//nota: aggiunta mie scale k.a.2 con 2 pinella al centro, con matte col re n asso n 14 etc.
		else if(carte[0].numero == 13 && carte[1].numero == 12 && carte[2].numero == 1 && carte[0].seme == carte[1].seme && carte[1].seme == carte[2].seme)
		{
			Carta tmpCarta = carte[2];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);
			posizioneJolly = -1;
			posizionePinella = -1;
			seme = carte[0].seme;
			return true;
		}
		else if(carte[0].numero == 3 && carte[1].numero == 2 && carte[2].numero == 1 && carte[0].seme == carte[2].seme)
		{
			posizioneJolly = -1;
			posizionePinella = 1;
			seme = carte[0].seme;
			return true;
		}
		
		//2 carte doppie e asso.
		else if(carte[0].numero == 2 && carte[1].numero == 2 && carte[2].numero == 1)
		{
			if(carte[0].seme == carte[2].seme || carte[1].seme == carte[2].seme)
			{
				if(carte[0].seme == carte[2].seme)
				{
					Carta tmpCarta = carte[1];
					carte.Remove(tmpCarta);
					carte.Insert(0, tmpCarta);
				}
				posizioneJolly = -1 ;
				posizionePinella = 0;
				seme = carte[2].seme;
				return true;
				
			}
			
		}
		//Questa m fa impazzire. scala 4 due2 e 3. e dietro.
		if(carte[0].numero == 4 && carte[1].numero == 2 && carte[2].numero == 2)
		{
			if(carte[0].seme == carte[1].seme || carte[0].seme == carte[2].seme)
			{
				if(carte[0].seme == carte[1].seme)
				{
					Carta tmpCarta = carte[1];
					carte.Remove(tmpCarta);
					carte.Add(tmpCarta);
				}
				posizioneJolly = -1;
				posizionePinella = 1;
				
				seme = carte[0].seme;
				return true;
				
				
			}			
		}
		// 3, 2, 2: the second card placed decides whether the wild 2 goes on top (index 0) or at
		// the bottom (index 2).
		if(carte[0].numero == 3 && carte[1].numero == 2 && carte[2].numero == 2)
		{
			if(carte[0].seme == carte[1].seme || carte[0].seme == carte[2].seme)
			{
				bool val = controlloPenultima();
				if(val)
				{
					if(carte[0].seme == carte[1].seme)
					{
						Carta tmpCarta = carte[0];
						carte.Remove(tmpCarta);
						carte.Add(tmpCarta);
						tmpCarta = carte[1];
						carte.Remove(tmpCarta);
						carte.Insert(0, tmpCarta);
					}
					posizioneJolly = -1;
					posizionePinella = 0;
					seme = carte[1].seme;
				}
				else
				{
					if(carte[0].seme == carte[2].seme)
					{
						Carta tmpCarta = carte[2];
						carte.Remove(tmpCarta);
						carte.Insert(1, tmpCarta);
					}
					posizioneJolly = -1;
					posizionePinella = 2;
					seme = carte[0].seme;
				}
				return true;
			}
		}
		
		//---------Fine controllo scale------------
		//Setto isScala ed isTris a false perchè nessuna combinazione è stata trovata
		isTris = false;
		isScala = false;
		//Se nessuna combinazione di giusta restituisce false
		return false;
	}


	private bool controlloPenultima()
	{
		if(penul.numero == carte[0].numero)
		{
			Carta tmpCarta = carte[2];
			carte.Remove(tmpCarta);
			carte.Insert(0, tmpCarta);

			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Used after inserting at index 0: moves the wild card index up by one to keep it pointing at
	/// the same card. Only one of the two indices is adjusted.
	/// </summary>
	private void incrementaPosizioneJollyPinella()
	{
		if(posizioneJolly!=-1)
			posizioneJolly++;
		else if(posizionePinella!=-1)
			posizionePinella++;



	}

	/// <summary>
	/// Adjusts the wild card index after an insert at nextPos, only when the wild card was at or
	/// after that index.
	/// </summary>
	private void incrementaPosizioneJollyPinellaNext()
	{
		if(posizioneJolly>=nextPos)
			posizioneJolly++;
		else if(posizionePinella>=nextPos)
			posizionePinella++;


	}




	/// <summary>
	/// Returns null when the card is rejected, otherwise the fields sent to the other player:
	/// number, suit, combination index, position, replaced flag and wild-card flag. The scala
	/// branch reads carte[1] and carte[Count-2], so at least two cards are needed.
	/// </summary>
	private string[] controlloInserimento(Carta carta)
	{
		sostituita = false;
		//Se sto tentando di inserire un jolly su una combinazione che ne contiene uno false e flagga
		if(posizioneJolly!=-1 && carta.numero == 14)
			return null; //Non esegue niente
		//Se la combinazione è un tris esegue il codice seguente
		if (isTris){
			if(carta.numero==2 && posizionePinella==-1 && posizioneJolly == -1)
			{
				posizionePinella = carte.Count;
				carte.Add(carta);
				return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 1.ToString()};
			}
			else if(carta.numero == 14 && posizionePinella == -1)
			{
				posizioneJolly = carte.Count;
				carte.Add(carta);
				//Flag dei Jolly
				return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 1.ToString()};
			}
			else if(carta.numero == carte[0].numero || carta.numero == carte[1].numero)
			{
				carte.Add(carta);
				return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 0.ToString()};
			}
		}
		//Se la combinazione è una scala esegue il codice seguente
		else
		{
            Carta ultima = carte[carte.Count - 1];
			Carta prima = carte[0];
			Carta seconda = carte [1];
            Carta penultima = carte[carte.Count - 2];

			// matta is the value the current wild card stands for, worked out from its neighbour.
			// With the wild card at index 1 after an ace it stands for 13 (king).
			int matta = -1;
			int mat = -1;
			if(posizionePinella!=-1)
			{
				mat = posizionePinella;
			}
			else if(posizioneJolly!=-1)
			{
				mat = posizioneJolly;
			}
			if(mat != -1)
			{
				if(mat!=0)
				{
					//Nei casi dove la matta stia in angolo 1 e stia prima e sia re allora calcola 
					//il numero inserendo a vuoto
					if(carte[mat -1].numero == 1 && mat == 1)
					{
						matta = 13;
					}
					else
					{
						matta = carte[mat-1].numero -1;
					}
				}
				else
				{
					matta = carte[mat+1].numero +1;
				}
			}


			
			
			
			
			
			//I soliti casi
			if(carta.seme == seme && carta.numero == prima.numero+1 && prima.numero != 2 && prima.numero != 14 && prima.numero != 1 && prima.numero != 13)
			{
				carte.Insert(0, carta);
				incrementaPosizioneJollyPinella();
                return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", 0.ToString(), 0.ToString(), 0.ToString()};
			}
            else if(carta.seme == seme && carta.numero == ultima.numero-1 && ultima.numero!=2 && ultima.numero != 14)
            {
				// A 2 after a 3 with no wild card yet could be either a natural 2 or a wild card.
				// On the player's own turn it is added and the player is asked where it goes. On a
				// remote turn it is put at nextPos.
				if(carta.numero == 2 && ultima.numero == 3 && posizionePinella == -1 && posizioneJolly == -1)
				{
					if(game.turnoGiocatore)
					{   
						carte.Add(carta);
						mostraRichiesta = true;
						
						game.SuonoAvviso.Play();
						carta.ritorna = false;
						carta.trascinabile = false;
						// The "booo" position is a marker: the real position is sent later by
						// InviaCarta once the player has chosen.
						return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", "booo", 0.ToString(),1.ToString()};
					}
					else
					{
						carte.Insert(nextPos,carta);
						incrementaPosizioneJollyPinellaNext();
						return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "",nextPos.ToString(), 0.ToString(),1.ToString()};
					}
				}
				carte.Add(carta);
				return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 0.ToString()};
            }
            else if(carta.seme == seme && carta.numero == (seconda.numero+2))
            {
                if (prima.numero == 2 || prima.numero == 14)
                {
					if(seconda.numero != 12)
					{
						carte.Insert (0, carta);
						incrementaPosizioneJollyPinella ();
						return new string[]{carta.numero.ToString (), carta.seme.ToString (), team.combinazioni.IndexOf (this as CombinazioneCreata) + "", 0.ToString (), 0.ToString (), 0.ToString ()};
					}
                }
            }
            if(carta.seme == seme && carta.numero == (penultima.numero -2))
            {
                if (ultima.numero == 2 || ultima.numero == 14)
                {
					if(penultima.numero != 2 && penultima.numero!=14)
					{
                    carte.Add(carta);
                    return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 0.ToString()};
					}
                }
            }
            //gestione sbagliata dell'asso
            if(carta.seme == seme && carta.numero == 1)
            {
                if (penultima.numero == 2 || penultima.numero == 14)
                {
                    if (ultima.numero == 2 && carte[carte.Count-3].numero != 3)
                    {
                        carte.Add(carta);
                        return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 0.ToString()};
                    }
                }
            }
			if(carta.seme == seme && carta.numero == 1 && prima.numero == 13)
			{
				carte.Insert(0,carta);
				incrementaPosizioneJollyPinella();
				return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", (carte.Count-1).ToString(), 0.ToString(), 0.ToString()};
			}

			else if(carta.seme == seme && carta.numero == 1)
			{
				if (prima.numero == 2 || prima.numero == 14)
				{
					if(seconda.numero == 12)
					{
						carte.Insert(0,carta);
						incrementaPosizioneJollyPinella();
						return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", 0.ToString(), 0.ToString(), 0.ToString()};
					}
				}
			}


            //Inserimento matta e ordinamento
			//secondo caso di null perchè c'è il problema dell'elimina matta sul campo
			if(carta.seme == seme && carta.numero == 2 && matta == 2 || (carta.numero != 2 && carta.numero != 14))
			{

				
				if(matta!=-1)
				{
					
					// A natural card that matches the value the wild card stands for replaces it.
					// The wild card then moves to the end, or to the front when the run ends in an
					// ace.
					if(carta.numero == matta || (matta == 14 && carta.numero == 1))
					{
						//Se provo a sostituire l'Asso senza la matta la metto a vuoto che sarebbe la matta dietro l'asso
						if(carta.seme==seme)
						{
							sostituita = true;
							Carta tmpCarta = carte[mat];
							carte.Remove(tmpCarta);
							carte.Insert(mat, carta);
							//Flag sostituito
							//Ordinamento anche solo mettendolo sempre dietro all'asso
							if(carte[carte.Count-1].numero !=1)
							{
								carte.Add(tmpCarta);
								// A replaced 2 that now follows a 3 of its own suit counts as
								// natural, so both wild card indices are cleared.
								if(tmpCarta.numero == 2 && carte[carte.Count-2].numero==3 && tmpCarta.seme ==carte[carte.Count-2].seme)
								{
									posizioneJolly = -1;
									posizionePinella = -1;
								}
								else if(posizioneJolly!=-1)
								{
									posizioneJolly = carte.Count -1;
								}
								else
								{
									posizionePinella = carte.Count -1;
								}
								return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", mat.ToString(), 1.ToString(),0.ToString()};
							}
							else
							{
								//riinserisce la carta sostituita in prima posizione
								carte.Insert(0, tmpCarta);
								if(posizioneJolly!=-1)
								{
									posizioneJolly = 0;
								}
								else
								{
									posizionePinella = 0;
								}
								return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", mat.ToString(), 1.ToString(),0.ToString()};
							}

						
						}
					}
				}
			}
				else
				{
					//Se non l'ho trovata nella scala
					if(mat == -1)
					{
						if(game.turnoGiocatore)
						{
							if(ultima.numero!=1)
							{
								carte.Add(carta);
								if(prima.numero!=1)
								{
								game.SuonoAvviso.Play();
								mostraRichiesta = true;
								carta.ritorna = false;
								carta.trascinabile = false;
								}
								//Se è vuoto setto posizione a quella dell'ultimo elemento
								if(carta.numero == 14)
									posizioneJolly = carte.Count-1;
								else
									posizionePinella = carte.Count-1;
							}
							else
							{
								carte.Insert(0,carta);
								if(carta.numero == 14)
									posizioneJolly = 0;
								else
									posizionePinella = 0;
							}
							return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", mat.ToString(), 1.ToString(),0.ToString()};
						}
						else
						{
							carte.Insert(nextPos,carta);
							incrementaPosizioneJollyPinellaNext();
							
							if(carta.numero == 14)
							{
								posizioneJolly = nextPos;
							}
							else
							{
								posizionePinella = nextPos;
							}
							
							return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", mat.ToString(), 1.ToString(),0.ToString()};
							
						}
					}
					else
					{
						UnityEngine.Debug.Log ("Niente");
					}
				}
				UnityEngine.Debug.Log ("provo a spostare jolly");
				//La tecnica di aggiungere e poi inserire sopra è fallata perchè poi esegue il codice di dopo e lo mette in penultima posizione. Aggiunta di controllo particolare
				//caso di inserimento di matta pesca tris con gioco chiuso.
				if(posizioneJolly == carte.Count-1 || posizionePinella == carte.Count-1) //Problemi con i Jolly sulla scala
				{
					if(carta.seme == prima.seme)
					{
						if((carta.numero == prima.numero+2 && carta.numero != 14) || (prima.numero == 12 && carta.numero == 1))
						{
							Carta tmpCarta = carte[carte.Count-1];
							carte.Remove(tmpCarta);
							carte.Insert(0, tmpCarta);
							carte.Insert(0, carta);
							if(posizioneJolly!=-1)
							{
								posizioneJolly = 1;
							}
							else
							{
								posizionePinella = 1;
							}
							return new string[]{carta.numero.ToString(), carta.seme.ToString(), team.combinazioni.IndexOf(this as CombinazioneCreata) + "", mat.ToString(), 1.ToString(),0.ToString()};
						}
					}
				}
			}


		return null;
	}


	//Aggiunge la carta in base alla posizione
	public override bool InsertCarta(Carta carta)
	{
		// Fills carte as the cards arrive. The third card triggers set or run detection, and each
		// later card goes through controlloInserimento. When a card is rejected it is taken out
		// again.
		sostituita = false;
		/**
		 * Metodo per effettuare gli inserimenti in combinazione
		 * In primis tiro fuori carta e pescato
		 * Se le due variabili sono true e carte sul campo 0, significa che sto posando
		 * Matta o 2 su campo vuoto in tris o scala.
		 */
		if(carte.Count == 0)
		{
			//Se ho pescato e ho 4 carte, non posso chiudere
			if(carta.giocatore != null && !carta.giocatore.team.Burraco() && carta.giocatore.NumeroCarte()==4
			   && game.pescato && carta.giocatore.team.pozzetto && base.GetType().ToString() == "CombinazioneNuova"){
				mostraNoBurraco=true;
				game.SuonoAvviso.Play();
				return false;
			}
			if(carta.giocatore != null && carta.giocatore.team.pozzetto && carta.giocatore.NumeroCarte()==3 && game.pescato && base.GetType().ToString() == "CombinazioneNuova"){
				mostraNoScarto = true;
				game.SuonoAvviso.Play();
				return false;
			}
			carte.Add(carta);
			return true;
		}
		if (carte.Count == 1)
		{
			carte.Add(carta);
			penul = carta;
			return true;
		}
		//Aggiunta di carta al mazzo
		else if (carte.Count == 2)
		{            
			carte.Add(carta);         
			ordina();    	
			if (controlloTris())
				return true;
			else if (controlloScala())
				return true;
		}
		else
		{
			//Se ho pescato e ho 4 carte, non posso chiudere
			//Condizioni poste in AND
			if(carta.giocatore != null && carta.giocatore.NumeroCarte()==1 && carta.giocatore.team.pozzetto){
				mostraNoScarto = true;
				game.SuonoAvviso.Play();
				return false;
			}
			
			// Six cards plus this one make seven, a burraco. That meld is allowed, so this block
			// does not stop it.
			if(carta.giocatore != null && !carta.giocatore.team.Burraco() &&(carta.giocatore.NumeroCarte()==2) && game.pescato && carta.giocatore.team.pozzetto && carte.Count!=6){
				mostraNoBurraco=true;
				game.SuonoAvviso.Play();
				return false;
			}
			if(carta.giocatore != null && carta.giocatore.team.pozzetto && carta.giocatore.NumeroCarte()==1 && game.pescato){
				mostraNoScarto = true;
				game.SuonoAvviso.Play();
				return false;
			}
			Debug.Log ("Prima inserimento");
			string[] v = controlloInserimento(carta);
			if(v!=null)
				return true;
		}
		// Also reached when three cards form neither a set nor a run, which removes the third
		// card.
		carte.Remove(carta);
		return false;       
	}
	
	
	protected void InviaCarta(Carta carta)
	{
		//Inserito flag ritornabile e trascinabile a false.
		//Inviato dato per sostituita se matto e se sostituita.
		carta.ritorna = false;
		carta.trascinabile = false;
		CombinazioneCreata c = this as CombinazioneCreata;
		
		// Takes the index from the parent's Team component, not from the team field. It is -1 when
		// this is not a CombinazioneCreata.
		int team = transform.parent.GetComponent<Team>().combinazioni.IndexOf(c);
		int posizione = carte.IndexOf(carta);
		
		int esistejoker;
		
		
		// Flags whether the sent card is the wild card at its final position.
		if(posizioneJolly == posizione || posizionePinella == posizione)
			esistejoker = 1;
		else
			esistejoker = 0;
		int sostituito;
		
		if(sostituita)
			sostituito = 1;
		else
			sostituito = 0;
		
		game.connessione.Invia (TipoRichiesta.AggiungiACombinazione, new string[]{carta.numero.ToString (), ((int)carta.seme).ToString (), team.ToString (), posizione.ToString (), sostituito+"",esistejoker+""});
		
	}
	
	protected void DoPosWindow(int id) //Finestra quando si inserisce una matta, se deve mettere la matta sopra o sotto
	{
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [0], "Dove vuoi posizionare");
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [1], "la matta?");
		if (GUI.Button (RisoluzioneGui.alert.pulsantiPosCarta [0], "Sopra")) {
			mostraRichiesta = false;
			team.giocatori [0].Turno (true);
			// The card waiting for the choice is always the last one, added by
			// controlloInserimento.
			Carta tmp = carte [carte.Count - 1];
			carte.Remove (tmp);
			carte.Insert (0,tmp);
			
			Posiziona (tmp, false);
			
			if (tmp.numero == 2)
				posizionePinella = 0;
			if (tmp.numero == 14)
				posizioneJolly = 0;
			InviaCarta (tmp);
		}
		if (GUI.Button (RisoluzioneGui.alert.pulsantiPosCarta [1], "Lascia Sotto")) {
			mostraRichiesta = false;
			team.giocatori [0].Turno (true);
			Carta tmp = carte [carte.Count - 1];
			if (tmp.numero == 2)
				posizionePinella = carte.Count - 1;
			if (tmp.numero == 14)
				posizioneJolly = carte.Count - 1;
			InviaCarta (carte [carte.Count - 1]);
		}		
	}
	
	protected void DoNoBurracoWindow(int id) //Se non ha fatto ancora burraco
	{
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [0], "Non puoi chiudere senza");
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [1], "aver fatto burraco");
		if (GUI.Button (RisoluzioneGui.alert.pulsanteOk, "Ok")) {
			mostraNoBurraco = false;
		}
	}
	
	protected void DoNoScartoWindow(int id) //Se non ha ancora scartato la carta
	{
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [0], "Non puoi chiudere");
		GUI.Label (RisoluzioneGui.alert.testoDueRighe [1], "senza scartare");
		if (GUI.Button (RisoluzioneGui.alert.pulsanteOk, "Ok")) {
			mostraNoScarto = false;
		}
	}
	
}
