// The editor's selection tools (J14-J16, J22, J23: select, lasso, move, rotate, scale, lock, erase,
// copy and paste, depth and zoom) and its panels (J17-J21, J24: colour, physics, layer, width,
// settings and grid, thumbnail) through the host's editor scene and commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
	public class EditorToolsTests
	{
		// Taps wait out the double tap time, so the next one is a new tap.
		static void Tap(Play p, float x, float y) { p.Run(At(x, y), "down", "up", "frames 20"); }
		/// <summary>Press at the first point, move through the others, release; the finger events see the pointer of the frame before.</summary>
		static void Move(Play p, params float[] xy)
		{
			p.Run(At(xy[0], xy[1]), "down");
			for (int i = 2; i < xy.Length; i += 2) p.Run(At(xy[i], xy[i + 1]));
			// The last step nudges x by 0.01, so at least one coordinate pair is needed and the
			// release lands at the last given point.
			p.Run(At(xy[xy.Length - 2] + 0.01f, xy[xy.Length - 1]), "up");
		}
		/// <summary>A box from (x0, y0) to (x1, y1), then back to the select tool with the box selected.</summary>
		static RageSpline Box(Play p, float x0, float y0, float x1, float y1)
		{
			p.Run("click Button_box");
			Move(p, x0, y0, (x0 + x1) / 2, (y0 + y1) / 2, x1, y1);
			p.Run("click Button_move", "frames 20");
			// The box just drawn is the last entry of the selection.
			return Draw_my.object_sel.Last();
		}
		static string[] Points(RageSpline r) { return r.spline.points.Select(q => ((Vector2)r.transform.TransformPoint(q.point)).ToString()).ToArray(); }
		static Transform Centr(Play p) { return p.Find("Centr").transform; }
		/// <summary>
		/// First Text under the slider, which holds its value as shown.
		/// </summary>
		static string Label(Play p, string slider) { return p.Find(slider).GetComponentInChildren<Text>().text; }

		[Fact]
		public void J14_TapShiftAndLassoSelect_DragMovesTheGroup()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2), b = Box(p, 4, 0, 6, 2);
				a.SetFillColor1(new Color(0.2f, 0.4f, 0.6f));
				Tap(p, 1, 1);
				Assert.Equal(new[] { a }, Draw_my.object_sel);
				Assert.Same(Centr(p), a.transform.parent);
				// A LineRenderer on a shape marks it as selected. The colour sliders take their
				// values from the selected shape's fill.
				Assert.NotNull(a.GetComponent<LineRenderer>());
				Assert.Null(b.GetComponent<LineRenderer>());
				Assert.Equal(0.4f, p.Find("ColorG").GetComponent<Slider>().value, 3);
				p.Run("hold left shift");
				Tap(p, 5, 1);
				p.Run("release left shift");
				Assert.Equal(new[] { a, b }, Draw_my.object_sel);
				Tap(p, 3, 5);
				Assert.Empty(Draw_my.object_sel);
				Assert.Null(a.GetComponent<LineRenderer>());

				// A lasso from (-1, 1) through both boxes selects them both.
				Move(p, -1, 1, -0.5f, 1, 1, 1, 3, 1, 5, 1, 7, 1);
				Assert.Equal(new[] { a, b }, Draw_my.object_sel);
				Move(p, 1, 1, 1.5f, 1.5f, 2, 2);
				// The drag from (1, 1) to (2, 2) moves the whole group by (1, 1): a's corners each
				// shift, and b's centre goes from (5, 1) to (6, 2).
				Assert.Equal(new[] { "(1.0, 1.0)", "(3.0, 1.0)", "(3.0, 3.0)", "(1.0, 3.0)" }, Points(a));
				Assert.Equal("(6.0, 2.0)", ((Vector2)b.transform.position).ToString());
				Assert.Equal(new[] { a, b }, Draw_my.object_sel);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J15_RotateTurnsAboutCentrAndBakesOnRelease()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 4, 2);
				p.Run("click Button_rotate");
				// About the centre (2, 1), the pointer goes from (2, 0) to (0, 2) relative to it,
				// a quarter turn, so Centr reads 90 degrees before release.
				p.Run(At(4, 1), "down", At(3, 2), At(2, 3));
				Assert.Equal(90f, Centr(p).eulerAngles.z, 2);
				p.Run("up");
				Assert.Equal(0f, Centr(p).eulerAngles.z);
				// On release, the turn is written into the points and Centr and the shape go back
				// to no rotation. For example, (0, 0) is (-2, -1) from the centre, turns to (1,
				// -2) and lands at (3, -1).
				Assert.Equal(new[] { "(3.0, -1.0)", "(3.0, 3.0)", "(1.0, 3.0)", "(1.0, -1.0)" }, Points(a));
				Assert.Equal(Quaternion.identity, a.transform.rotation);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J16_ScaleFrameCornersScaleTheGroupAndLeaveWithTheTool()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 4, 2);
				p.Run("click Button_scale");
				Assert.Equal(new[] { "(0.0, 0.0)", "(4.0, 0.0)", "(4.0, 2.0)", "(0.0, 2.0)" }, Enumerable.Range(0, 4).Select(i => ((Vector2)p.Find("Corner " + i).transform.position).ToString()));
				p.Run(At(4, 2), "down", At(5, 2.5f), At(6, 3), "up");
				// Relative to the centre (2, 1), corner 2 moves from (2, 1) to (4, 2), doubling
				// both axes. The corners follow the frame.
				Assert.Equal(new Vector3(2, 2, 1), Centr(p).localScale);
				Assert.Equal(new[] { "(-2.0, -1.0)", "(6.0, -1.0)", "(6.0, 3.0)", "(-2.0, 3.0)" }, Points(a));
				Assert.Equal("(6.0, 3.0)", ((Vector2)p.Find("Corner 2").transform.position).ToString());
				p.Run("click Button_move");
				Assert.Null(GameObject.Find("Corner 0"));
				Tap(p, 9, 9);
				// Deselecting writes Centr's scale into the shape and resets Centr to one.
				Assert.Equal(new Vector3(2, 2, 1), a.transform.localScale);
				Assert.Equal(Vector3.one, Centr(p).localScale);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J22_LockEraseCopyAndPaste()
		{
			using (Play p = Editor())
			{
				// Paste with nothing copied must log no error.
				p.Run("hold left ctrl", "key v", "release left ctrl");
				RageSpline a = Box(p, 0, 0, 2, 2);
				p.Run("key l");
				Tap(p, 1, 1);
				Assert.Equal(1, a.locked);
				// A locked shape is selected but left under Objects, not moved into Centr, so
				// dragging it does nothing.
				Assert.Same(p.Find("Objects").transform, a.transform.parent);
				Move(p, 1, 1, 2, 2, 3, 3);
				p.Run(At(1, 1), "down", "up", "down", "up");
				// The double tap on it neither opens point editing, which would rename it b_edit,
				// nor moves it.
				Assert.Equal(new[] { "b", "(1.0, 1.0)" }, new[] { a.name, ((Vector2)a.transform.position).ToString() });
				// The double tap on a locked shape centres the camera on it instead.
				p.Find("Main Camera").transform.position = new Vector3(0, 0, -20);
				// With the locked shape selected, the lock button unlocks it. The next tap then
				// takes it under Centr.
				p.Run("frames 20", "click Button_lock");
				Tap(p, 1, 1);
				Assert.Equal(0, a.locked);
				Assert.Same(Centr(p), a.transform.parent);

				p.Find("Main Camera").transform.position = new Vector3(-5, 4, -20);
				p.Run("hold left ctrl", "key c", "key v", "release left ctrl");
				Tap(p, 0, 0);
				RageSpline copy = Draw_my.object_sel.Single();
				Assert.NotSame(a, copy);
				Assert.Equal("b", copy.name);
				// The paste goes to the camera's x and y at depth 0 and is selected alone.
				Assert.Equal(new Vector3(-5, 4, 0), copy.transform.position);
				// Two shapes in all, the original and the copy, wherever each is parented.
				Assert.Equal(2, p.Find("Objects").GetComponentsInChildren<RageSpline>().Length + Centr(p).GetComponentsInChildren<RageSpline>().Length);
				p.Run("click Button_erase");
				// Destroyed objects compare false under Unity's equality, so this shows erase
				// removed the copy. The delete key does the same for a.
				Assert.False(copy);
				p.Find("Main Camera").transform.position = new Vector3(0, 0, -20);
				Tap(p, 1, 1);
				p.Run("key delete");
				Assert.False(a);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J23_DepthSliderJumpToAShapesDepthAndZoom()
		{
			using (Play p = Editor())
			{
				Transform cam = p.Find("Main Camera").transform;
				p.Run("slide DEPTH 3");
				Assert.Equal(new object[] { 3f, 3f, "3" }, new object[] { GB.Depth, cam.localPosition.z, Label(p, "DEPTH") });
				p.Run(At(1, 1));
				// The pointer's z follows the depth slider.
				Assert.Equal(new Vector3(1, 1, 3), Draw_my.mousePos);
				RageSpline a = Box(p, 0, 0, 2, 2);
				// A shape drawn at depth 3 takes layer 3, z 3 and the sorting layer "z 3".
				Assert.Equal(new object[] { 3, 3f, "z 3" }, new object[] { a.layer, a.transform.position.z, a.GetComponent<Renderer>().sortingLayerName });
				p.Run("slide DEPTH 0");
				Tap(p, 9, 9);
				p.Run(At(1, 1), "down", "up", "down", "up");
				// A double tap on a shape at another depth moves the slider, GB.Depth and the
				// camera to that shape's depth.
				Assert.Equal(new object[] { 3f, 3f, 3f }, new object[] { GB.Depth, p.Find("DEPTH").GetComponent<Slider>().value, cam.localPosition.z });

				Camera camera = cam.GetComponent<Camera>();
				Transform grid = p.Find("Backdrop").transform;
				p.Run(At(4, 2), "scroll 1");
				Assert.Equal(9.5f, camera.orthographicSize);
				Assert.Equal(1.1f, grid.localScale.x, 4);
				for (int i = 0; i < 30; i++) p.Run("scroll -1");
				// Zoom is bounded: thirty steps out stop at size 20 and forty steps in stop at 1.
				Assert.Equal(20f, camera.orthographicSize);
				for (int i = 0; i < 40; i++) p.Run("scroll 1");
				Assert.Equal(1f, camera.orthographicSize);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J17_ColourPanelRecoloursTheLastSelectedShapeAndTheButton()
		{
			using (Play p = Editor())
			{
				Image button = p.Find("Button_color").GetComponent<Image>();
				RageSpline a = Box(p, 0, 0, 2, 2), b = Box(p, 4, 0, 6, 2);
				b.SetFillColor1(new Color(0.2f, 0.4f, 0.6f, 1));
				Tap(p, 1, 1);
				p.Run("hold left shift");
				Tap(p, 5, 1);
				p.Run("release left shift", "click Button_color");
				Assert.True(p.Find("SelectColor").activeSelf);
				// Labels show 0 to 255 for colour and a percentage for alpha, so b's fill (0.2,
				// 0.4, 0.6, 1) reads 51, 102, 153, 100.
				Assert.Equal(new[] { "51", "102", "153", "100" }, new[] { "ColorR", "ColorG", "ColorB", "ColorA" }.Select(s => Label(p, s)));
				p.Run("slide ColorR 1", "slide ColorA 0.5");
				Assert.Equal(new Color(1, 0.4f, 0.6f, 0.5f).ToString(), b.fillColor1.ToString());
				Assert.Equal(b.fillColor1, button.color);
				Assert.Equal(new[] { "255", "50" }, new[] { Label(p, "ColorR"), Label(p, "ColorA") });
				// Only the last selected shape, b, is recoloured. a keeps its own fill.
				Assert.NotEqual(b.fillColor1, a.fillColor1);

				Tap(p, 9, 9);
				Assert.False(p.Find("SelectColor").activeSelf);
				p.Run("click Button_color", "slide ColorG 0");
				Assert.Equal(new Color(1, 0, 0.6f, 0.5f).ToString(), button.color.ToString());
				// With nothing selected, the sliders tint the button only, and b keeps its green
				// of 0.4.
				Assert.Equal(0.4f, b.fillColor1.g);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J18_PhysicsPanelSetsTheSelectedShapesAndReloads()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2), b = Box(p, 4, 0, 6, 2);
				// As Draw_my.Load leaves a shape saved with collision NO.
				b.GetComponent<PolygonCollider2D>().sharedMaterial = null;
				p.Run("click Button_physic", "slide MASS 5", "slide FRICTION 5", "slide BOUNCE 10", "slide SMOOTH 4", "slide ROTATE 3", "slide COLLISION 2");
				// Only b, the last selected shape, takes the slider values.
				Assert.Equal(new[] { 5, 5, 10, 4, 3, 2 }, new[] { b.mass, b.friction, b.bounce, b.VertexDensity, b.rot, b.coll });
				PhysicsMaterial2D m = b.GetComponent<PolygonCollider2D>().sharedMaterial;
				// A friction slider of 5 gives a material friction of 0.25, and a bounce of 10
				// gives a bounciness of 0.2.
				Assert.Equal(0.25f, m.friction, 4);
				Assert.Equal(0.2f, m.bounciness, 4);
				Assert.Equal("PLAYER", Label(p, "COLLISION"));
				p.Run("slide MASS 0", "slide COLLISION 3");
				// Mass 0 reads STATIC. Collision 2 reads PLAYER and 3 reads OBJECTS.
				Assert.Equal(new[] { "STATIC", "OBJECTS" }, new[] { Label(p, "MASS"), Label(p, "COLLISION") });
				Assert.Equal(10, a.friction);

				Tap(p, 1, 1);
				Assert.Equal(10f, p.Find("FRICTION").GetComponent<Slider>().value);
				Tap(p, 5, 1);
				p.Run("click Button_physic");
				// The panel reloads from b's own values once b is selected again.
				Assert.Equal(new[] { 0f, 5f, 10f, 4f, 3f, 3f }, new[] { "MASS", "FRICTION", "BOUNCE", "SMOOTH", "ROTATE", "COLLISION" }.Select(s => p.Find(s).GetComponent<Slider>().value));
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J19_LayerPanelOrderAndDepth()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2), b = Box(p, 4, 0, 6, 2), c = Box(p, 8, 0, 10, 2);
				Tap(p, 1, 1);
				p.Run("click Button_layer", "slide ORDER 2");
				Tap(p, 9, 9);
				// Order 2 puts a last among Objects' children, and the sorting orders follow the
				// child order from 0.
				Assert.Equal(new[] { b, c, a }, p.Find("Objects").GetComponentsInChildren<RageSpline>());
				Assert.Equal(new[] { 0, 1, 2 }, new[] { b, c, a }.Select(s => s.GetComponent<Renderer>().sortingOrder));
				// Two shapes moved together keep their order between them.
				Tap(p, 9, 1);
				p.Run("hold left shift");
				Tap(p, 1, 1);
				p.Run("release left shift", "click Button_layer", "slide ORDER 0");
				Tap(p, 9, 9);
				Assert.Equal(new[] { c, a, b }, p.Find("Objects").GetComponentsInChildren<RageSpline>());
				Tap(p, 5, 1);
				p.Run("click Button_layer", "slide LayerDEPTH 4");
				// Layer depth moves the shape's z, sorting layer and layer together.
				Assert.Equal(new object[] { 4f, "z 4", 4 }, new object[] { b.transform.position.z, b.GetComponent<Renderer>().sortingLayerName, b.layer });
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J20_LineWidthFromTheSliderAndBack()
		{
			using (Play p = Editor())
			{
				p.Run("click Button_line", "frames 2");
				Tap(p, 0, 0); Tap(p, 4, 0);
				p.Run("key return", "click Button_move", "frames 20");
				RageSpline line = p.Find("l").GetComponent<RageSpline>();
				p.Run("click Button_color", "slide ColorG 0");
				// For a line, the colour panel sets the outline and also shows the width panel.
				Assert.Equal(0f, line.outlineColor1.g);
				Assert.True(p.Find("SelectWidth").activeSelf);
				p.Run("slide WIDTH 4");
				Assert.Equal(0.2f, line.OutlineWidth, 4);
				Assert.Equal("4", Label(p, "WIDTH"));
				line.OutlineWidth = 0.35f;
				Tap(p, 9, 9);
				Tap(p, 2, 0);
				// Width is 0.05 per slider step both ways: 4 gives 0.2, and a width of 0.35 reads
				// back as 7 when the line is selected again.
				Assert.Equal(7f, p.Find("WIDTH").GetComponent<Slider>().value);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J21_BackgroundGridSliderAndSnapping()
		{
			using (Play p = Editor())
			{
				p.Run("click Button_setting");
				Assert.Equal("40", Label(p, "Grid"));
				// Grid 20 against its starting label of 40 gives GB.Grid 0.5. BackR 0.5 shows as
				// 128.
				p.Run("slide BackR 0.5", "slide BackG 0", "slide BackB 0.2", "slide Grid 20");
				Assert.Equal(new Color(0.5f, 0, 0.2f, 1), Camera.main.backgroundColor);
				Assert.Equal(0.5f, GB.Grid);
				Assert.Equal("128", Label(p, "BackR"));
				p.Run("mouse 1030 551");
				Assert.Equal(new[] { 1.296f, 0.204f }, new[] { Draw_my.mousePos.x, Draw_my.mousePos.y });
				p.Run("click Button_grid", "mouse 1030 551");
				Assert.True(GB.Grid_on);
				// With the grid on, the pointer snaps to the nearest multiple of 0.5: 1.296
				// becomes 1.5 and 0.204 becomes 0.
				Assert.Equal(new Vector3(1.5f, 0, 0), Draw_my.mousePos);
				p.Run("click Button_grid", "mouse 1030 551");
				Assert.False(GB.Grid_on);
				Assert.Equal(1.296f, Draw_my.mousePos.x);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void J24_PhotoWritesA320x180PictureOfTheView()
		{
			using (Play p = Editor())
			{
				p.Run("click Button_foto");
				Texture2D t = new Texture2D(2, 2);
				Assert.True(t.LoadImage(File.ReadAllBytes(Path.Combine(p.Levels, "lev.jpg"))));
				Assert.Equal(new[] { 320, 180 }, new[] { t.width, t.height });
				// After the photo, the menu is back and the camera renders to the screen again.
				Assert.True(p.Find("CanvasMenu").activeSelf);
				Assert.Null(Camera.main.targetTexture);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void LassoKeepsToTheCurrentDepthAndPasteGoesToIt()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2);
				p.Run("slide DEPTH 2");
				// Drawn at depth 2, so the lasso at depth 0 passes over it without taking it.
				Box(p, 4, 0, 6, 2);
				p.Run("slide DEPTH 0");
				Tap(p, 3, 5);
				Move(p, -1, 1, -0.5f, 1, 1, 1, 3, 1, 5, 1, 7, 1);
				Assert.Equal(new[] { a }, Draw_my.object_sel);
				// A locked shape stays under Objects, and is taken once however long the lasso is on it.
				p.Run("key l");
				Tap(p, 3, 5);
				Move(p, -1, 1, 0.5f, 1, 1, 1, 1.5f, 1, 3, 1);
				Assert.Equal(new[] { a }, Draw_my.object_sel);
				p.Run("key l");
				// The depth at paste time, not at copy time, sets where the copy goes.
				p.Run("hold left ctrl", "key c", "slide DEPTH 2", "key v", "release left ctrl");
				RageSpline copy = Draw_my.object_sel.Single();
				Assert.Equal(new object[] { 2f, 2, "z 2" }, new object[] { copy.transform.position.z, copy.layer, copy.GetComponent<Renderer>().sortingLayerName });
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void OnlyTheSelectToolDragsAndOnlyCornersScale()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2);
				p.Run("click Button_scale");
				// With the scale tool, a drag on the shape's body neither scales Centr nor moves
				// the shape.
				Move(p, 1, 1, 2, 2, 3, 3);
				Assert.Equal(Vector3.one, Centr(p).localScale);
				Assert.Equal(new Vector3(1, 1, 0), a.transform.position);
				p.Run("click Button_scale");
				Assert.Null(GameObject.Find("Corner 0"));
				// Clicking the scale button again closes it, removes the corners and goes back to
				// the select tool.
				Assert.Equal("tool:select", GB.tool);
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void DragTakesItsOffsetAgainWhenCentrIsPlacedAnew()
		{
			using (Play p = Editor())
			{
				RageSpline a = Box(p, 0, 0, 2, 2), b = Box(p, 1, 1, 3, 3);
				Tap(p, 0.5f, 0.5f);
				// The press is on both; the drag selects the upper one, b, and moves it from there.
				Move(p, 1.5f, 1.5f, 2, 2, 2.5f, 2.5f);
				Assert.Equal(new[] { b }, Draw_my.object_sel);
				Assert.Equal("(2.5, 2.5)", ((Vector2)b.transform.position).ToString());
				// a stays at its centre (1, 1), since only b is taken by the drag.
				Assert.Equal("(1.0, 1.0)", ((Vector2)a.transform.position).ToString());
				Assert.Empty(p.Errors);
			}
		}
	}
}
