/*
 * Keeps one game-state object alive across scenes: Awake claims the static PM slot, destroys later
 * copies, loads saved progress and marks the object DontDestroyOnLoad. Progress is copied into a
 * Gamedata object and written as JSON to GameData.dat under persistentDataPath: high score,
 * highest stage, first-time challenge flag, seven challenge flags and the disclaimer flag. Load
 * copies it back. The score sets the stage through CheckCurrStage, and the stage unlocks challenge
 * flags through checkUnlock. Both checkUnlock and a new high score call Save followed by Load.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using VoxelBusters.NativePlugins;

public class PersistantManager : BasePersistantManager
{
   /// <summary>
   /// Only these fields persist; isBoy, currGS and isAudio exist only in memory.
   /// </summary>
   [System.Serializable]
    class Gamedata
    {
        public int F_highScore;
        public int F_highStage;
        
        public bool F_ch1;
        public bool F_ch2;
        public bool F_ch3;
        public bool F_ch4;
        public bool F_ch5;
        public bool F_ch6;
        public bool F_ch7;
        public bool F_disclaimer;
        /// <summary>
        /// Defaults to true, so without a save the first-time challenge flag starts on.
        /// </summary>
        public bool F_firstTime = true;

    }

    public static PersistantManager PM;

    [HideInInspector]
    public int HighestStage;
    private int currStage;
    public bool _effect;

    [HideInInspector]
    public int _currStage
    {
        get
        {
            return currStage;
        }
        set
        {
            if (currStage != value)
            {
                currStage = value;
                if (currStage > 0)
                {
                    _effect = true;
                }
            }
        }
    }


    public bool isAudio;
    public bool disclaim;

    public bool firstTimeChall = true;

    [HideInInspector]
    public bool ch1;
    [HideInInspector]
    public bool ch2;
    [HideInInspector]
    public bool ch3;
    [HideInInspector]
    public bool ch4;
    [HideInInspector]
    public bool ch5;
    [HideInInspector]
    public bool ch6;
    [HideInInspector]
    public bool ch7;

    public bool isBoy;


    public enum GameState { normal, challenge }

    public GameState currGS;
    
    public string AndroidLink;
    public string iOSLink;

 

    private void Awake()
    {
        
            if (PM == null)
            {
                PM = this;
            }
            else if (PM != this)
            {
                Destroy(this.gameObject);
            }

            Load();

            DontDestroyOnLoad(this.gameObject);
        
    }

    void Start()
    {

        // Turned on at each start, since it isn't saved.
        isAudio = true;
        
        AndroidLink = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        iOSLink = string.Empty;

        
    }


    public override void Save()
    {
        Gamedata data = new Gamedata();
        data.F_highScore = highScore;
        data.F_highStage = HighestStage;
        data.F_firstTime = firstTimeChall;
        data.F_ch1 = ch1;
        data.F_ch2 = ch2;
        data.F_ch3 = ch3;
        data.F_ch4 = ch4;
        data.F_ch5 = ch5;
        data.F_ch6 = ch6;
        data.F_ch7 = ch7;
        data.F_disclaimer = disclaim;




        File.WriteAllText(Application.persistentDataPath + "/GameData.dat", JsonUtility.ToJson(data));
        Debug.Log("Data saved");

    }

    public override void Load()
    {
        // With no save file, all fields keep their current values.
        if (File.Exists(Application.persistentDataPath + "/GameData.dat"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/GameData.dat");

            Gamedata data;
            // Malformed JSON throws ArgumentException; it is handled like a missing file, so the
            // current values stay.
            try
            {
                data = JsonUtility.FromJson<Gamedata>(json);
            }
            catch (System.ArgumentException)
            {
                data = null;
            }
            if (data == null)
            {
                return;
            }

            highScore = data.F_highScore;
            HighestStage = data.F_highStage;
           
            firstTimeChall = data.F_firstTime;

            ch1 = data.F_ch1;
            ch2 = data.F_ch2;
            ch3 = data.F_ch3;
            ch4 = data.F_ch4;
            ch5 = data.F_ch5;
            ch6 = data.F_ch6;
            ch7 = data.F_ch7;
            disclaim = data.F_disclaimer;
            print("Data Loaded");
        }

    }

    /// <summary>
    /// Stage 0, or any stage outside 1 to 7, unlocks nothing but still saves.
    /// </summary>
    public void checkUnlock()
    {
        switch (_currStage)
        {
            case 1:
                ch1 = true;
                break;
            case 2:
                ch2 = true;
                break;
            case 3:
                ch3 = true;
                break;
            case 4:
                ch4 = true;
                break;
            case 5:
                ch5 = true;
                break;
            case 6:
                ch6 = true;
                break;
            case 7:
                ch7 = true;
                break;
        }
        Save();
        Load();
        
    }

    /// <summary>
    /// Example: a score of 100 lies above 99 and at most 160, so the stage is 3. Negative scores
    /// match no range and leave the stage unchanged.
    /// </summary>
    public void CheckCurrStage()
    {
        // Each upper bound belongs to its stage: 40 is stage 1 and 41 gives stage 2; 0 is stage 0.
        if (currScore <= 5 && currScore >= 0)
        {
            _currStage = 0;
        }
        else if (currScore <= 40 && currScore > 5)
        {
            _currStage = 1;
        }
        else if (currScore <= 99 && currScore > 40)
        {
            _currStage = 2;
        }
        else if (currScore <= 160 && currScore > 99)
        {
            _currStage = 3;
        }
        else if (currScore <= 260 && currScore > 160)
        {
            _currStage = 4;
        }
        else if (currScore <= 340 && currScore > 260)
        {
            _currStage = 5;
        }
        else if (currScore <= 600 && currScore > 340)
        {
            _currStage = 6;
        }
        else if (currScore > 600)
        {
            _currStage = 7;
        }
    }

    /// <summary>
    /// An equal score doesn't count; only a strictly higher one is stored and saved.
    /// </summary>
    public override void CheckForHighScore()
    {
        if (currScore > highScore)
        {
            highScore = currScore;
            Save();
            Load();
        } 
    }

    
    
    
}
