/*
 * Lets the game be driven by text. The constructor resets the engine, sets the data folder and
 * account, picks or starts a game server, registers the three scene builders and loads scene 0.
 * Each input line then goes through Run, which turns it into a click, typed text, a tap, a physics
 * contact, a wait or a screen dump, and then advances the engine by one frame of 1/60 s. Named and
 * Shown walk the live hierarchy to find objects, and Look prints the visible ones in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

namespace Example
{
    // The engine's part for this game: registers its scenes, runs the frame loop and passes the
    // player's input (lines of text) on.
    public class Host : IDisposable
    {
        public const float FrameLength = 1f / 60f;

        /// <summary>
        /// This is null when a server URL was passed in, so Dispose stops only a server this Host
        /// started itself.
        /// </summary>
        readonly GameServer.Server server;

        public string ServerUrl { get; }

        public Host(string dataPath, string serverUrl = null, string challengesFile = null,
            string accountId = "player-1", string accountName = "Player One")
        {
            // Reset runs before anything is set or registered, so nothing done below is cleared by
            // it.
            Engine.Reset();
            Application.persistentDataPath = dataPath;
            PlayGamesPlatform.DeviceAccountId = accountId;
            PlayGamesPlatform.DeviceAccountName = accountName;
            if (serverUrl == null)
            {
                // Without a URL, a local server is started from the challenges file, which may be
                // null, and its BaseUrl is used.
                server = GameServer.Server.Start(0, challengesFile);
                serverUrl = server.BaseUrl;
            }
            // The URL is made to end in a slash so Scene0 can append endpoint names directly:
            // "srv" becomes "srv/", and "srv/" + "ch1" then gives "srv/ch1".
            ServerUrl = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
            // Scene 0 needs the URL, so its builder is wrapped in a lambda. Scenes 1 and 2 take no
            // arguments.
            Engine.RegisterScene(0, () => Scene0.Build(ServerUrl));
            Engine.RegisterScene(1, Scene1.Build);
            Engine.RegisterScene(2, Scene2.Build);
            SceneManager.LoadScene(0);
            Engine.Frame(FrameLength);
            NPBinding.Utility.RateMyApp.AskForReviewNow();
        }

        public bool Quit
        {
            get { return Engine.QuitRequested; }
        }

        // Runs one input line; after each but wait, one frame runs.
        public void Run(string line)
        {
            // Only the first word is split off. "type Name hello there" gives the command "type"
            // and the rest "Name hello there", and a blank line gives the command "".
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "click":
                    Click(rest);
                    break;
                case "type":
                    Type(rest);
                    break;
                case "tap":
                    // Only "tap right" taps right. Any other rest, including none, taps left.
                    Tap(rest == "right");
                    break;
                case "touch":
                case "part":
                    // Both object names follow the command, one word each, as in "touch Player
                    // Row2Left".
                    string[] pair = rest.Split(' ');
                    GameObject a = Named(pair[0]);
                    GameObject b = Named(pair[1]);
                    if (words[0] == "touch")
                    {
                        Physics2D.Touch(a, b);
                    }
                    else
                    {
                        Physics2D.Part(a, b);
                    }
                    break;
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    // This returns before the frame below, because Wait has already run its own
                    // frames.
                    return;
                case "look":
                    Console.Write(Look());
                    break;
                case "":
                    break;
                default:
                    throw new ArgumentException("unknown input: " + line);
            }
            Engine.Frame(FrameLength);
        }

        public void Wait(float seconds)
        {
            // Seconds are rounded to whole frames: 0.5 s is 30 frames and 0.01 s is 1. The loop
            // also stops early once the game asks to quit.
            for (int i = 0; i < Math.Round(seconds / FrameLength) && !Quit; i++)
            {
                Engine.Frame(FrameLength);
            }
        }

        // A tap on a button (its onClick) or a toggle (flips isOn).
        void Click(string name)
        {
            GameObject g = Named(name);
            // The Toggle is checked first, so an object with both a Toggle and a Button is flipped
            // and its onClick is not called.
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
                return;
            }
            Button button = g.GetComponent<Button>();
            // A disabled button fails the same way as a missing one, so the input loop prints the
            // message instead of clicking.
            if (button == null || !button.interactable)
            {
                throw new ArgumentException(name + " is not a button that can be clicked");
            }
            button.onClick.Invoke();
        }

        void Type(string rest)
        {
            string[] words = rest.Split(' ', 2);
            // The object name is one word. The rest of the line, spaces kept, becomes the field's
            // whole text, and with no text the field is emptied.
            Named(words[0]).GetComponent<InputField>().text = words.Length > 1 ? words[1] : string.Empty;
        }

        // A left or right tap: a mouse button on a desktop, a touch on that half on a handheld.
        void Tap(bool right)
        {
            if (SystemInfo.deviceType == DeviceType.Handheld)
            {
                // On a handheld the tap is a touch at mid-height, a quarter of the width in from
                // the tapped side. For a right tap on a 1080-wide screen that is x 810.
                float x = right ? Screen.width * 0.75f : Screen.width * 0.25f;
                Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(x, Screen.height / 2f) });
            }
            else
            {
                Input.PressMouseButton(right ? 1 : 0);
            }
        }

        // By GameObject name, as GameObject.Find finds it, or a button by the text it shows.
        public static GameObject Named(string name)
        {
            // An exact object name wins over any shown text.
            GameObject g = GameObject.Find(name);
            if (g != null)
            {
                return g;
            }
            // Otherwise the first shown Text in hierarchy order whose words equal the name and
            // whose parent has a Button gives that button. So "click PLAY" finds the "Play" button
            // through its "Play Text" label.
            foreach (Text t in Shown().Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text == name))
            {
                Transform p = t.transform.parent;
                if (p != null && p.GetComponent<Button>() != null)
                {
                    return p.gameObject;
                }
            }
            throw new ArgumentException("nothing named " + name + " is shown");
        }

        static IEnumerable<GameObject> Shown()
        {
            // Each root is walked depth-first, parent before children, so Look and Named see
            // objects in hierarchy order. Inactive objects are dropped only after the whole tree
            // is walked.
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null))
            {
                Collect(root.transform, all);
            }
            return all.Where(g => g.activeInHierarchy);
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform child in t)
            {
                Collect(child, all);
            }
        }

        // What the screen shows: the scene and each active object with something to show.
        public static string Look()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
            foreach (GameObject g in Shown())
            {
                List<string> parts = new List<string>();
                Text text = g.GetComponent<Text>();
                if (text != null)
                {
                    parts.Add("text \"" + text.text + "\"");
                }
                Image image = g.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    parts.Add("image " + image.sprite.name);
                }
                SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
                if (sr != null && sr.sprite != null)
                {
                    parts.Add("sprite " + sr.sprite.name);
                }
                Toggle toggle = g.GetComponent<Toggle>();
                if (toggle != null)
                {
                    parts.Add("toggle " + (toggle.isOn ? "on" : "off"));
                }
                InputField field = g.GetComponent<InputField>();
                if (field != null)
                {
                    parts.Add("field \"" + field.text + "\"");
                }
                Button button = g.GetComponent<Button>();
                if (button != null)
                {
                    parts.Add("button " + (button.interactable ? "enabled" : "disabled"));
                }
                // Objects with none of these parts, such as empty panels, are left out. A button
                // made by Build.Button prints as "  Accept: button enabled", and its label prints
                // on its own line.
                if (parts.Count > 0)
                {
                    sb.AppendLine("  " + g.name + ": " + string.Join(", ", parts));
                }
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            // This stops only a server this Host started.
            server?.Dispose();
        }
    }
}
