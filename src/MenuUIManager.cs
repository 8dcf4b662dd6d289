/*
 * Drives the main menu: buttons call gotoMenu and goBack, which run coroutines that hide the
 * current panel, fire the whiteScreen animator's Ptrue trigger, wait 0.3 s, fire Pfalse and then
 * show the target panel. Profile pictures from PlayServicesManager.GPS become sprites for the
 * settings, stats and challenge displays, and UserManager.UM figures fill the stats texts.
 * Character and payment toggles are kept mutually exclusive. Payment details are written to
 * UserManager.UM before its SaveLoad and UpdateDetails run. Referral entries go to
 * challengeManager.CM, whose isValid text is shown a second later and cleared a second after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUIManager : BaseUIManager
{
    /// <summary>
    /// Start assigns this in both branches, so it always points at the most recently started menu.
    /// </summary>
    public static MenuUIManager menuUI;

    /// <summary>
    /// The two referral handlers move this label: one position for the menu's entry field, another
    /// for the settings one.
    /// </summary>
    public RectTransform validText;

    public Toggle boy;
    public Toggle girl;

    public Toggle payTm;
    public Toggle payPal;  

    public GameObject mainPanel;
    public GameObject charSelectPanel;
    public GameObject settingsPanel;
    public GameObject challPanel;
    public GameObject statsPanel;
    public GameObject chWelcomePanel;
    public GameObject chTutorialPanel;

    public Animator whiteScreen;
    public Transform contentTrns;

    public GameObject payTmUI, payPalUI, paymentUI;

    public Text referisValid;

    public Image settingsDP;
    public Image statsDP;

    public Image chDP;

    [Header("Stats")]
    public Text usrName;

    [Header("Stats")]
    public Text moneyEarned;

    [Header("Stats")]
    public Text outForwin;

    [Header("Stats")]
    public Text settingsUserName;

    [Header("Stats")]
    public Text sharingUserName;

    public InputField paypalId;
    public InputField paypalmail;


    public InputField paytmNo;
    public InputField paytmmail;

    public Button payTmSubmit;
    public Button paypalSubmit;

    [Header("Submit UI")]
    public GameObject submitUI;

    public GameObject referalBoard;
    public GameObject chBoard;
    public GameObject shareBoard;
    private void Awake()
    {
        // WaitForSeconds in the transition coroutines runs on scaled time, so a timeScale left at
        // 0 would stall them; resetting it here lets the 0.3 s waits finish.
        Time.timeScale = 1;
        
    }
    void Start()
    {

       

        if (menuUI == null)
        {
            menuUI = this;
        }
        else if (menuUI != this)
        {
            menuUI = this;
        }
      
    }

    public override void ButtonPressed(string button)
    {
        if (button == string.Empty)
        {
            ;
        }
    }

    public void GoogleSignIn()
    {
        PlayServicesManager.GPS.signIn2();
    }

    public void showLeaderBoardUI()
    {
        PlayServicesManager.GPS.ShowLeaderBoard();
    }
    public void gotoMenu(string b)
    {
        // Runs as a coroutine so the 0.3 s wait inside can span frames; a key that matches no case
        // does nothing.
        StartCoroutine(menuGOTO(b));
    }
    public void goBack(string b)
    {
        // Same as gotoMenu, but for the back keys handled in menuGOBACK.
        StartCoroutine(menuGOBACK(b));
    }

   /// <summary>
   /// Copies the current user figures into the stats texts; the amount gets a trailing dollar sign,
   /// so a value of 12 shows as "12 $".
   /// </summary>
   public void StatsUpdate()
    {
        usrName.text = UserManager.UM.userName;
        moneyEarned.text = UserManager.UM.amountReceived.ToString() + " $";
        outForwin.text = UserManager.UM.outForWin.ToString();
    }

    public void updatePaytm()
    {
        // Acts only when both the number and the email field hold text; otherwise the tap is
        // ignored.
        if(paytmNo.text.Length >= 1 && paytmmail.text.Length >= 1)
        {
            UserManager.UM.paytmNo = paytmNo.text;
            UserManager.UM.paytmEmail = paytmmail.text;
            UserManager.UM.SaveLoad();
            // The button stays disabled until submittedUI or failedToSubmit turns it back on, so
            // it can't be pressed again in between.
            payTmSubmit.interactable = false;
            UserManager.UM.UpdateDetails();
            
        }

    }

    /// <summary>
    /// Same flow as updatePaytm, for the PayPal id and email.
    /// </summary>
    public void updatePayPal()
    {
        if (paypalId.text.Length >= 1 && paypalmail.text.Length >= 1)
        {
            UserManager.UM.paypalId = paypalId.text;
            UserManager.UM.paypalEmail = paypalmail.text;
            UserManager.UM.SaveLoad();
            paypalSubmit.interactable = false;
            UserManager.UM.UpdateDetails();
           
        }
    }

    /// <summary>
    /// Closes both entry panels, shows the confirmation, and re-enables both submit buttons for
    /// later use.
    /// </summary>
    public void submittedUI()
    {
        payTmSubmit.interactable = true;
        paypalSubmit.interactable = true;
        payTmUI.SetActive(false);
        payPalUI.SetActive(false);
        submitUI.SetActive(true);
    }

    /// <summary>
    /// Only re-enables the buttons; the entry panels and their text are left as they are, so the
    /// user can try again.
    /// </summary>
    public void failedToSubmit()
    {
        payTmSubmit.interactable = true;
        paypalSubmit.interactable = true;
    }

    public void shareDPButton()
    {

        if (PlayServicesManager.GPS.profilePic != null)
        {
            // The rect covers the whole texture and the pivot is its centre; with no picture
            // loaded, the previous sprite stays.
            chDP.sprite = Sprite.Create(PlayServicesManager.GPS.profilePic, new Rect(0, 0, PlayServicesManager.GPS.profilePic.width, PlayServicesManager.GPS.profilePic.height), new Vector2(.5f, .5f));

        }
    }

    public void createChallenges()
    {
       UserManager.UM.createChallanges(contentTrns);
    }

    /// <summary>
    /// Each panel case uses the same order: hide mainPanel, trigger Ptrue, wait, trigger Pfalse,
    /// show the target, so the new panel appears only after the wait.
    /// </summary>
    IEnumerator menuGOTO(string button)
    {
        switch (button)
        {
            case "start":
                mainPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                charSelectPanel.SetActive(true);
                // Marks the normal path so that charBack in menuGOBACK returns to mainPanel.
                PersistantManager.PM.currGS = PersistantManager.GameState.normal;
                PlayServicesManager.GPS.signIn2();
                
                break;
            case "settings":
                mainPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                settingsPanel.SetActive(true);
                if (PlayServicesManager.GPS.profilePic != null)
                {
                    settingsDP.sprite = Sprite.Create(PlayServicesManager.GPS.profilePic, new Rect(0, 0, PlayServicesManager.GPS.profilePic.width, PlayServicesManager.GPS.profilePic.height), new Vector2(.5f, .5f));

                }

                settingsUserName.text = UserManager.UM.userName;


                break;
            case "challenges":
                mainPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                // Set before the wait so the challenge state is already in place; because of it,
                // charBack later returns to chBoard.
                PersistantManager.PM.currGS = PersistantManager.GameState.challenge;
                yield return new WaitForSeconds(0.3f);

             
               
                // On the first visit the welcome panel opens instead; WelcomeNext clears the flag.
                if (PersistantManager.PM.firstTimeChall)
                {
                    whiteScreen.SetTrigger("Pfalse");
                    chWelcomePanel.SetActive(true);
                }
                else
                {
                    whiteScreen.SetTrigger("Pfalse");
                    challPanel.SetActive(true);
                }
                // Runs in both branches; GetComponent finds the component even while challPanel is
                // inactive.
                challPanel.GetComponent<challengePanel>().calcTotal();



                break;
            case "stats":
                mainPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                statsPanel.SetActive(true);
                if (PlayServicesManager.GPS.profilePic != null)
                {
                    statsDP.sprite = Sprite.Create(PlayServicesManager.GPS.profilePic, new Rect(0, 0, PlayServicesManager.GPS.profilePic.width, PlayServicesManager.GPS.profilePic.height), new Vector2(.5f, .5f));

                }
                break;
            // No transition here. PayPal wins if both toggles are on, and with neither on,
            // paymentUI stays open.
            case "payment":
                if (payPal.isOn)
                {
                    payPalUI.SetActive(true);
                }
                else if (payTm.isOn)
                {
                    payTmUI.SetActive(true);
                }

                if (payPal.isOn || payTm.isOn)
                {
                    paymentUI.SetActive(false);
                }
                break;

           
        }

        

        yield break;
    }

    IEnumerator menuGOBACK(string button)
    {
        switch (button)
        {
            case "charBack":
                charSelectPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                // currGS is set in menuGOTO; the challenge state sends the user back to chBoard
                // instead of the main menu.
                if(PersistantManager.PM.currGS == PersistantManager.GameState.normal)
                {
                    whiteScreen.SetTrigger("Pfalse");
                    mainPanel.SetActive(true);
                }
                else if(PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
                {
                    whiteScreen.SetTrigger("Pfalse");
                    chBoard.SetActive(true);
                }
                break;
            case "settBack":
                settingsPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                mainPanel.SetActive(true);
                break;
            case "challBack":
                challPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                mainPanel.SetActive(true);
                break;
            case "statsBack":
                statsPanel.SetActive(false);
                whiteScreen.SetTrigger("Ptrue");
                yield return new WaitForSeconds(0.3f);
                whiteScreen.SetTrigger("Pfalse");
                mainPanel.SetActive(true);
                break;

           
        }
        yield break;
    }

    /// <summary>
    /// Save and then Load write the cleared first-time flag to disk and read it back, so the next
    /// challenges visit skips the welcome panel.
    /// </summary>
    public void WelcomeNext()
    {
        PersistantManager.PM.firstTimeChall = false;
        PersistantManager.PM.Save();
        PersistantManager.PM.Load();
        chWelcomePanel.SetActive(false);
        chTutorialPanel.SetActive(true);
        chTutorialPanel.GetComponent<ChallengeTutorial>().startTutorial();


    }

    public void chTutButton()
    {
        chTutorialPanel.SetActive(true);
        chTutorialPanel.GetComponent<ChallengeTutorial>().resetTutorail();
    }
    public override void startButtonClick()
    {
        // The game scene loads only once a character toggle is on.
        if (boy.isOn || girl.isOn)
        {
            SceneManager.LoadScene(gamePlayScene);
        }
    }

    /// <summary>
    /// In Unity, setting isOn on the other toggle raises its onValueChanged when the value changes.
    /// Only the toggle that ends up on schedules the scene load, 0.1 s later, so each change loads
    /// the scene once.
    /// </summary>
    public void charSelectBoy(bool newVal)
    {
        if(newVal)
        {
            PersistantManager.PM.isBoy = true;
            girl.isOn = false;
            Invoke("LoadGameScene", 0.1f);
        }
        else
        {
            // Switching this toggle off forces the other one on, so a character is always chosen.
            PersistantManager.PM.isBoy = false;
            girl.isOn = true;
        }



    }
    /// <summary>
    /// Mirror of charSelectBoy with the roles swapped.
    /// </summary>
    public void charSelectGirl(bool newVal)
    {
        if(newVal)
        {
            PersistantManager.PM.isBoy = false;
            boy.isOn = false;
            Invoke("LoadGameScene", 0.1f);
        }
        else
        {
            PersistantManager.PM.isBoy = true;
            boy.isOn = true;
        }

    }

    /// <summary>
    /// Reads payPal.isOn rather than newVal and forces payTm the opposite way. If paytmSelect is
    /// wired to payTm, turning PayPal on sets payTm off; paytmSelect then sets payPal on, which is
    /// unchanged and raises nothing.
    /// </summary>
    public void paypalSelect(bool newVal)
    {
        if (payPal.isOn)
        {
            payTm.isOn = false;
        }
        else
        {
            payTm.isOn = true;
        }
    }

    public void paytmSelect(bool newVal)
    {
        if (payTm.isOn)
        {
            payPal.isOn = false;
        }
        else
        {
            payPal.isOn = true;
        }
    }

    /// <summary>
    /// Target of the delayed Invoke calls in the character handlers.
    /// </summary>
    void LoadGameScene()
    {
        SceneManager.LoadScene(gamePlayScene);
    }

    

    /// <summary>
    /// Refreshes the challenge picture on return, keeping the old sprite if no picture has loaded.
    /// </summary>
    public void ch4BackButton()
    {
        if (PlayServicesManager.GPS.profilePic != null)
        {
            chDP.sprite = Sprite.Create(PlayServicesManager.GPS.profilePic, new Rect(0, 0, PlayServicesManager.GPS.profilePic.width, PlayServicesManager.GPS.profilePic.height), new Vector2(.5f, .5f));

        }
    }

    public void LoadS()
    {

        // num is compared as a string. Challenge "4" leads to the referral board and any other to
        // character selection, both after updateToDB.
        if(challengeManager.CM.currCh.num == "4")
        {
            challengeManager.CM.updateToDB();
            referalBoard.SetActive(true);
            chBoard.SetActive(false);
            shareBoard.SetActive(false);
        }
        else
        {
            challengeManager.CM.updateToDB();
            charSelectPanel.SetActive(true);
            chBoard.SetActive(false);
        }
        
    }

    /// <summary>
    /// Each text change stores the entry, calls incReferral, and schedules showReferralResult a
    /// second later; the label is placed for the menu field and coloured white.
    /// </summary>
    public void OnTextChanged(string newText)
    {
        validText.anchoredPosition = new Vector2(-201f, -425f);
        UserManager.UM.enteredReferral = newText;
        referisValid.color = Color.white;
        challengeManager.CM.incReferral();
        Invoke("showReferralResult", 1f);
      
    }
                                                          
    /// <summary>
    /// Same as OnTextChanged, with the label placed for the settings field and coloured black.
    /// </summary>
    public void OnTextChangedSettings(string newText)
    {
        UserManager.UM.enteredReferral = newText;
        validText.anchoredPosition = new Vector2(0f, -42f);
        referisValid.color = Color.black;
        challengeManager.CM.incReferral();
        Invoke("showReferralResult", 1f);
    }

    /// <summary>
    /// Shows whatever isValid holds at that moment, then schedules clearReferralResult one second
    /// later.
    /// </summary>
    void showReferralResult()
    {
        referisValid.text = challengeManager.CM.isValid;
        Invoke("clearReferralResult", 1f);
       
    }

    void clearReferralResult()
    {
        referisValid.text = string.Empty;
    }

    public void refers()
    {
        challengeManager.CM.incReferral();
    }
}
