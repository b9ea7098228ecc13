/*
 * The same six levels as Probability, as a separate enum type.
 */
using System;

[Serializable]
public enum ProbabilityScale
{
	HardlyEver,
	Rare,
	SomeTimes,
	Often,
	Usually,
	Always
}
