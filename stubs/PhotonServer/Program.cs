// The Photon cloud stand-in: the console entry point that starts the Relay and waits.
using System;
using System.Threading;

namespace PhotonServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5055;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: PhotonServer [PORT]");
				return 2;
			}
			using (Relay relay = Relay.Start(port))
			{
				relay.Log = Console.WriteLine;
				Console.WriteLine("listening on 127.0.0.1:" + relay.Port);
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}
	}
}
