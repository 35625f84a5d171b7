// The start (host/): `Game --url <server url> --data <data folder> [--lang <SystemLanguage>]`, then
// one command a line on standard input (see GameHost), until the end of input or `quit`.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] a_args)
		{
			string url = "http://127.0.0.1:18080/", data = "data", lang = "English";
			for (int i = 0; i + 1 < a_args.Length; i += 2)
			{
				if (a_args[i] == "--url") url = a_args[i + 1];
				else if (a_args[i] == "--data") data = a_args[i + 1];
				else if (a_args[i] == "--lang") lang = a_args[i + 1];
				else
				{
					Console.Error.WriteLine("usage: Game --url <server url> --data <data folder> [--lang <SystemLanguage>]");
					return 2;
				}
			}
			System.IO.Directory.CreateDirectory(data);
			GameHost.start(url, System.IO.Path.GetFullPath(data), (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang, true));

			string line;
			while (!EngineLoop.quit_requested && (line = Console.ReadLine()) != null)
			{
				string output = GameHost.run_command(line);
				if (output.Length > 0)
					Console.WriteLine(output);
			}
			return 0;
		}
	}
}
