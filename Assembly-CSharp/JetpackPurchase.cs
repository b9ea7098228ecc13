/*
 * Runs a jetpack shop panel. Each Jetpacks entry holds a button, texts, stats and a price, while
 * ownership, the in-use index, the grade and the Plotonium balance live in
 * JetpackXmlManager.JetpackDB. On() loads the saved in-use index and calls SetJetpackSetting,
 * which hands the stats to TransmetedInfo, rebuilds the preview and relabels every button.
 * Purchase(p) shows "Confirm" on the first tap and runs Check once that text is active. Jetpacks
 * is indexed in step with JetpackDB.list, so the list needs at least as many entries.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class JetpackPurchase : MonoBehaviour
{
	public List<Jetpacks> Jetpacks = new List<Jetpacks>();
	/// <summary>
	/// Index of the shown jetpack; it changes on every tap, but JetpackDB.InUse changes only inside
	/// Check.
	/// </summary>
	private int Selected;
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

	public void OnEnable()
	{
		for (int i = 0; i < Jetpacks.Count; i++)
		{
			// CheckGrade reads these cached references, so it must run after OnEnable; a child
			// missing from the button makes Find return null and this line throw.
			Jetpacks[i].GradeScarf = Jetpacks[i].MyButton.gameObject.transform.Find("GradeScarf").gameObject;
			Jetpacks[i].GradeScarfText = Jetpacks[i].GradeScarf.transform.Find("Text").gameObject.GetComponent<TMP_Text>();
		}
	}
	
	public void CheckGrade()
	{
		for (int i = 0; i < Jetpacks.Count; i++)
		{
			// An equal grade unlocks the entry; a lower one disables the button and shows the
			// needed grade on the scarf.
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
	
	public void On()
	{
		Selected = JetpackXmlManager.JetpackDB.InUse;
		// Lower consumption fills more: 1.5 gives 0, 0.8 gives 1. Boost 1.5 to 2.5 and tank 25 to
		// 250 map to 0 to 1 in the same way.
		HandlingFill.fillAmount = (Jetpacks[Selected].EnergyConsumption -1.5f) / -0.7f;
		BoostSpeedFill.fillAmount = (Jetpacks[Selected].BoostSpeed -1.5f) / 1;
		TankSizeFill.fillAmount = (Jetpacks[Selected].TankSize -25) / 225f;
		SetJetpackSetting();
	}

	public void AffectJetpack()
	{
		foreach (Transform child in JetpackHolder.transform)
		{
			// Destroy takes effect at the end of the frame, so old children stay for the rest of
			// this frame.
			Destroy(child.gameObject);
		}
		GameObject Jetpack = Instantiate(Jetpacks[Selected].Mesh, JetpackHolder.transform.position, JetpackHolder.transform.rotation, JetpackHolder.transform);
		// Resets the local scale so the preview keeps a fixed size under JetpackHolder.
		Jetpack.transform.localScale = new Vector3(1, 1, 1);
	}

	public void Purchase(int p)
	{
		Selected = p;
		HandlingFill.fillAmount = (Jetpacks[Selected].EnergyConsumption - 1.5f) / -0.7f;
		BoostSpeedFill.fillAmount = (Jetpacks[Selected].BoostSpeed - 1.5f) / 1;
		TankSizeFill.fillAmount = (Jetpacks[Selected].TankSize - 25) / 225f;
		// CheckButtonsStat leaves ConfirmText active on every owned entry, so a single tap equips
		// an owned jetpack, while an unowned one needs two taps.
		if (Jetpacks[Selected].ConfirmText.gameObject.activeSelf)
			Check();
		else
		{
			// Runs before this entry's label is set, so the reset of all buttons doesn't overwrite
			// the new "Confirm".
			CheckButtonsStat();
			Jetpacks[Selected].PriceText.gameObject.SetActive(false);
			Jetpacks[Selected].ConfirmText.gameObject.SetActive(true);
			Jetpacks[Selected].ConfirmText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Confirm");
			Jetpacks[Selected].ConfirmText.gameObject.SendMessage("Initialise", Jetpacks[Selected].ConfirmText.text);
		}
		AffectJetpack();
	}
	
	/// <summary>
	/// Every owned jetpack reads "Use", except the selected one, which reads "Deployed".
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
				if (Selected == i)
				{
					Jetpacks[Selected].ConfirmText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Deployed"); 
					Jetpacks[Selected].ConfirmText.gameObject.SendMessage("Initialise", Jetpacks[Selected].ConfirmText.text);
				}
			}
	    
		}
	}

	public void SetJetpackSetting()
	{
		TransmetedInfo.GetInfo(
			Jetpacks[Selected].Mesh ,
			Jetpacks[Selected].EnergyConsumption,
			Jetpacks[Selected].BoostSpeed,
			Jetpacks[Selected].TankSize );
		AffectJetpack();
		CheckButtonsStat();
	}

	public void Check()
	{
		// Owned means equip only; otherwise a balance at least equal to the price buys the
		// jetpack. A balance of 500 and a price of 300 leave 200.
		if (JetpackXmlManager.JetpackDB.list[Selected].PurchaseStat)
		{
			JetpackXmlManager.JetpackDB.InUse = Selected;
			JetpackXmlManager.Save();
			MyAudioSource.clip = Use;
			MyAudioSource.Play();
		}
		else if (JetpackXmlManager.JetpackDB.Energy.Plotonium >= Jetpacks[Selected].Price)
		{
			JetpackXmlManager.JetpackDB.list[Selected].PurchaseStat = true;
			JetpackXmlManager.JetpackDB.Energy.Plotonium = JetpackXmlManager.JetpackDB.Energy.Plotonium - Jetpacks[Selected].Price;
			JetpackXmlManager.JetpackDB.InUse = Selected;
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
		// Runs in every branch, including the error branch, so the buttons and the preview are
		// refreshed each time.
		SetJetpackSetting();
	}
}
