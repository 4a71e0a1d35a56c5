using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button that lays the selected cards as a new combination; it is shown only while the current
/// selection forms a valid set or run.
/// </summary>
public class PulsanteCala : Pulsante {
	
	/// <summary>
	/// Deselects every selected card before emptying the shared list, so no card keeps its
	/// highlight after the selection is dropped.
	/// </summary>
	public static void reset()
	{
		for( int i = 0; i < Carta.carteSelezionate.Count; i++)
		{
			Carta.carteSelezionate[i].rimuoviSelezione();
		}
		
		Carta.carteSelezionate.Clear();
	}
	
	private Game game;
	
	private bool jollyPresente;
	private bool isTris;
	private bool isScala;
	
	private int posizioneJolly;
	private int posizionePinella;
	protected List<Carta> carte = new List<Carta>();
	private List<int> pinelle = new List<int>();
	
	private Semi seme;
	private Carta penul;
	
	public int nextPos; // Serve nel caso di insert al posto, con pinella al posto di 1 e il 2 in mano
	
	[HideInInspector]
	public bool sostituita;
			
	/// <summary>
	/// The first three cards found the combination and later ones are inserted one at a time, so
	/// carte must already be in the order left by controlloCombinazione.
	/// </summary>
	public override void AzionePulsante()
	{
		Team squadra = game.squadre[0];
		List<Carta> cartePartenza = new List<Carta>();
		
		// Cards laid on the table can no longer be dragged back to the hand.
		for( int i = 0; i < 3; i++)
		{
			carte[i].trascinabile = false;
			cartePartenza.Add( carte[i] );
		}
		
		CombinazioneCreata comb = squadra.NuovaCombinazione(cartePartenza);
		
		for( int i = 3; i < carte.Count; i++)
		{
			carte[i].trascinabile = false;
			comb.inseritaConPulsante = true;
			comb.InsertCarta(carte[i]);
		}
		
		// State is reset and the check rerun on the now empty selection, which hides the button
		// again.
		carte.Clear();
		posizionePinella = -1;
		posizioneJolly = -1;
		isTris = false;
		isScala = false;
		
		Carta.carteSelezionate.Clear();
		controlloCarteSelezionate();
	}
	
	// ControlloCarteSelezionate:	Controlla se il numero di carte selezionate e la combinazione sono validi:
	//								vero:	mostra il pulsante
	// 								falso:	nasconde il pulsante
	
	public void controlloCarteSelezionate()
	{
		// The Game is fetched lazily from the main camera on first use.
		if( game == null ) { game = Camera.main.GetComponent<Game>(); }
		
		// With fewer than three cards controlloCombinazione is never called, so carte still holds
		// the previous check's cards.
		if( Carta.carteSelezionate.Count >= 3 && controlloCombinazione() == true )
		{		
			collider.enabled = true;
			GetComponent<SpriteRenderer>().enabled = true;
			
			string s = string.Empty;
			
			for( int i = 0; i < carte.Count; i++)
				s = s + carte[i].numero + "___";
			Debug.Log(s);
		}
		else
		{
			collider.enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
		
			string s = string.Empty;
			
			for( int i = 0; i < Carta.carteSelezionate.Count; i++)
				s = s + Carta.carteSelezionate[i].numero + "___";
			Debug.Log(s);
			if( Carta.carteSelezionate.Count < 3 )
				Debug.Log("carte < 3");
			else
				Debug.Log("no combi giusta");
		}
	}
	
	// ControlloCombinazione:	Controlla se la combinazione creata e' una scala valida: true
	//							Altrimenti e' false
	
