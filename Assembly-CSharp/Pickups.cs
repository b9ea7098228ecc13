/*
 * Serializable enum of seven pickup kinds, numbered 0 to 6 in order.
 */
using System;

[Serializable]
public enum Pickups
{
	AMP,
	Magnet,
	BigEU,
	Spin,
	Nuke,
	BigNuke,
	Shield,
}
