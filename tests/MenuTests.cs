// The menu's jobs through the host's menu scene and commands: first start and settings (J1), the
// main menu (J2), the local level lists (J3, J4), the background (J7) and the scene buttons (J8).
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Reads a file as the game stores levels: LZMA bytes decompressed, then decoded as UTF-8.
		/// </summary>
		static string Unpack(string file) { return Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(file))); }
		static string Settings { get { return Path.Combine(Application.persistentDataPath, "settings"); } }
		static string Label(GameObject g) { return g.GetComponentInChildren<Text>().text; }
		/// <summary>
		/// Takes the second Image under the cell as its preview.
		/// </summary>
		static Image Preview(GameObject cell) { return cell.GetComponentsInChildren<Image>()[1]; }
		static string Scene { get { return SceneManager.GetActiveScene().name; } }

		[Fact]
		public void J1_FirstStartInstallsTheSampleLevelAndGreets()
		{
			using (Play p = new Play())
			{
				p.Start("menu");
				p.Run("frames 1");
				// On a first start the sample level track17 and its jpg preview are written, with
				// at least two shapes of at least two points each and the player apart from the
				// finish.
				SaveClass level = JsonUtility.FromJson<SaveClass>(Unpack(Path.Combine(p.Levels, "track17")));
				Assert.True(level.obj.Count >= 2 && level.obj.All(o => o.v.Length >= 2));
				Assert.NotEqual(level.player, level.fin);
				Assert.True(File.Exists(Path.Combine(p.Levels, "track17.jpg")));
				Assert.True(File.Exists(Settings));
				Assert.StartsWith("Welcome", Label(p.Find("Popup")));
				Assert.Equal("okay", Label(p.Find("PopupMiddle")));
				Assert.False(p.Find("PopupLeft").activeSelf || p.Find("PopupRight").activeSelf);
				// The blur is switched on by hand so the click can show that closing the welcome
				// popup turns it off.
				RapidBlurEffect blur = p.Find("character").GetComponent<RapidBlurEffect>();
				blur.enabled = true;
				p.Run("click PopupMiddle");
				Assert.False(p.Find("Popup").activeSelf || blur.enabled);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J1_LaterStartReadsSettingsUpgradesLevelsAndSaves()
		{
			using (Play p = new Play())
			{
				// Two level files: old holds the JSON as plain text and new the same JSON already
				// LZMA-packed; the start is expected to pack old and leave new byte for byte.
				string plain = "{\"cam_pos\":{\"x\":1.0}}";
				byte[] packed = LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(plain));
				Directory.CreateDirectory(p.Levels);
				File.WriteAllText(Path.Combine(p.Levels, "old"), plain);
				File.WriteAllBytes(Path.Combine(p.Levels, "new"), packed);
				// Settings with r of 0 are expected to end as r 2 after the start, with login,
				// password and camera zoom read into the game's fields.
				File.WriteAllText(Settings, "{\"camera\":-30.0,\"r\":0,\"login\":\"bob\",\"password\":\"pw\"}");
				p.Start("menu");
				p.Run("frames 1");
				Assert.Equal(plain, Unpack(Path.Combine(p.Levels, "old")));
				Assert.Equal(packed, File.ReadAllBytes(Path.Combine(p.Levels, "new")));
				Assert.Contains("cam_pos", Unpack(Path.Combine(p.Levels, "track17")));
				Assert.Equal(2, StartGame.SettingsJSON.r);
				Assert.Equal(new object[] { "bob", "pw", -30f }, new object[] { GB.Login, GB.password, GB.CameraZoom });
				GB.Login = "ann";
				GB.password = "secret";
				// SaveSetting is expected to write the changed login and password back to the
				// settings file.
				p.Find("Menu").SendMessage("SaveSetting");
				Assert.Contains("\"login\":\"ann\",\"password\":\"secret\"", File.ReadAllText(Settings));
			}
		}

		[Fact]
		public void J2_MainMenuKeysAndButtons()
		{
			using (Play p = new Play())
			{
				p.Start("menu");
				p.Run("frames 1", "click PopupMiddle");
				Transform play = p.Find("Play").transform, community = p.Find("Community").transform;
				Vector3 home = community.localPosition;
				// The selected entry grows to scale 1.5 and the rest stay at 1.3; after a move the
				// new entry shifts briefly and is home again within 10 frames.
				Assert.Equal(1.5f, play.localScale.x);
				p.Run("button down", "frames 1");
				Assert.Equal(new[] { 1.3f, 1.5f }, new[] { play.localScale.x, community.localScale.x });
				Assert.NotEqual(home, community.localPosition);
				p.Run("frames 10");
				Assert.Equal(home, community.localPosition);

				// Community needs a login, so without one it only opens a please login popup and
				// the menu stays on main.
				p.Run("button Submit");
				Assert.Contains("please login", Label(p.Find("Popup")));
				Assert.Equal("main", SelectMenu.showMenu);
				Assert.False(p.Find("SelectEditor").activeSelf);

				p.Run("click PopupMiddle", "button down", "button Submit", "frames 20");
				Assert.Equal("editor", SelectMenu.showMenu);
				p.Run("button Cancel");
				Assert.Equal("main", SelectMenu.showMenu);
				p.Run("click Editor", "frames 20", "click Back");
				Assert.Equal("main", SelectMenu.showMenu);

				// The moves end on Exit, at scale 1.5, and Submit there asks the host to quit.
				p.Run("button up", "button down", "button down", "button down", "button down", "button Submit");
				Assert.Equal(1.5f, p.Find("Exit").transform.localScale.x);
				Assert.True(Host.quitRequested);

				// The c key in the editor list and its Create button both open the editor scene
				// with no level name.
				p.Run("click Editor", "frames 20", "key c");
				Assert.Equal("editor", Scene);
				Assert.Null(GB.LevelName);
				p.Start("menu");
				p.Run("frames 1", "click Editor", "frames 20", "click Create");
				Assert.Equal("editor", Scene);
			}
		}

		[Fact]
		public void J3_LocalLevelListMovesScrollsAndOpensALevel()
		{
			using (Play p = new Play())
			{
				p.Start("menu");
				p.Run("frames 1");
				// Thirty files plus track17 give 31 cells, L0 to L30; the underscores in the file
				// names show as spaces.
				for (int i = 0; i < 30; i++) File.WriteAllText(Path.Combine(p.Levels, "my_level_" + i), "x");
				p.Run("click Editor", "frames 20");
				GameObject[] cells = Enumerable.Range(0, 31).Select(i => p.Find("L" + i)).ToArray();
				Assert.DoesNotContain(null, cells);
				Assert.Null(p.Find("L31"));
				Assert.Contains(cells, c => Label(c) == "my level 7");
				Assert.Equal(320, Preview(cells.First(c => Label(c) == "track17")).sprite.texture.width);
				// Only track17 has a jpg, so the other cells get no preview sprite.
				Assert.Null(Preview(cells.First(c => Label(c) != "track17")).sprite);
				Transform levs = p.Find("Levels").transform;
				Assert.Equal(-700f, levs.localPosition.y);
				Assert.Equal(-1750f, cells[25].transform.position.y);
				Assert.Equal(1.1f, cells[0].transform.localScale.x);

				// Right then five downs take the selection from cell 0 to 26, which matches rows
				// of five; the list scrolls from -700 to -350 to show it.
				p.Run("button right", "button down", "button down", "button down", "button down", "button down", "frames 60");
				Assert.Equal(new[] { 1f, 1.1f }, new[] { cells[0].transform.localScale.x, cells[26].transform.localScale.x });
				Assert.Equal(-350f, levs.localPosition.y);

				// Reopening rebuilds the list without duplicates, 31 buttons, and the selection
				// starts at L0 again.
				p.Run("click Back", "click Editor", "frames 20");
				Assert.Equal(31, levs.GetComponentsInChildren<Button>().Length);
				Assert.Equal(1.1f, p.Find("L0").transform.localScale.x);
				// The level name is the label with spaces turned back into underscores.
				string name = Label(p.Find("L3")).Replace(' ', '_');
				Assert.Empty(p.Errors);
				p.Run("click L3");
				Assert.Equal("editor", Scene);
				Assert.Equal(name, GB.LevelName);
				// A Loading object is shown in the editor and is gone after 20 frames.
				Assert.NotNull(p.Find("Loading"));
				p.Run("frames 20");
				Assert.Null(p.Find("Loading"));
			}
		}

		[Fact]
		public void J4_SelectLevelCommunityListsTheFilesAndOpensTheGame()
		{
			using (Play p = new Play())
			{
				p.Start("menu-community");
				p.Run("frames 1");
				for (int i = 0; i < 30; i++) File.WriteAllText(Path.Combine(p.Levels, "my_level_" + i), "x");
				// Here the list opens without waiting frames, starts at -740, and keeps five rows
				// 1750 units apart like the editor list.
				p.Run("click Editor");
				GameObject[] cells = Enumerable.Range(0, 31).Select(i => p.Find("L" + i)).ToArray();
				Assert.Null(p.Find("L31"));
				Assert.Equal(320, Preview(cells.First(c => Label(c) == "track17")).sprite.texture.width);
				Assert.Equal(1.1f, cells[0].transform.localScale.x);
				Transform levs = p.Find("Levels").transform;
				Assert.Equal(-740f, levs.localPosition.y);
				Assert.Equal(cells[0].transform.position.y - 1750f, cells[25].transform.position.y);

				p.Run("button down", "button down", "button down", "button down", "button down", "frames 60");
				Assert.Equal(-390f, levs.localPosition.y);
				// The game is expected to get the label itself as the level name, spaces included.
				string name = Label(cells[25]);
				p.Run("button Submit");
				Assert.Equal("game", Scene);
				Assert.Equal(name, GB.LevelName);
			}
		}

		[Fact]
		public void J7_BackgroundSpritesSpawnMoveAndGoAfter20Seconds()
		{
			using (Play p = new Play())
			{
				p.Start("menu");
				p.Run("frames 1");
				Transform canvas = p.Find("BackgroundCanvas").transform;
				GameObject[] first = canvas.Cast<Transform>().Select(t => t.gameObject).ToArray();
				// Four sprites start out, each moving left at 3 to 7 units a second; a fifth joins
				// within 125 frames.
				Assert.Equal(4, first.Length);
				Assert.All(first, g => Assert.InRange(g.GetComponent<Rigidbody2D>().velocity.x, -7f, -3f));
				p.Run("frames 125");
				Assert.Equal(5, canvas.childCount);
				p.Run("frames 1064");
				// The first four live through 1190 frames and are gone by 1210, about 1200 frames,
				// which is 20 seconds at the 1/60 s frames the game timer implies; a destroyed
				// Unity object tests false.
				Assert.All(first, g => Assert.True(g));
				p.Run("frames 20");
				Assert.All(first, g => Assert.False(g));
			}
		}

		[Fact]
		public void J8_SelSceneLoadsTheSceneNamedAndOptionsAsksForAMissingOne()
		{
			using (Play p = new Play())
			{
				p.Start("menu");
				// Options asks for the scene Demo, which fails to load, so the error is logged and
				// the menu stays; Play then loads game.
				p.Run("frames 1", "click Options", "frames 1");
				Assert.Contains(p.Errors, e => e.StartsWith("Scene 'Demo' couldn't be loaded"));
				Assert.Equal("menu", Scene);
				p.Run("click Play");
				Assert.Equal("game", Scene);
			}
		}
	}
}
