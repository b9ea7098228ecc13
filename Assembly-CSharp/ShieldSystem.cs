/*
 * Tracks shield state: Shield sets IsShield and starts the particle effect with its audio,
 * ShieldOff stops both and clears the flag, and Initialise clears the flag without touching the
 * effects.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShieldSystem : MonoBehaviour
{

	public ParticleSystem ShieldFXOn;
    public bool IsShield;
    public JetpackXmlManager JetpackXmlManager;

    public virtual void Shield()
	{
		IsShield = true;
		ShieldFXOn.Play ();
        ShieldFXOn.GetComponent<AudioSource> ().Play ();
	}

	public virtual void ShieldOff()
	{
        
        ShieldFXOn.Stop ();
        ShieldFXOn.GetComponent<AudioSource> ().Stop ();
        IsShield = false;
	}

    public virtual void Initialise()
    {
        IsShield = false;
    }
}
