/*
 * Loops a SpriteRenderer through Sprites, also in edit mode. It starts Delay seconds after enable
 * and advances every SwitchTime seconds. Disabling stops the timer, and re-enabling restarts from
 * the first frame.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SpriteAnimator : MonoBehaviour
{	
	public Sprite[] Sprites;
	public float SwitchTime;
	public int FrameIndex;
	public float Delay;

	public virtual void OnEnable()
	{	
		FrameIndex = 0;
		InvokeRepeating("Switch",Delay,SwitchTime);
	}

	public virtual void OnDisable()
	{
		CancelInvoke("Switch");
	}

	public virtual void Switch()
	{	
		// Wraps before indexing, so the call after the last frame shows frame 0.
		if(FrameIndex > Sprites.Length-1)
			FrameIndex = 0;
		
		GetComponent<SpriteRenderer>().sprite = Sprites[FrameIndex];
		FrameIndex++;
	}
}
