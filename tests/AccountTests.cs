/*
 * Exercises sign-in and account handling against a local game server: a new player is created and
 * reused, a missing device account signs nobody in, and a best score reaches the leaderboard. Each
 * test starts the game through GameTest.Start, drives it with Run commands and then checks
 * PlayServicesManager, UserManager, the saved userData.dat and the captured console output.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class AccountTests : GameTest
    {
        // A new player is created on the server and what it answers is saved; a known
        // player is signed in without being created again.
        [Fact]
        public void NewPlayerIsCreatedAndAKnownOneSignedIn()
        {
            using GameServer.Server server = GameServer.Server.Start();
            Start(serverUrl: server.BaseUrl);
            Run("wait 0.2");
            Assert.True(PlayServicesManager.GPS.isSignedIn);
            // The answer to getAmount is split on ';', and its first field must be a six-character
            // refCode that was also written into userData.dat.
            string refCode = Post(server.BaseUrl + "getAmount", "googleId=player-1").Split(';')[0];
            Assert.Equal(6, refCode.Length);
            Assert.Contains("\"refCode\":\"" + refCode + "\"", File.ReadAllText(Path.Combine(dataDir, "userData.dat")));

            // A ch1 entry is posted for the same player before the restart, so the second start
            // must load outForWin 1 from the server and save it, while a single "User created
            // successfully" line shows that the player was not created twice.
            Post(server.BaseUrl + "ch1", "googleId=player-1&high_score=12");
            Start(serverUrl: server.BaseUrl);
            Run("wait 0.2");
            Assert.True(PlayServicesManager.GPS.isSignedIn);
            Assert.Equal(1, UserManager.UM.outForWin);
            Assert.Contains("\"outForWin\":1", File.ReadAllText(Path.Combine(dataDir, "userData.dat")));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "User created successfully"));

            // The disclaimer is accepted first so that the menu can be reached; both screens must
            // show the server's name and avatar.
            Run("click ACCEPT", "wait 0.5", "click STATS", "wait 0.3");
            string screen = Example.Host.Look();
            Assert.Contains("User Name: text \"Player One\"", screen);
            Assert.Contains("Money Earned: text \"0 $\"", screen);
            Assert.Contains("Out For Win: text \"1\"", screen);
            Assert.Contains("Stats Picture: image avatar", screen);
            Run("click Stats Back", "wait 0.3", "click SETTINGS", "wait 0.3");
            screen = Example.Host.Look();
            Assert.Contains("Settings User Name: text \"Player One\"", screen);
            Assert.Contains("Settings Picture: image avatar", screen);
        }

        [Fact]
        public void WithoutADeviceAccountNobodyIsSignedIn()
        {
            // An empty accountId stands for no device account, so nothing is signed in and no user
            // file is written.
            Start(accountId: "");
            Run("wait 0.2");
            Assert.False(PlayServicesManager.GPS.isSignedIn);
            Assert.False(File.Exists(Path.Combine(dataDir, "userData.dat")));
        }

        // The best score goes to the leaderboard, which is shown, signing in first when
        // needed.
        [Fact]
        public void BestScoreIsReportedAndTheBoardShown()
        {
            Start();
            Run("wait 0.2");
            PersistantManager.PM.currScore = 42;
            PersistantManager.PM.CheckForHighScore();
            PlayServicesManager.GPS.sendToLeaderBoard();
            // Signing out forces ShowLeaderBoard to sign in again, and clearing the output leaves
            // only the lines that showing the board writes, which the regex checks in order.
            PlayServicesManager.GPS.isSignedIn = false;
            output.GetStringBuilder().Clear();
            PlayServicesManager.GPS.ShowLeaderBoard();
            Run("wait 0.1");
            Assert.Equal(42, GooglePlayGames.PlayGamesPlatform.BestScore("YOUR_LEADERBOARD_ID"));
            Assert.Matches("sign-in as Player One(.|\n)*Leaderboard: YOUR_LEADERBOARD_ID best 42", output.ToString());
        }
    }
}
