// Stand-in for the game's server (the real PHP server is not available): runs the stand-in alone.
namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string file = args.Length > 1 ? args[1] : null;
            using (Server server = Server.Start(port, file))
            {
                Console.WriteLine("game server stand-in listening on " + server.BaseUrl);
                Console.In.ReadToEnd();
            }
        }
    }
}
