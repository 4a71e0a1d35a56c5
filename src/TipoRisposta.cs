/*
 * Serializable enum of sixteen response kinds, valued 0 through 15.
 */
using System;

[Serializable()]
public enum TipoRisposta{
	/// <summary>
	/// Being 0, OK is what an unassigned TipoRisposta field holds.
	/// </summary>
	OK,
	ErrorePassword,
	ErroreInterno,
	AccessoAnomalo,
	NumeroGiocatori,
	AvvioPartita,
	CartaAttivo,
	CartaPassivo,
	PosizioneGiocatore,
	TurnoGiocatore,
	PozzettoPreso,
	CombinazioneCreata,
	CartaCombinazione,
	CartaScartata,
	ScartiPescati,
	FinePartita
}
