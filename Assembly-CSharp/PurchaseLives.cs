/*
 * Runs one buy-lives button. The first tap swaps the price for "Confirm" and schedules Initialise
 * to undo it after 3 seconds. A second tap while Confirm is showing cancels that timer and runs
 * Check, which spends Plotonium only if the new total stays at or below 5 lives. A successful buy
 * disables the parent Button, and only Initialise enables it again, either after 0.5 seconds when
 * Again is set or on the next OnEnable.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PurchaseLives : MonoBehaviour
{
	public int Price;
	public int Value;
	public Text PriceText;
	public Text ValueText;
	public Text LivesCount;
	public TMP_Text Confirm;
	public bool Again;
	public TMP_Text ErrorPopupText;
	public PopupAnim ErrorPopup;
	public Text PlotoniumGlobalText;
	public JetpackXmlManager JetpackXmlManager;
	
	public void OnEnable()
	{
		Initialise();
		PlotoniumGlobalText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
		LivesCount.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives + "/5";
	}
	
	public void Purchase()
	{
		// Stops a pending revert so it can't reset the button in the middle of a check or stack a
		// second timer.
		CancelInvoke("Initialise");
		if (Confirm.gameObject.activeSelf)
			StartCoroutine(Check());
		else
		{
			PriceText.gameObject.SetActive(false);
			Confirm.gameObject.SetActive(true);
			Confirm.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Confirm");
			Confirm.gameObject.SendMessage("Initialise", Confirm.text);
			Invoke("Initialise", 3f);
		}
	}

	public void Initialise()
	{
		PriceText.gameObject.SetActive(true);
		Confirm.gameObject.SetActive(false);
		// The parent object must carry a Button, or GetComponent returns null and this throws.
		transform.parent.gameObject.GetComponent<Button>().interactable = true;
		PriceText.text = Price.ToString();
		ValueText.text = Value.ToString();
	}
	
	public IEnumerator Check()
	{
		if (JetpackXmlManager.JetpackDB.Energy.Plotonium >= Price)
		{
			// Adds first and checks afterwards. With 4 lives and Value 2 the total is 6, which is
			// over 5, so the else branch takes the 2 back and shows LivesError3. With 3 lives the
			// total is 5, which is allowed.
			JetpackXmlManager.JetpackDB.Lives.NumberOfLives = JetpackXmlManager.JetpackDB.Lives.NumberOfLives + Value;
			if (JetpackXmlManager.JetpackDB.Lives.NumberOfLives <= 5)
			{
				JetpackXmlManager.JetpackDB.Energy.Plotonium = JetpackXmlManager.JetpackDB.Energy.Plotonium - Price;
				PlotoniumGlobalText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
				LivesCount.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives + "/5";
				AddedValueFX.CallAddValueFX(LivesCount.transform.position);
				transform.parent.gameObject.GetComponent<Button>().interactable = false;
				Confirm.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Done");
				Confirm.gameObject.SendMessage("Initialise", Confirm.text);
				// Goes to the components on this same object, and only after the balance has
				// changed.
				gameObject.SendMessage("ItemAcquired", Price);
				yield return new WaitForSeconds(0.5f);
				if (Again)
					Initialise();
			}
			else
			{
				JetpackXmlManager.JetpackDB.Lives.NumberOfLives = JetpackXmlManager.JetpackDB.Lives.NumberOfLives - Value;
				ErrorPopup.gameObject.SetActive(true);
				ErrorPopupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LivesError3");
				ErrorPopupText.gameObject.SendMessage("Initialise", ErrorPopupText.text);
			}
			// On success this save runs only after the 0.5-second wait, because the coroutine
			// resumes here.
			JetpackXmlManager.Save();
		}
		else
		{
			ErrorPopup.gameObject.SetActive(true);
			ErrorPopupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LivesError2");
			ErrorPopupText.gameObject.SendMessage("Initialise", ErrorPopupText.text);
		}
	}
}
