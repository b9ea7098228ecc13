using UnityEngine;

/// <summary>
/// IsTilt is static so every scene reads the control scheme; PlayTime counts the seconds of play
/// until TutoPause stops it.
/// </summary>
[System.Serializable]
public class Static : MonoBehaviour
{
	public static bool IsTilt;
	public float PlayTime;
	public GameObject GPS;
	private bool Paused;

	public virtual void Update()
	{
		if (!Paused)
			PlayTime += Time.deltaTime;
	}

	public virtual void TutoPause()
	{
		Paused = true;
	}
}
