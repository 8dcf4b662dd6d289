/*
 * Connects the process to Host. It makes the data folder, builds one Host for the whole run, and
 * the using block disposes it when the loop ends, including when an uncaught exception ends it.
 */
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    // Starts the game: settings come from environment variables (GAME_DATA_DIR, GAME_SERVER_URL,
    // GAME_CHALLENGES, GAME_ACCOUNT_ID, GAME_ACCOUNT_NAME, GAME_DEVICE=handheld); input lines come
    // on standard input until it ends or the game quits.
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-data");
            // The folder is created before Host gets its path, whether the path came from
            // GAME_DATA_DIR or from the default under local application data.
            Directory.CreateDirectory(data);
            string accountId = Environment.GetEnvironmentVariable("GAME_ACCOUNT_ID") ?? "player-1";
            string accountName = Environment.GetEnvironmentVariable("GAME_ACCOUNT_NAME") ?? "Player One";
            using (Host host = new Host(data, Environment.GetEnvironmentVariable("GAME_SERVER_URL"),
                Environment.GetEnvironmentVariable("GAME_CHALLENGES"), accountId, accountName))
            {
                if (Environment.GetEnvironmentVariable("GAME_DEVICE") == "handheld")
                {
                    // The device type is set after Host is made, so the constructor's first frame
                    // runs with the default type. Taps read the type only when they happen.
                    SystemInfo.deviceType = DeviceType.Handheld;
                }
                string line;
                while (!host.Quit && (line = Console.ReadLine()) != null)
                {
                    try
                    {
                        // Bad commands throw ArgumentException, whose message is printed so the
                        // loop can go on. Any other exception ends the run.
                        host.Run(line);
                    }
                    catch (ArgumentException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
        }
    }
}
