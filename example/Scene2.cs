/*
 * Builds the gameplay scene and hands every part to the components that run it. GameManager,
 * GameUIManager, PlayerMovement and the rest get their sprites, tuning numbers and UI objects
 * through public fields, and GameManager's background goes in through reflection. Five rows are
 * laid out 4.8 apart with spikes between them, and the camera carries a trigger with two object
 * pools. Row and Spike add the same components to the scene objects and to the pool prefabs, so
 * pooled copies match the ones in the scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    // Scene 2: the gameplay. The player rises from StartPos between rows of blocks (Row1..Row5,
    // each with Row<n>Left, Row<n>Right, the score line Row<n>Score and two spike points) and spikes
    // (Row2Spike..Row5Spike); the camera follows it and carries the Destroyer, which sends rows that
    // leave the screen back above the top row from the pools (rows RowLeft/RowRight/RowScore, spikes
    // Spike). The HUD, the tutorial, the pause, unlock and game-over panels are on the canvas.
    public static class Scene2
    {
        /// <summary>
        /// This is the vertical distance between rows. Spike points sit half of it, 2.4, above
        /// their row.
        /// </summary>
        const float RowGap = 4.8f;

        /// <summary>
        /// There are seven names in each list, the same count as the seven stage sprites from
        /// Sprites.
        /// </summary>
        static readonly string[] BoyNames = { "Little Boy", "Schoolboy", "Teen Boy", "Student", "Young Man", "Father", "Grandpa" };
        static readonly string[] GirlNames = { "Little Girl", "Schoolgirl", "Teen Girl", "Student", "Young Woman", "Mother", "Grandma" };

        public static void Build()
        {
            GameManager gm = Add<GameManager>("GameManager");
            gm.scrollSpeed = 0.1f;
            gm.infants = new[] { Blank("Boy Infant"), Blank("Girl Infant") };
            gm.boySps = Sprites("Boy Stage ");
            gm.girlSps = Sprites("Girl Stage ");
            gm.blocks = Sprites("Block ");
            SpriteRenderer background = Add<SpriteRenderer>("Background");
            background.sprite = Blank("Sky");
            // The background renderer goes into a private field, so it can only be set by
            // reflection.
            SetPrivate(gm, "rr", background);

            GameUIManager ui = Add<GameUIManager>("GameUIManager");
            ui.ULTextBoy = BoyNames;
            ui.ULTextGirl = GirlNames;

            AudioManager am = Add<AudioManager>("AudioManager");
            am.bg = Add<AudioSource>("GameMusic", am.transform);
            am.bg.loop = true;
            // The four effect sources are in a fixed order: tap 0, score 1, dead 2, obst 3. Each
            // is a child of the AudioManager, like the music.
            am.ass = new[] { "tap", "score", "dead", "obst" }.Select(n => Add<AudioSource>(n, am.transform)).ToArray();

            // The player and the point it must not fall below.
            Transform startPos = Obj("StartPos").transform;
            // StartPos sits at y -1, below the first row at 2.4.
            startPos.position = new Vector3(0f, -1f, 0f);
            GameObject player = Obj("Player", tag: "Player");
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<Animator>();
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<CapsuleCollider2D>();
            PlayerMovement pm = player.AddComponent<PlayerMovement>();
            pm.horzSpeed = 2f;
            pm.vertSpeed = 36f;
            pm.rotAngle = 20f;
            pm.startPos = startPos;
            // PlayerCollision is handed the PlayerMovement on the same object.
            player.AddComponent<PlayerCollision>().pMove = pm;
            SpriteRenderer balloon = Add<SpriteRenderer>("PlayerBalloon", player.transform);
            balloon.sprite = Blank("Balloon");
            // The balloon sits 0.8 above the player and the flame 0.6 below. Both are children, so
            // they move with it.
            balloon.transform.localPosition = new Vector3(0f, 0.8f, 0f);
            pm.childObj = balloon.transform;
            pm.flame = Add<ParticleSystem>("PlayerFlame", player.transform);
            pm.flame.transform.localPosition = new Vector3(0f, -0.6f, 0f);
            gm.player = player;

            // The rows in view, bottom to top, and a spike above each but the first.
            Sprite block = Blank("Plain Block");
            Sprite spike = Blank("Spike");
            Sprite spikeLit = Blank("Spike Lit");
            GameObject[] rows = new GameObject[5];
            for (int i = 0; i < rows.Length; i++)
            {
                GameObject row = Obj("Row" + (i + 1));
                // The rows sit at y 2.4, 7.2, 12.0, 16.8 and 21.6.
                row.transform.position = new Vector3(0f, 2.4f + i * RowGap, 0f);
                rows[i] = Row(row, block);
                if (i > 0)
                {
                    // Row i takes spike point child 3 + i % 2, so the sides alternate. Row2's
                    // spike is at its SpikePoint2, (1.2, 9.6), and Row3's is at SpikePoint1,
                    // (-1.2, 14.4), each halfway to the next row. Spikes are top-level objects,
                    // and the row's children must exist before this line reads them.
                    Spike(Obj(row.name + "Spike"), spike, spikeLit).transform.position = row.transform.GetChild(3 + i % 2).position;
                }
            }

            GameObject cam = Obj("Main Camera", tag: "MainCamera");
            // z -10 keeps the camera in front of the sprites at z 0.
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            CameraShake shake = cam.AddComponent<CameraShake>();
            shake.player = player;
            shake.startPoint = startPos.gameObject;
            shake.shaketime = 0.5f;
            shake.shakeAmount = 0.1f;

            // Below the view, moving with the camera: rows and spikes leaving its trigger are recycled.
            Destroyer destroyer = Add<Destroyer>("Destroyer", cam.transform);
            // A local position of (0, -6.5, 10) under a camera at z -10 puts the trigger at world
            // z 0, 6.5 below the camera's centre and level with the rows.
            destroyer.transform.localPosition = new Vector3(0f, -6.5f, 10f);
            destroyer.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            // The destroyer starts with the five scene rows. The pools add 5 rows and 8 spikes
            // made from prefabs named Row and Spike, so their children are named RowLeft, RowScore
            // and so on.
            destroyer.objs = rows;
            destroyer.ObsPool = Pool("ObstaclePool", Row(Engine.Prefab("Row"), block), 5);
            destroyer.SpkPool = Pool("SpikePool", Spike(Engine.Prefab("Spike"), spike, spikeLit), 8);

            GameObject flash = Obj("White Flash", null, false);
            flash.AddComponent<SpriteRenderer>().sprite = Blank("White Flash");
            // z -1 puts the flash in front of the z 0 sprites. It starts inactive.
            flash.transform.position = new Vector3(0f, 0f, -1f);
            gm.whiteEffectBG = flash;

            // The HUD.
            Transform canvas = Obj("Game Canvas").transform;
            Text score = Label("Score", canvas, "0");
            Text stage = Label("Stage", canvas, "0");
            pm.vel = Label("Velocity", canvas, "0");
            GameObject pausePanel = Obj("Pause Panel", canvas, false);
            GameObject pause = Button("Pause", canvas, "PAUSE", ui.pauseButtonClick).gameObject;
            // A second listener, added after pauseButtonClick, shows the pause panel.
            pause.GetComponent<Button>().onClick.AddListener(() => pausePanel.SetActive(true));
            // The score, stage and pause objects are shared: GameManager and PlayerMovement hold
            // the same ones.
            gm.currScoreUI = pm.scoreUI = score.gameObject;
            gm.currStageUI = pm.stageUI = stage.gameObject;
            gm.pauseButton = pm.pauseButton = pause;
            ui.currScore = score;
            ui.currStage = stage;

            // The tutorial: its tap starts play.
            GameObject tutorial = Obj("Tutorial", canvas);
            gm.TutInfant = Picture("Tutorial Infant", tutorial.transform);
            Label("Tutorial Text", tutorial.transform, "Tap left or right to rise");
            // Starting and resuming both call resumeButtonClick, then hide their own panel through
            // an extra listener.
            Button("Start Play", tutorial.transform, "TAP TO START", ui.resumeButtonClick)
                .onClick.AddListener(() => tutorial.SetActive(false));

            pm.pausePanel = pausePanel;
            Label("Paused", pausePanel.transform, "PAUSED");
            Button("Resume", pausePanel.transform, "RESUME", ui.resumeButtonClick)
                .onClick.AddListener(() => pausePanel.SetActive(false));
            Button("Pause Restart", pausePanel.transform, "RESTART", ui.restartButtonClick);
            Button("Pause Menu", pausePanel.transform, "MENU", ui.returnButtonClick);

            // The stage-up: the unlock panel, then the flash over the rays.
            GameObject unlock = Obj("Unlock Panel", canvas, false);
            ui.unlockSprite = Picture("Unlock Sprite", unlock.transform);
            ui.unlockString = Label("Unlock Text", unlock.transform);
            gm.InGamePanel = ui.InGamPanel = unlock;
            // Stage Up Rays gets a blank sprite of that name and starts hidden.
            gm.animBg = Picture("Stage Up Rays", canvas, "Stage Up Rays", false).gameObject;
            gm.blackScreen = pm.blackScreen = Add<Animator>("Black Screen", canvas);

            GameObject over = Obj("Game Over Panel", canvas, false);
            Label("Game Over Title", over.transform, "GAME OVER");
            GameOverUI overUI = over.AddComponent<GameOverUI>();
            overUI.score = Label("Final Score", over.transform);
            overUI.highScore = Label("Best Score", over.transform);
            Button("Game Over Restart", over.transform, "RESTART", ui.restartButtonClick);
            Button("Game Over Menu", over.transform, "MENU", ui.returnButtonClick);
            Button("Rate", over.transform, "RATE", () => ui.ButtonPressed("Rate"));
            Button("Leaderboard", over.transform, "LEADERBOARD", ui.showLeaderBoard);
            pm.gameOverPanel = over;
        }

        // A row: blocks (children 0, 1), the score line (2) and the spike points (3, 4), named after it.
        static GameObject Row(GameObject row, Sprite block)
        {
            ObstacleMovement om = row.AddComponent<ObstacleMovement>();
            om.moveSpeed = 0.5f;
            om.TowardsLimit = 4.6f;
            om.AwayLimit = 5.6f;
            // The blocks sit at x -2.8 and +2.8, tagged obstacle1 with solid colliders. The score
            // line is a trigger at the row's centre, between them.
            foreach (var (side, x) in new[] { ("Left", -2.8f), ("Right", 2.8f) })
            {
                GameObject b = Obj(row.name + side, row.transform, tag: "obstacle1");
                b.transform.localPosition = new Vector3(x, 0f, 0f);
                b.AddComponent<SpriteRenderer>().sprite = block;
                b.AddComponent<BoxCollider2D>();
            }
            GameObject line = Obj(row.name + "Score", row.transform);
            line.transform.localPosition = Vector3.zero;
            line.AddComponent<BoxCollider2D>().isTrigger = true;
            line.AddComponent<ScoreTrigger>();
            for (int i = 1; i <= 2; i++)
            {
                // Relative to the row, SpikePoint1 is at (-1.2, 2.4) and SpikePoint2 is at (1.2,
                // 2.4).
                Obj(row.name + "SpikePoint" + i, row.transform).transform.localPosition = new Vector3(i == 1 ? -1.2f : 1.2f, RowGap / 2f, 0f);
            }
            return row;
        }

        static GameObject Spike(GameObject g, Sprite spk1, Sprite spk2)
        {
            g.tag = "spk";
            g.AddComponent<SpriteRenderer>().sprite = spk1;
            g.AddComponent<BoxCollider2D>();
            SpikeController sc = g.AddComponent<SpikeController>();
            sc.spk1 = spk1;
            sc.spk2 = spk2;
            sc.rotSpeed = 2f;
            return g;
        }

        static objectPool Pool(string name, GameObject prefab, int amount)
        {
            objectPool pool = Add<objectPool>(name);
            pool.Pobj = prefab;
            pool.Pamount = amount;
            return pool;
        }

        static Sprite[] Sprites(string prefix)
        {
            // This makes seven sprites numbered from 1, so "Block " gives "Block 1" to "Block 7".
            return Enumerable.Range(1, 7).Select(i => Blank(prefix + i)).ToArray();
        }

        // A private [SerializeField] field, as the inspector sets it.
        static void SetPrivate(object target, string field, object value)
        {
            // GetField returns null when the type has no such private instance field, and SetValue
            // then throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
