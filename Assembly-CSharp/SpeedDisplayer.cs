/*
 * Drives a speed gauge from the player's vertical speed. Each frame it maps the absolute velocity
 * onto a needle angle, prints speed times ten, and tints the gauge image from NormalColor toward
 * BoostColor as the needle swings.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class SpeedDisplayer : MonoBehaviour
{	
    public RectTransform Indicator;
	public Text SpeedText;
	public ControlSystem ControlSystem;
	public Color NormalColor;
	public Color BoostColor;

	public float IndicatorAngle;
	public float OutputHigh;
	public float OutputLow;
	public float InputHigh;
	public float InputLow;
	public float Input;

	public virtual void Start()
	{
		// Set here, overriding inspector values: speed 0–10 maps to 0 to -250 degrees.
		OutputHigh = -250;
		OutputLow = 0;
		InputHigh = 10;
		InputLow = 0 ;
		Input = Mathf.Abs(ControlSystem.RB.velocity.y);
	}

	public virtual void Update()
	{	
		Input = Mathf.Abs(ControlSystem.RB.velocity.y);

		// Linear map: a speed of 4 gives 4/10 × -250 = -100 degrees. Speeds above 10 go past -250,
		// since nothing clamps them.
		IndicatorAngle = (Input - InputLow) / (InputHigh - InputLow) * (OutputHigh - OutputLow) + OutputLow;
		Vector3 angles = Indicator.transform.eulerAngles;
		angles.z = IndicatorAngle;
		Indicator.transform.eulerAngles = angles;
		SpeedText.text = (Mathf.Abs(ControlSystem.RB.velocity.y)*10).ToString("F0") + " Km";

		// Normalises the angle back to 0–1 for the tint; Color.Lerp clamps anything beyond 1.
		float t = (IndicatorAngle - OutputLow) / (OutputHigh - OutputLow);

		GetComponent<Image>().color = Color.Lerp(NormalColor,BoostColor,t);
	}

}
