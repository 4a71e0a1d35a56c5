/*
 * Names the six kinds of value a JSON value can hold.
 */
using System;

namespace Boomlagoon.JSON
{
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}
}
