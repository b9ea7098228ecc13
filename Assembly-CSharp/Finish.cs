using UnityEngine;

/// <summary>
/// The finish line's trigger: Crossed is set once the player's collider enters it.
/// </summary>
[System.Serializable]
public class Finish : MonoBehaviour
{
	public bool Crossed;

	public virtual void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Player")
			Crossed = true;
	}
}
