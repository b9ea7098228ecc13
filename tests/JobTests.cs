/*
 * Plays the game's jobs end to end through Play, whose constructor launches the game in a fresh
 * save folder before each test. A test seeds values through Db, drives menus and levels with Do
 * commands on the engine's clock, and asserts on named scene objects and on Db. Calling Start
 * again relaunches on the same folder, so a value that survives it has persisted.
 */
using System;
using System.IO;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, started from the menu as a player starts it.</summary>
public class JobTests : Play
{
    [Fact]
    public void TheSaveIsReadBackOnTheNextStartWithoutSeedingAgain()
    {
        Db.Energy.Plotonium = 123;
        Do("click DataLoader Save");
        Start();
        Assert.Equal(123, Db.Energy.Plotonium);
        // The first launch counts 1, so 2 shows this launch counted on the kept data rather than
        // seeding again.
        Assert.Equal(2, Db.Settings.NumberOfPlays);
    }

    [Fact]
    public void AFirstLaunchSeedsTheNewPlayer()
    {
        Assert.Equal((5, 3, 5, 0, 1, 1), (Db.Lives.NumberOfLives, Db.Spins, Db.Settings.SpinVideoAdsLeft, Db.Settings.Language, Db.InUse, Db.Settings.NumberOfPlays));
        Assert.Equal(new[] { false, true, false, false, false, false, false, false, false }, Db.list.ConvertAll(j => j.PurchaseStat));
    }

    [Fact]
    public void TheChosenLanguageIsAppliedSavedAndRestored()
    {
        Do("enable Language", "click Language Frensh");
        Assert.Equal("Confirmer", LanguageManager.Instance.GetTextValue("Confirm"));
        Start();
        Do("enable Language");
        var panel = Get<ChangeLanguage>("Language");
        Assert.Equal(2, Db.Settings.Language);
        Assert.False(panel.FrenshButton.interactable);
        Assert.Equal(panel.SelectColor, panel.FrenshText.color);
        Assert.True(panel.EnglishButton.interactable);
        Assert.Equal(Color.white, panel.EnglishText.color);
    }

    [Fact]
    public void ASecondTapBuysAJetpackAndHandsItOn()
    {
        Db.Energy.Plotonium = 100;
        Do("enable Shop", "click Shop CheckGrade", "click Shop On", "click Shop Purchase 2");
        // The first Purchase tap only turns Confirm2 to Confirm; the repeated tap below makes the
        // purchase.
        Assert.Equal("Confirm", Text("Confirm2"));
        Do("click Shop Purchase 2");
        Start();
        // From 100 plutonium, 40 left means the jetpack at index 2 cost 60.
        Assert.Equal((40, true, 2), (Db.Energy.Plotonium, Db.list[2].PurchaseStat, Db.InUse));
        // Integer arithmetic: 225 * 2 / 8 is 56, so the expected tank size is 81.
        Assert.Equal(25 + 225 * 2 / 8, TransmetedInfo.TankSize);
    }

    [Fact]
    public void LivesAreBoughtWithPlutoniumAndTheItemResets()
    {
        Db.Lives.NumberOfLives = 3;
        Db.Energy.Plotonium = 100;
        Do("enable LivesShop", "click LivesItem Purchase", "click LivesItem Purchase");
        // Two Purchase clicks make one purchase, taking lives from 3 to 4 and plutonium from 100
        // to 60, so a life costs 40.
        Assert.Equal((4, 60), (Db.Lives.NumberOfLives, Db.Energy.Plotonium));
        Assert.Equal("Done", Text("LivesConfirm"));
        Do("wait 0.6");
        Assert.True(Active("LivesPrice"));
        Assert.True(Get<Button>("LivesButton").interactable);
    }

    [Fact]
    public void ALevelStartsWithTheChosenJetpack()
    {
        Do("enable Shop", "click Shop On", "load Level1", "click Player SetInfo");
        // Comparing the name mostly checks that the clone exists under JetpackHolder: a null from
        // Find throws on gameObject before the assert runs.
        Assert.Equal("JetpackMesh1(Clone)", Game.Find("JetpackHolder").transform.Find("JetpackMesh1(Clone)").gameObject.name);
        // 1.5f - 0.7f / 8 is 1.4125; in the tank size below, 225 / 8 is integer division, 28,
        // giving 53.
        Assert.Equal(1.5f - 0.7f / 8, Get<ControlSystem>("Player").EnergyConsumption);
        Assert.Equal(25 + 225 / 8, Get<EUStat>("Player").TankSize);
        Assert.False(Get<Rigidbody2D>("Player").isKinematic);
    }

    [Fact]
    public void AFinishedRunShowsItsStarsAndGoesOn()
    {
        Do("enable Shop", "click Shop On", "load Level1", "click Player SetInfo", "push Player 1000", "wait 6", "push Player 0", "enable ScorePanel");
        Assert.Equal("105%", Text("Altitude"));
        Assert.Equal(1, Get<Image>("StarFill").fillAmount);
        Assert.Equal((3, 6000), (Db.Level[0].StarScore, Db.Score.BestAltitude));
        Do("click ScorePanel SceneLoader");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal(50, Db.Energy.EnergyUnits);
    }

    [Fact]
    public void TheShieldTurnsOnAndOff()
    {
        Do("load Level1", "click Player Shield");
        Assert.True(Get<ShieldSystem>("Player").IsShield);
        Assert.True(Get<ParticleSystem>("ShieldFX").isPlaying && Get<AudioSource>("ShieldFX").isPlaying);
        Do("click Player ShieldOff");
        Assert.False(Get<ShieldSystem>("Player").IsShield || Get<ParticleSystem>("ShieldFX").isPlaying || Get<AudioSource>("ShieldFX").isPlaying);
    }

