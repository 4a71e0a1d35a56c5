/*
 * Serializable enum of seven request kinds, Login through Alive, valued 0–6.
 */
using System;

[Serializable()]
public enum TipoRichiesta{
	Login,
	Pesca,
	Scarta,
	AggiungiACombinazione,
	CreaCombinazione,
	PescaScarti,
	Alive
}
