/*
 * Checks that PersistantManager progress survives a restart through GameData.dat, and that an
 * unreadable save leaves the defaults and opens the first scene.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class ProgressTests : GameTest
    {
        // Progress is saved to GameData.dat and read back by the next launch.
        [Fact]
        public void ProgressIsSavedAndReadBackAtTheNextStart()
        {
            Start();
            PersistantManager.PM._currStage = 3;
            // With the stage set to 3, checkUnlock is expected to set ch3 and leave ch2 false, as
            // the assertions after the restart check.
            PersistantManager.PM.checkUnlock();
            PersistantManager.PM.HighestStage = 3;
            PersistantManager.PM.currScore = 57;
            PersistantManager.PM.CheckForHighScore();
            PersistantManager.PM.firstTimeChall = false;
            PersistantManager.PM.disclaim = true;
            // Save has to run before the second Start, because Start disposes the host and the new
            // one only sees what was written to the same dataDir.
            PersistantManager.PM.Save();

            Start();
            Assert.Equal(57, PersistantManager.PM.highScore);
            Assert.Equal(3, PersistantManager.PM.HighestStage);
            Assert.True(PersistantManager.PM.ch3);
            Assert.False(PersistantManager.PM.ch2);
            Assert.False(PersistantManager.PM.firstTimeChall);
            Assert.True(PersistantManager.PM.disclaim);
        }

        [Fact]
        public void ASaveThatIsNotJsonLeavesTheDefaults()
        {
            // A file that is not JSON must leave the defaults in place, so the game opens build
            // index 0 with firstTimeChall still true.
            File.WriteAllText(Path.Combine(dataDir, "GameData.dat"), "not json");
            Start();
            Run("wait 0.1");
            Assert.Equal(0, PersistantManager.PM.highScore);
            Assert.True(PersistantManager.PM.firstTimeChall);
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        }
    }
}
