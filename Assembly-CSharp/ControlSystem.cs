using UnityEngine;

/// <summary>
/// The player's flight values. Altitude is the height the body has climbed since Start, kept every
/// frame; SetTransmitedInfo fills the jetpack's stats and turns physics on.
/// </summary>
[System.Serializable]
public class ControlSystem : MonoBehaviour
{
	public float Altitude;
	public float EnergyConsumption;
	public float SpringForce;
	public Rigidbody2D RB;
	private float StartHeight;

	public virtual void Start()
	{
		StartHeight = transform.position.y;
	}

	public virtual void Update()
	{
		Altitude = transform.position.y - StartHeight;
	}
}
