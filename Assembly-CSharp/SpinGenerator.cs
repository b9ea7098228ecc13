/*
 * Refills free spins on a timer kept in the saved data. While enabled, it checks once a second how
 * much of an OnCycleTime-second cycle from SpinsInitialeTime remains, and shows a countdown and a
 * fill bar. When the cycle ends, Collect adds spins up to 3, resets the video-ad spins and
 * restarts the cycle. The spin button pulses between two colours while spins are available.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class SpinGenerator : MonoBehaviour
{
	public TMP_Text SpinsText;
	public TMP_Text VideoAdsSpinsText;
	public TMP_Text RemainingTimeText;
	private string RemainingTime;
	public int OnCycleTime;
	public Image FillAmount;
    public GameObject Container;
    public PushNotification PushNotification;
    public JetpackXmlManager JetpackXmlManager;
    public int MaxVideoAdsSpins;
    public int SpinAddValue;
    public Color InitColor;
    public Color TweenColor;

    public virtual void OnEnable()
	{
		SpinsText.text = JetpackXmlManager.JetpackDB.Spins + "/3";

        // MinValue means no cycle has started yet. That first enable only stamps the start time,
        // and the countdown begins on the next enable.
        if (JetpackXmlManager.JetpackDB.Dates.SpinsInitialeTime != System.DateTime.MinValue) 
            InvokeRepeating("Check",0,1) ;
        else 
            JetpackXmlManager.JetpackDB.Dates.SpinsInitialeTime = System.DateTime.Now;

        if(JetpackXmlManager.JetpackDB.Spins > 0){
            // Loops a ping-pong colour tween on Container. OnDisable cancels it, as does the
            // no-spins branch.
            LeanTween.value(Container, UpdateSpinButColor, InitColor,TweenColor,0.5f).setLoopPingPong();
        }else{
            LeanTween.cancel(Container);
            Container.GetComponent<Image>().color = InitColor;
        }
    }

	public virtual void OnDisable()
	{
		CancelInvoke("Check");
		LeanTween.cancel(Container);
    }
    
    public virtual void UpdateSpinButColor(Color NewValue){
        Container.GetComponent<Image>().color = NewValue;
    }

	public virtual void Check()
	{
		// Seconds until the cycle ends. With OnCycleTime 3600 and a start 1000 s ago, this is
		// 2600, shown as 00:43:20 with the bar at 1 - 2600/3600 ≈ 0.28.
		double SecondsLeft = JetpackXmlManager.JetpackDB.Dates.SpinsInitialeTime.AddSeconds(OnCycleTime).Subtract(System.DateTime.Now).TotalSeconds;
		System.TimeSpan t = System.TimeSpan.FromSeconds(SecondsLeft);
		if( SecondsLeft <=0){
            RemainingTime = "00:00:00";
			RemainingTimeText.text = RemainingTime;
			FillAmount.fillAmount = (float)(1-(SecondsLeft / OnCycleTime));
			Collect();
		}
        else
        {
            SpinsText.text = JetpackXmlManager.JetpackDB.Spins + "/3";
            RemainingTime = string.Format("{0:D2}:{1:D2}:{2:D2}",t.Hours,t.Minutes,t.Seconds);
			RemainingTimeText.text = RemainingTime;
			FillAmount.fillAmount = (float)(1-(SecondsLeft / OnCycleTime));
		}
	}



	public virtual void Collect()
	{
        JetpackXmlManager.JetpackDB.Spins = Mathf.Clamp(JetpackXmlManager.JetpackDB.Spins + SpinAddValue,0,3);
        JetpackXmlManager.JetpackDB.Settings.SpinVideoAdsLeft = MaxVideoAdsSpins;
		SpinsText.text = JetpackXmlManager.JetpackDB.Spins + "/3";
		VideoAdsSpinsText.text = JetpackXmlManager.JetpackDB.Settings.SpinVideoAdsLeft + "/5";
		AddedValueFX.CallAddValueFX(SpinsText.transform.position);
		// The new cycle starts now rather than at the old end, so time away yields at most one
		// refill.
		JetpackXmlManager.JetpackDB.Dates.SpinsInitialeTime = System.DateTime.Now;
		JetpackXmlManager.Save();
	}

}