	public bool controlloCombinazione()
	{
		// Only the player's own turn can lay cards.
		if( !game.turnoGiocatore )
		{
			Debug.Log("no turno");
			return false;
		}
		// These three cases refuse a lay that would leave the player without enough cards to go
		// on, depending on whether the team has its pozzetto, a burraco, and whether it has
		// already drawn.
		if( game.squadre[0].pozzetto && game.squadre[0].giocatori[0].NumeroCarte() == Carta.carteSelezionate.Count && game.pescato )
		{
			Debug.Log("primo false");
			return false;
		}
		if( game.squadre[0].pozzetto && !game.squadre[0].burraco && game.squadre[0].giocatori[0].NumeroCarte() - 1 == Carta.carteSelezionate.Count && game.pescato )
		{
			Debug.Log("secondo false");
			return false;
		}
		if( game.squadre[0].pozzetto && !game.squadre[0].burraco && game.squadre[0].giocatori[0].NumeroCarte() == Carta.carteSelezionate.Count && !game.pescato )
		{
			Debug.Log("terzo false");
			return false;
		}
		
		
		// All working state is rebuilt from the selection on every check.
		carte.Clear();
		jollyPresente = false;
		pinelle.Clear();
		
		for( int i = 0; i < Carta.carteSelezionate.Count; i++)
		{
			carte.Add( Carta.carteSelezionate[i] );
			
			// Number 14 is the jolly; a second one rejects the selection at once.
			if( Carta.carteSelezionate[i].numero == 14 )
			{
				if( !jollyPresente )
				{
					jollyPresente = true;
				}
				else
				{
					return false;
				}
			}
		}
		
		// After ordina the jolly, if any, is last and every 2 is listed in pinelle.
		ordina();
		penul = carte[1];
		
		// Controlla che la combinazione dia come risultato una scala
		if( !controlloTris() && !controlloScala() )
		{
			// O e' un tris o una scala.

			// Se il Jolly presente pone devi controllare per ogni possibile caso
			if( jollyPresente )
			{
				// Metti il jolly al posto del 2 e controlla.
				
				Carta temp = carte[carte.Count - 1];
				carte.Remove(temp);
				carte.Insert(2, temp);
				
				penul = carte[1];
				if( !controlloTris() && !controlloScala() )
				{
					// Metti il jolly al posto dell'asso e controlla 
					
					temp = carte[2];
					carte.Remove(temp);
					carte.Insert(1, temp);
					
					penul = carte[1];
					if( !controlloTris() && !controlloScala() )
					{
						// Metti il jolly alla prima posizione e controlla.
						
						temp = carte[1];
						carte.Remove(temp);
						carte.Insert(0, temp);
						
						penul = carte[1];
						if( !controlloTris() && !controlloScala() )
						{						
							Debug.Log("tutti controlli jolly presente");
							return false;
						}
					}
				}
				// Once placed, the jolly counts as used, so the later insertion loop cannot move
				// it again.
				jollyPresente = false;
			}
			else
			{
				// Se la combinazione e' un tris o una scala con pinella (assumendo che sia al suo posto)
				// non si hanno problemi, poiche' se la pinella c'e' la combinazione e' per forza True.
				
				// Se la combinazione e' una scala che ha piu' di una pinella devi controllare per ogni caso
				bool test = false;
				if( pinelle.Count > 0 )
				{
					for( int i = 0; i < pinelle.Count; i++)
					{
						// Metti la pinella alla prima posizione e controlla
						
						Carta temp = carte[pinelle[i]];
						carte.Remove(temp);
						carte.Insert(0, temp);
						
						penul = carte[1];
						if( !controlloTris() && !controlloScala() )
						{
							// Metti la pinella al posto dell'asso e controlla
							
							temp = carte[0];
							carte.Remove(temp);
							carte.Insert(1, temp);
							
							penul = carte[1];
							if( !controlloTris() && !controlloScala() )
							{
								// Metti la pinella al posto di 2 e controlla
								
								temp = carte[1];
								carte.Remove(temp);
								carte.Insert(2, temp);
								
								penul = carte[1];
								if( !controlloTris() && !controlloScala() )
								{
									// Rimetti la pinella al suo posto
									
									temp = carte[2];
									carte.Remove(temp);
									// On failure the 2 goes back to its original index so the next
									// candidate sees the sorted order.
									carte.Insert( pinelle[i], temp );
								}
								else
								{
									pinelle[i] = 2;
									test = true;
									break;
								}
							}
							else
							{
								pinelle[i] = 1;
								test = true;
								break;
							}
						}
						else
						{
							pinelle[i] = 0;
							test = true;
							break;
						}
					}
				}
				
				if( !test )
				{
					Debug.Log("false pinelle");
					return false;
				}
			}
		}
		
		// Controlla per ogni inserimento oltre le prime tre carte
		for( int i = 3; i < carte.Count; i++)
		{
			if( controlloInserimento( carte[i], i ) == null)
			{
				if( jollyPresente )
				{
					Carta temp = carte[carte.Count - 1];
					carte.Remove(temp);
					carte.Insert(i, temp);
					if( controlloInserimento( carte[i], i ) == null )
						return false;
					jollyPresente = false;
				}
				else if( pinelle.Count > 0 )
				{
					bool spostata = false;
					for( int j = 0; j < pinelle.Count && !spostata; j++)
					{
						// Only a 2 placed before i is moved forward, since it must become the card
						// at index i; one is enough.
						if( pinelle[j] < i )
						{
							Carta temp = carte[pinelle[j]];
							carte.Remove(temp);
							carte.Insert(i, temp);
							if( controlloInserimento( carte[i], i ) == null )
								return false;
							pinelle[j] = i;
							spostata = true;
						}
					}
					// Nessun 2 prima della carta: la carta non entra.
					if( !spostata )
						return false;
				}
				else
					return false;
			}
		}
		
		return true;
	}
	
