// The host: plays the engine's part for the game's scripts. It registers the scenes and prefabs,
// starts the level server's stand-in on loopback with .NET's proxy setting pointed at it, starts the
// menu scene (or the scene named by the second argument) and then reads one command a line from
// standard input (see Commands.cs).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string data = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "example-data");
			Application.persistentDataPath = Path.Combine(data, "player");
			Directory.CreateDirectory(Application.persistentDataPath);
			LevelServer.Server server = StartServer(Path.Combine(data, "server"));
			Scenes.RegisterAll();
			Host.StartScene(args.Length > 1 ? args[1] : "menu");
			string line;
			while (!Host.quitRequested && (line = Console.ReadLine()) != null)
			{
				if (!Commands.Run(line)) break;
			}
			server.Stop();
		}

		/// <summary>Starts the level server's stand-in and sends every HTTP request of the scripts to it.</summary>
		public static LevelServer.Server StartServer(string folder)
		{
			LevelServer.Server server = LevelServer.Server.Start(folder);
			HttpClient.DefaultProxy = new WebProxy(server.ProxyUrl);
			return server;
		}
	}
}
