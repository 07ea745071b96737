// The program's entry: reads the options, boots the game and feeds it the lines of standard input.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string dataDir = "save";
		int seed = Environment.TickCount & 0x7fffffff;
		bool seedGiven = false;
		string scene = null;

		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
			{
				dataDir = args[++i];
			}
			else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed))
			{
				seedGiven = true;
				i++;
			}
			else if (args[i].StartsWith("--"))
			{
				Console.WriteLine("usage: Game [--data DIR] [--seed N] [Boot|GameScene|tk2dDemo]");
				return;
			}
			else
			{
				scene = args[i];
			}
		}

		if (!seedGiven)
		{
			Console.WriteLine("seed " + seed);
		}

		GameHost.Boot(dataDir, seed, scene);

		// Piped lines are echoed so that the log reads as a session.
		bool piped = Console.IsInputRedirected;
		while (true)
		{
			if (!piped)
			{
				Console.Write("> ");
			}
			string line = Console.ReadLine();
			if (line == null)
			{
				break;
			}
			if (piped && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			try
			{
				if (!GameHost.Execute(line))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + e);
			}
		}
	}
}
