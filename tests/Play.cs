// Test helper: a fresh player on an empty data folder, with the host's scenes, driven by the host's
// commands; it records what the scripts log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class Play : IDisposable
	{
		public readonly string Data = Path.Combine(Path.GetTempPath(), "dr-test-" + Guid.NewGuid().ToString("N"));
		public readonly List<string> Log = new List<string>();
		public readonly List<string> Errors = new List<string>();

		public Play()
		{
			Host.Reset();
			// No test reaches the real level server: without the stand-in, requests are refused on loopback.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
			Application.persistentDataPath = Path.Combine(Data, "player");
			Directory.CreateDirectory(Application.persistentDataPath);
			Application.logMessageReceived += Record;
			Example.Scenes.RegisterAll();
			Fresh();
		}

		/// <summary>The game's statics as a new run of the game has them: they outlive a scene, and so a test.</summary>
		static void Fresh()
		{
			StartGame.SettingsJSON = new SettingsClass();
			GB.Login = GB.password = GB.Perehod = GB.LevelMenu = GB.LevelName = GB.LevUser = null; GB.Rage = null;
			GB.CameraZoom = -20f; GB.Depth = 0; GB.Grid_on = GB.dead = false; GB.ads = 0;
			GBgame.load_level = FinishCollision.fin = join.upal = false;
			SelectMenu.showMenu = "main";
			GameUI.showMenu = "pause";
			SelectLevel.d_levels = new data_levels();
			SelectLevelCommunity.d_levels = new data_levels();
			Draw_my.object_sel.Clear(); Draw_my.tool = "select"; Draw_my.AddPoint = 0; Drag.dragging = false;
			Lean.LeanTouch.Fingers.Clear();
		}

		void Record(string text, string stack, LogType type)
		{
			Log.Add(text);
			if (type == LogType.Exception || type == LogType.Error) Errors.Add(text);
		}

		public string Levels { get { return Path.Combine(Application.persistentDataPath, "levels"); } }
		public void Start(string scene) { Host.StartScene(scene); }
		public void Run(params string[] commands) { foreach (string c in commands) Example.Commands.Run(c); }
		public GameObject Find(string name) { return GameObject.Find(name) ?? Host.FindAny(name); }

		/// <summary>The editor on a fresh player (settings with the help seen unless help is 0) opening level.</summary>
		public static Play Editor(string level = "lev", int help = 1)
		{
			Play p = new Play();
			Directory.CreateDirectory(p.Levels);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings"), "{\"help_editor\":" + help + "}");
			GB.LevelName = level;
			p.Start("editor");
			p.Run("frames 2");
			return p;
		}

		// World x, y on the drawing plane as a pointer command (the camera shows 54 pixels a unit).
		public static string At(float x, float y) { return "mouse " + (960 + x * 54) + " " + (540 + y * 54); }

		public void Dispose()
		{
			Application.logMessageReceived -= Record;
			Host.Reset();
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
