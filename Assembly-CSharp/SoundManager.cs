/*
 * Switches AudioMixer snapshots and scene music objects, recording the choice in two static flags
 * that outlast scene loads. Start reapplies the flags in each scene: the UI mix in MainMenu, the
 * in-game mix elsewhere, or mute, followed by music on or off. Other classes call Ui, Music,
 * NoMusic and Mute directly when settings change.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

[System.Serializable]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every SoundManager and survives scene loads. It starts as
    /// true.
    /// </summary>
    [System.NonSerialized]
    public static bool IsSound = true;
    [System.NonSerialized]
    public static bool IsMusic = true;

    public AudioMixerSnapshot UiShot;
    public AudioMixerSnapshot InGameSnapshot;
    public AudioMixerSnapshot MuteSnapshot;
    public AudioMixerSnapshot MusicOn;
    public AudioMixerSnapshot MusicOff;

    public GameObject UIMusic;
    public GameObject InGameMusic;

    public virtual void Start()
    {
        if(IsSound)
            if(SceneManager.GetActiveScene().name == "MainMenu")
                Ui();
            else
                InGame();
        else
            Mute();
        
     
        // Mute has already switched music off; NoMusic would mark sound as on again.
        if(IsMusic)
            Music();
        else if(IsSound)
            NoMusic();


    }

    public virtual void Ui(){
        IsSound = true;
        // Scene mixes switch instantly (0 s), while the music and mute snapshots fade over 1 s.
        UiShot.TransitionTo(0);
        UIMusic.SetActive(true);
        InGameMusic.SetActive(false);
    }

    public virtual void InGame(){
        IsSound = true;
        InGameSnapshot.TransitionTo(0);
        UIMusic.SetActive(false);
        InGameMusic.SetActive(true);
    }

    public virtual void Music(){
        IsSound = true;
        IsMusic = true;
        MusicOn.TransitionTo(1);
    }

     public virtual void NoMusic(){
        IsSound = true;
        IsMusic = false;
        MusicOff.TransitionTo(1);
    }

    public virtual void Mute(){
        IsSound = false;
        IsMusic = false;
        MusicOff.TransitionTo(1);
        MuteSnapshot.TransitionTo(1);
    }
}
