// Replacement of the shop server: `dotnet run --project stubs/Server -- 8080` serves on
// http://127.0.0.1:8080/ until stopped.
using System;
using System.Threading;

namespace ShopServer
{
	static class Program
	{
		static void Main (string[] args)
		{
			Server server = Server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
			Console.WriteLine("Shop server replacement on " + server.Address);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
