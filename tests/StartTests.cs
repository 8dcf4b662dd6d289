using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        // First launch shows the disclaimer; accepting it stores the choice and goes on to
        // the menu; a later launch goes straight to the menu.
        [Fact]
        public void AcceptingTheDisclaimerIsRememberedAcrossLaunches()
        {
            Start();
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Run("click Privacy Policy", "click TERMS");
            Assert.Contains("OpenURL https://game.example/Privacy-Policy/", output.ToString());
            Assert.Contains("OpenURL https://game.example/\n", output.ToString());
            Run("click ACCEPT", "wait 0.1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("\"F_disclaimer\":true", File.ReadAllText(Path.Combine(dataDir, "GameData.dat")));

            Start();
            Run("wait 0.1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        // A banner at start; an interstitial loads and shows.
        [Fact]
        public void BannerAtStartAndInterstitialShown()
        {
            Start();
            Assert.Contains("Banner ad ca-app-pub-3940256099942544/6300978111 shown at Top", output.ToString());
            AdmobManager.adM.ReqAd();
            AdmobManager.adM.showFullAd();
            Assert.Contains("Interstitial ad ca-app-pub-3940256099942544/1033173712 shown", output.ToString());
        }

        // The rate-my-app delegate lets the dialog show and sets its message.
        [Fact]
        public void RateMyAppShowsTheDelegatesMessage()
        {
            Start();
            Assert.Contains("Rate my app: My own localised message", output.ToString());
        }
    }
}
