// The community jobs against the level server's stand-in, started in-process on a temp folder:
// sign-in (J6), the community list and playing (J5), upload from the editor (J27) and removing one's
// own level from the game (J33).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class CommunityTests : IDisposable
	{
		/// <summary>
		/// Shared by every step of a test. The constructor puts the server folder under its Data
		/// folder, and Dispose is called on it after the server has stopped.
		/// </summary>
		readonly Play p;
		/// <summary>
		/// Stopped in Dispose. Two tests also stop it partway through, to play a server that is out
		/// of reach.
		/// </summary>
		readonly LevelServer.Server server;
		/// <summary>
		/// Folder the server was started on. Tests write accounts.txt, levels.txt and the lev and
		/// lev_im level files straight into it, and read them back to see what the game changed.
		/// </summary>
		readonly string srv;

		/// <summary>
		/// xUnit builds a new instance for each test, so each test starts with its own server and a
		/// fresh accounts file.
		/// </summary>
		public CommunityTests()
		{
			p = new Play();
			srv = Path.Combine(p.Data, "server");
			server = Example.Program.StartServer(srv);
			// Two accounts, one per line as name, tab, password. J6 checks that a registration
			// appends a line of the same form after ann's.
			File.WriteAllText(Path.Combine(srv, "accounts.txt"), "bob\tpw\nann\tpa\n");
		}

		public void Dispose()
		{
			server.Stop();
			p.Dispose();
		}

		/// <summary>Saved settings of a player who has signed in before.</summary>
		void Saved(string login, string password)
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "settings"),
				"{\"help_editor\":1,\"camera\":-20.0,\"r\":2,\"login\":\"" + login + "\",\"password\":\"" + password + "\"}");
		}

		/// <summary>A level in that folder (lev on the server, levels of the player) with a 64x32 preview.</summary>
		static byte[] Level(string folder, string name)
		{
			// The returned bytes are the compressed ones written to disk, so tests can compare
			// them with what the game loads or the server stores.
			byte[] level = LZMAtools.CompressByteArrayToLZMAByteArray(Resources.Load<TextAsset>("Levels/track17").bytes);
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(Path.Combine(folder, name), level);
			// 64x32 so that J5 can check the preview width of 64 in the list.
			File.WriteAllBytes(Path.Combine(folder, name + ".jpg"), new Texture2D(64, 32).EncodeToJPG());
			return level;
		}

		/// <summary>A level on the server by that author.</summary>
		byte[] Publish(string name, string user)
		{
			byte[] level = Level(Path.Combine(srv, "lev"), name);
			// File.Move does not create lev_im, so this relies on that folder already being under
			// srv. The listed pictures are read from there.
			File.Move(Path.Combine(srv, "lev", name + ".jpg"), Path.Combine(srv, "lev_im", name + ".jpg"));
			// Lines are appended in call order. J5 shows the list newest first, so the last
			// published level lands in L0.
			File.AppendAllText(Path.Combine(srv, "levels.txt"), name + "\t" + user + "\n");
			return level;
		}

		/// <summary>
		/// Texts of every Text under the object, in hierarchy order. For a list row that is the
		/// level name, then its author.
		/// </summary>
		string[] Texts(string name) { return p.Find(name).GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }
		string ServerLevels { get { return File.ReadAllText(Path.Combine(srv, "levels.txt")); } }
		static string Scene { get { return SceneManager.GetActiveScene().name; } }

		[Fact]
		public void J6_SavedLoginSignsInLogoutClearsItAndThePanelsSignInAndRegister()
		{
			// Saved credentials that match accounts.txt, so two frames of the menu are enough for
			// Welcome to show bob.
			Saved("bob", "pw");
			p.Start("menu");
			p.Run("frames 2");
			Assert.True(p.Find("Welcome").activeSelf);
			Assert.Equal("bob", p.Find("Welcome").GetComponent<Text>().text);
			Assert.False(p.Find("LoginButton").activeSelf);
			InputField field = p.Find("LoginName").GetComponent<InputField>();
			// Filled in beforehand, so the next asserts can show that logging out empties the
			// field.
			field.text = "bob";
			p.Run("click Log");
			Assert.True(p.Find("LoginButton").activeSelf && p.Find("CreateAccount").activeSelf && !p.Find("Welcome").activeSelf);
			Assert.Equal("", field.text);
			Assert.Contains("\"login\":\"\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings")));
			RapidBlurEffect blur = p.Find("character").GetComponent<RapidBlurEffect>();
			// Each panel must turn the character's blur on when opened and off when closed.
			foreach (string panel in new[] { "Login", "Register" })
			{
				p.Run("click " + (panel == "Login" ? "LoginButton" : "CreateAccount"));
				Assert.True(p.Find(panel).activeSelf && blur.enabled);
				p.Run("click " + panel + "Close");
				Assert.False(p.Find(panel).activeSelf || blur.enabled);
			}
			// ann is already in accounts.txt, so the registration is refused: the panel and blur
			// stay and no one is welcomed.
			p.Run("click CreateAccount", "fill RegisterName ann", "fill RegisterPassword x", "click RegisterSend", "frames 2");
			Assert.True(p.Find("Register").activeSelf && blur.enabled && !p.Find("Welcome").activeSelf);
			// The password x is still in its field from the refused attempt, so only the name
			// changes.
			p.Run("fill RegisterName cy", "click RegisterSend", "frames 2");
			Assert.False(p.Find("Register").activeSelf || blur.enabled);
			Assert.Equal("cy", p.Find("Welcome").GetComponent<Text>().text);
			Assert.Contains("\"login\":\"cy\",\"password\":\"x\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings")));
			Assert.EndsWith("ann\tpa\ncy\tx\n", File.ReadAllText(Path.Combine(srv, "accounts.txt")));
			p.Run("click Log", "click LoginButton", "fill LoginName bob", "fill LoginPassword pw", "click LoginSend", "frames 2");
			Assert.False(p.Find("Login").activeSelf || blur.enabled);
			Assert.Equal("bob", p.Find("Welcome").GetComponent<Text>().text);
			Assert.Empty(p.Errors);
		}

		[Fact]
		public void WrongPasswordLogsOutAndAServerOutOfReachKeepsTheSavedLogin()
		{
			// A password that does not match bob's line in accounts.txt.
			Saved("bob", "nope");
			p.Start("menu");
			p.Run("frames 2", "click Community", "frames 2");
			Assert.False(p.Find("Welcome").activeSelf);
			Assert.True(p.Find("LoginButton").activeSelf);
			// The sign-in fails, so the community list (SelectEditor) never opens and a popup
			// explains why.
			Assert.StartsWith("You will not be able", p.Find("PopupText").GetComponent<Text>().text);
			Assert.False(p.Find("SelectEditor").activeSelf);
			// With the server stopped, even correct saved credentials cannot sign in. Welcome
			// stays hidden, yet the saved login is not dropped.
			server.Stop();
			Saved("bob", "pw");
			p.Start("menu");
			p.Run("frames 2");
			Assert.False(p.Find("Welcome").activeSelf);
			Assert.Equal("bob", GB.Login);
		}

		[Fact]
		public void J5_CommunityListPagesAndPlays()
		{
			byte[] lev5 = null;
			for (int i = 1; i <= 30; i++)
			{
				// lev30's author ann_b checks that an underscore is shown as a space.
				byte[] level = Publish("lev" + i, i == 30 ? "ann_b" : "ann");
				if (i == 5) lev5 = level;
			}
			Saved("bob", "pw");
			p.Start("menu");
			p.Run("frames 2", "click Community", "frames 15");
			Assert.Equal(new[] { "lev30", "ann b" }, Texts("L0"));
			Assert.Equal(64, p.Find("L0").GetComponentsInChildren<Image>()[1].sprite.texture.width);
			// The first page fills L0 to L24, lev30 down to lev6. L25 does not exist until the
			// list is moved further.
			Assert.Equal("lev6", Texts("L24")[0]);
			Assert.Null(p.Find("L25"));
			p.Run("button down", "button down", "button down", "button down", "frames 2");
			// After four moves down, the next page is there: lev5 to lev1 in L25 to L29.
			Assert.Equal("lev5", Texts("L25")[0]);
			Assert.Equal("lev1", Texts("L29")[0]);
			p.Run("button down", "button Submit", "frames 10");
			// The submitted entry is lev5, the one shown in L25. The game receives exactly the
			// bytes Publish stored.
			Assert.Equal(lev5, GB.LoadLevel);
			Assert.Equal(new[] { "lev5", "ann", "community", "game" }, new[] { GB.LevelName, GB.LevUser, GB.Perehod, Scene });
			Assert.True(p.Find("Objects").GetComponentsInChildren<RageSpline>().Length >= 2);
			p.Run("button Cancel");
			Assert.True(p.Find("PauseCommunityMenu").activeSelf);
			// bob is not the author of lev5, so the delete button in the pause menu is absent.
			Assert.Null(GameObject.Find("DeleteCommLog"));
			p.Run("click ExitComm", "frames 15");
			Assert.True(p.Find("SelectEditor").activeSelf);
			Assert.Equal("lev30", Texts("L0")[0]);
			// With lev30's file gone, playing it fails. The scene stays on the menu, the list
			// stays as it was, and no error is logged.
			File.Delete(Path.Combine(srv, "lev", "lev30"));
			p.Run("button Submit", "frames 10");
			Assert.Equal("menu", Scene);
			Assert.Equal("lev30", Texts("L0")[0]);
			Assert.Empty(p.Errors);
		}

		[Fact]
		public void J5_APageThatFailsLeavesTheListMoving()
		{
			// 55 levels make three pages of 25, 25 and 5.
			for (int i = 1; i <= 55; i++) Publish("lev" + i, "ann");
			Saved("bob", "pw");
			p.Start("menu");
			p.Run("frames 2", "click Community", "frames 15");
			for (int i = 0; i < 8; i++) p.Run("button down");
			// The server goes away after eight moves, so the third page cannot be fetched. The
			// moves that follow must still work on what is loaded.
			server.Stop();
			p.Run("button down", "button down", "button up", "button down");
			Assert.Equal(1.1f, p.Find("L45").transform.localScale.x);
			Assert.Null(p.Find("L50"));
		}

		[Fact]
		public void J27_UploadSendsTheLevelThatThenShowsInTheList()
		{
			Saved("bob", "pw");
			byte[] level = Level(p.Levels, "my_track");
			// Set by hand, since the editor is opened directly without passing through the menu's
			// sign-in.
			GB.Login = "bob";
			GB.password = "pw";
			GB.LevelName = "my_track";
			GBgame.load_level = false;
			p.Start("editor");
			p.Run("frames 2", "click Button_upload");
			Assert.Equal("Are you sure want to upload this level?", p.Find("PopupText").GetComponent<Text>().text);
			p.Run("click PopupRight", "frames 2");
			Assert.Equal(level, File.ReadAllBytes(Path.Combine(srv, "lev", "my_track")));
			Assert.True(File.Exists(Path.Combine(srv, "lev_im", "my_track.jpg")));
			p.Start("menu");
			p.Run("frames 2", "click Community", "frames 15");
			// The underscore in my_track shows as a space.
			Assert.Equal(new[] { "my track", "bob" }, Texts("L0"));
			Assert.Empty(p.Errors);
		}

		[Fact]
		public void J33_OwnLevelIsRemovedFromThePauseMenu()
		{
			// Published last, mine is at L0, so the Submit below plays bob's own level.
			Publish("other", "ann");
			Publish("mine", "bob");
			Saved("bob", "pw");
			p.Start("menu");
			p.Run("frames 2", "click Community", "frames 15", "button Submit", "frames 10", "button Cancel");
			Assert.Equal("game", Scene);
			// Because bob wrote the level, Cancel opens the pause menu with the delete button.
			Assert.True(p.Find("PauseCommunityMenuLogin").activeSelf);
			p.Run("click DeleteCommLog", "click PopupRight", "frames 15");
			// The delete removes both the levels.txt line and the file. The game then returns to
			// the list, where only other is left.
			Assert.DoesNotContain("mine", ServerLevels);
			Assert.False(File.Exists(Path.Combine(srv, "lev", "mine")));
			Assert.Equal("menu", Scene);
			Assert.True(p.Find("SelectEditor").activeSelf);
			Assert.Equal("other", Texts("L0")[0]);
			Assert.Null(p.Find("L1"));
			Assert.Empty(p.Errors);
		}
	}
}
