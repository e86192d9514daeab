// The editor scene through the host's commands: open, name, draw, edit points, play, rename,
// duplicate, delete and leave a level (J9-J13, J25, J26).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class EditorTests
	{
		/// <summary>
		/// Pointer placed, pressed and released within one Run.
		/// </summary>
		static void Tap(Play p, float x, float y) { p.Run(At(x, y), "down", "up"); }
		// Finger events see the pointer of the frame before, so a last small move lets the drag reach (x1, y1).
		static void Drag(Play p, float x0, float y0, float x1, float y1)
		{
			// The midpoint step gives the drag a move between press and release.
			p.Run(At(x0, y0), "down", At((x0 + x1) / 2, (y0 + y1) / 2), At(x1, y1), At(x1 + 0.01f, y1 + 0.01f), "up");
		}
		static RageSpline Shape(Play p, string name) { return p.Find(name).GetComponent<RageSpline>(); }
		/// <summary>
		/// World position of each spline point, formatted by Vector2.ToString to one decimal, for
		/// example "(4.0, 2.0)". Small float errors disappear in the text comparison.
		/// </summary>
		static string[] Points(RageSpline r) { return r.spline.points.Select(q => (Vector2)r.transform.TransformPoint(q.point)).Select(v => v.ToString()).ToArray(); }
		/// <summary>
		/// Names of every object tagged point.
		/// </summary>
		static string[] Markers() { return GameObject.FindGameObjectsWithTag("point").Select(g => g.name).ToArray(); }
		/// <summary>
		/// Whether the blur on the main camera is on. Panels and the naming keyboard turn it on.
		/// </summary>
		static bool Blur(Play p) { return p.Find("Main Camera").GetComponent<RapidBlurEffect>().enabled; }

		[Fact]
		public void J9_OpenLevel_RebuildsSavedShapesOrReusesKeptOnes()
		{
			using (Play p = Editor("lev", help: 0))
			{
				// help: 0 makes the help show on entry, and the settings then record help_editor
				// as 1.
				Assert.True(p.Find("MenuHelp").activeSelf);
				Assert.Contains("\"help_editor\":1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings")));
				p.Run("click Close", "click Button_box");
				Drag(p, 0, 0, 4, 2);
				p.Run("click Button_color", "slide ColorR 0.5");
				p.Find("Player").transform.position = new Vector3(-3, 1, 0);
				p.Find("Main Camera").transform.position = new Vector3(1, 2, -20);
				p.Run("key p", "frames 2");
				// The box drawn above. Reloading the editor scene without setting a level name
				// reuses this same object and builds no second shape.
				GameObject kept = p.Find("b");
				SceneManager.LoadScene("editor");
				p.Run("frames 2");
				Assert.Same(kept, p.Find("b"));
				Assert.Single(Object.FindObjectsOfType<RageSpline>());
				p.Run("click Button_exit", "frames 2");
				// Leaving through the exit button removes the kept shape.
				Assert.Null(GameObject.Find("b"));

				GB.LevelName = "lev";
				// With the name set, the scene is rebuilt from what was stored at key p. A new
				// object must carry the same points, fill colour, camera and player positions, and
				// the colour button's tint.
				SceneManager.LoadScene("editor");
				p.Run("frames 2");
				RageSpline b = Shape(p, "b");
				Assert.NotSame(kept, b.gameObject);
				Assert.Equal(new[] { "(0.0, 0.0)", "(4.0, 0.0)", "(4.0, 2.0)", "(0.0, 2.0)" }, Points(b));
				Assert.Equal(0.5f, b.fillColor1.r, 3);
				Assert.Equal(0.5f, p.Find("Button_color").GetComponent<UnityEngine.UI.Image>().color.r, 3);
				Assert.Equal(new Vector3(1, 2, -20), p.Find("Main Camera").transform.position);
				Assert.Equal(new Vector3(-3, 1, 0), p.Find("Player").transform.position);
				// Not moved by the test, so (10, 0, 0) comes from the level file or the scene
				// itself.
				Assert.Equal(new Vector3(10, 0, 0), p.Find("Finish").transform.position);
				Assert.False(p.Find("MenuHelp").activeSelf);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J10_NameNewLevel_TypedNameMakesTheLevelAndEmptyIsRefused()
		{
			using (Play p = Editor(null))
			{
				Assert.Equal("create level", p.Find("KeyboardTip").GetComponent<UnityEngine.UI.Text>().text);
				Assert.True(Blur(p));
				p.Run("key return");
				Assert.True(p.Find("KeyboardGroup").activeSelf);
				// Blocks the name my_lev. A space typed in a name becomes an underscore.
				File.WriteAllText(Path.Combine(p.Levels, "my_lev"), "");
				// "my levx" less x gives "my lev", which is refused because my_lev exists. Typing
				// "el" then gives "my level", accepted as my_level.
				p.Run("type my levx", "key backspace", "key return", "type el", "key return");
				Assert.False(p.Find("KeyboardGroup").activeSelf);
				Assert.False(Blur(p));
				Assert.Equal("my_level", GB.LevelName);
				Assert.True(File.Exists(Path.Combine(p.Levels, "my_level")));
				Assert.Empty(p.Errors);
				// The colour button with nothing drawn throws in Draw_my; the host logs it and goes on.
				p.Run("click Button_color");
				Assert.Single(p.Errors);
			}
		}

		[Fact]
		public void J11_BoxAndCircle_PressDragReleaseMakesASelectedShape()
		{
			using (Play p = Editor("lev"))
			{
				p.Run("click Button_box");
				Drag(p, 0, 0, 4, 2);
				RageSpline b = Shape(p, "b");
				Assert.Equal(new[] { "(0.0, 0.0)", "(4.0, 0.0)", "(4.0, 2.0)", "(0.0, 2.0)" }, Points(b));
				// The box's centre is the middle of the drag, ((0+4)/2, (0+2)/2) = (2, 1). The new
				// shape is selected under Centr.
				Assert.Equal(new Vector3(2, 1, 0), b.transform.position);
				Assert.Equal("drag", b.tag);
				Assert.Equal(new[] { b }, Draw_my.object_sel);
				Assert.Equal("Centr", b.transform.parent.name);
				Assert.Equal(4, b.GetComponent<PolygonCollider2D>().points.Length);

				p.Run("click Button_circle");
				Drag(p, -4, -4, -2, -2);
				RageSpline c = Shape(p, "c");
				// A circle dragged from (-4, -4) to (-2, -2) gets one point at the middle of each
				// side of that square.
				Assert.Equal(new[] { "(-3.0, -4.0)", "(-2.0, -3.0)", "(-3.0, -2.0)", "(-4.0, -3.0)" }, Points(c));
				Assert.Equal(new[] { c }, Draw_my.object_sel);
				Assert.NotNull(c.GetComponent<PolygonCollider2D>());
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J12_PolygonAndLine_TapsAddPointsWithMarkersAndFinishRecentres()
		{
			using (Play p = Editor("lev"))
			{
				p.Run("click Button_polygon", "frames 2");
				Tap(p, 0, 0); Tap(p, 4, 0); Tap(p, 4, 3);
				// Each tap leaves three point-tagged objects, so three taps give nine.
				// GB.pointMarker holds only the three named Point n.
				Assert.Equal(9, Markers().Length);
				Assert.Equal(new[] { "Point 0", "Point 1", "Point 2" }, GB.pointMarker.Select(g => g.name));
				Assert.Equal(new Vector3(4, 3, 0), p.Find("Point 2").transform.position);
				p.Run("click Button_create", "frames 10");
				RageSpline poly = Shape(p, "p");
				Assert.Equal(new[] { "(0.0, 0.0)", "(4.0, 0.0)", "(4.0, 3.0)" }, Points(poly));
				// Finishing recentres the shape on the mean of its points: ((0+4+4)/3, (0+0+3)/3)
				// = (8/3, 1).
				Assert.Equal(new Vector2(8 / 3f, 1), (Vector2)poly.transform.position);
				Assert.Empty(Markers());

				p.Run("click Button_line", "frames 2");
				Tap(p, 0, -5); Tap(p, 4, -5);
				// Return finishes the line just as Button_create finishes the polygon. The line's
				// centre is (2, -5), midway between its taps.
				p.Run("key return");
				RageSpline line = Shape(p, "l");
				Assert.Equal(new[] { "(0.0, -5.0)", "(4.0, -5.0)" }, Points(line));
				Assert.Equal(new Vector2(2, -5), (Vector2)line.transform.position);
				Assert.Equal(RageSpline.Outline.Free, line.outline);
				Assert.Empty(Markers());
				// A double tap on the polygon being drawn finishes it (the second tap off the first one's marker).
				p.Run("click Button_polygon", "frames 2");
				// The 20 frames let the double tap time pass, so the next two taps are read
				// together.
				Tap(p, 0, 5); Tap(p, 4, 5); Tap(p, 4, 8); p.Run("frames 20");
				Tap(p, 3, 6); Tap(p, 3.3f, 6);
				Assert.Equal(2, Object.FindObjectsOfType<RageSpline>().Count(r => r.name == "p"));
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J13_EditPoints_DoubleTapDragPointAndHandleShiftInserts()
		{
			using (Play p = Editor("lev"))
			{
				p.Run("click Button_box");
				Drag(p, 0, 0, 4, 2);
				p.Run("click Button_move", "frames 20");
				// A double tap inside the box opens it for point editing under the name b_edit,
				// with three markers for each of its four points.
				Tap(p, 1, 1); Tap(p, 1, 1);
				RageSpline b = Shape(p, "b_edit");
				Assert.Equal(12, Markers().Length);
				Assert.Equal("(4.0, 2.0, 0.0)", p.Find("Point 2").transform.position.ToString());

				Drag(p, 4, 2, 5, 3);
				Assert.Equal("(5.0, 3.0)", Points(b)[2]);
				Assert.Equal("(5.0, 3.0, 0.0)", p.Find("Point 2").transform.position.ToString());
				// Shift and a tap close to the bottom edge insert (2, 0) between points 0 and 1,
				// making five points and fifteen markers.
				p.Run("hold left shift"); Tap(p, 2, 0.1f); p.Run("release left shift");
				Assert.Equal(new[] { "(0.0, 0.0)", "(2.0, 0.0)", "(4.0, 0.0)", "(5.0, 3.0)", "(0.0, 2.0)" }, Points(b));
				Assert.Equal(15, Markers().Length);
				// (3, 0) is a handle one unit right of the new point. Dragging it to (3, -1) sets
				// its out handle to (1, -1) and mirrors the in handle to (-1, 1).
				Drag(p, 3, 0, 3, -1);
				Assert.Equal("(1.0, -1.0) (-1.0, 1.0)", (Vector2)b.spline.points[1].outCtrl + " " + (Vector2)b.spline.points[1].inCtrl);

				p.Run("frames 20");
				// A double tap after the wait closes point editing. The name returns to b, and the
				// five points and handle changes are kept.
				Tap(p, 2, 1.5f); Tap(p, 2, 1.5f);
				Assert.Equal("b", b.name);
				Assert.Equal(5, b.spline.points.Length);
				Assert.Empty(Markers());
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J25_Play_FinishesTheShapeSavesAndLoadsTheGame()
		{
			using (Play p = Editor("lev"))
			{
				p.Run("click Button_polygon", "frames 2");
				Tap(p, 0, 0); Tap(p, 4, 0); Tap(p, 4, 3);
				// The polygon is still being drawn when Play is pressed. It is finished and saved
				// before the game scene loads.
				p.Run("click Button_play", "frames 2");
				Assert.Equal("game", SceneManager.GetActiveScene().name);
				Assert.True(GBgame.load_level);
				SaveClass s = new SaveClass();
				// The level file is LZMA-compressed UTF-8 JSON. Its single object is the polygon,
				// of type "p", with its three points.
				JsonUtility.FromJsonOverwrite(System.Text.Encoding.UTF8.GetString(LZMAtools.DecompressLZMAByteArrayToByteArray(File.ReadAllBytes(Path.Combine(p.Levels, "lev")))), s);
				Assert.Equal("p", s.obj.Single().t);
				Assert.Equal(3, s.obj[0].v.Length);
				Assert.NotNull(GameObject.Find("Objects/p"));
				Assert.Empty(Markers());
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J26_RenameDuplicateDeleteHelpSettingsAndExit()
		{
			using (Play p = Editor(null))
			{
				p.Run("type one", "key return", "click Button_foto", "click Button_box");
				Drag(p, 0, 0, 4, 2);
				// The l key neither locks the box nor reaches the name, so backspace takes the
				// last o and "twoo" becomes "two".
				p.Run("click Button_rename", "type twoo", "key l", "key backspace", "key return");
				Assert.Equal(0, Draw_my.object_sel.Single().locked);
				Assert.Equal("two", GB.LevelName);
				// Button_foto wrote one.jpg earlier, and renaming moves the level and its picture
				// together.
				Assert.Equal(new[] { "two", "two.jpg" }, Directory.GetFiles(p.Levels).Select(Path.GetFileName).OrderBy(f => f));
				p.Run("click Button_duplicate");
				Assert.Equal("duplicate level", p.Find("KeyboardTip").GetComponent<UnityEngine.UI.Text>().text);
				p.Run("type three", "key return");
				Assert.Equal("three", GB.LevelName);
				// Duplicating keeps the old level's files beside the new ones, and editing goes on
				// in three.
				Assert.Equal(new[] { "three", "three.jpg", "two", "two.jpg" }, Directory.GetFiles(p.Levels).Select(Path.GetFileName).OrderBy(f => f));

				p.Run("click Button_help");
				Assert.True(p.Find("MenuHelp").activeSelf && Blur(p));
				p.Run("click Close");
				Assert.False(p.Find("MenuHelp").activeSelf || Blur(p));
				p.Run("click Button_setting");
				Assert.True(p.Find("SettingMenu").activeSelf);
				p.Run("click Button_setting");
				Assert.False(p.Find("SettingMenu").activeSelf);

				p.Run("click Button_delete");
				Assert.Equal("Are you sure want to remove this level?", p.Find("PopupText").GetComponent<UnityEngine.UI.Text>().text);
				// PopupLeft cancels: the popup and blur close and the file stays.
				p.Run("click PopupLeft");
				Assert.False(p.Find("Popup").activeSelf || Blur(p));
				Assert.True(File.Exists(Path.Combine(p.Levels, "three")));
				p.Run("click Button_delete", "click PopupRight", "frames 2");
				// Deleting removes three and its picture, leaves two, and goes to the menu with no
				// level name.
				Assert.False(File.Exists(Path.Combine(p.Levels, "three")) || File.Exists(Path.Combine(p.Levels, "three.jpg")));
				Assert.True(File.Exists(Path.Combine(p.Levels, "two")));
				Assert.Equal("menu", SceneManager.GetActiveScene().name);
				Assert.Null(GB.LevelName);
				Assert.Null(GameObject.Find("Objects"));

				GB.LevelName = "two";
				SceneManager.LoadScene("editor");
				p.Run("frames 2");
				Assert.NotNull(GameObject.Find("b"));
				p.Run("click Button_exit", "frames 2");
				Assert.Equal("menu", SceneManager.GetActiveScene().name);
				// Leaving by exit, unlike Play, leaves load_level false.
				Assert.False(GBgame.load_level);
				Assert.Null(GameObject.Find("Objects"));
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void TapOnAPoint_SelectsItAndGivesTheOtherBackItsColour()
		{
			using (Play p = Editor("lev"))
			{
				p.Run("click Button_polygon", "frames 2");
				Tap(p, 0, 0); Tap(p, 4, 0); Tap(p, 4, 3);
				// A tap on an existing point selects it instead of adding a fourth point.
				Tap(p, 0, 0);
				Assert.Equal(new[] { 0 }, GB.selectedControlPoints);
				Tap(p, 4, 0);
				Assert.Equal(new[] { 1 }, GB.selectedControlPoints);
				Assert.Equal(Color.white, Shape(p, "Point 0").fillColor1);
				// The point selected before returns to white, and the newly selected one turns
				// yellow.
				Assert.Equal(new Color(1, 1, 0, 1), Shape(p, "Point 1").fillColor1);
				Assert.Equal(3, Shape(p, "p_edit").spline.points.Length);
			}
		}
	}
}
