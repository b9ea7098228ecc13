/*
 * Runs the prize wheel. Spin spends one saved spin and tweens the wheel through a random angle.
 * While Spining is set, each tagged collider entering this object's trigger overwrites Selection
 * and ticks the roulette sound, so the last segment touched before the tween stops decides the
 * prize. CheckResult runs on tween completion: it grants that prize, saves, and calls Initialise
 * to redraw the wheel, the ad button and the counters.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


[System.Serializable]
public class SpinSystem : MonoBehaviour
{
	public GameObject Wheel;

	public LeanTweenType EaseType;
    private float Multiplier;
    public Button SpinButton;
    public GameObject Arrows;
    public UiAnimation UiAnimation;
    public bool Spining;
    /// <summary>
    /// Index 0–9 of the last segment touched. It keeps its value between spins and starts at 0.
    /// </summary>
    private int Selection;
    public Text SpinText;
    public Text PuText;
    public Text LivesText;

    public AudioClip Roulette;
    public AudioSource AudioSource;

    public JetpackXmlManager JetpackXmlManager;

    public GameObject WinFX;

    public GameObject SpinAdsButton;

    public virtual void UpdateText()
    {
        SpinText.text = JetpackXmlManager.JetpackDB.Spins + "/3";
        LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives + "/5";
        PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
    }
    
    public virtual void Spin()
    {   
        // Resets the label scale on every call, giving the pulse below a fixed base size.
        SpinText.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.4f,0.4f,0.4f);
        if(JetpackXmlManager.JetpackDB.Spins > 0)
        {
            JetpackXmlManager.JetpackDB.Spins -=1;
			// Saved before the wheel turns, so the spin stays spent even if the result is never
			// granted.
			JetpackXmlManager.Save();
            UpdateText();
            AudioSource.clip = Roulette;
            SpinButton.interactable = false;
            Spining = true;
            Arrows.SetActive(false);
            // The int overload gives 5, 6 or 7 full turns, which is also the duration in seconds.
            // Add picks one of ten 36-degree steps: for example, Multiplier 6 and Add 3 rotate
            // 2268 degrees over 6 s.
            Multiplier = Random.Range(5,8);
            int Add = UnityEngine.Random.Range(0,10);

            LeanTween.rotateAround(Wheel,Vector3.forward, 360 * Multiplier + (36 * Add), Multiplier)
                .setEase(EaseType).setOnComplete(CheckResult);
                
        }
        else if(JetpackXmlManager.JetpackDB.Settings.SpinVideoAdsLeft <= 0)
        {
            // Out of both spins and video-ad spins: the counter pulses once to 1.1 times its size
            // and plays its sound. With ad spins left, nothing else happens here.
            LeanTween.scale(SpinText.gameObject.GetComponent<RectTransform>(), SpinText.gameObject.GetComponent<RectTransform>().localScale * 1.1f, 0.25f).setEase(LeanTweenType.easeInElastic).setLoopPingPong(1);
            SpinText.gameObject.GetComponent<AudioSource>().Play();
        }
        // Hides the jackpot effect from the previous result on every press.
        WinFX.SetActive(false);
    }
    
    public virtual void Initialise()
    {
        // With spins left, the wheel is fully opaque and the arrows show. Without spins, the wheel
        // drops to half alpha and the ad button appears instead.
        if(JetpackXmlManager.JetpackDB.Spins > 0){
            SpinAdsButton.SetActive(false);
            Arrows.SetActive(true);
            float alpha = 1;    
            Color newColor = Wheel.GetComponent<Image>().color;
            newColor.a = alpha;
            Wheel.GetComponent<Image>().color = newColor;
        }else{
            SpinAdsButton.SetActive(true);
            Arrows.SetActive(false);
            float alpha = 0.5f;    
            Color newColor = Wheel.GetComponent<Image>().color;
            newColor.a = alpha;
            Wheel.GetComponent<Image>().color = newColor;
        }

        UpdateText();
    }
    
    public virtual void CheckResult()
    {
        Spining = false;
        SpinButton.interactable = true;
        // Segments 0–3 give 7, 10, 15 or 20 Plotonium. Segments 4–7 give 1, 2, 3 or 5 lives,
        // capped at 5 (4 lives plus 3 gives 5). Segment 8 gives 50 Plotonium with the win effect,
        // and segment 9 gives two spins, capped at 3.
        if(Selection == 0)
        {
            JetpackXmlManager.JetpackDB.Energy.Plotonium += 7;
            PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
            AddedValueFX.CallAddValueFX(PuText.transform.position);
        }
        else if(Selection == 1)
        {
            JetpackXmlManager.JetpackDB.Energy.Plotonium += 10;
            PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
            AddedValueFX.CallAddValueFX(PuText.transform.position);
        }
        else if(Selection == 2)
        {
            JetpackXmlManager.JetpackDB.Energy.Plotonium += 15;
            PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
            AddedValueFX.CallAddValueFX(PuText.transform.position);
        }
        else if(Selection == 3)
        {
            JetpackXmlManager.JetpackDB.Energy.Plotonium += 20;
            PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
            AddedValueFX.CallAddValueFX(PuText.transform.position);
        }
        else if(Selection == 4)
        {
            JetpackXmlManager.JetpackDB.Lives.NumberOfLives = Mathf.Clamp(JetpackXmlManager.JetpackDB.Lives.NumberOfLives + 1,0,5);
            // Shows the bare number; the Initialise call at the end rewrites it in the n/5 form.
            LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives.ToString();
            AddedValueFX.CallAddValueFX(LivesText.transform.position);
        }
        else if(Selection == 5)
        {
            JetpackXmlManager.JetpackDB.Lives.NumberOfLives = Mathf.Clamp(JetpackXmlManager.JetpackDB.Lives.NumberOfLives + 2,0,5);
            LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives.ToString();
            AddedValueFX.CallAddValueFX(LivesText.transform.position);
        }
        else if(Selection == 6)
        {
            JetpackXmlManager.JetpackDB.Lives.NumberOfLives = Mathf.Clamp(JetpackXmlManager.JetpackDB.Lives.NumberOfLives + 3,0,5);
            LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives.ToString();
            AddedValueFX.CallAddValueFX(LivesText.transform.position);
        }
        else if(Selection == 7)
        {
            JetpackXmlManager.JetpackDB.Lives.NumberOfLives = Mathf.Clamp(JetpackXmlManager.JetpackDB.Lives.NumberOfLives + 5,0,5);
            LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives.ToString();
            AddedValueFX.CallAddValueFX(LivesText.transform.position);
        }
        else if(Selection == 8)
        {
            WinFX.SetActive(true);
            JetpackXmlManager.JetpackDB.Energy.Plotonium += 50;
            PuText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
            AddedValueFX.CallAddValueFX(PuText.transform.position);
        }
        else if(Selection == 9)
        {
            JetpackXmlManager.JetpackDB.Spins = Mathf.Clamp(JetpackXmlManager.JetpackDB.Spins + 2,0,3);
            UpdateText();
            AddedValueFX.CallAddValueFX(SpinText.transform.position);
        }
        // One save covers whichever reward was granted.
        JetpackXmlManager.Save();
        Initialise();
    }
    
    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Ignored outside a spin. A tag not listed below leaves Selection unchanged.
        if(Spining)
            if(coll.gameObject.tag == "SpinPU7")
            {
                Selection = 0;
                // Plays the AudioSource whose clip Spin set to Roulette, one tick per segment
                // crossed.
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinPU10")
            {
                Selection = 1;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinPU15")
            {
                Selection = 2;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinPU20")
            {
                Selection = 3;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinLife+1")
            {
                Selection = 4;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinLife+2")
            {
                Selection = 5;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinLife+3")
            {
                Selection = 6;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinLife+5")
            {
                Selection = 7;
                AudioSource.Play();
            }
            else if(coll.gameObject.tag == "SpinPU50")
            {
                Selection = 8;
                AudioSource.Play();
            }            
            else if(coll.gameObject.tag == "Spin+2")
            {
                Selection = 9;
                AudioSource.Play();
            }
    }
}
