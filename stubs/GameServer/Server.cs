// Stand-in for the game's server (the real PHP server is not available): answers the game
// scripts' HTTP requests on 127.0.0.1, keeping players and entries in memory.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace GameServer
{
    public class Server : IDisposable
    {
        private class Player
        {
            public string Name;
            public string RefCode;
            public int Referrals;
            public Dictionary<string, string> Details = new Dictionary<string, string>();
        }

        private class Entry
        {
            public string GoogleId;
            public long Score;
            public long Stage;
        }

        private class Challenge
        {
            public Dictionary<string, string> Fields = new Dictionary<string, string>();
            public DateTime Deadline;
            public List<Entry> Entries = new List<Entry>();
        }

        private readonly object stateLock = new object();
        private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        private readonly List<Challenge> challenges = new List<Challenge>();
        private HttpListener listener;

        public string BaseUrl { get; private set; }

        public static Server Start(int port = 0, string challengesFile = null)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Server server = new Server();
            server.LoadChallenges(challengesFile ?? Path.Combine(AppContext.BaseDirectory, "challenges.txt"));
            server.BaseUrl = "http://127.0.0.1:" + port + "/";
            server.listener = new HttpListener();
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            Task.Run(server.Loop);
            return server;
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void LoadChallenges(string file)
        {
            foreach (string line in File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")))
            {
                Challenge challenge = new Challenge();
                foreach (string part in line.Trim().Split('|'))
                {
                    int colon = part.IndexOf(':');
                    challenge.Fields[part.Substring(0, colon)] = part.Substring(colon + 1);
                }
                challenge.Deadline = DateTime.ParseExact(
                    challenge.Fields["deadline_date"] + " " + challenge.Fields["deadline_time"], "dd-MM-yyyy HH:mm",
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                challenges.Add(challenge);
            }
        }

        private async Task Loop()
        {
            while (true)
            {
                try
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    _ = Task.Run(() => Serve(context));
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                Console.WriteLine("game server: " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
                var form = HttpUtility.ParseQueryString(body);
                Func<string, string> field = name => form[name] ?? context.Request.QueryString[name] ?? "";
                string answer;
                lock (stateLock)
                {
                    answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), field);
                }
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "text/plain";
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }

        private string Answer(string path, Func<string, string> field)
        {
            string id = field("googleId");
            players.TryGetValue(id, out Player player);
            switch (path)
            {
                case "createUser":
                    if (id == "")
                    {
                        return "1";
                    }
                    if (player == null)
                    {
                        players[id] = player = new Player { RefCode = NewRefCode() };
                    }
                    player.Name = field("username");
                    return "0";
                case "checkUser":
                    return player != null ? "0" : "1";
                case "getAmount":
                    if (player == null)
                    {
                        return "";
                    }
                    long amount = challenges.Where(c => Winner(c) == id).Sum(c => Number(c.Fields["prize_money"]));
                    int open = challenges.Count(c => DateTime.UtcNow < c.Deadline && c.Entries.Any(e => e.GoogleId == id));
                    return player.RefCode + ";" + amount + ";" + open;
                case "updateDetails":
                    if (player == null)
                    {
                        return "1";
                    }
                    foreach (string key in new[] { "high_score", "paytm_no", "paytm_email", "paypal_id", "paypal_email" })
                    {
                        player.Details[key] = field(key);
                    }
                    return "0";
                case "getChallenges":
                    string[] keys = { "sno", "rules", "prize_money", "deadline_date", "deadline_time" };
                    return string.Concat(challenges.Select(c => string.Join("|", keys.Select(k => k + ":" + c.Fields[k])) + ";"));
                case "winners":
                    return string.Join(";", challenges.Select(c => Winner(c) is string w ? players[w].Name : "NULLVALUE"));
                case "refer":
                    Player owner = players.Values.FirstOrDefault(p => p.RefCode == field("referral"));
                    if (owner == null || owner == player)
                    {
                        return "invalid";
                    }
                    owner.Referrals++;
                    return "valid";
            }
            Challenge challenge = challenges.FirstOrDefault(c => "ch" + c.Fields["sno"] == path);
            if (challenge == null)
            {
                return null;
            }
            if (player == null)
            {
                return "1";
            }
            Entry entry = new Entry { GoogleId = id, Score = Number(field("high_score")), Stage = Number(field("highest_stage")) };
            int index = challenge.Entries.FindIndex(e => e.GoogleId == id);
            if (index < 0)
            {
                challenge.Entries.Add(entry);
            }
            else if (Rank(path, entry).CompareTo(Rank(path, challenge.Entries[index])) > 0)
            {
                challenge.Entries[index] = entry;
            }
            return "0";
        }

        private string Winner(Challenge challenge)
        {
            if (DateTime.UtcNow < challenge.Deadline || challenge.Entries.Count == 0)
            {
                return null;
            }
            string path = "ch" + challenge.Fields["sno"];
            return challenge.Entries.Aggregate((best, e) => Rank(path, e).CompareTo(Rank(path, best)) > 0 ? e : best).GoogleId;
        }

        private (long, long) Rank(string path, Entry entry)
        {
            return path switch
            {
                "ch3" => (entry.Stage, entry.Score),
                "ch4" => (players[entry.GoogleId].Referrals, 0),
                _ => (entry.Score, 0),
            };
        }

        private static long Number(string text)
        {
            return long.TryParse(text, out long value) ? value : 0;
        }

        private string NewRefCode()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            string code;
            do
            {
                code = new string(Enumerable.Range(0, 6).Select(_ => chars[Random.Shared.Next(chars.Length)]).ToArray());
            }
            while (players.Values.Any(p => p.RefCode == code));
            return code;
        }
    }
}
