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
			// Arguments are read as flag–value pairs. An unknown flag, a missing value or any
			// unknown variant name prints the usage and returns 2. Variant names are trimmed and
			// matched case-insensitively, so "--variants allocentric, EgoCentric" is accepted.
			for (int i = 0; i < args.Length; i += 2)
			{
				var value = i + 1 < args.Length ? args[i + 1] : null;
				TrainingVariant variant;
				if (value != null && args[i] == "--data") data = value;
				else if (value != null && args[i] == "--server") server = value;
				else if (value != null && args[i] == "--variants" && value.Split(',').All(v => Enum.TryParse(v.Trim(), true, out variant)))
					variants = value.Split(',').Select(v => (TrainingVariant)Enum.Parse(typeof(TrainingVariant), v.Trim(), true)).ToArray();
				else
				{
					Console.Error.WriteLine("usage: Host [--data DIR] [--variants AlloCentric,EgoCentric,NoLandMark] [--server URL]");
					return 2;
				}
			}
			var host = new GameHost(data, variants, server);
			string line;
			// The loop ends when the game has quit or standard input ends. Empty outputs are not
			// printed.
			while (!host.Quit && (line = Console.ReadLine()) != null)
			{
				var output = host.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			return 0;
		}
	}
}
