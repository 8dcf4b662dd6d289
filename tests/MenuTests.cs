/*
 * Drives the menu scene through the host's text commands ("click", "wait", "type") and checks the
 * screen through Host.Look, the found components, the saved files and the console output. Most
 * tests reach the menu through StartInMenu, which writes the first-visit flags and runs one frame.
 * Challenge tests build challenge lines with Challenge, write them with ChallengesFile and hand
 * the file to Start or to a GameServer.Server of their own. Failure paths use UnusedAddress, a
 * loopback port with no listener, or an HttpListener that serves only the challenge list.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        // The intro tweens end where the objects were placed; a panel opens after the fade
        // and its back button returns; the music button turns the music and its icon off and on.
        [Fact]
        public void MenuIntroPanelsAndMusic()
        {
            // StartInMenu has run one frame only, so the intro tweens still hold their starting
            // values: the title turned 85 degrees and the play button at scale 0.
            StartInMenu();
            Transform title = Find<Transform>("Title");
            Transform play = Find<Transform>("Play");
            Transform rocket = Find<Transform>("Rocket");
            Assert.Equal(85f, title.eulerAngles.z, 3);
            Assert.Equal(0f, play.localScale.x, 3);
            // Three seconds is long enough for every intro tween checked here to finish.
            Run("wait 3");
            Assert.Equal(0f, title.eulerAngles.z, 3);
            Assert.Equal(1f, play.localScale.x, 3);
            Assert.Equal(300f, rocket.position.y, 3);
            Assert.Equal(0f, Find<Transform>("Background").position.y, 3);

            Animator fade = Find<Animator>("White Screen");
            // The click only fires the fade trigger "Ptrue" and hides the main panel; the settings
            // panel appears after the 0.3 s wait, together with "Pfalse".
            Run("click SETTINGS");
            Assert.Null(GameObject.Find("Main Panel"));
            Assert.Null(GameObject.Find("Settings Panel"));
            Assert.Equal("Ptrue", fade.triggers.Last());
            Run("wait 0.3");
            Assert.NotNull(GameObject.Find("Settings Panel"));
            Assert.Equal("Pfalse", fade.triggers.Last());
            Run("click Settings Back", "wait 0.3");
            Assert.NotNull(GameObject.Find("Main Panel"));
            Assert.Null(GameObject.Find("Settings Panel"));

            AudioSource music = Find<AudioSource>("MenuBGMusic");
            Assert.True(music.isPlaying);
            // One click toggles both the AudioSource and the button's image, so both are checked
            // after each click.
            Run("click Music");
            Assert.False(music.isPlaying);
            Assert.Contains("Music: image music off", Host.Look());
            Run("click Music");
            Assert.True(music.isPlaying);
            Assert.Contains("Music: image music on", Host.Look());
        }

        // Start with no character chosen stays in the menu; choosing the boy loads the
        // gameplay with him.
        [Fact]
        public void ChoosingACharacterLoadsTheGameplay()
        {
            StartInMenu();
            // Start with no character chosen leaves the active scene at index 1, the menu.
            Run("click PLAY", "wait 0.3", "click Start", "wait 0.2");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // Choosing the boy loads scene 2 within 0.15 s and sets isBoy for the gameplay.
            Run("click Boy", "wait 0.15");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.True(PersistantManager.PM.isBoy);
        }

        // The first visit shows the welcome and the tutorial, then the list of challenges
        // from the server; a drop-down shows the rules; a board shows title, prize, rules, time left.
        [Fact]
        public void FirstVisitTutorialThenTheListAndABoard()
        {
            // Deadlines 3.1 days and 5.5 hours ahead are expected on the board as whole units: "3
            // Days " and "5 Hours ", each with a trailing space.
            Start(ChallengesFile(Challenge(1, 100, TimeSpan.FromDays(3.1)), Challenge(2, 200, TimeSpan.FromHours(5.5))));
            // No GameData.dat is written here, so the disclaimer must be accepted first.
            Run("click ACCEPT", "wait 0.5", "click CHALLENGES", "wait 0.3");
            Assert.Contains("Welcome Next", Host.Look());
            Run("click Welcome Next", "wait 2", "click SEE RULES", "click OPEN BOARD", "wait 2", "click GOT IT");
            Assert.Contains("\"F_firstTime\":false", File.ReadAllText(Path.Combine(dataDir, "GameData.dat")));
            string list = Host.Look();
            Assert.DoesNotContain("Tutorial", list);
            Assert.Contains("Challenge Heading Text: text \"CHALLENGE 1\"", list);
            Assert.Contains("Challenge Heading Text: text \"CHALLENGE 2\"", list);
            // Both challenges are open, so the total is 100 + 200 = 300.
            Assert.Contains("Total Prize: text \"300$\"", list);

            // The first click on a heading opens its drop-down with the rules; a second click on
            // the same heading opens the board.
            Run("click CHALLENGE 2");
            Assert.Contains("Challenge Rules: text \"Rules of 2\"", Host.Look());
            Run("click CHALLENGE 2");
            Assert.Equal("CHALLENGE 2", Find<Text>("Board Title").text);
            Assert.Equal("200 $", Find<Text>("Prize").text);
            Assert.Equal("Rules of 2", Find<Text>("Rules").text);
            Assert.Equal("5 Hours ", Find<Text>("Deadline").text);
            Assert.Null(GameObject.Find("Challenge List Panel"));
            Run("click Board Back", "click CHALLENGE 1", "click CHALLENGE 1");
            Assert.Equal("3 Days ", Find<Text>("Deadline").text);
        }

        // A closed challenge shows its winner, or "Challenge Closed" with no winner; the
        // total counts only the undecided prizes.
        [Fact]
        public void ClosedChallengesShowTheirWinnerOrClosed()
        {
            // Challenges 1 and 2 closed a day ago, challenge 3 stays open for two more days.
            string file = ChallengesFile(Challenge(1, 100, TimeSpan.FromDays(-1)), Challenge(2, 200, TimeSpan.FromDays(-1)),
                Challenge(3, 300, TimeSpan.FromDays(2)));
            using GameServer.Server server = GameServer.Server.Start(0, file);
            // The test expects this entry of 50 on ch1 to make Rival the winner of challenge 1,
            // while challenge 2 gets no entry.
            Post(server.BaseUrl + "createUser", "googleId=rival&username=Rival");
            Post(server.BaseUrl + "ch1", "googleId=rival&high_score=50");
            WriteFirstVisitDone();
            // The host is built directly with this server's address rather than through Start, so
            // the game reads the entries posted above.
            host = new Host(dataDir, server.BaseUrl);
            Run("wait 0.2", "click CHALLENGES", "wait 0.3");
            // Only challenge 1 is decided, so its 100 is left out: 200 + 300 = 500.
            Assert.Equal("500$", Find<Text>("Total Prize").text);

            // A decided challenge shows the winner board in place of the details and the play
            // button.
            Run("click CHALLENGE 1", "click CHALLENGE 1", "wait 0.1");
            Assert.Equal("Rival", Find<Text>("Winner Name").text);
            Assert.Null(GameObject.Find("Board Details"));
            Assert.Null(GameObject.Find("Challenge Play"));

            // Challenge 2 is closed without a winner, so the board shows "Challenge Closed" and
            // the Declare Soon notice.
            Run("click Board Back", "click CHALLENGE 2", "click CHALLENGE 2", "wait 0.1");
            Assert.Equal("Challenge Closed", Find<Text>("Deadline").text);
            Assert.NotNull(GameObject.Find("Declare Soon"));
            Assert.Null(GameObject.Find("Winner Board"));
            Assert.Null(GameObject.Find("Challenge Play"));
        }

        // A winners list that answers with an error leaves every challenge undecided: the
        // total counts them all and a closed one shows "Challenge Closed".
        [Fact]
        public void WinnersThatFailCountAsUndecided()
        {
            // The list body as the listener sends it: entries separated by semicolons, with one
            // after the last.
            string challenges = Challenge(1, 100, TimeSpan.FromDays(-1)) + ";" + Challenge(2, 200, TimeSpan.FromDays(2)) + ";";
            // The port was free when probed, and the listener takes it next.
            string url = UnusedAddress();
            using HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // The background loop answers /getChallenges with 200 and the list, and every other
            // path with 500 and an error text, so the winners request fails.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (server.IsListening)
                {
                    // GetContext blocks until the next request arrives.
                    HttpListenerContext context = server.GetContext();
                    bool list = context.Request.Url.AbsolutePath == "/getChallenges";
                    context.Response.StatusCode = list ? 200 : 500;
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(list ? challenges : "Server Error; try later");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            WriteFirstVisitDone();
            host = new Host(dataDir, url);
            Run("wait 0.2", "click CHALLENGES", "wait 0.3");
            // With the winners failing, both challenges count as undecided: 100 + 200 = 300.
            Assert.Equal("300$", Find<Text>("Total Prize").text);
            Run("click CHALLENGE 1", "click CHALLENGE 1", "wait 0.1");
            Assert.Equal("Challenge Closed", Find<Text>("Deadline").text);
        }

        // An invalid code on challenge 4's referral board and another player's code on the
        // settings screen each show their result a second later, cleared a second after.
        [Fact]
        public void ReferralCodesShowTheirResultThenClear()
        {
            StartInMenu();
            Post(host.ServerUrl + "createUser", "googleId=friend&username=Friend");
            // The first semicolon-separated field of the getAmount answer is taken as the friend's
            // referral code.
            string code = Post(host.ServerUrl + "getAmount", "googleId=friend").Split(';')[0];
            Run("wait 0.2", "click CHALLENGES", "wait 0.3", "click CHALLENGE 4", "click CHALLENGE 4", "click Challenge Play",
                "type ChallengeReferral NOCODE");
            Text result = Find<Text>("Referral Result");
            // The result is still empty right after typing; it appears after 1.1 s and is empty
            // again 1.1 s later.
            Assert.Equal("", result.text);
            Run("wait 1.1");
            Assert.Equal("Invalid referral!!", result.text);
            Run("wait 1.1");
            Assert.Equal("", result.text);

            // The settings screen writes to the same "Referral Result" text found earlier, so the
            // kept reference is checked again.
            Run("click Referral Back", "click Board Back", "click Challenges Back", "wait 0.3", "click SETTINGS", "wait 0.3",
                "type SettingsReferral " + code, "wait 1.1");
            Assert.Equal("Referral applied.", result.text);
            Run("wait 1.1");
            Assert.Equal("", result.text);
        }

        // The method toggles exclude each other; an empty field sends nothing; full details
        // are saved to userData.dat and sent, and the submitted screen shows.
        [Fact]
        public void PaymentDetailsAreSavedAndSent()
        {
            OpenPaymentDetails();
            // Turning Paytm on turns PayPal off.
            Run("click PayPal", "click Paytm");
            Assert.False(Find<Toggle>("PayPal").isOn);
            Run("click PayPal");
            Assert.False(Find<Toggle>("Paytm").isOn);
            Assert.True(Find<Toggle>("PayPal").isOn);
            // With the email still empty, submit stays interactable and nothing reaches
            // userData.dat.
            Run("click Payment Next", "type PayPalId paypal-player", "click PayPal Submit");
            Assert.True(Find<Button>("PayPal Submit").interactable);
            Assert.DoesNotContain("paypal-player", UserData());

            // Once both fields are filled, the id and the email are saved next to each other in
            // that order.
            Run("type PayPalEmail player@example.com", "click PayPal Submit");
            Assert.Contains("\"paypalId\":\"paypal-player\",\"paypalEmail\":\"player@example.com\"", UserData());
            Assert.NotNull(GameObject.Find("Submitted Panel"));
            Assert.Null(GameObject.Find("PayPal Panel"));
        }

        // A send that fails gives the submit button back and shows no submitted screen.
        [Fact]
        public void AFailedSendGivesTheButtonBack()
        {
            OpenPaymentDetails();
            // Pointing the send at a port with no listener makes the request fail.
            UserManager.UM.updateDetailsURL = UnusedAddress() + "updateDetails";
            Run("click Paytm", "click Payment Next", "type PaytmNumber 9876543210", "type PaytmEmail p@example.com",
                "click Paytm Submit", "wait 0.1");
            Assert.True(Find<Button>("Paytm Submit").interactable);
            Assert.Null(GameObject.Find("Submitted Panel"));
            // The details are written to userData.dat even though the send failed.
            Assert.Contains("\"paytmNo\":\"9876543210\"", UserData());
        }

        // Each share carries the message and the player's referral code, and the store
        // address where the service takes one.
        [Fact]
        public void SharesCarryTheMessageCodeAndStoreAddress()
        {
            StartInMenu();
            // Each share button on challenge 1's share panel prints one line to the console.
            Run("wait 0.2", "click CHALLENGES", "wait 0.3", "click CHALLENGE 1", "click CHALLENGE 1", "click SHARE",
                "click FACEBOOK", "click TWITTER", "click WHATSAPP");
            string code = UserManager.UM.refCode;
            // The code is six characters, each an uppercase letter or a digit.
            Assert.Matches("^[A-Z0-9]{6}$", code);
            Assert.Equal(code, Find<Text>("My Referral Code").text);
            string text = "Play with me and win prizes! Use my referral code " + code;
            string store = " https://play.google.com/store/apps/details?id=com.example.game";
            // Splitting into lines makes Contains match whole lines, so the WhatsApp line matches
            // only without the store address.
            string[] lines = output.ToString().Split(Environment.NewLine);
            Assert.Contains("Share (ShareSheet): " + text + store, lines);
            Assert.Contains("Share (TwitterShareComposer): " + text + store, lines);
            Assert.Contains("Share (WhatsAppShareComposer): " + text, lines);
        }

        // Straight to the menu (disclaimer accepted, challenges visited before): one frame in it.
        void StartInMenu()
        {
            WriteFirstVisitDone();
            Start();
            // An empty command runs a single frame.
            Run("");
        }

        void OpenPaymentDetails()
        {
            StartInMenu();
            // The payment details are reached from the stats panel.
            Run("wait 0.2", "click STATS", "wait 0.3", "click Payment");
        }

        // An address on this machine that nothing listens on yet.
        static string UnusedAddress()
        {
            // Port 0 lets the system pick a free port; the probe is stopped before returning so
            // the port is free again.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            return url;
        }

        string UserData()
        {
            return File.ReadAllText(Path.Combine(dataDir, "userData.dat"));
        }

        static string Challenge(int number, int prize, TimeSpan left)
        {
            // The deadline is taken in UTC and cut to minutes, giving for example
            // "sno:2|rules:Rules of
            // 2|prize_money:200|deadline_date:dd-MM-yyyy|deadline_time:HH:mm" with the date and
            // time filled in.
            DateTime deadline = DateTime.UtcNow + left;
            return "sno:" + number + "|rules:Rules of " + number + "|prize_money:" + prize
                + "|deadline_date:" + deadline.ToString("dd-MM-yyyy") + "|deadline_time:" + deadline.ToString("HH:mm");
        }

        string ChallengesFile(params string[] challenges)
        {
            // One challenge per line, in dataDir, so Dispose deletes it with the folder.
            string file = Path.Combine(dataDir, "challenges.txt");
            File.WriteAllLines(file, challenges);
            return file;
        }
    }
}
