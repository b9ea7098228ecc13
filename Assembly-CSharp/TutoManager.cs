/*
 * At Start, shows either the tilt hint or the joystick hint from Static.IsTilt, which WorldManager
 * sets from the saved setting. Exactly one of the two ifs runs.
 */
using System;
using UnityEngine;

[Serializable]
public class TutoManager : MonoBehaviour
{
	public int Stage;
	public GameObject TiltText;
	public GameObject JoystickText;
	
	public void Start()
	{
		if (Static.IsTilt == true)
		{
			TiltText.SetActive(true);
			JoystickText.SetActive(false);
		}
		if (!Static.IsTilt)
		{
			TiltText.SetActive(false);
			JoystickText.SetActive(true);
		}
	}
}
