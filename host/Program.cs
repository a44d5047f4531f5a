// Host (plays Unity's part, not the game's code): the console start of the game. Reads one command a line from standard input.
using System;
using System.Linq;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "data", server = null;
			TrainingVariant[] variants = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--data": data = args[i + 1]; break;
					case "--server": server = args[i + 1]; break;
					case "--variants":
						variants = args[i + 1].Split(',').Select(v => (TrainingVariant)Enum.Parse(typeof(TrainingVariant), v.Trim(), true)).ToArray();
						break;
					default:
						Console.Error.WriteLine("usage: Host [--data DIR] [--variants A,B] [--server URL]");
						return 2;
				}
			}
			var host = new GameHost(data, variants, server);
			string line;
			while (!host.Quit && (line = Console.ReadLine()) != null)
			{
				var output = host.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
