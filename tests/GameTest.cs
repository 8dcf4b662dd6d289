using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts the game as the example does, with its own save folder and server stand-in,
    // and reads what the game and the stand-ins write.
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();
        protected readonly string dataDir = Directory.CreateTempSubdirectory("game-test").FullName;
        protected Host host;

        protected GameTest()
        {
            Console.SetOut(output);
        }

        protected Host Start(string challengesFile = null, string accountId = "player-1", string accountName = "Player One", string serverUrl = null)
        {
            host?.Dispose();
            host = new Host(dataDir, serverUrl, challengesFile, accountId, accountName);
            return host;
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                host.Run(line);
            }
        }

        // Straight to the menu at the next start: the disclaimer accepted, the challenges visited.
        protected void WriteFirstVisitDone()
        {
            File.WriteAllText(Path.Combine(dataDir, "GameData.dat"), "{\"F_disclaimer\":true,\"F_firstTime\":false}");
        }

        // A form posted to the game server as the scripts post it.
        protected static string Post(string url, string form)
        {
            using HttpClient http = new HttpClient();
            StringContent content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
            return http.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
        }

        protected static T Find<T>(string name) where T : Component
        {
            return Host.Named(name).GetComponent<T>();
        }

        public void Dispose()
        {
            host?.Dispose();
            Console.SetOut(console);
            Directory.Delete(dataDir, true);
        }
    }
}
