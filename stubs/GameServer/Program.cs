// The game server stand-in: the console entry point that starts the Server and waits.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer [PORT]");
				return 2;
			}
			using (Server server = Server.Start(port))
			{
				server.Log = Console.WriteLine;
				Console.WriteLine("listening on 127.0.0.1:" + server.Port);
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}
	}
}