	// Ordina:	Ordina le carte dalla A alla 2 e mette la pinella, se e' presente, all'ultimo
	//			posto possibile.
	
	private void ordina()
	{
		Carta.OrdinaPerNumero = true;
		carte.Sort();
		carte.Reverse();
		
		if( jollyPresente )
		{
			Carta temp = carte[0];
			carte.RemoveAt(0);
			carte.Add(temp);
		}
		
		for( int i = 0; i < carte.Count; i++)
		{
			if( carte[i].numero == 2 )
			{
				pinelle.Add(i);
			}
		}
	}
	
	// ControlloInserimento:	Controlla se e' possibile inserire la carta data *incondizionatamente*.
	//							Se l'inserimento e' possibile restituisce un array della stringa della carta
	//							Altrimenti ritorna Null.
	
	private string[] controlloInserimento(Carta carta, int countCarte)
	{
		sostituita = false;
		
		// Caso di jolly gia' inserito
		if( posizioneJolly != -1 && carta.numero == 14 ) 
			return null;
		else
		{
			if( isTris )
			{
				if( carta.numero == 2 && posizionePinella == -1 && posizioneJolly == -1 )
				{
					// In a set the first wild card takes the next slot; only one wild card is
					// accepted.
					posizionePinella = carte.Count;
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				else if( carta.numero == 14 && posizionePinella == -1 )
				{
					posizioneJolly = carte.Count;
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				else if( carta.numero == carte[0].numero || carta.numero == carte[1].numero )
				{
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
			}
			else
			{
				// countCarte is the index being checked, so ultima and penultima are the last two
				// cards before it, not the list end.
				Carta ultima = carte[countCarte - 1];
				Carta prima = carte[0];
				Carta seconda = carte[1];
				Carta penultima = carte[countCarte - 2]; 
				
				int vsost = -1;
				int pos = -1;
			
				if( posizionePinella != -1 )
					pos = posizionePinella;
				else if( posizioneJolly != -1 )
					pos = posizioneJolly;
				
				// vsost is the number the wild card stands for, derived from its neighbour: at
				// index 0 it is one more than the next card (next 9 gives 10); after an ace at
				// index 1 it is 13.
				if( pos != -1 )
				{
					if( pos != 0)
					{
						if( carte[pos - 1].numero == 1 && pos == 1 )
							vsost = 13;
						else
							vsost = carte[pos - 1].numero - 1;
					}
					else
						vsost = carte[pos + 1].numero + 1;
				}
				
				// Alle tre carte create o dopo i controlli
				
				// Dopo l'asso del picche
				if( carta.seme == seme && carta.numero == prima.numero + 1 && prima.numero != 2
		   												   			   && prima.numero != 14
		   												   			   && prima.numero != 1
		   												   			   && prima.numero != 13)
				{
					incrementaPosizioneJollyPinella();
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				
				// Prima del 3
				else if( carta.seme == seme && carta.numero == ultima.numero - 1 && ultima.numero != 2
				 																 && ultima.numero != 14 )
				{
					// A natural 2 after the 3 of the same suit keeps its true value; on the
					// player's turn it is marked to stay on the table.
					if( carta.numero == 2 && ultima.numero == 3 && ( posizionePinella == -1 && posizioneJolly == -1 ))
					{
						if( game.turnoGiocatore )
						{
							carta.ritorna = false;
							return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
						}
						else
						{
							incrementaPosizioneJollyPinellaNext();
							return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
						}
					}
					else
					{
						return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
					}
				}
			
				// Dopo il 2 quando il primo e' 2,14
				else if( carta.seme == seme 
					&& carta.numero == seconda.numero + 2 
					&& 
					( 
						(prima.numero == 2 || prima.numero == 14)
						 && seconda.numero != 12 
					) 
				)
				{
					incrementaPosizioneJollyPinella();
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
			
				// Prima del 3 quando l'ultimo e' 2,14
				else if( carta.seme == seme 
					&& carta.numero == penultima.numero - 2 
					&& (ultima.numero == 2 || ultima.numero == 14)
						 && penultima.numero != 2 
						 && penultima.numero != 14 )
				{
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
			
				// Dopo l'asso 2,14
				else if( 
						carta.seme == seme 
						&& carta.numero == 1 
						&& (penultima.numero == 2 || penultima.numero == 14)
						&& ultima.numero == 2
						&& carte[countCarte - 3].numero != 3
					)
				{
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				
				// Dopo l'asso quando c'e' il K e' dell'altro seme
				else if( carta.seme == seme && carta.numero == 1 && prima.numero == 13 )
				{
					incrementaPosizioneJollyPinella();
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				
				// Dopo l'asso quando c'e' una pinella in J
				else if( 
						carta.seme == seme 
						&& carta.numero == 1 
						&& (prima.numero == 2 || prima.numero == 14)
						&& seconda.numero == 12
					)
				{
					incrementaPosizioneJollyPinella();
					return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
				}
				
				// Sostituisce la pinella o il jolly con la carta giusta
				else if(
						(carta.seme == seme 
						&& carta.numero == 2
						&& vsost == 2)
						||
						(carta.numero != 2
						&& carta.numero != 14)
					)
				{
					if(
						(vsost != -1) 
						&&
						(
							carta.numero == vsost ||
							(
								vsost == 14 &&
								carta.numero == 1
							)
						)
					)
					{
						// A natural card of the run's suit that matches vsost replaces the wild
						// card, which moves to whichever end of the run is open.
						if( carta.seme == seme )
						{
							sostituita = true;
							Carta temp = carte[pos];
							carte.Remove(temp);
							
							// La matta rientra in fondo alla scala (dopo la carta che la sostituisce)
							// o in testa; le carte ancora da controllare restano dopo.
							if( carte[countCarte - 1].numero != 1 )
							{
								carte.Insert(countCarte, temp);
								if( temp.numero == 2 && carte[countCarte - 1].numero == 3 
													 && temp.seme == carte[countCarte - 1].seme )
								{
									posizioneJolly = -1;
									posizionePinella = -1;
								}
								else
								{
									if( posizioneJolly != -1 )
										posizioneJolly = countCarte;
									else
										posizionePinella = countCarte;
								}
								return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
							}
							else
							{
								carte.Insert(0, temp);
								if( posizioneJolly != -1 )
									posizioneJolly = 0;
								else
									posizionePinella = 0;
			
								return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
							}
						}
					}
				}
				
				// Attacca alla fine o all'inizio
				else if( pos == -1 )
				{
					// Se e' il tuo turno e la carte e' un asso tieni il 2 in mano
					if( game.turnoGiocatore )
					{
						if( ultima.numero != 1 )
						{
							if( prima.numero != 1 )
								carta.ritorna = false;
							
							if( carta.numero == 14 )
								posizioneJolly = countCarte;
							else
								posizionePinella = countCarte;
						}
						else
						{
							if( carta.numero == 14 )
								posizioneJolly = 0;
							else
								posizionePinella = 0;
						}
						return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
					}
					else
					{
						incrementaPosizioneJollyPinellaNext();
						
						if( posizioneJolly != -1 )
							posizioneJolly = nextPos;
						else
							posizionePinella = nextPos;
						return new string[] {string.Empty + carta.numero, string.Empty + carta.seme};
					}
				}
				else
					Debug.Log("Niente");
			}
		}
		
		// In tutti gli altri casi l'inserimento non e' possibile.
		return null;
	}
	
	
	/// <summary>
	/// Shifts the stored wild-card index by one when a card is put in front of it.
	/// </summary>
	private void incrementaPosizioneJollyPinella()
	{
		if( posizioneJolly != -1 )
			posizioneJolly++;
		else if( posizionePinella != -1 )
			posizionePinella ++;
	}
	
	/// <summary>
	/// Shifts the stored index only if it is at or past nextPos.
	/// </summary>
	private void incrementaPosizioneJollyPinellaNext()
	{
		if( posizioneJolly >= nextPos )
			posizioneJolly++;
		else if( posizionePinella >= nextPos )
			posizionePinella ++;
	}
	
	/// <summary>
	/// Three equal numbers form a set unless they are all 2s or jollies; two equal numbers plus a
	/// wild card also count.
	/// </summary>
	private bool controlloTris()
	{		
		if( carte[0].numero == carte[1].numero && 
			carte[0].numero == carte[2].numero && 
			carte[1].numero == carte[2].numero )
		{
			if( carte[0].numero != 2 && carte[0].numero != 14 )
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
		else if( ( carte[0].numero == carte[1].numero && 
			   	 carte[0].numero != 2 &&
			   	 carte[0].numero != 14 ) && 
			   	 ( carte[2].numero == 2 || carte[2].numero == 14) 
			   	|| (carte[1].numero == 1 && carte[2].numero == 1 && carte[0].numero == 2) )
		{
			isTris = true;
			isScala = false;
			if( carte[2].numero == 2 )
			{
				posizioneJolly = -1;
				posizionePinella = 2;
			}
			else if( carte[2].numero == 14 )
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
	/// Tests only the first three cards for a run and may reorder them; sets seme and where the
	/// wild card sits.
	/// </summary>
	private bool controlloScala()
	{
		isTris = false;
		isScala = true;

		// Prova preliminare sull'ordine
		if( carte[0].numero == carte[1].numero + 1 && 
			carte[1].numero == carte[2].numero + 1 &&
			carte[0].seme == carte[1].seme && 
			carte[1].seme == carte[2].seme )
		{
			posizioneJolly = -1;
			posizionePinella = -1;
			seme = carte[0].seme;
			return true;
		}
		
		// Controlla l'ordine prima per la pinella e poi per il jolly
		else if( carte[0].numero == carte[1].numero + 1 &&
		    	 carte[0].seme == carte[1].seme && (carte[2].numero == 2 || carte[2].numero == 14) )
		{
			if( carte[2].numero == 2 || carte[2].numero == 14)
			{
				bool pen = controlloPenultima();
				
				if( carte[2].numero == 2 )
				{
					if( !pen )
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
					if( !pen )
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
		else if( carte[0].numero == carte[1].numero + 2 &&
		    	 carte[0].seme == carte[1].seme )
		{
			if( carte[2].numero == 2 || carte[2].numero == 14)
			{
				Carta temp = carte[2];
				carte.Remove(temp);
				carte.Insert(1, temp);
				
				if( carte[1].numero == 2 )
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
		
		// Controlla i casi speciali: Re Asso 2/Jolly, Re Jolly Due/Asso e Re J Jolly
		else if( carte[0].numero == 13 && carte[2].numero == 1 &&
					carte[0].seme == carte[2].seme && carte[1].numero == 2 )
		{
			Carta temp = carte[2];
			carte.Remove(temp);
			carte.Insert(0, temp);
			
			posizioneJolly = -1;
			posizionePinella = 2;
			seme = carte[0].seme;		
			return true;
		}
		else if( carte[0].numero == 13 && carte[1].numero == 1 &&
					carte[0].seme == carte[1].seme && carte[2].numero == 14 )
		{
			Carta temp = carte[1];
			carte.Remove(temp);
			carte.Insert(0, temp);
			
			posizioneJolly = 2;
			posizionePinella = -1;
			seme = carte[0].seme;		
			return true;
		}
		
		else if( carte[0].numero == 12 && carte[2].numero == 1 &&
					carte[0].seme == carte[2].seme && carte[1].numero == 2 )
		{
			Carta temp = carte[2];
			carte.Remove(temp);
			carte.Insert(0, temp);
			
			temp = carte[1];
			carte.Remove(temp);
			carte.Insert(2, temp);
			
			posizioneJolly = -1;
			posizionePinella = 1;
			seme = carte[0].seme;		
			return true;
		}
		else if( carte[0].numero == 12 && carte[1].numero == 1 &&
					carte[0].seme == carte[1].seme && carte[2].numero == 14 )
		{
			Carta temp = carte[1];
			carte.Remove(temp);
			carte.Insert(0, temp);
			
			temp = carte[1];
			carte.Remove(temp);
			carte.Insert(2, temp);
			
			posizioneJolly = 1;
			posizionePinella = -1;
			seme = carte[0].seme;		
			return true;
		}
		
		else if( carte[0].numero == 13 && carte[1].numero == 12
				&& carte[2].numero == 1 
				&& carte[0].seme == carte[1].seme 
				&& carte[1].seme == carte[2].seme )
		{
			Carta temp = carte[2];
			carte.Remove(temp);
			carte.Insert(0, temp);	

			posizioneJolly = -1;
			posizionePinella = -1;
			seme = carte[0].seme;		
			return true;
		}
		
		// Controlla i casi speciali legati al 2: 3 2 Asso, 2 2 Asso, 4 2 2, 3 2 2
		else if( carte[0].numero == 3 && carte[1].numero == 2 && carte[2].numero == 1 &&
					 carte[0].seme == carte[2].seme )
		{
			posizioneJolly = -1;
			posizionePinella = 1;
			seme = carte[0].seme;		
			return true;
		}
		
		else if( carte[0].numero == 2 && carte[1].numero == 2 && carte[2].numero == 1 )
		{
			if( carte[0].seme == carte[2].seme || carte[1].seme == carte[2].seme )
			{
				if( carte[0].seme == carte[2].seme )
				{
					Carta temp = carte[1];
					carte.Remove(temp);
					carte.Insert(0, temp);
				}

				posizioneJolly = -1;
				posizionePinella = 0;
				seme = carte[2].seme;	
				return true;
			}
		}		
		
		else if( carte[0].numero == 4 && carte[1].numero == 2 && carte[2].numero == 2 )
		{
			if( carte[0].seme == carte[1].seme || carte[0].seme == carte[2].seme )
			{
				if( carte[0].seme == carte[1].seme )
				{
					Carta temp = carte[1];
					carte.Remove(temp);
					carte.Add(temp);
				}

				posizioneJolly = -1;
				posizionePinella = 1;
				seme = carte[0].seme;	
				return true;
			}
		}		
		
		else if( carte[0].numero == 3 && carte[1].numero == 2 && carte[2].numero == 2 )
		{
			if( carte[0].seme == carte[1].seme || carte[0].seme == carte[2].seme )
			{
				bool pen = controlloPenultima();
				
				if( pen )
				{
					if( carte[0].seme == carte[1].seme )
					{
						Carta temp = carte[0];
						carte.Remove(temp);
						carte.Add(temp);
						temp = carte[1];
						carte.Remove(temp);
						carte.Insert(0, temp);
					}
					
					posizioneJolly = -1;
					posizionePinella = 0;
					seme = carte[1].seme;	
				}
				else
				{
					if( carte[0].seme == carte[2].seme )
					{
						Carta temp = carte[2];
						carte.Remove(temp);
						carte.Insert(1, temp);
					}
						
					posizioneJolly = -1;
					posizionePinella = 2;
					seme = carte[0].seme;	
				}
				return true;
			}
		}
		
		isTris = false;
		isScala = false;
		return false;
	}
	
	/// <summary>
	/// If the card at index 1 before the check equals carte[0], the wild card is moved to the front
	/// and true is returned.
	/// </summary>
	private bool controlloPenultima()
	{
		if( penul.numero == carte[0].numero )
		{
			Carta temp = carte[2];
			carte.Remove(temp);
			carte.Insert(0, temp);
			return true;
		}
		
		return false;
	}
}
