/*
 * Runs the game's scenes through the Play base class: each test sets fields on Db, drives the UI
 * with Do, then checks Db values, object states and texts. The tests cover saving and loading, the
 * shop, lives, stars, the tutorial, the spin wheel, world gating and sound. Each test uses a fixed
 * order: seed state, trigger the action, then read the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    public void TheSaveIsReadBackOnThePhoneBranches(RuntimePlatform platform)
    {
        // The first Start, the save, then a second Start on the same platform: the 77 can only
        // survive if the second start reads it back from the file the save wrote.
        Start(platform);
        Db.Energy.Plotonium = 77;
        Do("click DataLoader Save");
        Start(platform);
        Assert.Equal(77, Db.Energy.Plotonium);
        Assert.True(File.Exists(Path.Combine(Folder, "persistent", "Data.Db")));
    }

    [Fact]
    public void ASaveHoldingAnUnexpectedTypeIsRefused()
    {
        // Writes a real BinaryFormatter stream whose root is a List<string>, so the stream is well
        // formed but holds the wrong type for a save.
        using (FileStream file = File.Create(SaveFile))
            new BinaryFormatter().Serialize(file, new List<string> { "not a save" });
        Assert.Throws<SerializationException>(() => Get<JetpackXmlManager>("DataLoader").Open());
    }

    [Fact]
    public void DeleteClearsTheSaveFolderThenWritesTheGameBack()
    {
        // A stray file in StreamingAssets shows whether Delete clears the whole folder rather than
        // a single file.
        string other = Path.Combine(Folder, "Assets", "StreamingAssets", "other.txt");
        File.WriteAllText(other, "x");
        Db.Energy.Plotonium = 9;
        Do("click DataLoader Delete");
        Assert.False(File.Exists(other));
        // A fresh Start still finds Plutonium 9, so Delete must have written the current game back
        // after clearing the folder.
        Start();
        Assert.Equal(9, Db.Energy.Plotonium);
    }

    [Fact]
    public void ALanguageCodeOutsideTheSevenAppliesNothing()
    {
        // The valid codes are 0 to 6, so 7 falls outside the range and should match no language.
        Db.Settings.Language = 7;
        Do("enable Language");
        Assert.True(Get<ChangeLanguage>("Language").EnglishButton.interactable);
        Assert.Equal(7, Db.Settings.Language);
    }

    [Fact]
    public void TheShopLocksByGradeRefusesShortPlutoniumAndEquipsAnOwnedJetpack()
    {
        Db.Energy.Plotonium = 50;
        Do("enable Shop", "click Shop CheckGrade");
        Assert.False(Get<Button>("Jetpack3").interactable);
        // Jetpack3 shows grade 1 on its scarf while Jetpack0 hides its scarf, so only locked items
        // show a grade.
        Assert.Equal("1", Game.Find("Jetpack3").transform.Find("GradeScarf").Find("Text").GetComponent<TMPro.TMP_Text>().text);
        Assert.False(Game.Find("Jetpack0").transform.Find("GradeScarf").gameObject.activeSelf);
        // Purchase is clicked twice, as in the later purchases; with 50 plutonium the test expects
        // the error popup and no change to ownership or balance.
        Do("click Shop Purchase 2", "click Shop Purchase 2");
        Assert.True(Active("ErrorPopup"));
        Assert.Equal("Not enough plutonium", Text("ErrorText"));
        Assert.Equal((50, false), (Db.Energy.Plotonium, Db.list[2].PurchaseStat));
        Db.list[4].PurchaseStat = true;
        Do("click Shop Purchase 4", "click Shop Purchase 4");
        Assert.Equal((4, 50), (Db.InUse, Db.Energy.Plotonium));
        Assert.Equal("Deployed", Text("Confirm4"));
        Assert.Equal("Use", Text("Confirm1"));
        // The expected value uses integer arithmetic: 225*4 is 900, and 900/8 is 112. So 25+112-25
        // is 112, and 112/225f is about 0.498.
        Assert.Equal((25 + 225 * 4 / 8 - 25) / 225f, Get<Image>("TankSizeFill").fillAmount);
    }

    [Fact]
    public void LivesAreRefusedOverTheCapOrShortOfPlutoniumAndTheConfirmTimesOut()
    {
        Db.Energy.Plotonium = 100;
        // The confirm is still up after 2.9 seconds and gone after 3.1, which pins its timeout
        // between the two.
        Do("enable LivesShop", "click LivesItem Purchase", "wait 2.9");
        Assert.True(Active("LivesConfirm"));
        Do("wait 0.2");
        Assert.False(Active("LivesConfirm"));
        Assert.Equal("40", Text("LivesPrice"));
        // With lives already at the cap of 5, two clicks leave both lives and plutonium unchanged.
        Do("click LivesItem Purchase", "click LivesItem Purchase");
        Assert.Equal((5, 100), (Db.Lives.NumberOfLives, Db.Energy.Plotonium));
        Assert.Equal("Your lives are already full", Text("ErrorText"));
        Db.Lives.NumberOfLives = 3;
        Db.Energy.Plotonium = 10;
        Do("click LivesItem Purchase");
        Assert.Equal((3, 10), (Db.Lives.NumberOfLives, Db.Energy.Plotonium));
        Assert.Equal("Not enough plutonium", Text("ErrorText"));
    }

    [Fact]
    public void StarsFollowTheGradeBoundsAndNeverFall()
    {
        Do("load Level1");
        var score = Get<ScoreSettings>("ScorePanel");
        var stars = new List<int>();
        score.Finish.Crossed = true;
        // 80, 72 and 60 seconds give 1, 2 and 3 stars. A later 72 gives 2, and 81 gives no score.
        foreach (float seconds in new[] { 80f, 72f, 60f, 72f, 81f })
        {
            score.Static.PlayTime = seconds;
            // Each pass resets the fill to -1, so a pass where SetScore writes nothing shows as
            // -1*3 = -3 instead of the previous value.
            score.StarFillAmount.fillAmount = -1;
            score.SetScore();
            stars.Add((int)Math.Round(score.StarFillAmount.fillAmount * 3));
        }
        Assert.Equal(new[] { 1, 2, 3, 2, -3 }, stars);
        // The saved best stays 3 after the later 2-star run, so StarScore only rises.
        Assert.Equal(3, Db.Level[0].StarScore);
        score.Finish.Crossed = false;
        score.SetScore();
        // When the finish line was not crossed, SetScore writes 0 to the fill.
        Assert.Equal(0, score.StarFillAmount.fillAmount);
    }

    [Fact]
    public void TheTutorialKeepsNoBestAltitudeAndAFailedRunGoesBackToTheMenu()
    {
        Do("load Tutorial", "click Player SetInfo", "push Player 1000", "wait 1", "enable ScorePanel");
        Assert.Equal("17%", Text("BestAltitude"));
        // The run shows an altitude percentage, but the tutorial must leave BestAltitude at 0.
        Assert.Equal(0, Db.Score.BestAltitude);
        Do("click ScorePanel SceneLoader");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithNoSpinsTheWheelDimsAndTheAdButtonShows()
    {
        Db.Spins = 0;
        Db.Settings.SpinVideoAdsLeft = 0;
        Do("enable Spin", "click Spin Initialise", "click Spin Spin", "wait 1");
        Assert.Equal(0.5f, Get<Image>("Wheel").color.a);
        Assert.True(Active("SpinAdsButton"));
        Assert.True(Get<AudioSource>("SpinText").isPlaying);
        // A z angle of 0 after a second means the wheel never turned.
        Assert.Equal(0, Game.Find("Wheel").transform.eulerAngles.z);
    }

    [Fact]
    public void EachSlotPaysItsPrizeAndLivesAndSpinsStopAtTheirCaps()
    {
        Do("enable Spin");
        var spin = Get<SpinSystem>("Spin");
        void Land(Transform slot)
        {
            spin.Spining = true;
            Game.Find("Spin").SendMessage("OnTriggerEnter2D", slot.GetComponent<Collider2D>());
            spin.CheckResult();
        }
        foreach (Transform slot in Game.Find("Wheel").transform)
        {
            (Db.Energy.Plotonium, Db.Lives.NumberOfLives, Db.Spins) = (0, 1, 2);
            Land(slot);
            Assert.Equal(Prizes[slot.gameObject.tag], (Db.Energy.Plotonium, Db.Lives.NumberOfLives, Db.Spins));
        }
        (Db.Lives.NumberOfLives, Db.Spins) = (4, 3);
        Land(Game.Find("Slot7").transform);
        Land(Game.Find("Slot9").transform);
        Assert.Equal((5, 3), (Db.Lives.NumberOfLives, Db.Spins));
    }

    [Fact]
    public void TheSpinTimerOnlyRecordsTheStartOnFirstUse()
    {
        Do("enable Spin", "wait 1.5");
        // Asserting against the current time within 5 seconds shows the start time was just
        // recorded.
        Assert.True((DateTime.Now - Db.Dates.SpinsInitialeTime).TotalSeconds < 5);
        Assert.Equal("", Text("RemainingTime"));
    }

    [Fact]
    public void WorldsTwoAndThreeAreGatedByTheStarsOfUnlockedWorlds()
    {
        Db.Score.BestAltitude = 2000;
        Db.Level[0].StarScore = 2;
        Db.Level[1].StarScore = 1;
        Db.Level[2].StarScore = 3;
        Do("enable Worlds");
        // With 2 and 1 stars on the first two levels, both counters read 3. Level 2's 3 stars do
        // not appear in either count.
        Assert.Equal(("3/3", "3/6"), (Text("World2Stars"), Text("World3Stars")));
        Assert.False(Active("World2Scarf"));
        Assert.True(Active("World3Scarf"));
        Assert.Equal(0, Get<Image>("World3Fill").fillAmount);
    }

    [Fact]
    public void TheSoundTogglesMuteAndTheMuteCarriesAcrossScenes()
    {
        Do("enable Settings", "set SoundToggle true");
        var sound = Get<SoundManager>("SoundManager");
        // One toggle sets two mixers: the UI mixer to Mute and the music mixer to MusicOff.
        Assert.Equal(("Mute", "MusicOff"), (sound.UiShot.audioMixer.snapshot.name, sound.MusicOn.audioMixer.snapshot.name));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Get<TMPro.TMP_Text>("MusicText").color);
        // Loading Level1 and then MainMenu checks that the Mute snapshot holds in each new scene's
        // SoundManager.
        Do("load Level1", "enable ScorePanel");
        Assert.Equal("Mute", Get<SoundManager>("SoundManager").UiShot.audioMixer.snapshot.name);
        Do("load MainMenu");
        Assert.Equal("Mute", Get<SoundManager>("SoundManager").UiShot.audioMixer.snapshot.name);
    }
}
