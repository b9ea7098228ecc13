/*
 * Sets the save data to starting values on the first play, then counts the play and signals a
 * loader object. JetpackXmlManager.Open calls Check after loading whenever the MainMenu scene is
 * active. Check calls Initialize only while NumberOfPlays is 0, adds one to the count, and sends
 * "CanLoadGame" to DataLoader. Nothing here writes the file, so these changes stay in JetpackDB
 * until some component calls Save.
 */
using System;
using UnityEngine.SceneManagement;
using SmartLocalization;

[Serializable]
public class DBInitializer : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject DataLoader;
    public JetpackXmlManager JetpackXmlManager;
    
    public void Check()
    {
        if(JetpackXmlManager.JetpackDB.Settings.NumberOfPlays == 0){ Initialize(); }
        
        // Initialize itself sets NumberOfPlays to 0, so a first run goes 0 to 0 to 1; later runs
        // add one each, and a saved 4 becomes 5.
        JetpackXmlManager.JetpackDB.Settings.NumberOfPlays = JetpackXmlManager.JetpackDB.Settings.NumberOfPlays + 1; 
        
        // SendMessage calls a method named CanLoadGame on the components of the DataLoader object;
        // this runs after the data is initialized and counted.
        DataLoader.SendMessage("CanLoadGame"); 
    }
    
    public void Initialize()
    {
        JetpackXmlManager.JetpackDB.Dates.FirstLaunchTime = System.DateTime.Now;
        
        JetpackXmlManager.JetpackDB.Score.BestAltitude = 0;
        JetpackXmlManager.JetpackDB.Score.Grade = 0;
        
        JetpackXmlManager.JetpackDB.Spins = 3;
        
        JetpackXmlManager.JetpackDB.Settings.IsTilt = false;
        JetpackXmlManager.JetpackDB.Settings.JetPackColor = 0;
        JetpackXmlManager.JetpackDB.Settings.NoAds = false;
        JetpackXmlManager.JetpackDB.Settings.Rated = false;
        JetpackXmlManager.JetpackDB.Settings.Language = 0;
        JetpackXmlManager.JetpackDB.Settings.SpinVideoAdsLeft = 5;
        
        JetpackXmlManager.JetpackDB.Energy.EnergyUnits = 0;
        JetpackXmlManager.JetpackDB.Energy.Plotonium = 0;
        JetpackXmlManager.JetpackDB.Lives.NumberOfLives = 5;
        
        JetpackXmlManager.JetpackDB.Facebook.Connected = false;
        
        JetpackXmlManager.JetpackDB.Settings.NumberOfPlays = 0;
        
        JetpackXmlManager.JetpackDB.InUse = 1;
        
        // The list needs at least nine entries or Initialize stops here with an
        // ArgumentOutOfRangeException. Only entry 1 is marked purchased, matching InUse = 1 above.
        JetpackXmlManager.JetpackDB.list[0].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[1].PurchaseStat = true;
        JetpackXmlManager.JetpackDB.list[2].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[3].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[4].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[5].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[6].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[7].PurchaseStat = false;
        JetpackXmlManager.JetpackDB.list[8].PurchaseStat = false;
    }
}
