// Stand-in for the app's backend: runs BackendServer from the command line (--port N --data path).
namespace Meldabex.Server
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var port = 0;
            string data = null;
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[++i]);
                }
                else if (args[i] == "--data")
                {
                    data = args[++i];
                }
            }
            if (data == null)
            {
                Console.Error.WriteLine("usage: Server --data <file.json> [--port N]");
                Environment.Exit(2);
            }

            await using var server = await BackendServer.StartAsync(data, port);
            Console.WriteLine(server.Url);
            await server.WaitForShutdownAsync();
        }
    }
}
