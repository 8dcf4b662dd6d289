/*
 * Shows one challenge's details and counts down to its deadline. setValues parses DL_DATE as
 * day-month-year and DL_TIME as hour:minute, stores the deadline, and opens the board if it lies
 * ahead. While calc is set, Update compares the deadline with UTC now and shows the largest
 * non-zero unit. Once the time is up, it shows the winner from challengeManager.CM.winners at
 * index num-1, or a closed notice if no winner is listed. The share methods send shareMsg plus the
 * user's referral code through the native sharing plugin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class challengeBoard : MonoBehaviour
{
    public Text prize;
    public Text rules;
    public Text deadline;
    public Text title;
    public Text myReferral;
    public Text closesIn;
    public Text winnerName;
    public Text userNameText;

    private string date;
    private string time;

    public GameObject playButton;
    public GameObject winnerBoard;
    public GameObject chBoard;
    public GameObject declareSoon;

    string[] dateArray;
    string[] timeArray;

    public Image getColor;
    int year;
    int month;
    int day;
    int hour;
    int mins;

    /// <summary>
    /// Deadline fields filled by setValues and read by countDown every frame.
    /// </summary>
    timeT DL;

    /// <summary>
    /// One-based challenge number, parsed from currCh.num and used to index the zero-based winners
    /// array.
    /// </summary>
    int currNo;
    TimeSpan deadL;

    bool calc;

    [Header("Sharing Options")]
    public string shareMsg;
    string shareURL;
    public eShareOptions[]  m_excludedOptions;

    // Start is called before the first frame update
    void Start()
    {
        calc = true;
        userNameText.text = UserManager.UM.userName;
        dateArray = new string[3];
        timeArray = new string[2];
        deadL = countDown(DL);

        shareURL = PersistantManager.PM.AndroidLink;
    }

    private void Update()
    {
        if (calc)
        {
            deadL = countDown(DL);
            // Example: 1 day 5 hours shows "1 Days ", and 0 days 0 hours 12 minutes shows "12
            // Minutes ". Negative spans have negative parts, so no branch matches and the text is
            // left as it was.
            if (deadL.Days > 0)
            {
                deadline.text = deadL.Days.ToString() + " Days ";
            }
            else if (deadL.Days == 0)
            {
                if (deadL.Hours > 0)
                {
                    deadline.text = deadL.Hours.ToString() + " Hours ";
                }
                else if (deadL.Hours == 0)
                {
                    if (deadL.Minutes > 0)
                    {
                        deadline.text = deadL.Minutes.ToString() + " Minutes ";
                    }
                    else if (deadL.Minutes == 0)
                    {
                        deadline.text = deadL.Seconds.ToString() + " Seconds";
                    }
                }
            }
        }

        // This check also runs while calc is false. deadL stops updating then, so once expired,
        // this branch reapplies the same UI every frame.
        if(deadL.TotalSeconds <= 0)
        {
            calc = false;
            // Challenge 3 reads winners[2]. An entry containing the NULLVALUE marker means no
            // winner has been declared yet.
            if (challengeManager.CM.winners != null && currNo <= challengeManager.CM.winners.Length && !challengeManager.CM.winners[currNo-1].Contains("NULLVALUE"))
            {
                winnerBoard.SetActive(true);
                chBoard.SetActive(false);
                declareSoon.SetActive(false);
                winnerName.text = challengeManager.CM.winners[currNo - 1];
            }
            else
            {
                chBoard.SetActive(true);
                winnerBoard.SetActive(false);
                declareSoon.SetActive(true);
                deadline.text = "Challenge Closed";
                deadline.color = getColor.color;
                closesIn.text = string.Empty;
            }
            playButton.SetActive(false);
        }
    }

    public void setValues(challenge currCh)
    {
        title.text = "CHALLENGE " + currCh.num;
        prize.text = currCh.prize + " $";
        rules.text = currCh.rules;

        // Deadline Countdown
        date = currCh.DL_DATE;
        time = currCh.DL_TIME;
        // Expects dash-separated day-month-year and colon-separated hour:minute. Other text makes
        // int.Parse throw a FormatException, and fewer parts cause an index error.
        dateArray = date.Split('-');
        timeArray = time.Split(':');

        myReferral.text = UserManager.UM.refCode;

        challengeManager.CM.currCh = currCh;

        year = int.Parse(dateArray[2]);
        month = int.Parse(dateArray[1]);
        day = int.Parse(dateArray[0]);
        hour = int.Parse(timeArray[0]);
        mins = int.Parse(timeArray[1]);


        // Seconds are fixed at 0. Because countDown compares against UtcNow, the deadline is read
        // as UTC.
        DL = new timeT(year, month, day, hour, mins, 0);
        deadL = countDown(DL);

        currNo = int.Parse( currCh.num);

        // If the deadline has already passed, nothing is toggled here; Update's expired branch
        // sets the board on the next frame.
        if (deadL.TotalSeconds > 0)
        {
            calc = true;
            closesIn.text = "Closes In:";
            deadline.color = Color.grey;

            chBoard.SetActive(true);
            winnerBoard.SetActive(false);
            declareSoon.SetActive(false);
            playButton.SetActive(true);
        }
    }

    TimeSpan countDown(timeT t)
    {
        // The DateTime constructor throws ArgumentOutOfRangeException for impossible fields such
        // as month 13 or day 31 in a 30-day month.
        DateTime deadline = new DateTime(t.year, t.month, t.day, t.hour, t.minutes, t.seconds);
        DateTime currentDate = DateTime.UtcNow;
        return deadline - currentDate;
    }

    #region Shares

    private void FinishedFBShare(eShareResult result)
    {
    }

    private void tweetShared(eShareResult result)
    {
    }

    private void whatsappShared(eShareResult result)
    {
    }

    public void facebookShare()
    {
        // Check feature availability
        bool isAvailable = NPBinding.Sharing.IsFBShareServiceAvailable();

        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = shareMsg + UserManager.UM.refCode;
        _shareSheet.URL = shareURL;
        _shareSheet.ExcludedShareOptions = m_excludedOptions;

        // Anchors the share popover at the last touch, which matters where the sheet opens as a
        // popover.
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();
        NPBinding.Sharing.ShowView(_shareSheet, FinishedFBShare);
    }

    public void twitterShare()
    {
        bool isAvail = NPBinding.Sharing.IsTwitterShareServiceAvailable();

        if (isAvail)
        {
            TwitterShareComposer _twitComposer = new TwitterShareComposer();
            _twitComposer.Text = this.shareMsg + UserManager.UM.refCode;
            _twitComposer.URL = shareURL;
            NPBinding.Sharing.ShowView(_twitComposer, tweetShared);
        }
    }

    public void whatsAppShare()
    {
        bool isAvailable = NPBinding.Sharing.IsWhatsAppServiceAvailable();

        if (isAvailable)
        {
            WhatsAppShareComposer _whatsappCompose = new WhatsAppShareComposer();
            _whatsappCompose.Text = shareMsg + UserManager.UM.refCode;

            NPBinding.Sharing.ShowView(_whatsappCompose, whatsappShared);
        }
    }

#endregion
}

/// <summary>
/// Plain holder of deadline parts with no range checks. countDown passes them straight to DateTime.
/// </summary>
public class timeT
{
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minutes;
    public int seconds;

    public timeT()
    { }

    public timeT(int y, int mon, int d, int h, int min, int s)
    {
        year = y;
        month = mon;
        day = d;
        hour = h;
        minutes = min;
        seconds = s;
    }
}
