using UnityEngine;

/// <summary>
/// The scene's "value added" effect: CallAddValueFX moves it to a text that just changed and plays
/// it again. In a scene without the effect nothing happens.
/// </summary>
[System.Serializable]
public class AddedValueFX : MonoBehaviour
{
	private static AddedValueFX Instance;

	public virtual void Awake()
	{
		Instance = this;
	}

	public static void CallAddValueFX(Vector3 Position)
	{
		if (Instance == null)
			return;
		Instance.transform.position = Position;
		// Re-enabling replays the effect from its start.
		Instance.gameObject.SetActive(false);
		Instance.gameObject.SetActive(true);
	}
}
