/*
 * Holds the game's saved state as a tree of serializable classes rooted at SavedItems, and writes
 * and reads that tree as one binary file with BinaryFormatter. Awake keeps the screen awake, picks
 * a per-platform directory and calls Open. Open loads the file if it exists and, in the MainMenu
 * scene, hands over to DBInitializer.Check. Other components change JetpackDB in place and call
 * Save, which replaces the whole file. Reading goes through SaveBinder, so any new class added to
 * the tree must also be added to its list, or loading fails.
 */
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[Serializable]
public class Lives
{
    public int NumberOfLives;
}

[Serializable]
public class Energy
{
    public int EnergyUnits;
    public int Plotonium;
}

[Serializable]
public class Score
{
    public int Grade;
    public int BestAltitude;
}

[Serializable]
public class Facebook
{
    public bool Connected;
}

[Serializable]
public class Dates
{
    public DateTime SpinsInitialeTime; 
    public DateTime FirstLaunchTime;
}

[Serializable]
public class Settings
{
    public int NumberOfPlays;
    public int Language;
    public bool MusicStat;
    public bool SoundStat;
    public bool Rated;
    public int SpinVideoAdsLeft;
    public bool NoAds;
    public bool IsTilt;
    public int JetPackColor;
}

[Serializable]
public class Jetpack
{
    public bool PurchaseStat;
    public float Progress;
}

[Serializable]
public class Level
{
    public int StarScore;
}

[Serializable]
public class Oxygen
{
    public int OxygenTime;
}

[Serializable]
public class SavedItems
{
    public int InUse;
    public int Spins;    
    /// <summary>
    /// Indexed by jetpack number; InUse names the entry in use, and DBInitializer writes entries 0
    /// to 8.
    /// </summary>
    public List<Jetpack> list = new List<Jetpack>();
    
    public Energy Energy;
    public Dates Dates;
    public Lives Lives;
    public Settings Settings;
    public Score Score;
    public Facebook Facebook;
    public List<Level> Level = new List<Level>();
}

[Serializable]
public class JetpackXmlManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Doubles as the file-name stem: the file is SaveDirectory + ".Db". For example,
    /// persistentDataPath + "/Data" gives persistentDataPath/Data.Db, a file next to the Data name
    /// rather than inside a folder. Only Android, iPhonePlayer and WindowsEditor set it.
    /// </summary>
    public string SaveDirectory = string.Empty;
    /// <summary>
    /// Set only by Delete, as the folder whose files it removes.
    /// </summary>
    public string Path = string.Empty;
    string FileExt = ".Db";
    public SavedItems JetpackDB;
    public DBInitializer DBInitializer;
    
    sealed class SaveBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Both List&lt;T&gt; and T[] are listed because a List&lt;T&gt; is serialized together
        /// with its backing array.
        /// </summary>
        static readonly Type[] AllowedTypes =
        {
            typeof(SavedItems), typeof(Jetpack), typeof(Level), typeof(Energy), typeof(Dates),
            typeof(Lives), typeof(Settings), typeof(Score), typeof(Facebook),
            typeof(List<Jetpack>), typeof(List<Level>), typeof(Jetpack[]), typeof(Level[]), typeof(DateTime)
        };
        
        public override Type BindToType(string assemblyName, string typeName)
        {
            // With throwOnError false, an unresolvable name gives null, and the check turns that,
            // or any unlisted type, into a SerializationException that aborts Deserialize in Open.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if(type == null || Array.IndexOf(AllowedTypes, type) < 0)
            {
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in save file: " + typeName);
            }
            return type;
        }
    }
    
    public void Awake()
    {
        // Keeps the display from dimming for the whole app, not just this scene.
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        #region DataLoader
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            SaveDirectory = UnityEngine.Application.persistentDataPath + "/Data"; 
        }
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            SaveDirectory = UnityEngine.Application.persistentDataPath + "/Data"; 
        }
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
        {
            SaveDirectory = UnityEngine.Application.dataPath + "/StreamingAssets/Data"; 
        }
        Open();
        #endregion
    }
    
    /// <summary>
    /// On each platform Path is the parent of SaveDirectory, so the save file is among the files
    /// removed; only top-level files go, not subfolders. Save then writes the in-memory JetpackDB
    /// straight back, and the in-memory data stays as it was. Errors from deleting or saving are
    /// logged, not rethrown.
    /// </summary>
    public void Delete()
    {
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            Path = UnityEngine.Application.persistentDataPath;
        }
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
        {
            Path = UnityEngine.Application.persistentDataPath;
        }
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
        {
            Path = UnityEngine.Application.dataPath + "/StreamingAssets";
        }
        
        if(System.IO.Directory.Exists(Path))
        {
            try
            {
                foreach(System.String filePath in System.IO.Directory.GetFiles(Path))
                {
                    System.IO.File.Delete(filePath);
                }           
                UnityEngine.Debug.Log("Directory Cleared"); 
                Save();
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }
    }
    
    public void Save()
    {
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        // File.Create truncates any existing file. No binder is set on writing; SaveBinder only
        // checks types on reading.
        System.IO.FileStream file = System.IO.File.Create(SaveDirectory + FileExt);
        Bf.Serialize(file, JetpackDB);
        file.Close();
        UnityEngine.Debug.Log("File Save called");
    }
    
    public void Open()
    {
        // With no file, JetpackDB keeps whatever it already held, and the scene check at the end
        // still runs.
        if(System.IO.File.Exists(SaveDirectory + FileExt))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter Bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                Bf.Binder = new SaveBinder();
                
                //For iOS Builds
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                        {
                            System.IO.FileStream file = new System.IO.FileStream(SaveDirectory + FileExt, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                            // The "as" cast gives null when the root object is some other listed
                            // type, which leaves JetpackDB null.
                            JetpackDB = Bf.Deserialize(file) as SavedItems;
                            file.Close();
                        }
                
                //For Android Builds
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                        {
                            UnityEngine.WWW www = new UnityEngine.WWW("file://" + SaveDirectory + FileExt);
                            while(!www.isDone)
                            {
                            }
                            // The bytes are complete only once the request is done, so the stream is
                            // built after the wait.
                            System.IO.MemoryStream mem = new System.IO.MemoryStream(www.bytes);
                            JetpackDB = Bf.Deserialize(mem) as SavedItems;
                            mem.Close();
                        }
                        
                // For Editor
                if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
                        {
                            System.IO.FileStream file = new System.IO.FileStream(SaveDirectory + FileExt, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                            JetpackDB = Bf.Deserialize(file) as SavedItems; 
                            file.Close();
                        }
            }
        // Runs after any load, whether or not a file was found, and only when the active scene's
        // name is exactly "MainMenu".
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu"){ DBInitializer.Check(); }
    }
}
