/*
 * Serializable enum with three values: CHANGE_COLOR, JUMP and LENGTH.
 */
using System;

[Serializable]
public enum MyEvents
{
	CHANGE_COLOR,
	JUMP,
	LENGTH
}
