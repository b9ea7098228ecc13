/*
 * Shows the end-of-level score panel. When enabled it calls Static.TutoPause and then grades the
 * run. Play time measured against the level's oxygen allowance becomes 0–3 stars, and altitude is
 * shown as a percentage of 5700. New star and best-altitude records go into the JetpackXmlManager
 * store, which is then saved. BestAltitude and its delayed badge effect run only on a new record.
 * SceneLoader leaves the panel for the next level or the main menu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ScoreSettings : MonoBehaviour
{

	public Text PlotoniumText;
	public Text AltitudeText;
	public Text BestAltitudeText;
	public Text LivesText;
	public Finish Finish;
	public LeanTweenType EaseType;
	public string NextScene;
	public ControlSystem ControlSystem;
    public Text GradeText;
    public Image BestAltitudeFX;
    public GameObject FBHolder;
    public JetpackXmlManager JetpackXmlManager;
    public GameObject UnityAds;
    public Static Static;
    public SoundManager SoundManager;
    public int LevelNum;
    public Image StarFillAmount;

    /// <summary>
    /// Runs each time the score panel is shown: switches to the UI mix unless sound is muted,
    /// pauses via Static, passes play time to the ads object, then grades the run.
    /// </summary>
    public virtual void OnEnable()
	{   
        if(SoundManager.IsSound)
            SoundManager.Ui();
        Static.TutoPause();
        UnityAds.SendMessage("Gifts",Static.PlayTime);
        UnityAds.SendMessage("CheckInterstitial");  
		SetScore();
	}

	public virtual void SetScore()
	{   
        // Stars come from the ratio of rounded seconds played to the level's oxygen allowance: up
        // to 0.75 gives 3, up to 0.90 gives 2, and up to 1.00 gives 1. For example, 60 s against
        // an allowance of 100 gives 0.6 and 3 stars. A ratio above 1 keeps 0 stars and leaves the
        // fill amount as it was.
        int stars = 0;
        int Altitude = (int)ControlSystem.Altitude;
        // Percentage of the 5700 altitude mark, truncated to an int: an altitude of 2850 gives 50.
        int Progression = (int)(ControlSystem.Altitude / 5700f * 100);     
        
        if(Finish.Crossed){
            float Grades = (Convert.ToInt32(Static.PlayTime) / (OxygenLevel.Oxygen[LevelNum]*1f));
            if(Grades > 0f && Grades <= 0.75f){
                stars = 3;
                StarFillAmount.fillAmount = stars/3f;
            }else if(Grades > 0.75f && Grades <= 0.90f){
                stars = 2;
                StarFillAmount.fillAmount = stars/3f;
            }else if(Grades > 0.90f && Grades <= 1.00f){
                stars = 1;  
                StarFillAmount.fillAmount = stars/3f;
            }

            // Only a better star count is stored, so replaying for fewer stars never lowers the
            // record.
            if(stars > JetpackXmlManager.JetpackDB.Level[LevelNum].StarScore){
                JetpackXmlManager.JetpackDB.Level[LevelNum].StarScore = stars;
                JetpackXmlManager.Save();
            }
        }else 
            StarFillAmount.fillAmount = 0;
      
        AltitudeText.text = Progression + "%";       
        PlotoniumText.text = JetpackXmlManager.JetpackDB.Energy.Plotonium.ToString();
        BestAltitudeText.text = ((int)(JetpackXmlManager.JetpackDB.Score.BestAltitude / 5700f * 100)) + "%";
        LivesText.text = JetpackXmlManager.JetpackDB.Lives.NumberOfLives + "/5";

        // Every run's percentage is sent to the GPS object, whether or not it is a record.
        Static.GPS.SendMessage("PublishScore",Progression);

		// Compares raw altitude against the stored best, which is kept in altitude units rather
		// than percent.
		if (Altitude > JetpackXmlManager.JetpackDB.Score.BestAltitude) 
            BestAltitude(Progression);

        // Saves on every call, so a best altitude written by BestAltitude is persisted.
        JetpackXmlManager.Save();
    }

	/// <summary>
	/// Re-checks the record itself, so a call with no new best does nothing. In the Tutorial scene
	/// only the stored best is skipped: the effect, the text and the FBHolder messages still run.
	/// </summary>
	public virtual void BestAltitude(int NewProgress)
	{
		if(ControlSystem.Altitude > JetpackXmlManager.JetpackDB.Score.BestAltitude){
            StartCoroutine(BestAltitFX());
            if(SceneManager.GetActiveScene().name != "Tutorial")
            JetpackXmlManager.JetpackDB.Score.BestAltitude = (int)ControlSystem.Altitude;
			BestAltitudeText.text = NewProgress + "%";
            FBHolder.SendMessage("SetScore");
			FBHolder.SendMessage("SendBeatenScore");
        }
    }

    /// <summary>
    /// Waits 3 s, then grows the badge to twice its size while fading it to transparent over 0.5 s.
    /// </summary>
    public virtual IEnumerator BestAltitFX(){
        yield return new WaitForSeconds(3f);
        BestAltitudeFX.gameObject.SetActive(true);
        LeanTween.scale(BestAltitudeFX.gameObject.GetComponent<RectTransform>(), new Vector3(2,2,2), 0.5f);
        LeanTween.alpha(BestAltitudeFX.gameObject.GetComponent<RectTransform>(),0,0.5f);
    }


	public virtual void SceneLoader()
	{
        // A finished level tops energy up to at least 50 units and saves before loading NextScene.
        // Otherwise the player goes to MainMenu without saving.
        if(Finish.Crossed){
            if(JetpackXmlManager.JetpackDB.Energy.EnergyUnits < 50){
                JetpackXmlManager.JetpackDB.Energy.EnergyUnits = 50;
            }
            JetpackXmlManager.Save();
            SceneManager.LoadScene(NextScene);
		}
        else
            SceneManager.LoadScene("MainMenu");        
        // LoadScene finishes on a later frame, so this line still runs and hides the panel.
        gameObject.SetActive(false);
	}
}
