/*
 * Inspector data for one world: its button, the altitude that unlocks it and its star bar.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class Worlds
{
	public Button World;
	public int RequiredScore;
	public Image StarFillAmount;
}
