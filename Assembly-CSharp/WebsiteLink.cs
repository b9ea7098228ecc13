/*
 * Each time it is enabled, shows LinkButton only when the saved language setting equals 4.
 * OpenCYNONEX opens a fixed web address in the platform browser.
 */
using System;
using UnityEngine;

[Serializable]
public class WebsiteLink : MonoBehaviour
{
	public GameObject LinkButton;
	public JetpackXmlManager JetpackXmlManager;
	
	public void OnEnable()
	{
		if (JetpackXmlManager.JetpackDB.Settings.Language == 4)
			LinkButton.SetActive(true);
		else
			LinkButton.SetActive(false);
	}
	
	public void OpenCYNONEX()
	{
		Application.OpenURL("http://www.publisher.example/");
	}
}
