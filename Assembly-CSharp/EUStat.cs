using UnityEngine;

/// <summary>
/// Energy-unit stats of the jetpack in use; SetTransmitedInfo sets its tank size.
/// </summary>
[System.Serializable]
public class EUStat : MonoBehaviour
{
	public int TankSize;
}
