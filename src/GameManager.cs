/*
 * Runs the gameplay scene through the single GameManager.GM: each frame it scrolls the background
 * texture and, when PersistantManager raises _effect during play, starts a stage-change sequence
 * chosen by mode and stage. The sequence is a chain of Invoke calls, stageEffect1 or stageEffect2
 * then animEffect1, changePlayer, animEffect2 and setToplay, and each step schedules the next only
 * while currGState is still revEffect. Along the way it swaps the player's sprite for the new
 * stage and toggles the overlay UI. It also makes the player's collider a trigger for a moment
 * before it turns solid again. Awake zeroes both modes' score and stage counters on every scene
 * load.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameManager : BaseGameController
{
    [Header("Background")]
    [SerializeField]
    private Renderer rr;
    public float scrollSpeed;
    public GameObject pauseButton;
    public GameObject currScoreUI;
    public GameObject currStageUI;
    public GameObject whiteEffectBG;
    public UnityEngine.UI.Image TutInfant;

    /// <summary>
    /// Set only by the first GameManager to wake; a later one leaves it unchanged.
    /// </summary>
    public static GameManager GM;
    public gameStates currGState;

    public GameObject animBg;
    public GameObject InGamePanel;

    public Animator blackScreen;
    public GameObject player;
    private SpriteRenderer playerSR;

    [Header("AnimEffect")]
    public Sprite[] infants = new Sprite[2];
    public Sprite[] boySps = new Sprite[7];
    public Sprite[] girlSps = new Sprite[7];


    [Header("Blocks")]
    public Sprite[] blocks = new Sprite[7];



    /// <summary>
    /// revEffect marks the stage-change sequence; the Invoke chain continues only while this state
    /// holds.
    /// </summary>
    public enum gameStates
    {
        notStarted, play, revEffect, gameOver, paused
    }
    /// <summary>
    /// Resets the scene's state and both modes' counters, so PersistantManager.PM and
    /// challengeManager.CM must already exist when this runs.
    /// </summary>
    void Awake()
    {
        if (GM == null)
        {
            GM = this;
        }
        currGState = gameStates.notStarted;

        // Cleared so a leftover request from a previous round cannot start a stage effect at once.
        PersistantManager.PM._effect = false;
        PersistantManager.PM._currStage = PersistantManager.PM.currScore = 0;
        challengeManager.CM._currStage = challengeManager.CM.currScore = 0;
    }

    void Start()
    {

        // Fetched in Start because startSprite and changePlayer write the player's sprite through
        // it.
        playerSR = player.GetComponent<SpriteRenderer>();

        startSprite();
        UserManager.UM.isDrawn = false;
    }

    // Update is called once per frame
    void Update()
    {
        moveBackground();

        // _effect acts as a one-shot request: both stage-effect methods clear it, and it is acted
        // on only during play, so a request raised while paused or in game over waits.
        if (PersistantManager.PM._effect && currGState == gameStates.play)
        {
            if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
            {
                stageEffectNormal();
            }
            else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
            {
                stageEffectChall();
            }
        }
    }
    private void moveBackground()
    {
        // The offset grows with scaled game time, e.g. scrollSpeed 0.1 gives 0.5 after 5 seconds,
        // halfway through the texture; setting timeScale to 0 stops the scroll.
        Vector2 offSet = new Vector2(0, Time.time * scrollSpeed);
        rr.material.SetTextureOffset("_MainTex", offSet);
    }

    /// <summary>
    /// Picks the short sequence when the stage's ch flag is set and the full sequence otherwise;
    /// stages outside 1 to 7 match no case, so _effect stays set and nothing runs.
    /// </summary>
    public void stageEffectNormal()
    {
        switch (PersistantManager.PM._currStage)
        {
            case 1:
                if (PersistantManager.PM.ch1)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 2:
                if (PersistantManager.PM.ch2)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 3:
                if (PersistantManager.PM.ch3)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 4:
                if (PersistantManager.PM.ch4)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 5:
                if (PersistantManager.PM.ch5)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 6:
                if (PersistantManager.PM.ch6)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 7:
                if (PersistantManager.PM.ch7)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;

        }

    }

    /// <summary>
    /// Same choice as stageEffectNormal, but from challengeManager's stage and flags.
    /// </summary>
    public void stageEffectChall()
    {
        switch (challengeManager.CM._currStage)
        {
            case 1:
                if (challengeManager.CM.ch1)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 2:
                if (challengeManager.CM.ch2)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 3:
                if (challengeManager.CM.ch3)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 4:
                if (challengeManager.CM.ch4)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 5:
                if (challengeManager.CM.ch5)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 6:
                if (challengeManager.CM.ch6)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;
            case 7:
                if (challengeManager.CM.ch7)
                {
                    stageEffect2();
                }
                else
                {
                    stageEffect1();
                }
                break;

        }

    }

    /// <summary>
    /// Full sequence: it shows the black-screen trigger and in-game panel, hides the HUD, runs the
    /// mode's unlock check, and centres the scaling player a little above the camera. animEffect1
    /// then follows after 1.5 seconds, giving about 3.4 seconds until play.
    /// </summary>
    public void stageEffect1()
    {
        PersistantManager.PM._effect = false;
        currGState = gameStates.revEffect;

        blackScreen.SetTrigger("Ptrue");
        InGamePanel.SetActive(true);
        pauseButton.SetActive(false);
        currScoreUI.SetActive(false);
        currStageUI.SetActive(false);

        if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            PersistantManager.PM.checkUnlock();
        }
        if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            challengeManager.CM.checkUnlock();
        }
        

        // x is set to 0 and y to the camera height plus 0.5, keeping the player in view while it
        // grows.
        Vector3 pos = player.transform.position;
        pos.x = 0;
        pos.y = Camera.main.transform.position.y + 0.5f;
        player.transform.position = pos;

        player.GetComponent<Animator>().SetTrigger("isScaleUp");
        player.transform.rotation = Quaternion.Euler(Vector3.zero);


        if (currGState == gameStates.revEffect)
        {
            Invoke("animEffect1", 1.5f);
        }


    }

    /// <summary>
    /// Short sequence: no black screen, panel or unlock check; the player is centred and scaled up
    /// the same way and animEffect1 runs at the next Invoke tick, giving about 1.9 seconds until
    /// play.
    /// </summary>
    public void stageEffect2()
    {
        PersistantManager.PM._effect = false;
        currGState = gameStates.revEffect;


        Vector3 pos = player.transform.position;
        pos.x = 0;
        pos.y = Camera.main.transform.position.y + 0.5f;
        player.transform.position = pos;

        player.GetComponent<Animator>().SetTrigger("isScaleUp");
        player.transform.rotation = Quaternion.Euler(Vector3.zero);


        if (currGState == gameStates.revEffect)
        {
            Invoke("animEffect1", 0f);
        }


    }

    /// <summary>
    /// Hides the panel, shows the effect backgrounds and puts the white effect 1.5 units below the
    /// player at its own depth, then schedules the sprite swap after 0.7 seconds.
    /// </summary>
    void animEffect1()
    {
        blackScreen.SetTrigger("Pfalse");
        InGamePanel.SetActive(false);
        animBg.SetActive(true);
        whiteEffectBG.SetActive(true);

        Vector3 pos = player.transform.position;
        pos.y -= 1.5f;
        pos.z = whiteEffectBG.transform.position.z;
        whiteEffectBG.transform.position = pos;

        if (currGState == gameStates.revEffect)
        {
            Invoke("changePlayer", 0.7f);
        }
    }
    /// <summary>
    /// Changes the player to the new stage's sprite for the current mode, indexed from stage minus
    /// one, e.g. stage 3 as a boy picks boySps[2]; stage 0 leaves the sprite as it is.
    /// </summary>
    void changePlayer()
    {
        if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            if (PersistantManager.PM._currStage > 0)
            {
                if (PersistantManager.PM.isBoy)
                {
                    playerSR.sprite = boySps[PersistantManager.PM._currStage - 1];
                }
                else
                {
                    playerSR.sprite = girlSps[PersistantManager.PM._currStage - 1];
                }
            }
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            if(challengeManager.CM._currStage > 0)
            {
                if (PersistantManager.PM.isBoy)
                {
                    playerSR.sprite = boySps[challengeManager.CM._currStage - 1];
                }
                else
                {
                    playerSR.sprite = girlSps[challengeManager.CM._currStage - 1];
                }
            }
        }


        // The player's first child is switched off after the swap.
        player.transform.GetChild(0).gameObject.SetActive(false);

        if (currGState == gameStates.revEffect)
        {
            Invoke("animEffect2", 0.6f);
        }
    }
    /// <summary>
    /// Removes the effect backgrounds, brings back the HUD and scales the player down, then
    /// schedules the return to play after 0.6 seconds.
    /// </summary>
    void animEffect2()
    {
        animBg.SetActive(false);
        whiteEffectBG.SetActive(false);
        pauseButton.SetActive(true);
        currScoreUI.SetActive(true);
        currStageUI.SetActive(true);

        player.GetComponent<Animator>().SetTrigger("isScaleDown");

        if (currGState == gameStates.revEffect)
        {
            Invoke("setToplay", 0.6f);
        }
    }

    void setToplay()
    {
        // A game over or pause during the wait stays as it is.
        if (currGState == gameStates.revEffect)
        {
            currGState = gameStates.play;
        }
        // The collider is a trigger for 0.7 seconds so the player passes through anything it
        // overlaps after being moved, then setBackColl makes it solid again; this runs even when
        // the state was left unchanged above.
        player.GetComponent<CapsuleCollider2D>().isTrigger = true;
        Invoke("setBackColl", 0.7f);

    }

    void setBackColl()
    {
        player.GetComponent<CapsuleCollider2D>().isTrigger = false;
    }

    /// <summary>
    /// Picks infants[0] for a boy and infants[1] otherwise, for the player and the tutorial image
    /// together; a mode other than normal or challenge leaves both untouched.
    /// </summary>
    void startSprite()
    {
        if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
        {
            if (PersistantManager.PM.isBoy)
            {
                playerSR.sprite = TutInfant.sprite = infants[0];
            }
            else
            {
                playerSR.sprite = TutInfant.sprite = infants[1];
            }
            
        }
        else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
        {
            if (PersistantManager.PM.isBoy)
            {
                playerSR.sprite = TutInfant.sprite = infants[0];
            }
            else
            {
                playerSR.sprite = TutInfant.sprite = infants[1];
            }
           
        }
    }
}
