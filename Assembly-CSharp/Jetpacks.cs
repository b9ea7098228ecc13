using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop entry; GradeScarf and GradeScarfText are found under MyButton by JetpackPurchase.OnEnable.
/// </summary>
[Serializable]
public class Jetpacks
{
	public Button MyButton;
	public GameObject GradeScarf;
	public TMP_Text GradeScarfText;
	public int GradeNeeded;
	public int Price;
	public float EnergyConsumption;
	public float BoostSpeed;
	public int TankSize;
	public GameObject Mesh;
	public Text PriceText;
	public TMP_Text ConfirmText;
}
