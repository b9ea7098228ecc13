using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each entry's index must line up with the same index in JetpackDB.list, because purchase state is
/// read by position.
/// </summary>
[Serializable]
public class JetpackPurchase : MonoBehaviour
{
	public List<Jetpacks> Jetpacks = new List<Jetpacks>();
	/// <summary>
	/// Index of the jetpack currently previewed or selected; shared by On, Purchase, Check and
	/// CheckButtonsStat.
	/// </summary>
	private int i;
	public TransmetedInfo TransmetedInfo;
	public GameObject JetpackHolder;
	public TMP_Text ErrorPopupText;
	public PopupAnim ErrorPopup;
	public Text PlotoniumGlobalText;
	public Image HandlingFill;
	public Image BoostSpeedFill;
	public Image TankSizeFill;
	public AudioClip Unlock;
	public AudioClip Use;
	public AudioSource MyAudioSource;
	public JetpackXmlManager JetpackXmlManager;

	/// <summary>
	/// GradeScarf and GradeScarfText are looked up by child name, so each button needs a
	/// "GradeScarf" child holding a "Text" child.
	/// </summary>
	public void OnEnable()
	{
		for (int i = 0; i < Jetpacks.Count; i++)
		{
			Jetpacks[i].GradeScarf = Jetpacks[i].MyButton.gameObject.transform.Find("GradeScarf").gameObject;
			Jetpacks[i].GradeScarfText = Jetpacks[i].GradeScarf.transform.Find("Text").gameObject.GetComponent<TMP_Text>();
		}
	}
	
	public void CheckGrade()
	{
		for (int i = 0; i < Jetpacks.Count; i++)
		{
			if (JetpackXmlManager.JetpackDB.Score.Grade >= Jetpacks[i].GradeNeeded)
			{
				Jetpacks[i].MyButton.interactable = true;
				Jetpacks[i].GradeScarf.SetActive(false);
			}
			else
			{
				Jetpacks[i].MyButton.interactable = false;
				Jetpacks[i].GradeScarf.SetActive(true);
				Jetpacks[i].GradeScarfText.text = Jetpacks[i].GradeNeeded.ToString();
			}
		}
	}
	
	/// <summary>
	/// Restores the saved in-use jetpack and fills the three stat bars from its values.
	/// </summary>
	public void On()
	{
		i = JetpackXmlManager.JetpackDB.InUse;
		// Maps EnergyConsumption onto 0..1 inverted: 1.5 gives 0 and 0.8 gives 1, so lower
		// consumption shows a fuller bar.
		HandlingFill.fillAmount = (Jetpacks[i].EnergyConsumption -1.5f) / -0.7f;
		BoostSpeedFill.fillAmount = (Jetpacks[i].BoostSpeed -1.5f) / 1;
		TankSizeFill.fillAmount = (Jetpacks[i].TankSize -25) / 225f;
		SetJetpackSetting();
	}

	/// <summary>
	/// Clears the holder before spawning so only one preview mesh is ever shown.
	/// </summary>
	public void AffectJetpack()
	{
		foreach (Transform child in JetpackHolder.transform)
		{
			global::UnityEngine.Object.Destroy(child.gameObject);
		}
		GameObject Jetpack = global::UnityEngine.Object.Instantiate(Jetpacks[i].Mesh, JetpackHolder.transform.position, JetpackHolder.transform.rotation, JetpackHolder.transform);
		Jetpack.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// The first tap on an entry shows "Confirm"; a second tap while Confirm is visible runs Check.
	/// </summary>
	public void Purchase(int p)
	{
		i = p;
		HandlingFill.fillAmount = (Jetpacks[i].EnergyConsumption - 1.5f) / -0.7f;
		BoostSpeedFill.fillAmount = (Jetpacks[i].BoostSpeed - 1.5f) / 1;
		TankSizeFill.fillAmount = (Jetpacks[i].TankSize - 25) / 225f;
		if (Jetpacks[i].ConfirmText.gameObject.activeSelf)
			Check();
		else
		{
			// Resets every entry first so that only one entry shows "Confirm" at a time.
			CheckButtonsStat();
			Jetpacks[i].PriceText.gameObject.SetActive(false);
			Jetpacks[i].ConfirmText.gameObject.SetActive(true);
			Jetpacks[i].ConfirmText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Confirm");
			Jetpacks[i].ConfirmText.gameObject.SendMessage("Initialise", Jetpacks[i].ConfirmText.text);
		}
		AffectJetpack();
	}
	
	/// <summary>
	/// The local i is the loop index and this.i is the selected jetpack; the selected owned one
	/// reads "Deployed" instead of "Use".
	/// </summary>
	public void CheckButtonsStat()
	{
		for (int i = 0; i < Jetpacks.Count; i++)
		{
			if (!JetpackXmlManager.JetpackDB.list[i].PurchaseStat)
			{
				Jetpacks[i].PriceText.gameObject.SetActive(true);
				Jetpacks[i].ConfirmText.gameObject.SetActive(false);
				Jetpacks[i].PriceText.text = Jetpacks[i].Price.ToString();
			}
			else
			{
				Jetpacks[i].ConfirmText.gameObject.SetActive(true);   
                Jetpacks[i].PriceText.gameObject.SetActive(false);
				Jetpacks[i].ConfirmText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Use");
				Jetpacks[i].ConfirmText.gameObject.SendMessage("Initialise", Jetpacks[i].ConfirmText.text);
				if (this.i == i)
				{
					Jetpacks[this.i].ConfirmText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Deployed"); 
					Jetpacks[this.i].ConfirmText.gameObject.SendMessage("Initialise", Jetpacks[this.i].ConfirmText.text);
				}
			}
	    
		}
	}

	public void SetJetpackSetting()
	{
		TransmetedInfo.GetInfo(
			Jetpacks[i].Mesh ,
			Jetpacks[i].EnergyConsumption,
			Jetpacks[i].BoostSpeed,
			Jetpacks[i].TankSize );
		AffectJetpack();
		CheckButtonsStat();
	}

	/// <summary>
	/// An owned jetpack is equipped for free; otherwise the price is deducted only when the balance
	/// covers it.
	/// </summary>
	public void Check()
	{
		if (JetpackXmlManager.JetpackDB.list[i].PurchaseStat)
		{
			JetpackXmlManager.JetpackDB.InUse = i;
			JetpackXmlManager.Save();
			MyAudioSource.clip = Use;
			MyAudioSource.Play();
		}
		else if (JetpackXmlManager.JetpackDB.Energy.Plotonium >= Jetpacks[i].Price)
		{
			JetpackXmlManager.JetpackDB.list[i].PurchaseStat = true;
			JetpackXmlManager.JetpackDB.Energy.Plotonium = JetpackXmlManager.JetpackDB.Energy.Plotonium - Jetpacks[i].Price;
			JetpackXmlManager.JetpackDB.InUse = i;
			JetpackXmlManager.Save();
			PlotoniumGlobalText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
			MyAudioSource.clip = Unlock;
			MyAudioSource.Play();
		}
		else
		{
			ErrorPopup.gameObject.SetActive(true);
			ErrorPopupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LivesError2");
			ErrorPopupText.gameObject.SendMessage("Initialise", ErrorPopupText.text);
		}
		// Runs on every path, including failure, so the buttons go back to price or Use labels.
		SetJetpackSetting();
	}
}
