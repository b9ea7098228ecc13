using UnityEngine;

/// <summary>
/// Hands the jetpack chosen in the shop on to the level: the values are static, so they outlive the
/// scene load, and SetTransmitedInfo reads them there.
/// </summary>
[System.Serializable]
public class TransmetedInfo : MonoBehaviour
{
	public static GameObject JetpackMesh;
	public static float EnergyConsumption;
	public static float BoostSpeed;
	public static int TankSize;

	public virtual void GetInfo(GameObject Mesh, float Consumption, float Boost, int Tank)
	{
		JetpackMesh = Mesh;
		EnergyConsumption = Consumption;
		BoostSpeed = Boost;
		TankSize = Tank;
	}
}
