// Stand-in for the game's servers, which can't be had here: one console program that runs one of them on 127.0.0.1,
// at the port the game's settings name.   dotnet run --project stubs/Servers -- NAME [ARGS]
using System;

public static class Servers
{
	public static int Main(string[] args)
	{
		switch (args.Length > 0 ? args[0] : string.Empty)
		{
		case "gift": return GiftServer.Command(args);
		case "sale": return SaleServer.Command(args);
		case "ranking": return RankingServer.Run(args);
		default:
			Console.Error.WriteLine("usage: Servers NAME [ARGS]");
			return 2;
		}
	}
}
