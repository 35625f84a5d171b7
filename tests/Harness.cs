// Starts the game server stand-in and the game's host with a fresh data folder, and drives the
// game with the host's own commands, as a player would from the start.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	static int s_port;

	public static string data_path;

	// a_save: the server keeps its accounts in server.json in the data folder, as start.sh starts it.
	public static void start(SystemLanguage a_lang = SystemLanguage.English, int a_notice = 0, int a_candy = 0, bool a_save = false)
	{
		data_path = Path.Combine(Path.GetTempPath(), "gametest_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data_path);
		if (s_port == 0)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			s_port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
		}
		string url = "http://127.0.0.1:" + s_port + "/";
		GameServer.Server.Start(url, "1", a_notice, a_candy, a_save ? Path.Combine(data_path, "server.json") : null);
		CnControls.CnInputManager.set_axis("Horizontal", 0f);
		CnControls.CnInputManager.set_axis("Vertical", 0f);
		Host.GameHost.start(url, data_path, a_lang);
		run("wait 2");
	}

	// Runs host commands, one a line, and returns what they printed; a failed command fails the test.
	public static string run(params string[] a_lines)
	{
		string output = "";
		foreach (string line in a_lines)
		{
			string o = Host.GameHost.run_command(line);
			Assert.False(o.StartsWith("error:"), line + " -> " + o);
			output += o + "\n";
		}
		return output;
	}

	// A new account through the failed sign-in, logged in and in the lobby.
	public static void login(SystemLanguage a_lang = SystemLanguage.English, int a_candy = 0)
	{
		start(a_lang, 0, a_candy);
		run("tap LogIn ConncetButtonPress", "wait 2");
	}

	public static string show()
	{
		return run("show");
	}
}
