/*
 * Handles the in-game UI buttons and text: pause and resume only change GameManager's state, and
 * restart reloads the gameplay scene through the base class. Each frame it writes the active
 * mode's score and stage into the HUD texts. While InGamPanel is showing during a stage change, it
 * also fills the unlock panel with the new character's sprite and name. The rate button opens a
 * store link chosen in Start by platform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUIManager : BaseUIManager
{
    public Text currScore;
    public Text currStage;

    [Header("Girl strings")]
    public string[] ULTextGirl = new string[7];


    [Header("Boy strings")]
    public string[] ULTextBoy = new string[7];

    public Text unlockString;

    private string rateMeURL;
    public GameObject InGamPanel;

    public Image unlockSprite;

    /// <summary>
    /// iOS uses the iOS link; Android and every other platform fall back to the Android link.
    /// </summary>
    private void Start()
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
            rateMeURL = PersistantManager.PM.AndroidLink;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            rateMeURL = PersistantManager.PM.iOSLink;
        }
        else
        {
            rateMeURL = PersistantManager.PM.AndroidLink;
        }
    }
    /// <summary>
    /// Only GameManager's state changes here; Time.timeScale is not touched, but the stage-change
    /// chain and the check in GameManager's Update both look at this state.
    /// </summary>
    public override void pauseButtonClick()
    {
        GameManager.GM.currGState = GameManager.gameStates.paused;
    }
    public override void resumeButtonClick()
    {
        // Sets play regardless of the state before the pause.
        GameManager.GM.currGState = GameManager.gameStates.play;
    }

    public override void restartButtonClick()
    {
        base.restartButtonClick();
    }

    /// <summary>
    /// "Rate" opens rateMeURL; "Restart" only logs, and any other string does nothing.
    /// </summary>
    public override void ButtonPressed(string button)
    {
        switch (button)
        {
            case "Rate":
                Debug.Log("Rating");

                Application.OpenURL(rateMeURL);
                break;
            case "Restart":
                Debug.Log("Restart");
                break;
        }
    }
    public void showLeaderBoard()
    {
        PlayServicesManager.GPS.ShowLeaderBoard();
    }

    void Update()
    {

        // Mode decides whose counters are shown; a mode that is neither leaves the texts as they
        // were.
        if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            currScore.text = PersistantManager.PM.currScore.ToString();
            currStage.text = PersistantManager.PM._currStage.ToString();
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            currScore.text = challengeManager.CM.currScore.ToString();
            currStage.text = challengeManager.CM._currStage.ToString();
        }
        if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            // Runs every frame while the panel is open in revEffect, and the stage above 0 keeps
            // the index in UnlockCharUI at 0 or more.
            if (InGamPanel.activeInHierarchy && GameManager.GM.currGState == GameManager.gameStates.revEffect && PersistantManager.PM._currStage > 0)
            {
                UnlockCharUI();
            }
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            if (InGamPanel.activeInHierarchy && GameManager.GM.currGState == GameManager.gameStates.revEffect && challengeManager.CM._currStage > 0)
            {
                UnlockCharUI();
            }
        }
    }

    /// <summary>
    /// Shows the sprite and name for the current stage in the current mode, indexed from stage
    /// minus one, e.g. a girl at stage 2 gets girlSps[1] and "You have unlocked " plus
    /// ULTextGirl[1]; the stage must be 1 to 7 for the 7-entry arrays.
    /// </summary>
    public void UnlockCharUI()
    {
        //boi
        if (PersistantManager.PM.isBoy)
        {
            if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
            {
                unlockSprite.sprite = GameManager.GM.boySps[PersistantManager.PM._currStage - 1];
                unlockString.text = "You have unlocked " + ULTextBoy[PersistantManager.PM._currStage - 1];
            }
            else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
            {
                PersistantManager.PM.isBoy = true;
                unlockSprite.sprite = GameManager.GM.boySps[challengeManager.CM._currStage - 1];
                unlockString.text = "You have unlocked " + ULTextBoy[challengeManager.CM._currStage - 1];
            }

        }
        else
        {
            if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
            {
                unlockSprite.sprite = GameManager.GM.girlSps[PersistantManager.PM._currStage - 1];
                unlockString.text = "You have unlocked " + ULTextGirl[PersistantManager.PM._currStage - 1];
            }
            else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
            {
                unlockSprite.sprite = GameManager.GM.girlSps[challengeManager.CM._currStage - 1];
                unlockString.text = "You have unlocked " + ULTextGirl[challengeManager.CM._currStage - 1];
            }
                
               
        }

    }
    /// <summary>
    /// Sends the clip name to AudioManager.AM, which matches it against its sources' names.
    /// </summary>
    public void playAuClip(string auClip)
    {
        AudioManager.AM.playClip(auClip);
    }
}
