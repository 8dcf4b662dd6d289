/*
 * A singleton (CM) that keeps challenge-mode scores and exchanges data with the server.
 * ScoreTrigger raises currScore, and CheckCurrStage maps it to stages 0 to 7 through _currStage.
 * At game over, CheckHighScore keeps the best results and updateToDB posts them to the URL for the
 * current challenge. Start downloads the ';'-separated winners list used by the board and panel,
 * and incReferral posts the entered referral code and stores a message in isValid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class challengeManager : MonoBehaviour
{
    public static challengeManager CM;

    public int highScore;
    public int currScore;
    public int highestStage;
    public int currStage;
    public challenge currCh;

    /// <summary>
    /// One entry per challenge in server order, and NULLVALUE marks an undecided one. It stays null
    /// until getWinners succeeds.
    /// </summary>
    public string[] winners;

    [Header("Site Links")]
    public string ch1PHP;
    public string ch2PHP;
    public string ch3PHP;
    public string ch4PHP;
    public string referPHP;

    public string winnerURL;

    public bool ch1;
    public bool ch2;
    public bool ch3;
    public bool ch4;
    public bool ch5;
    public bool ch6;
    public bool ch7;

    /// <summary>
    /// A message for the user set by incReferrals. It is left unchanged after a network or HTTP
    /// error.
    /// </summary>
    public string isValid;

    private void Awake()
    {
        // The first instance registers as CM and clears the unlock flags. Any later instance
        // destroys its GameObject, so a single manager survives scene loads.
        if (CM == null)
        {
            CM = this;

            this.ch1 = this.ch2 = this.ch3 = this.ch4 = this.ch5 = this.ch6 = this.ch7 = false;
        }
        else if (CM != null)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        requestWinners();
    }

    public int _currStage
    {
        get { return currStage; }
        set
        {
            // Acts only on a change. Moving from 2 to 3 turns on PersistantManager's effect, while
            // staying at 3 or dropping to 0 does not.
            if (currStage != value)
            {
                currStage = value;

                if (currStage > 0)
                {
                    PersistantManager.PM._effect = true;
                }
            }
        }
    }

    public void checkUnlock()
    {
        // Sets only the flag for the current stage: stage 3 sets ch3 but not ch1 or ch2. Stage 0
        // sets none, and flags are cleared only in Awake.
        switch (_currStage)
        {
            case 1:
                {
                    ch1 = true;
                    break;
                }
            case 2:
                {
                    ch2 = true;
                    break;
                }
            case 3:
                {
                    ch3 = true;
                    break;
                }
            case 4:
                {
                    ch4 = true;
                    break;
                }
            case 5:
                {
                    ch5 = true;
                    break;
                }
            case 6:
                {
                    ch6 = true;
                    break;
                }
            case 7:
                {
                    ch7 = true;
                    break;
                }
        }
    }

    //Send the Current score of the user to the server
    public void updateToDB()
    {
        // num is a string. Values other than "1" to "4" send nothing.
        switch (this.currCh.num)
        {
            case "1":
                requestCH1();
                break;
            case "2":
                requestCH2();
                break;
            case "3":
                requestCH3();
                break;
            case "4":
                requestCH4();
                break;
        }
    }

    void requestCH1()
    {
        StartCoroutine(requestingCH1());
    }

    void requestCH2()
    {
        StartCoroutine(requestingCH2());
    }

    void requestCH3()
    {
        StartCoroutine(requestingCH3());
    }

    void requestCH4()
    {
        StartCoroutine(requestingCH4());
    }

    void requestWinners()
    {
        StartCoroutine(getWinners());
    }

    public void incReferral()
    {
        StartCoroutine(incReferrals());
    }

    IEnumerator requestingCH1()
    {
        WWWForm form = new WWWForm();

        form.AddField("googleId", UserManager.UM.googleId);
        // Sends the stored best, so CheckHighScore must run first for this run's score to be
        // included, as PlayerMovement's game-over sequence does.
        form.AddField("high_score", highScore);

        using (UnityWebRequest www = UnityWebRequest.Post(ch1PHP, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // The server replies with the text "0" on success. Any other reply is only logged,
                // and nothing is retried.
                if (www.downloadHandler.text == "0")
                {
                    Debug.Log("challenge entry successfully");
                }
                else
                {
                    Debug.Log("challenge entry failed" + www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator requestingCH2()
    {
        WWWForm form = new WWWForm();

        form.AddField("googleId", UserManager.UM.googleId);
        form.AddField("high_score", highScore);

        using (UnityWebRequest www = UnityWebRequest.Post(ch2PHP, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.downloadHandler.text == "0")
                {
                    Debug.Log("challenge entry successfully");
                }
                else
                {
                    Debug.Log("challenge entry failed" + www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator requestingCH3()
    {
        WWWForm form = new WWWForm();

        form.AddField("googleId", UserManager.UM.googleId);
        form.AddField("high_score", highScore);
        // Challenge 3 is the only one that also sends the highest stage reached.
        form.AddField("highest_stage", highestStage);

        using (UnityWebRequest www = UnityWebRequest.Post(ch3PHP, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.downloadHandler.text == "0")
                {
                    Debug.Log("challenge entry successfully");
                }
                else
                {
                    Debug.Log("challenge entry failed" + www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator requestingCH4()
    {
        WWWForm form = new WWWForm();

        form.AddField("googleId", UserManager.UM.googleId);
        // Challenge 4 sends the user's referral code and no score.
        form.AddField("ref_code", UserManager.UM.refCode);

        using (UnityWebRequest www = UnityWebRequest.Post(ch4PHP, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.downloadHandler.text == "0")
                {
                    Debug.Log("challenge entry successfully");
                }
                else
                {
                    Debug.Log("challenge entry failed" + www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator incReferrals()
    {
        WWWForm form = new WWWForm();

        form.AddField("googleId", UserManager.UM.googleId);
        form.AddField("referral", UserManager.UM.enteredReferral);

        using (UnityWebRequest www = UnityWebRequest.Post(referPHP, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // Needs the exact body "valid". Any other successful reply counts as an invalid
                // referral.
                if (www.downloadHandler.text == "valid")
                {
                    print("valid referral");
                    isValid = "Referral applied.";
                }
                else
                {
                    isValid = "Invalid referral!!";
                    Debug.Log(www.downloadHandler.text);
                }
            }
        }
    }

    IEnumerator getWinners()
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(winnerURL))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log(": Error: " + webRequest.error);
            }
            else
            {
                string html = webRequest.downloadHandler.text;
                // Example: "nameA;NULLVALUE;nameC" gives three entries. A trailing ';' adds an
                // empty last entry, which counts as a declared winner in challengeBoard's check.
                this.winners = html.Split(';');
            }
        }

    }

    public void CheckCurrStage()
    {
        // Bands by score: 0–5 is stage 0, 6–40 is 1, 41–99 is 2, 100–160 is 3, 161–260 is 4,
        // 261–340 is 5, 341–600 is 6, and above 600 is 7. A negative score matches no band and
        // leaves the stage unchanged.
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

    public void CheckHighScore()
    {
        if (currScore > highScore)
        {
            highScore = currScore;
        }

        // Reads the currStage field directly, so highestStage records the stage the run ended in.
        if (currStage > highestStage)
        {
            highestStage = currStage;
        }
    }
}
