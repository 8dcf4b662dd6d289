/*
 * Builds the menu scene from the top down: the managers first, then one canvas with every panel
 * created here and only the main panel visible at the start. Each button's action is a call on
 * MenuUIManager or another component, often a lambda that passes a name such as "challenges" or
 * "statsBack". The behaviour therefore lives in those components, and the code here hands them the
 * panels, labels, toggles and fields they switch between. At places fixed start positions for the
 * intro animation, and the order in which children are made decides the child indices the layout
 * comments describe.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    // Scene 1: the menu: the main panel with its intro animation and the music, character select,
    // settings, stats with the payment details, the challenge list, a challenge's board with its
    // sharing and referral boards, and the first visit's welcome and tutorial.
    public static class Scene1
    {
        public static void Build()
        {
            MenuUIManager ui = Add<MenuUIManager>("MenuUIManager");
            AudioManager am = Add<AudioManager>("AudioManager");
            am.bg = Add<AudioSource>("MenuBGMusic");
            am.bg.loop = true;
            // The effects array is empty because the menu has only the looping background source.
            am.ass = new AudioSource[0];
            audioOff au = Add<audioOff>("AudioOff");
            // These are two blank sprites for the music button's two states. The button's Image
            // starts on the on sprite below.
            au.auON = Blank("music on");
            au.auOff = Blank("music off");

            Transform canvas = Obj("Menu Canvas").transform;
            MainMenuAnim anim = canvas.gameObject.AddComponent<MainMenuAnim>();
            // At returns the GameObject after placing it, so the animation gets objects with their
            // start positions set. The sky is at the centre, three clouds sit from y 400 to 700
            // and two higher clouds at 850 and 900.
            anim.Bg = At(Picture("Background", canvas, "sky"), 0, 0);
            anim.cloud1 = new[]
            {
                At(Picture("Cloud 1", canvas, "cloud"), -300, 400), At(Picture("Cloud 2", canvas, "cloud"), 300, 550),
                At(Picture("Cloud 3", canvas, "cloud"), 0, 700),
            };
            anim.upCloud1 = At(Picture("Top Cloud 1", canvas, "cloud"), -250, 850);
            anim.upCloud2 = At(Picture("Top Cloud 2", canvas, "cloud"), 250, 900);

            // Main panel.
            Transform main = Obj("Main Panel", canvas).transform;
            ui.mainPanel = main.gameObject;
            anim.Title = At(Label("Title", main, "GAME TITLE"), 0, 600);
            anim.Rocket = At(Picture("Rocket", main, "rocket"), 0, 300);
            // The buttons are stacked 200 apart from y 0 downward. Challenges and Stats also fill
            // their panel right after switching to it.
            anim.Buttons = new[]
            {
                At(Button("Play", main, "PLAY", () => ui.gotoMenu("start")), 0, 0),
                At(Button("Challenges", main, "CHALLENGES", () =>
                {
                    ui.gotoMenu("challenges");
                    ui.createChallenges();
                }), 0, -200),
                At(Button("Stats", main, "STATS", () =>
                {
                    ui.gotoMenu("stats");
                    ui.StatsUpdate();
                }), 0, -400),
            };
            anim.challengeStrip = At(Picture("Challenge Strip", main, "win prizes"), 0, -150);
            Button("Settings", main, "SETTINGS", () => ui.gotoMenu("settings"));
            Button("Leaderboard", main, "LEADERBOARD", ui.showLeaderBoardUI);
            // The Music button's own Image is handed to audioOff and given the on sprite, so the
            // button shows the music's state from the start.
            au.auUI = Button("Music", main, "MUSIC", au.audioCheck).GetComponent<Image>();
            au.auUI.sprite = au.auON;

            // Character select.
            Transform chars = Obj("Character Select Panel", canvas, false).transform;
            // This panel is created inactive, like every panel below except the challenge list's
            // holder and the board holder.
            ui.charSelectPanel = chars.gameObject;
            Label("Character Prompt", chars, "CHOOSE YOUR CHARACTER");
            // The toggles start off and get their listeners after that, so building them calls
            // neither listener.
            ui.boy = Toggle("Boy", chars, ui.charSelectBoy);
            ui.girl = Toggle("Girl", chars, ui.charSelectGirl);
            Button("Start", chars, "START", ui.startButtonClick);
            // Each Back button passes its own name to goBack, so one method serves all the panels:
            // "charBack", "settBack", "statsBack" and "challBack".
            Button("Character Back", chars, "BACK", () => ui.goBack("charBack"));

            // Settings.
            Transform settings = Obj("Settings Panel", canvas, false).transform;
            ui.settingsPanel = settings.gameObject;
            ui.settingsDP = Picture("Settings Picture", settings, "avatar placeholder");
            ui.settingsUserName = Label("Settings User Name", settings);
            Button("Sign In", settings, "SIGN IN", ui.GoogleSignIn);
            Label("Settings Referral Prompt", settings, "Have a referral code?");
            Field("SettingsReferral", settings, ui.OnTextChangedSettings);
            Button("Settings Back", settings, "BACK", () => ui.goBack("settBack"));

            // Stats, and the payment details under them.
            Transform stats = Obj("Stats Panel", canvas, false).transform;
            ui.statsPanel = stats.gameObject;
            ui.statsDP = Picture("Stats Picture", stats, "avatar placeholder");
            ui.usrName = Label("User Name", stats);
            ui.moneyEarned = Label("Money Earned", stats);
            ui.outForwin = Label("Out For Win", stats);
            Button("Stats Back", stats, "BACK", () => ui.goBack("statsBack"));
            // The payment panels are children of the stats panel, so they can be visible only
            // while the stats panel is.
            Transform payment = Obj("Payment Panel", stats, false).transform;
            ui.paymentUI = payment.gameObject;
            // This button turns the payment panel on directly, without going through
            // MenuUIManager.
            Button("Payment", stats, "PAYMENT DETAILS", () => ui.paymentUI.SetActive(true));
            Label("Payment Prompt", payment, "How do you want to be paid?");
            ui.payTm = Toggle("Paytm", payment, ui.paytmSelect);
            ui.payPal = Toggle("PayPal", payment, ui.paypalSelect);
            Button("Payment Next", payment, "NEXT", () => ui.gotoMenu("payment"));
            Transform paytm = Obj("Paytm Panel", stats, false).transform;
            ui.payTmUI = paytm.gameObject;
            ui.paytmNo = Field("PaytmNumber", paytm);
            ui.paytmmail = Field("PaytmEmail", paytm);
            ui.payTmSubmit = Button("Paytm Submit", paytm, "SUBMIT", ui.updatePaytm);
            Transform paypal = Obj("PayPal Panel", stats, false).transform;
            ui.payPalUI = paypal.gameObject;
            ui.paypalId = Field("PayPalId", paypal);
            ui.paypalmail = Field("PayPalEmail", paypal);
            ui.paypalSubmit = Button("PayPal Submit", paypal, "SUBMIT", ui.updatePayPal);
            // Its OK button closes the submitted panel directly.
            ui.submitUI = Obj("Submitted Panel", stats, false);
            Label("Submitted Message", ui.submitUI.transform, "Your payment details have been submitted.");
            Button("Submitted OK", ui.submitUI.transform, "OK", () => ui.submitUI.SetActive(false));

            // The challenge list: "ChallengePanel" holds it as its first child (challengeButton).
            Transform list = Obj("Challenge List Panel", Obj("ChallengePanel", canvas).transform, false).transform;
            // The list's holder is active, but the list itself starts hidden.
            ui.challPanel = list.gameObject;
            challengePanel cp = list.gameObject.AddComponent<challengePanel>();
            Label("Challenges Title", list, "PRIZE CHALLENGES");
            cp.totalPrize = Label("Total Prize", list);
            // This is an empty holder inside the list panel, handed over as contentTrns. The
            // Challenges button calls createChallenges only after this is set.
            ui.contentTrns = Obj("Challenge List", list).transform;
            Button("Challenge Help", list, "HOW IT WORKS", ui.chTutButton);
            Button("Challenges Back", list, "BACK", () => ui.goBack("challBack"));

            // A challenge's board: "ChallengeBoard" holds it as its first child, then the share
            // board and challenge 4's referral board.
            Transform boards = Obj("ChallengeBoard", canvas).transform;
            // This board panel is made before the share and referral boards, which gives the
            // holder's child order.
            Transform board = Obj("Challenge Board Panel", boards, false).transform;
            ui.chBoard = board.gameObject;
            challengeBoard cb = board.gameObject.AddComponent<challengeBoard>();
            cb.shareMsg = "Play with me and win prizes! Use my referral code ";
            ui.shareBoard = Obj("Share Board", boards, false);
            ui.referalBoard = Obj("Referral Board", boards, false);
            cb.title = Label("Board Title", board);
            cb.userNameText = Label("Board User Name", board);
            Transform details = Obj("Board Details", board).transform;
            cb.chBoard = details.gameObject;
            cb.prize = Label("Prize", details);
            cb.rules = Label("Rules", details);
            cb.closesIn = Label("Closes In", details);
            cb.deadline = Label("Deadline", details);
            cb.declareSoon = Label("Declare Soon", board, "The winner will be declared soon.", false).gameObject;
            cb.winnerBoard = Obj("Winner Board", board, false);
            Label("Winner Title", cb.winnerBoard.transform, "WINNER");
            cb.winnerName = Label("Winner Name", cb.winnerBoard.transform);
            cb.getColor = Picture("Closed Mark", board);
            cb.getColor.color = new Color(0.9f, 0.2f, 0.2f);
            cb.playButton = Button("Challenge Play", board, "PLAY", ui.LoadS).gameObject;
            Button("Challenge Share", board, "SHARE", () =>
            {
                ui.shareDPButton();
                ui.shareBoard.SetActive(true);
            });
            // Leaving a board also closes its share board and reopens the list, without going
            // through goBack.
            Button("Board Back", board, "BACK", () =>
            {
                ui.shareBoard.SetActive(false);
                ui.chBoard.SetActive(false);
                ui.challPanel.SetActive(true);
            });

            Transform share = ui.shareBoard.transform;
            ui.chDP = Picture("Share Picture", share, "avatar placeholder");
            cb.myReferral = Label("My Referral Code", share);
            Button("Facebook", share, "FACEBOOK", cb.facebookShare);
            Button("Twitter", share, "TWITTER", cb.twitterShare);
            Button("WhatsApp", share, "WHATSAPP", cb.whatsAppShare);
            Button("Share Close", share, "CLOSE", () => ui.shareBoard.SetActive(false));

            Transform refer = ui.referalBoard.transform;
            Label("Referral Prompt", refer, "Enter a friend's referral code");
            Field("ChallengeReferral", refer, ui.OnTextChanged);
            // Leaving the referral board calls ch4BackButton first, then swaps back to the
            // challenge board.
            Button("Referral Back", refer, "BACK", () =>
            {
                ui.ch4BackButton();
                ui.referalBoard.SetActive(false);
                ui.chBoard.SetActive(true);
            });

            // The first visit: the welcome, then the tutorial on a mock list and board.
            Transform welcome = Obj("Challenge Welcome Panel", canvas, false).transform;
            ui.chWelcomePanel = welcome.gameObject;
            Label("Welcome Message", welcome, "Welcome to the prize challenges! Play, top the board, win the prize.");
            Button("Welcome Next", welcome, "NEXT", ui.WelcomeNext);

            Transform tut = Obj("Challenge Tutorial Panel", canvas, false).transform;
            ui.chTutorialPanel = tut.gameObject;
            ChallengeTutorial ct = tut.gameObject.AddComponent<ChallengeTutorial>();
            // The tutorial keeps the real list panel as challengPanelOrig, alongside its own mock
            // list and board.
            ct.challengPanelOrig = ui.challPanel;
            ct.text1 = Label("Tutorial Text 1", tut, "Here are the challenges you can play.").gameObject;
            ct.text2 = Label("Tutorial Text 2", tut, "Tap a challenge to read its rules.", false).gameObject;
            ct.text3 = Label("Tutorial Text 3", tut, "Tap it again to open its board.", false).gameObject;
            Transform mockList = Obj("Tutorial List", tut).transform;
            ct.chPanel = mockList.gameObject;
            // The first step moves on by itself after two seconds: its button only shows.
            ct.inButton = Button("Tutorial Challenge", mockList, "A CHALLENGE", () => { }).gameObject;
            // The later steps are inactive buttons wired to the tutorial's step methods, so they
            // take clicks only once shown.
            ct.outButton1 = Button("Tutorial Heading", mockList, "SEE RULES", ct.second, false).gameObject;
            ct.outButton2 = Button("Tutorial Rules", mockList, "OPEN BOARD", ct.third, false).gameObject;
            Transform mockBoard = Obj("Tutorial Board", tut, false).transform;
            ct.chBoard = mockBoard.gameObject;
            ct.prize = Label("Tutorial Prize", mockBoard, "The prize money", false).gameObject;
            ct.deadLine = Label("Tutorial Deadline", mockBoard, "The time left to play", false).gameObject;
            ct.rules = Label("Tutorial Board Rules", mockBoard, "The rules", false).gameObject;
            ct.playButton = Button("Tutorial Play", mockBoard, "GOT IT", ct.seveth, false).gameObject;

            // Over every panel: the panel fade and the referral result.
            ui.whiteScreen = Add<Animator>("White Screen", canvas);
            ui.referisValid = Label("Referral Result", canvas);
            ui.validText = ui.referisValid.gameObject.AddComponent<RectTransform>();
        }

        /// <summary>
        /// This sets the local position, not the world position, so a position is relative to the
        /// parent: Title at (0, 600) is 600 above the main panel's origin.
        /// </summary>
        static GameObject At(Component c, float x, float y)
        {
            c.transform.localPosition = new Vector3(x, y, 0f);
            return c.gameObject;
        }
    }
}
