// The host's builder of the "editor" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds the editor's objects in a fixed order, because the order components are added decides
	/// the order their scripts run (see the comments below).
	/// </summary>
	public static class EditorScene
	{
		// The tool bar, then the buttons shown with a selection (MenuObject) and while drawing or editing
		// points (MenuDraw); Draw_my wires them all by name in its Start.
		static readonly string[] Tools = { "Button_move", "Button_polygon", "Button_box", "Button_circle", "Button_line", "Button_color",
			"Button_grid", "Button_setting", "Button_foto", "Button_play", "Button_help", "Button_upload", "Button_rename", "Button_duplicate",
			"Button_delete", "Button_exit" };
		/// <summary>
		/// Indices 16 to 21 of the combined button array.
		/// </summary>
		static readonly string[] ObjectTools = { "Button_rotate", "Button_scale", "Button_physic", "Button_layer", "Button_lock", "Button_erase" };
		/// <summary>
		/// Indices 22 and 23, last in the combined array.
		/// </summary>
		static readonly string[] DrawTools = { "Button_create", "Button_addpoint" };

		/// <summary>
		/// Register must run before the scene is started, so "editor" and the EmptyRot prefab can
		/// be found by name.
		/// </summary>
		public static void Register()
		{
			Host.RegisterScene("editor", Build);
			// EmptyRot is created with no parent and only a Rigidbody2D.
			Host.RegisterPrefab("Sprites/EmptyRot", () => Make.Obj("EmptyRot", null, typeof(Rigidbody2D)));
		}

		/// <summary>A slider with the Image and Text children that the Slider* scripts index.</summary>
		static Slider Slider(string name, Transform parent, float min, float max)
		{
			Slider s = Make.Slider(name, parent, min, max);
			// Only ranges above 1 snap to whole numbers: the 0..1 colour sliders stay continuous,
			// while DEPTH (0..10) and ROTATE (-10..10) step by 1.
			s.wholeNumbers = max > 1;
			// Make.Slider adds no children, so Background is child 0 and Label is child 1.
			Make.Image("Background", s.transform);
			Make.Text("Label", s.transform);
			return s;
		}

		static void Build()
		{
			// LeanTouch updates first, so the finger events of a frame see Draw_my.mousePos of the frame before.
			Make.Obj("LeanTouch", null, typeof(Lean.LeanTouch));
			// The empty root that Draw_my and SliderLayer are given as Objects.
			GameObject objects = Make.Obj("Objects", null);
			GameObject centr = Make.Obj("Centr", null, typeof(Drag));
			GameObject copy = Make.Obj("CopyObj", null);
			// CopyObj starts inactive.
			copy.SetActive(false);
			GameObject player = Make.Obj("Player", null);
			player.tag = "Player";
			// Hel and rama are children of Player, each with its own Rigidbody2D.
			GameObject hel = Make.Obj("Hel", player.transform, typeof(Rigidbody2D));
			GameObject rama = Make.Obj("rama", player.transform, typeof(Rigidbody2D));
			GameObject finish = Make.Obj("Finish", null);
			finish.transform.position = new Vector3(10, 0, 0);

			GameObject rig = Make.Obj("CameraRig", null);
			// The rig sits at z -20 and the camera is its child at local zero, so the camera
			// shares that position.
			rig.transform.position = new Vector3(0, 0, -20);
			GameObject cam = Make.Obj("Main Camera", rig.transform);
			cam.tag = "MainCamera";
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographicSize = 10;

			GameObject canvas = Make.Ui("CanvasMenu", null);
			canvas.AddComponent<Canvas>();
			Text toolText = Make.Text("text_tool", canvas.transform);
			GameObject bar = Make.Ui("Tools", canvas.transform);
			GameObject menuObject = Make.Ui("MenuObject", canvas.transform);
			GameObject menuDraw = Make.Ui("MenuDraw", canvas.transform);
			// 16 + 6 + 2 = 24 buttons, filled in the order the three loops below run.
			Button[] buttons = new Button[Tools.Length + ObjectTools.Length + DrawTools.Length];
			int n = 0;
			foreach (string b in Tools) buttons[n++] = Make.Button(b, bar.transform);
			foreach (string b in ObjectTools) buttons[n++] = Make.Button(b, menuObject.transform);
			foreach (string b in DrawTools) buttons[n++] = Make.Button(b, menuDraw.transform);
			Image colorButton = buttons[5].GetComponent<Image>();
			// The stroke is a child of the colour button, so it moves and hides with it.
			Image stroke = Make.Image("ColorStroke", buttons[5].transform);
			// DEPTH hangs on the canvas, not under a panel, so it does not hide with SelectLayer.
			Slider depth = Slider("DEPTH", canvas.transform, 0, 10);

			GameObject selectColor = Make.Ui("SelectColor", canvas.transform);
			Slider colorR = Slider("ColorR", selectColor.transform, 0, 1), colorG = Slider("ColorG", selectColor.transform, 0, 1);
			Slider colorB = Slider("ColorB", selectColor.transform, 0, 1), colorA = Slider("ColorA", selectColor.transform, 0, 1);
			Image alpha = Make.Image("AlphaOverlay", selectColor.transform);

			GameObject selectPhysic = Make.Ui("SelectPhysic", canvas.transform);
			Slider mass = Slider("MASS", selectPhysic.transform, 0, 100), friction = Slider("FRICTION", selectPhysic.transform, 0, 10);
			Slider bounce = Slider("BOUNCE", selectPhysic.transform, 0, 50), smooth = Slider("SMOOTH", selectPhysic.transform, 1, 30);
			Slider rotate = Slider("ROTATE", selectPhysic.transform, -10, 10), collision = Slider("COLLISION", selectPhysic.transform, 0, 3);

			GameObject selectLayer = Make.Ui("SelectLayer", canvas.transform);
			Slider order = Slider("ORDER", selectLayer.transform, 0, 10), layerDepth = Slider("LayerDEPTH", selectLayer.transform, 0, 10);

			GameObject selectWidth = Make.Ui("SelectWidth", canvas.transform);
			Slider width = Slider("WIDTH", selectWidth.transform, 1, 20);

			GameObject setting = Make.Ui("SettingMenu", canvas.transform);
			Slider backR = Slider("BackR", setting.transform, 0, 1), backG = Slider("BackG", setting.transform, 0, 1);
			Slider backB = Slider("BackB", setting.transform, 0, 1), grid = Slider("Grid", setting.transform, 1, 40);

			GameObject keyboard = Make.Ui("KeyboardGroup", canvas.transform);
			Text tip = Make.Text("KeyboardTip", keyboard.transform), name = Make.Text("KeyboardName", keyboard.transform);
			// The keyboard group and the help menu are built with their children and then hidden.
			keyboard.SetActive(false);
			GameObject help = Make.Ui("MenuHelp", canvas.transform);
			help.SetActive(false);

			// The slider scripts start before Draw_my, so its Start and Load set the colour button last;
			// PointMarkers and Keyboard come after Draw_my (they use its mousePos and the name tip it sets).
			SliderColor sc = cam.AddComponent<SliderColor>();
			sc.ColorButton = colorButton; sc.SelectColor = selectColor; sc.SliderA_spr = alpha;
			sc.SliderR = colorR; sc.SliderG = colorG; sc.SliderB = colorB; sc.SliderA = colorA;
			SliderPhysic sp = cam.AddComponent<SliderPhysic>();
			sp.SelectPhysic = selectPhysic; sp.MASS = mass; sp.FRICTION = friction; sp.BOUNCE = bounce;
			sp.SMOOTH = smooth; sp.ROTATE = rotate; sp.COLLISION = collision;
			SliderLayer sl = cam.AddComponent<SliderLayer>();
			sl.SelectLayer = selectLayer; sl.Objects = objects; sl.Centr = centr; sl.ORDER = order; sl.DEPTH = layerDepth;
			SliderWidth sw = cam.AddComponent<SliderWidth>();
			sw.SelectLayer = selectWidth; sw.WIDTH = width;
			SliderBackgroundColor sb = cam.AddComponent<SliderBackgroundColor>();
			sb.SettingMenu = setting; sb.SliderR = backR; sb.SliderG = backG; sb.SliderB = backB; sb.SliderGrid = grid;
			// Added with the effect turned off.
			cam.AddComponent<RapidBlurEffect>().enabled = false;

			Draw_my d = cam.AddComponent<Draw_my>();
			// The same camera serves as both MainCamera and inputCamera.
			d.text_tool = toolText; d.Objects = objects; d.CopyObj = copy; d.MainCamera = camera; d.inputCamera = camera;
			// MenuButtons receives all 24 buttons in tool-bar, object-menu, draw-menu order.
			d.MenuObject = menuObject; d.MenuDraw = menuDraw; d.MenuButtons = buttons; d.ColorButton = colorButton;
			d.ColorButtonStroke = stroke; d.DEPTH = depth; d.Hel = hel; d.rama = rama; d.Centr = centr;
			d.KeyboardGroup = keyboard; d.CanvasMenu = canvas; d.MenuHelp = help; d.PlayerObj = player; d.Finish = finish;
			// Added after Draw_my exists, since the listener is a method of that instance.
			Make.Button("Close", help.transform, d.closed_help);

			cam.AddComponent<PointMarkers>();
			// ScaleFrame, after Draw_my too, reads this frame's mousePos; the wheel scales the backdrop (SimpleZoom).
			cam.AddComponent<ScaleFrame>();
			// The backdrop is a root object, apart from the camera rig, and keeps a reference to
			// the camera.
			Make.Obj("Backdrop", null, typeof(SimpleZoom)).GetComponent<SimpleZoom>().cam = camera;
			Keyboard k = cam.AddComponent<Keyboard>();
			k.KeyboardGroup = keyboard; k.Tip = tip; k.Name = name;
			// The popup component sits on the camera object, and its hidden panel sits under the
			// canvas.
			Make.Popup(cam, canvas.transform);
		}
	}
}
