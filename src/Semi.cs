/*
 * Defines four named values, Cuori through Fiori, with default values 0–3.
 */
using UnityEngine;

public enum Semi
{
	Cuori,
	Quadri,
	Picche,
	Fiori
}
