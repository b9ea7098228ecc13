/*
 * Drives the world-select menu. OnEnable copies the saved tilt or joystick choice to both sliders,
 * both pairs of button colours and Static.IsTilt. It then unlocks each world whose RequiredScore
 * is at most BestAltitude, fills its star bar and adds its stars to TotalStars, which decides the
 * World 2 and World 3 scarves. Control and Control2 are slider callbacks that save the chosen mode
 * and recolour both pairs, and LoadScene loads a scene after one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class WorldManager : MonoBehaviour
{
	public JetpackXmlManager JetpackXmlManager;
	public Slider ControlSlider;
	public Slider ControlSliderPopup;
	public Image TiltButton;
	public Image JoystickButton;
	public Image TiltButton2;
	public Image JoystickButton2;
	public Color ConfirmColor;
	public Color UnconfirmColor;
	public GameObject ControlPopup;
	public int RequiredStarsWorld2;
	public int RequiredStarsWorld3;
	public TMP_Text RequiredStarsWorld2Text;
	public TMP_Text RequiredStarsWorld3Text;
	public GameObject World2Scarf;
	public GameObject World3Scarf;
	public List<Worlds> Worlds = new List<Worlds>();
	[NonSerialized]
	public static int TotalStars;
	
	public void OnEnable()
	{
		// The loop below adds with +=, so without this reset every re-enable would count the stars
		// again.
		TotalStars = 0;
		if (JetpackXmlManager.JetpackDB.Settings.IsTilt)
		{
			ControlSlider.value = 1;
			ControlSliderPopup.value = 1;
			TiltButton.color = ConfirmColor;
			JoystickButton.color = UnconfirmColor;
			TiltButton2.color = ConfirmColor;
			JoystickButton2.color = UnconfirmColor;
			Static.IsTilt = true;
		}
		else if (!JetpackXmlManager.JetpackDB.Settings.IsTilt)
		{
			ControlSlider.value = 0;
			ControlSliderPopup.value = 0;
			TiltButton.color = UnconfirmColor;
			JoystickButton.color = ConfirmColor;
			TiltButton2.color = UnconfirmColor;
			JoystickButton2.color = ConfirmColor;
			Static.IsTilt = false;
		}
		// Worlds[i] pairs with JetpackDB.Level[i], so Level needs at least as many entries as
		// Worlds.
		for (int i = 0; i < Worlds.Count; i++)
		{
			if (JetpackXmlManager.JetpackDB.Score.BestAltitude >= Worlds[i].RequiredScore)
			{
				// The float cast avoids integer division. Two stars give 0.667, where integer
				// division would give 0.
				Worlds[i].StarFillAmount.fillAmount = (float) JetpackXmlManager.JetpackDB.Level[i].StarScore / 3;     
				Worlds[i].World.interactable = true;
				// Stars from a locked world never count towards the totals checked below.
				TotalStars += JetpackXmlManager.JetpackDB.Level[i].StarScore;
			}
			else
			{
				Worlds[i].StarFillAmount.fillAmount = 0f;                                           
				Worlds[i].World.interactable = false;
			}
		}

		// Shows text such as "7/10", where 7 is the collected stars and 10 is the requirement.
		RequiredStarsWorld2Text.text = TotalStars + "/" + RequiredStarsWorld2;
		RequiredStarsWorld3Text.text = TotalStars + "/" + RequiredStarsWorld3;
		if (TotalStars >= RequiredStarsWorld2) World2Scarf.SetActive(false);
		else World2Scarf.SetActive(true);
		if (TotalStars >= RequiredStarsWorld3) World3Scarf.SetActive(false);
		else World3Scarf.SetActive(true);
	}
	
	public void LoadScene(string SceneName)
	{
		StartCoroutine(LoadSceneDelayed(SceneName));
	}
	
	public IEnumerator LoadSceneDelayed(string SceneName)
	{
		// WaitForSeconds uses scaled time, so the load waits while Time.timeScale is 0.
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene(SceneName);
	}
	
	public void Control()
	{
		// The slider is read as 0 for joystick and 1 for tilt. Any other rounded value changes
		// nothing, though Save still runs.
		int ControlChoice = Mathf.RoundToInt(ControlSlider.value);
		if (ControlChoice == 1)
			JetpackXmlManager.JetpackDB.Settings.IsTilt = true;
		else if (ControlChoice == 0)
			JetpackXmlManager.JetpackDB.Settings.IsTilt = false;
		JetpackXmlManager.Save();
		if (ControlChoice == 1)
		{ 
			TiltButton.color = ConfirmColor;
			JoystickButton.color = UnconfirmColor;
			TiltButton2.color = ConfirmColor;
			JoystickButton2.color = UnconfirmColor;
			Static.IsTilt = true;
		}
		else if (ControlChoice == 0)
		{ 
			TiltButton.color = UnconfirmColor;
			JoystickButton.color = ConfirmColor;
			TiltButton2.color = UnconfirmColor;
			JoystickButton2.color = ConfirmColor;
			Static.IsTilt = false;
		}
	}
	
	/// <summary>
	/// Same as Control but reads the popup slider.
	/// </summary>
	public void Control2()
	{
		int ControlChoice = Mathf.RoundToInt(ControlSliderPopup.value);
		if (ControlChoice == 1)
			JetpackXmlManager.JetpackDB.Settings.IsTilt = true;
		else if (ControlChoice == 0)
			JetpackXmlManager.JetpackDB.Settings.IsTilt = false;
		JetpackXmlManager.Save();
		if (ControlChoice == 1)
		{ 
			TiltButton.color = ConfirmColor;
			JoystickButton.color = UnconfirmColor;
			TiltButton2.color = ConfirmColor;
			JoystickButton2.color = UnconfirmColor;
			Static.IsTilt = true;
		}
		else if (ControlChoice == 0)
		{ 
			TiltButton.color = UnconfirmColor;
			JoystickButton.color = ConfirmColor;
			TiltButton2.color = UnconfirmColor;
			JoystickButton2.color = ConfirmColor;
			Static.IsTilt = false;
		}
	}
}
