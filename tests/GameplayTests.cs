using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class GameplayTests : GameTest
    {
        string GameData
        {
            get { return Path.Combine(dataDir, "GameData.dat"); }
        }

        // The gameplay scene as the menu opens it (a normal run, the boy chosen), play started.
        void Play()
        {
            Start();
            PersistantManager.PM.currGS = PersistantManager.GameState.normal;
            PersistantManager.PM.isBoy = true;
            SceneManager.LoadScene(2);
            Run("wait 0.1", "click TAP TO START");
        }

        static GameObject[] ActiveSpikes()
        {
            return Engine.SceneObjects().Where(g => g.name == "Spike(Clone)" && g.activeInHierarchy).ToArray();
        }

        // Taps turn and push the player (mouse buttons, touches), the background scrolls and
        // the camera follows; score lines raise the score, past 5 the stage, whose sequence unlocks
        // and saves the character and gives the player its sprite; a row leaving the screen comes
        // back 4.8 above the top one with a spike.
        [Fact]
        public void ANormalRunRisesScoresAndStagesUp()
        {
            Play();
            Transform player = Host.Named("Player").transform;
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            Material sky = Find<SpriteRenderer>("Background").material;
            float scrolled = sky.GetTextureOffset("_MainTex").y;
            Run("tap left");
            Assert.Equal(20f, player.eulerAngles.z, 3);
            Assert.True(body.velocity.x < 0f && body.velocity.y > 0f);
            Vector2 pushed = body.velocity;
            SystemInfo.deviceType = DeviceType.Handheld;
            try
            {
                Run("tap right");
            }
            finally
            {
                SystemInfo.deviceType = DeviceType.Desktop;
            }
            Assert.Equal(340f, player.eulerAngles.z, 3);
            Assert.True(body.velocity.x > pushed.x && body.velocity.y > pushed.y);
            float y = player.position.y;
            Run("wait 1");
            Assert.True(player.position.y > y + 1f);
            Assert.Equal(player.position.y, Camera.main.transform.position.y, 3);
            Assert.True(sky.GetTextureOffset("_MainTex").y > scrolled);

            Run("part Player Row1Score", "part Player Row2Score", "part Player Row3Score", "part Player Row4Score", "part Player Row5Score");
            Assert.Contains("Score: text \"5\"", Host.Look());
            Assert.Contains("Stage: text \"0\"", Host.Look());
            float top = Host.Named("Row5").transform.position.y;
            Run("part Destroyer Row1Left");
            Assert.Null(GameObject.Find("Row1"));
            Transform row = Find<Destroyer>("Destroyer").objs[0].transform;
            Assert.Equal(top + 4.8f, row.position.y, 3);
            Assert.InRange(row.position.x, -1.2f, 1.2f);
            Assert.Equal(row.position.y + 2.4f, Assert.Single(ActiveSpikes()).transform.position.y, 3);

            Run("part Player RowScore", "wait 0.5");
            string screen = Host.Look();
            Assert.Contains("Unlock Sprite: image Boy Stage 1", screen);
            Assert.Contains("Unlock Text: text \"You have unlocked Little Boy\"", screen);
            Assert.Contains("\"F_ch1\":true", File.ReadAllText(GameData));
            Run("wait 3");
            screen = Host.Look();
            Assert.Contains("Player: sprite Boy Stage 1", screen);
            Assert.DoesNotContain("PlayerBalloon", screen);
            Assert.Contains("Score: text \"6\"", screen);
            Assert.Contains("Stage: text \"1\"", screen);
            Assert.Equal(GameManager.gameStates.play, GameManager.GM.currGState);
        }

        // From stage 2 recycled rows get the stage's blocks, and from a score of 15 two
        // spikes, one of them moving.
        [Fact]
        public void RowsRecycledLaterGetTheStageBlocksAndTwoSpikes()
        {
            Play();
            PersistantManager.PM.currScore = 40;
            Run("part Player Row1Score", "part Destroyer Row1Left");
            Assert.Equal(2, PersistantManager.PM._currStage);
            Transform row = Find<Destroyer>("Destroyer").objs[0].transform;
            Assert.Equal("Block 1", row.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Block 1", row.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
            GameObject[] spikes = ActiveSpikes();
            Assert.Equal(2, spikes.Length);
            Assert.Single(spikes, s => s.GetComponent<SpikeController>().isMove);
        }

        // A hit ends the run; 0.7 s later the panel shows score and best, the better best is
        // saved, reported to the leaderboard and sent to the server; the camera shakes; then rate,
        // leaderboard and return to the menu.
        [Fact]
        public void AHitEndsTheRunAndABetterBestIsSavedAndReported()
        {
            Play();
            Run("part Player Row1Score", "part Player Row2Score", "touch Player Row2Left", "wait 0.5");
            Assert.Null(GameObject.Find("Game Over Panel"));
            Assert.NotEqual(0f, Camera.main.transform.position.x);
            Run("wait 0.3");
            string screen = Host.Look();
            Assert.Contains("Final Score: text \"2\"", screen);
            Assert.Contains("Best Score: text \"2\"", screen);
            Assert.Null(GameObject.Find("Score"));
            Assert.Contains("\"F_highScore\":2", File.ReadAllText(GameData));
            Assert.Equal(2, GooglePlayGames.PlayGamesPlatform.BestScore("YOUR_LEADERBOARD_ID"));
            Assert.True(UserManager.UM.isUpdated);
            Assert.False(Find<CameraShake>("Main Camera").enabled);

            Run("click RATE", "click LEADERBOARD");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", output.ToString());
            Assert.Contains("Leaderboard: YOUR_LEADERBOARD_ID best 2", output.ToString());
            Run("click MENU", "wait 0.1");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        // A spike ends the run too; restart starts a new one, which a fall ends; its equal
        // score is not saved.
        [Fact]
        public void ASpikeOrAFallEndsTheRunAndAnEqualScoreIsNotSaved()
        {
            Play();
            Run("part Player Row1Score", "touch Player Row2Spike", "wait 0.8");
            Assert.Contains("Best Score: text \"1\"", Host.Look());
            Assert.Contains("\"F_highScore\":1", File.ReadAllText(GameData));

            Run("click RESTART", "wait 0.1");
            Assert.Contains("Score: text \"0\"", Host.Look());
            File.Delete(GameData);
            Run("click TAP TO START", "part Player Row1Score");
            Host.Named("Player").GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -3f);
            Run("wait 1.2");
            Assert.Contains("Final Score: text \"1\"", Host.Look());
            Assert.False(File.Exists(GameData));
        }

        // Pause freezes the player, resume goes on; restart from the pause panel starts over.
        [Fact]
        public void PauseFreezesThePlayerAndResumeGoesOn()
        {
            Play();
            Transform player = Host.Named("Player").transform;
            Run("tap left", "click PAUSE");
            Assert.Contains("Paused: text \"PAUSED\"", Host.Look());
            float y = player.position.y;
            Run("wait 1");
            Assert.Equal(y, player.position.y);
            Run("click RESUME", "wait 0.5");
            Assert.True(player.position.y > y);
            Assert.DoesNotContain("PAUSED", Host.Look());

            Run("click PAUSE", "click RESTART", "wait 0.1");
            Assert.Equal(GameManager.gameStates.notStarted, GameManager.GM.currGState);
            Assert.Contains("Start Play Text: text \"TAP TO START\"", Host.Look());
        }
    
        // Play from a challenge's board leads to character select; the run counts in the
        // challenge manager, and game over keeps its best and posts the entry to that challenge.
        [Fact]
        public void AChallengeRunPostsItsEntry()
        {
            WriteFirstVisitDone();
            Start();
            Run("wait 0.5", "click CHALLENGES", "wait 0.4", "click CHALLENGE 3", "click CHALLENGE 3", "click Challenge Play");
            Assert.NotNull(GameObject.Find("Character Select Panel"));
            Run("click Girl", "wait 0.2", "click TAP TO START", "part Player Row1Score", "part Player Row2Score");
            Assert.Contains("Score: text \"2\"", Host.Look());
            Run("touch Player Row2Left", "wait 0.8");
            Assert.Contains("Best Score: text \"2\"", Host.Look());
            Assert.Equal(2, challengeManager.CM.highScore);
            Assert.Equal(0, PersistantManager.PM.highScore);
            Assert.Contains("game server: POST /ch3 googleId=player-1&high_score=2&highest_stage=0", output.ToString());
        }
}
}
