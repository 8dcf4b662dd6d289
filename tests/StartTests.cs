using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        // Job 1: first launch shows the disclaimer; accepting it stores the choice and goes on to
        // the menu; a later launch goes straight to the menu.
        [Fact]
        public void AcceptingTheDisclaimerIsRememberedAcrossLaunches()
        {
            Start();
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Run("click ACCEPT", "wait 0.1");
            Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("\"F_disclaimer\":true", File.ReadAllText(Path.Combine(dataDir, "GameData.dat")));

            Start();
            Run("wait 0.1");
            Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
}