    [Fact]
    public void TheMixFollowsTheSceneAndTheMusicChoiceCarriesOver()
    {
        var sound = Get<SoundManager>("SoundManager");
        // snapshot records the last TransitionTo, which takes effect at once, so it can be read
        // without waiting.
        Assert.Equal("Menu", sound.UiShot.audioMixer.snapshot.name);
        Do("enable Settings", "set MusicToggle true", "load Level1");
        sound = Get<SoundManager>("SoundManager");
        Assert.Equal(("InGame", "MusicOff"), (sound.UiShot.audioMixer.snapshot.name, sound.MusicOn.audioMixer.snapshot.name));
        Assert.True(Active("InGameMusic") && !Active("UIMusic"));
    }

    [Fact]
    public void TheSpeedometerFollowsTheVerticalSpeed()
    {
        Do("load Level1", "click Player SetInfo", "push Player -4", "wait 0.1");
        // The expected value is -100 rather than 260 because the engine keeps and sums z angles
        // without wrapping them into 0 to 360.
        Assert.Equal(-100, Game.Find("Needle").transform.eulerAngles.z, 3);
        Assert.Equal("40 Km", Text("Speed"));
        Assert.Equal(0.6f, Get<Image>("Speedometer").color.g, 3);
    }

    [Fact]
    public void TheSpinTimerCountsDownThenRefills()
    {
        Db.Spins = 1;
        Db.Settings.SpinVideoAdsLeft = 0;
        Db.Dates.SpinsInitialeTime = DateTime.Now.AddSeconds(-10.5);
        Do("enable Spin");
        // Started 10.5 s ago, the expected 00:00:19 and a fill near 0.35 both fit a 30-second
        // cycle, with the remaining 19.5 s truncated to 19.
        Assert.Equal("00:00:19", Text("RemainingTime"));
        Assert.InRange(Get<Image>("TimerFill").fillAmount, 0.34f, 0.36f);
        Db.Dates.SpinsInitialeTime = DateTime.Now.AddSeconds(-30);
        Do("wait 1.1");
        Start();
        Assert.Equal((2, 5), (Db.Spins, Db.Settings.SpinVideoAdsLeft));
        // The refill restarts the cycle from the real clock, which this checks against
        // DateTime.Now.
        Assert.True((DateTime.Now - Db.Dates.SpinsInitialeTime).TotalSeconds < 5);
    }

    [Fact]
    public void ASpinPaysThePrizeUnderThePointer()
    {
        Db.Lives.NumberOfLives = 1;
        Do("enable Spin", "click Spin Initialise", "click Spin Spin");
        // Spinning takes spins from the seeded 3 to 2; with lives set to 1, this matches the one
        // life and two spins that the Prizes table starts from.
        Assert.Equal(2, Db.Spins);
        Do("wait 8");
        var paid = (Db.Energy.Plotonium, Db.Lives.NumberOfLives, Db.Spins);
        Assert.Equal(Prizes[Prize], paid);
        Start();
        Assert.Equal(paid, (Db.Energy.Plotonium, Db.Lives.NumberOfLives, Db.Spins));
    }

    [Fact]
    public void ASpriteCyclesItsFramesFromTheFirstOnEachEnable()
    {
        Do("load Level1", "wait 0.25");
        Assert.Equal("Frame2", Get<SpriteRenderer>("Sprite").sprite.name);
        Do("disable Sprite", "enable Sprite");
        Assert.Equal("Frame0", Get<SpriteRenderer>("Sprite").sprite.name);
        Do("wait 0.25");
        Assert.Equal("Frame2", Get<SpriteRenderer>("Sprite").sprite.name);
    }

    [Fact]
    public void TheTutorialShowsOnlyTheHintOfTheSavedScheme()
    {
        Do("load Tutorial");
        Assert.True(Active("JoystickHint") && !Active("TiltHint"));
        Do("load MainMenu");
        Db.Settings.IsTilt = true;
        Do("enable Worlds", "load Tutorial");
        Assert.True(Active("TiltHint") && !Active("JoystickHint"));
    }

    [Fact]
    public void TheLinkButtonShowsForLanguageFourOnlyAndOpensThePublisher()
    {
        Do("enable Settings");
        Assert.False(Active("LinkButton"));
        Db.Settings.Language = 4;
        Do("disable Settings", "enable Settings");
        Assert.True(Active("LinkButton"));
        // Log captures console output, and the engine's OpenURL only writes the address there
        // through Debug.Log.
        Assert.Contains("OpenURL http://www.publisher.example/", Log("click Settings OpenCYNONEX"));
    }

    [Fact]
    public void WorldsUnlockByAltitudeAndTheControlChoiceIsSaved()
    {
        Db.Score.BestAltitude = 2000;
        Do("enable Worlds", "set ControlSlider 1");
        Assert.True(Get<Button>("World2").interactable);
        Assert.False(Get<Button>("World3").interactable);
        Start();
        Do("enable Worlds");
        Assert.True(Db.Settings.IsTilt && Static.IsTilt);
        Assert.Equal((1, 1), (Get<Slider>("ControlSlider").value, Get<Slider>("ControlSliderPopup").value));
        // The scene changes between 0.9 and 1.1 s of game time after the click: MainMenu still
        // shows at 0.9 s, and Level1 shows after another 0.2 s.
        Do("click Worlds LoadScene Level1", "wait 0.9");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Do("wait 0.2");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
