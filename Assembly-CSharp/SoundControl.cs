/*
 * Binds the settings toggles to SoundManager, where a toggle that is on means that channel is off.
 * Start mirrors the static flags into the toggles, then CheckSound applies them and recolours the
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class SoundControl : MonoBehaviour
{
    public Color NormalColor;
    public Color DisableColor;

    public Toggle SoundToggle;
    public TMP_Text SoundToggleText;
    public Toggle MusicToggle;
    public TMP_Text MusicToggleText;
    public SoundManager SoundManager;

    public virtual void Start()
    {
        if (SoundManager.IsSound)
            SoundToggle.isOn = false;
        else
            SoundToggle.isOn = true;

        if (SoundManager.IsMusic)
            MusicToggle.isOn = false;
        else
            MusicToggle.isOn = true;

        CheckSound();
    }

    /// <summary>
    /// With sound enabled, the UI snapshot is applied and music follows its own toggle. With sound
    /// disabled, Mute silences both and greys both labels, whatever the music toggle says.
    /// </summary>
    public virtual void CheckSound()
    {
        if (!SoundToggle.isOn)
        {
            SoundToggleText.color = NormalColor;
            SoundManager.Ui();

            if (!MusicToggle.isOn) {
                MusicToggleText.color = NormalColor;
                SoundManager.Music();
            } else {
                MusicToggleText.color = DisableColor;
                SoundManager.NoMusic();
            }

        }else{
            SoundManager.Mute();
            MusicToggleText.color = DisableColor;
            SoundToggleText.color = DisableColor;
        }
    }
}
