// The host's builder of the "game" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read.
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds the game scene in the order its scripts need, and wires the rider's joints and meshes
	/// from a table of part names.
	/// </summary>
	public static class GameScene
	{
		public static void Register()
		{
			// Register must run before "game" is started.
			Host.RegisterScene("game", Build);
		}

		static void Build()
		{
			// The UI object: GameUI, the level loader and the popup; GameUI's menus on the canvas.
			GameObject ui = Make.Obj("GameUI", null);
			// GameUI and Game_start share one object, which is also handed to FinishCollision and
			// cutting_anima as the UI.
			GameUI g = ui.AddComponent<GameUI>();
			Game_start gs = ui.AddComponent<Game_start>();
			Transform canvas = Make.Ui("Canvas", null).transform;
			canvas.gameObject.AddComponent<Canvas>();
			Make.Popup(ui, canvas);
			g.Times = Make.Text("Times", canvas);
			g.ControlButtons = Make.Ui("ControlButtons", canvas);
			g.HelpButton = Make.Button("HelpButton", canvas).gameObject;
			g.HelpButton.SetActive(false);
			// Pause is the only main button.
			g.MainButtons = new[] { Make.Button("Pause", canvas) };
			g.GameMenu = Make.Ui("GameMenu", canvas);
			g.GameMenu.AddComponent<Animator>();
			Transform menus = g.GameMenu.transform;
			// Menu fills GameUI's button array through out and returns the menu already hidden.
			g.PauseMenu = Menu("PauseMenu", menus, out g.PauseButtons, "Resume", "Restart", "Edit", "Exit");
			g.PauseCommunityMenu = Menu("PauseCommunityMenu", menus, out g.PauseCommunityButtons, "ResumeComm", "RestartComm", "ExitComm");
			g.PauseCommunityMenuLogin = Menu("PauseCommunityMenuLogin", menus, out g.PauseCommunityButtonsLog, "ResumeCommLog", "RestartCommLog", "DeleteCommLog", "ExitCommLog");
			g.FinishMenu = Menu("FinishMenu", menus, out g.FinishButtons, "RestartF", "EditF", "ExitF");
			g.TimesEnd = Make.Text("TimesEnd", g.FinishMenu.transform);
			g.FinishMenuCommunity = Menu("FinishMenuCommunity", menus, out g.FinishButtonsCommunity, "RestartFComm", "ExitFComm");
			g.TimesEndOnline = Make.Text("TimesEndOnline", g.FinishMenuCommunity.transform);
			g.Dead = Make.Ui("Dead", canvas);
			g.TextDead = Make.Text("TextDead", g.Dead.transform);
			g.Dead.SetActive(false);

			// The level's shapes (kept across reloads), the player with the camera, the finish.
			gs.GameObjectStatic = Make.Obj("Objects", null);
			GameObject player = gs.Player = Make.Obj("Player", null);
			player.tag = "Player";
			Camera cam = Make.Add<Camera>("Main Camera", player.transform);
			cam.tag = "MainCamera";
			// The camera is a child of Player at local z -20, so it moves with the Player object.
			cam.transform.localPosition = new Vector3(0, 0, -20);
			cam.gameObject.AddComponent<RapidBlurEffect>().enabled = false;
			FinishCollision fin = Make.Add<FinishCollision>("Finish", null);
			fin.UI = ui;
			// The Finish box is a trigger, so the bike passes through it instead of bouncing off.
			fin.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			fin.transform.position = new Vector3(10, 0, 0);
			gs.Finish = fin.gameObject;

			// The bike: the frame (tagged as the player, draggable, with the ground checks), two wheels
			// and the sprocket hinged to it, and its picture's bones posed by load_pose.
			GameObject rama = Body("rama", player.transform, 0, 0, typeof(ConstantForce2D), typeof(BoxCollider2D), typeof(Movement), typeof(coliss_jump), typeof(colission));
			rama.tag = "Player";
			rama.GetComponent<BoxCollider2D>().size = new Vector2(2f, 0.5f);
			// The wheels sit at x -0.8 and 0.8, y -0.4, each hinged to the frame.
			GameObject zad = Wheel("coleso_zad", player.transform, rama, -0.8f);
			GameObject per = Wheel("coleso_per", player.transform, rama, 0.8f);
			GameObject zve = Body("zve", player.transform, 0, -0.2f);
			Joint<HingeJoint2D>(zve, rama).motor = new JointMotor2D { maxMotorTorque = 10000f };
			// GetChild(0) is the ground object Wheel creates, the wheel's only child at this
			// point.
			rama.GetComponent<coliss_jump>().groundCheker = zad.transform.GetChild(0);
			rama.GetComponent<coliss_jump>().groundCheker2 = per.transform.GetChild(0);
			// Bone hierarchy: bike, then b_rama, then b_zad and b_per.
			Transform bones = Make.Obj("bike", rama.transform, typeof(load_pose)).transform;
			Transform b = Make.Obj("b_rama", bones, typeof(Bone2D)).transform;
			Make.Obj("b_zad", b, typeof(Bone2D));
			Make.Obj("b_per", b, typeof(Bone2D));

			// The rider: each part NAME a body under its skinned mesh s_NAME, hinged to the part it hangs
			// on; the meshes weight their vertices to their own bone and that part's bone.
			GameObject hel = Make.Obj("hel", player.transform, typeof(join));
			Dictionary<string, GameObject> p = new Dictionary<string, GameObject>();
			Material skin = new Material(Shader.Find("skin"));
			// A mesh's bone index is its position in its bone list: tors_b 0, tors_a 1, neck 2,
			// head 3, leg_r_a 4, leg_r_b 5, leg_r_c 6. No body is made for neck, so its bone is
			// null.
			string[] trunk = { "tors_b", "tors_a", "neck", "head", "leg_r_a", "leg_r_b", "leg_r_c" };
			// 15 body parts and then 4 clothing meshes; that order sets the sorting orders and y
			// offsets in the loop below.
			string[] parts = { "tors_b", "tors_a", "head", "arm_r_a", "arm_r_b", "arm_r_c", "arm_l_a", "arm_l_b", "arm_l_c",
				"leg_r_a", "leg_r_b", "leg_r_c", "leg_l_a", "leg_l_b", "leg_l_c", "cl_tors_a", "cl_tors_b", "cl_tors_c", "cl_tors_d" };
			foreach (string n in parts)
			{
				GameObject s = Make.Obj("s_" + n, hel.transform, typeof(SkinnedMeshRenderer), typeof(SpriteMeshInstance), typeof(SortingLayerExposer));
				s.GetComponent<SpriteMeshInstance>().sharedMaterial = skin;
				s.GetComponent<SortingLayerExposer>().SortingLayerName = "player";
				// p.Count is the number of bodies made so far, so the bodies get orders 0 to 14
				// and every cl_ mesh gets 15.
				s.GetComponent<SortingLayerExposer>().SortingOrder = p.Count;
				// Clothing gets a mesh but no body. Each body is a child of its own mesh, offset
				// by 0.1 per earlier body, for example head (third) at y 0.2.
				if (!n.StartsWith("cl")) p[n] = Body(n, s.transform, 0, p.Count * 0.1f);
			}
			foreach (string n in parts)
			{
				// Finds the part this one hangs on: X_b goes to X_a, X_c to X_b, arms and head to
				// tors_a, and the rest to tors_b. For example, leg_r_a goes to tors_b, cl_tors_c
				// to cl_tors_b, and tors_b has none.
				string up = n == "tors_b" ? null : n.EndsWith("_b") ? n.Replace("_b", "_a") : n.EndsWith("_c") ? n.Replace("_c", "_b")
					: n.StartsWith("arm") || n == "head" ? "tors_a" : "tors_b";
				// No hinge for clothing (no body) or for tors_b (no parent).
				if (p.ContainsKey(n) && up != null) Joint<HingeJoint2D>(p[n], p[up]);
				// Arms and left legs use their own three-bone chain from the first five letters,
				// for example arm_r gives arm_r_a, arm_r_b, arm_r_c. Everything else uses trunk.
				string[] list = n.StartsWith("arm") || n.StartsWith("leg_l") ? new[] { "_a", "_b", "_c" }.Select(e => n.Substring(0, 5) + e).ToArray() : trunk;
				// For example, head in trunk gives own 3 and other 1 (tors_a). arm_r_a gives own 0
				// and other -1, because tors_a is not in its chain, so the next lines use Quad(0,
				// 0).
				int own = System.Array.IndexOf(list, n), other = System.Array.IndexOf(list, up);
				if (own < 0) own = 1; // the clothes follow tors_a
				// Find also searches inactive children and throws if the name is absent.
				SkinnedMeshRenderer r = Find("s_" + n, hel).GetComponent<SkinnedMeshRenderer>();
				// The bone list has one entry per list name, with null where p has no body.
				r.bones = list.Select(e => p.ContainsKey(e) ? p[e].transform : null).ToArray();
				r.sharedMesh = Quad(own, other < 0 ? own : other);
			}
			Find("s_head", hel).AddComponent<SkinnedMesh>();
			GameObject tb = p["tors_b"], ta = p["tors_a"];
			tb.AddComponent<ConstantForce2D>();
			ta.AddComponent<ConstantForce2D>();
			// Six identical springs pull tors_a toward the point (0, 1) on the frame's body.
			for (int i = 0; i < 6; i++) Joint<SpringJoint2D>(ta, rama).connectedAnchor = new Vector2(0, 1);
			ta.AddComponent<spJoint>();
			// cutting_part breaks below cutting_anima's force (5000), which is checked first.
			ta.AddComponent<cutting_part>().Force = 2000;
			p["arm_r_a"].AddComponent<cutting_part>().Force = 2000;
			// Two springs tie tors_b to the frame with default anchors.
			for (int i = 0; i < 2; i++) Joint<SpringJoint2D>(tb, rama);
			// Hands (names starting with 'a') are fixed to the frame, feet to the sprocket.
			foreach (string n in new[] { "arm_r_c", "arm_l_c", "leg_r_c", "leg_l_c" }) Joint<FixedJoint2D>(p[n], n[0] == 'a' ? rama : zve);
			// Each foot also gets a spring to the frame, added disabled.
			foreach (string n in new[] { "leg_r_c", "leg_l_c" }) Joint<SpringJoint2D>(p[n], rama).enabled = false;
			// A lowercase "player" tag, separate from the "Player" tag on the frame.
			p["head"].tag = "player";
			p["head"].AddComponent<CircleCollider2D>().radius = 0.2f;
			// Overrides the (0, 0.2) position that Body gave the head.
			p["head"].transform.localPosition = new Vector3(0.3f, 1.6f, 0);
			// Creates blood_head0 on the head, and two each on the torso halves, for example
			// blood_tors_a0 and blood_tors_a1.
			Blood(p["head"], 1);
			Blood(ta, 2);
			Blood(tb, 2);

			cutting_anima ca = hel.AddComponent<cutting_anima>();
			// Reflection sets every public field whose name starts with "Force" to 5000, whatever
			// the number of such fields.
			foreach (System.Reflection.FieldInfo f in typeof(cutting_anima).GetFields().Where(f => f.Name.StartsWith("Force"))) f.SetValue(ca, 5000f);
			ca.obj_Tors_b = tb;
			ca.Hel = hel;
			ca.Gameui = ui;
			// Collected now, so only the meshes and hinges already under hel are included: the
			// rider's hinges but not the wheel or sprocket hinges, which sit directly under
			// Player.
			ca.Skin = hel.GetComponentsInChildren<SkinnedMeshRenderer>();
			ca.joint = hel.GetComponentsInChildren<HingeJoint2D>();

			hel_contr hc = hel.AddComponent<hel_contr>();
			hc.Player = 1;
			hc.bone = tb;
			hc.tors_a = ta;
			hc.rama = rama;
			hc.zve = zve;
			hc.coleso_zad = zad;
			hc.noga_l_c = p["leg_l_c"];
			hc.noga_r_c = p["leg_r_c"];
			hc.hag = p["leg_r_a"];
			hc.speed = 3;
			hc.speedcol = 50;
			hc.speedmax = 1500;
			hc.speedhag = 200;
			hc.pod = new Vector2(0, 300);
			hc.torq = 50;
			hc.ramanacl = 100;
			hc.speed_naklon = 0.1f;
			hc.sj_l_new = new Vector2(-0.3f, 0.85f);
			hc.sj_r_new = new Vector2(0.3f, 0.85f);

			// The rig tools' skeleton: a mesh and a joint node that follow the physics picture p_Head.
			GameObject pHead = Make.Obj("p_Head", player.transform, typeof(SpriteRenderer), typeof(Rigidbody2D));
			pHead.GetComponent<SpriteRenderer>().sortingOrder = 7;
			GameObject skel = Make.Obj("skeleton", player.transform);
			skel.AddComponent<ViewSkeleton>().rootNode = skel.transform;
			Make.Obj("hel_a", skel.transform, typeof(SkinnedMeshRenderer));
			Make.Obj("hair_par", skel.transform, typeof(Rigidbody2D));
		}

		/// <summary>
		/// Every menu button gets a shake component, and the menu starts hidden.
		/// </summary>
		static GameObject Menu(string name, Transform parent, out Button[] buttons, params string[] names)
		{
			GameObject m = Make.Ui(name, parent);
			buttons = names.Select(n => Make.Button(n, m.transform)).ToArray();
			foreach (Button b in buttons) b.gameObject.AddComponent<shake>();
			m.SetActive(false);
			return m;
		}

		/// <summary>
		/// The position is local to the parent; for the rider's parts, the parent is their mesh
		/// object.
		/// </summary>
		static GameObject Body(string name, Transform parent, float x, float y, params System.Type[] components)
		{
			GameObject g = Make.Obj(name, parent, new[] { typeof(Rigidbody2D) }.Concat(components).ToArray());
			g.transform.localPosition = new Vector3(x, y, 0);
			return g;
		}

		/// <summary>
		/// The joint goes on g and connects to the Rigidbody2D of to.
		/// </summary>
		static T Joint<T>(GameObject g, GameObject to) where T : AnchoredJoint2D
		{
			T j = g.AddComponent<T>();
			j.connectedBody = to.GetComponent<Rigidbody2D>();
			return j;
		}

		/// <summary>A wheel hinged to the frame, with its ground checker at the bottom of its rim.</summary>
		static GameObject Wheel(string name, Transform parent, GameObject rama, float x)
		{
			GameObject w = Body(name, parent, x, -0.4f, typeof(CircleCollider2D));
			w.GetComponent<CircleCollider2D>().radius = 0.35f;
			Joint<HingeJoint2D>(w, rama);
			// "coleso_zad".Substring(7) is "zad", giving "ground_zad" 0.35 below the centre, on
			// the rim of a radius 0.35.
			Make.Obj("ground_" + name.Substring(7), w.transform).transform.localPosition = new Vector3(0, -0.35f, 0);
			return w;
		}

		static GameObject Find(string name, GameObject under)
		{
			return under.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
		}

		/// <summary>A quad whose vertices follow bone own (0.6) and bone other (0.4).</summary>
		static Mesh Quad(int own, int other)
		{
			Mesh m = new Mesh();
			m.vertices = new[] { new Vector3(0, 0, 0), new Vector3(0.2f, 0, 0), new Vector3(0.2f, 0.2f, 0), new Vector3(0, 0.2f, 0) };
			m.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			m.boneWeights = Enumerable.Repeat(new BoneWeight { boneIndex0 = own, weight0 = 0.6f, boneIndex1 = other, weight1 = 0.4f }, 4).ToArray();
			return m;
		}

		/// <summary>The blood a break shows: hidden particle objects under the body.</summary>
		static void Blood(GameObject body, int count)
		{
			// Each blood object has a ParticleSystem and a BloodCollision and starts inactive.
			for (int i = 0; i < count; i++) Make.Obj("blood_" + body.name + i, body.transform, typeof(ParticleSystem), typeof(BloodCollision)).SetActive(false);
		}
	}
}
