// The game scene: a level played from a file, GameUI's menus and keys, the
// finish, the rider's controls and breaking apart, dragging, the bike's pose and the rig tools.
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class GameTests
	{
		/// <summary>
		/// Builds a spline point at x, y on the z = 0 plane; the shapes below list their corners
		/// with it.
		/// </summary>
		static RageSplinePoint P(float x, float y) { return new RageSplinePoint { point = new Vector3(x, y, 0) }; }

		/// <summary>A box of half size w x h at x, y: mass m, motor k, layer code o, friction 10, bounce 50.</summary>
		static objects_prop Box(float x, float y, float w, float h, int m = 0, int k = 0, int o = 0)
		{
			// The corners run (-w,-h), (w,-h), (w,h), (-w,h) around the centre, so Box(0, -2, 20,
			// 4) spans x from -20 to 20 and y from -6 to 2; f 10 and b 50 come back in the first
			// test as friction 1 and bounciness 1.
			return new objects_prop { t = "b", p = new Vector3(x, y, 0), s = Vector2.one, c = new Vector4(1, 1, 1, 1), f = 10, b = 50, g = 4, m = m, k = k, o = o,
				v = new[] { P(-w, -h), P(w, -h), P(w, h), P(-w, h) } };
		}

		/// <summary>A level in the saved format: player at (1, 2), finish at (30, 2), the shapes.</summary>
		static byte[] Level(objects_prop[] shapes)
		{
			SaveClass s = new SaveClass { player = new Vector2(1, 2), fin = new Vector2(30, 2), b_col = new Vector3(0.5f, 0.5f, 0.5f) };
			s.obj.AddRange(shapes);
			// The saved format is the SaveClass as JSON, encoded as UTF-8 and then
			// LZMA-compressed, so the game reads this file as it would a saved level.
			return LZMAtools.CompressByteArrayToLZMAByteArray(Encoding.UTF8.GetBytes(JsonUtility.ToJson(s)));
		}

		/// <summary>The ground under the player's wheels.</summary>
		static objects_prop Ground() { return Box(0, -2, 20, 4); }

		/// <summary>The game scene as the editor's play starts it, on a local level of these shapes (none: no level).</summary>
		static Play Game(params objects_prop[] shapes)
		{
			Play p = new Play();
			GB.Perehod = "GameEditor";
			GB.LevelMenu = "leveleditor";
			// An empty JSON settings object leaves the scene no stored settings to pick up from an
			// earlier test.
			File.WriteAllText(Application.persistentDataPath + "/settings", "{}");
			// With no shapes the level name stays null and no file is written, which is the case
			// NoLevelLeavesTheScene checks.
			GB.LevelName = shapes.Length > 0 ? "t" : null;
			Directory.CreateDirectory(p.Levels);
			if (shapes.Length > 0) File.WriteAllBytes(Path.Combine(p.Levels, "t"), Level(shapes));
			p.Start("game");
			return p;
		}

		/// <summary>
		/// Finds the object by name through Play.Find and returns its component of type T; Text
		/// reads a UI label this way.
		/// </summary>
		static T C<T>(Play p, string name) { return p.Find(name).GetComponent<T>(); }
		static string Text(Play p, string name) { return C<Text>(p, name).text; }

		[Fact]
		public void J28_LevelBecomesShapesAndRestartPutsThemBack()
		{
			// Six shapes, one per case: the static ground, a box of mass 5, a box with motor 2,
			// and three boxes with layer codes 1, 2 and 3, the last also of mass 2.
			using (Play p = Game(Ground(), Box(3, 5, 1, 1, m: 5), Box(6, 5, 1, 1, k: 2), Box(9, 5, 1, 1, o: 1), Box(12, 5, 1, 1, o: 2), Box(15, 5, 1, 1, m: 2, o: 3)))
			{
				GameObject objects = p.Find("Objects");
				RageSpline[] s = objects.GetComponentsInChildren<RageSpline>();
				Assert.Equal(6, s.Length);
				// The ground has mass 0 and is expected to get no Rigidbody2D, so it stays fixed.
				Assert.Null(s[0].GetComponent<Rigidbody2D>());
				Rigidbody2D dyn = s[1].GetComponent<Rigidbody2D>();
				Assert.Equal(5f, dyn.mass);
				Assert.Equal("dynamic", s[1].tag);
				PhysicsMaterial2D m = s[1].GetComponent<PolygonCollider2D>().sharedMaterial;
				Assert.Equal(1f, m.friction, 3);
				Assert.Equal(1f, m.bounciness, 3);
				// Motor 2 is expected to read as a motor speed of 200, turning against a kinematic
				// EmptyRot clone, with the body's mass set to 800 although its m is 0.
				HingeJoint2D motor = s[2].GetComponent<HingeJoint2D>();
				Assert.Equal(200f, motor.motor.motorSpeed);
				Assert.True(motor.useMotor && motor.connectedBody.isKinematic && motor.connectedBody.name == "EmptyRot(Clone)");
				Assert.Equal(800f, s[2].GetComponent<Rigidbody2D>().mass);
				// Layer code 1 leaves the shape without a collider, while codes 2 and 3 put it on
				// the player only and objects only layers.
				Assert.Null(s[3].GetComponent<PolygonCollider2D>());
				Assert.Equal(LayerMask.NameToLayer("player only"), s[4].gameObject.layer);
				Assert.Equal(LayerMask.NameToLayer("objects only"), s[5].gameObject.layer);
				Assert.Equal(new Vector3(1, 2, 0), p.Find("Player").transform.position);
				Assert.Equal(new Vector3(30, 2, 0), p.Find("Finish").transform.position);
				Assert.Equal(0.5f, Camera.main.backgroundColor.r);

				// Moving and pushing the body far from its start lets the restart show that
				// position and velocity come back from the level.
				dyn.transform.position = new Vector3(40, -9, 0);
				dyn.velocity = new Vector2(3, 4);
				p.Run("frames 2", "key r");
				// Restart keeps the same Objects object and its six shapes rather than building
				// new ones, and puts the box back at (3, 5) at rest.
				Assert.Same(objects, p.Find("Objects"));
				Assert.Equal(6, objects.GetComponentsInChildren<RageSpline>().Length);
				Assert.Equal(new Vector3(3, 5, 0), dyn.transform.position);
				Assert.Equal(Vector2.zero, dyn.velocity);
				Assert.Equal("dynamic", s[2].tag);

				// Cancel opens the pause menu and its Exit leads to the menu scene, which drops
				// the level's objects.
				p.Run("button Cancel", "click Exit");
				Assert.Equal("menu", SceneManager.GetActiveScene().name);
				Assert.Null(p.Find("Objects"));
				Assert.Empty(p.Errors);
			}
		}

		[Fact]
		public void NoLevelLeavesTheScene()
		{
			using (Play p = Game())
			{
				// Without a level file the Objects holder stays empty and the player keeps the
				// origin.
				Assert.Equal(0, p.Find("Objects").transform.childCount);
				Assert.Equal(Vector3.zero, p.Find("Player").transform.position);
			}
		}

		[Fact]
		public void J29_TimerPauseMenusKeysAndDeadScreen()
		{
			using (Play p = Game())
			{
				// 90 frames read as 1.5 seconds, so the timer expects each frame to last 1/60 s.
				p.Run("frames 90");
				Assert.Equal("00:01:500", Text(p, "Times"));
				Assert.Equal("press 'r' to restart", Text(p, "TextDead"));
				p.Run("button Cancel");
				Assert.True(p.Find("PauseMenu").activeSelf && Camera.main.GetComponent<RapidBlurEffect>().enabled);
				Assert.Equal(0f, Time.timeScale);
				// While paused at time scale 0, 30 frames move the timer by only 17 ms, about one
				// frame; down, down, up leave Restart selected at scale 1.5 and Edit at 1.3.
				p.Run("frames 30", "button down", "button down", "button up");
				Assert.Equal("00:01:517", Text(p, "Times"));
				Assert.Equal(1.5f, p.Find("Restart").transform.localScale.x);
				Assert.Equal(1.3f, p.Find("Edit").transform.localScale.x);
				// One more up and Submit close the pause menu and return the time scale to 1.
				p.Run("button up", "button Submit");
				Assert.False(p.Find("PauseMenu").activeSelf);
				Assert.Equal(1f, Time.timeScale);

				// DeadShow is sent by name, as the game would on a death, to open the dead screen.
				p.Find("GameUI").SendMessage("DeadShow");
				Assert.True(p.Find("Dead").activeSelf && GB.dead);
				Camera.main.transform.localPosition = new Vector3(0, 0, -30);
				// The r key is expected to clear the death and to write the camera's z of -30 into
				// the settings file.
				p.Run("key r");
				Assert.False(GB.dead || p.Find("Dead").activeSelf);
				Assert.Contains("\"camera\":-30.0", File.ReadAllText(Application.persistentDataPath + "/settings"));
				// The scene was started as from the editor's play, so p is expected to go to the
				// editor scene.
				p.Run("key p");
				Assert.Equal("editor", SceneManager.GetActiveScene().name);
			}
		}

		[Fact]
		public void J30_FinishShowsItsMenuOnceWithTheFinalTime()
		{
			using (Play p = Game())
			{
				p.Run("button Cancel", "button down", "button down", "button down", "button Cancel");
				// Only the first trigger counts: the menu shows once, FINISH ALL is logged once
				// and the final time stays at 0.5 s, equal to the stopped on-screen timer, though
				// 30 more frames pass before the second trigger.
				p.Run("frames 29", "trigger Finish rama", "frames 30", "trigger Finish rama");
				Assert.True(p.Find("FinishMenu").activeSelf && p.Find("HelpButton").activeSelf);
				Assert.Equal(1.5f, p.Find("RestartF").transform.localScale.x);
				Assert.False(p.Find("ControlButtons").activeSelf);
				Assert.Equal(Text(p, "Times"), Text(p, "TimesEnd"));
				Assert.Equal("00:00:500", Text(p, "TimesEnd"));
				Assert.Single(p.Log, "FINISH ALL");
				// The counter is 1 after the first finish; the loop below expects 2, 3 and then 1
				// again over three more Submit-and-finish rounds.
				Assert.Equal(1, GB.ads);
				// Three rights and a left end on EditF at scale 1.5; one more left goes back to
				// the entry that Submit then uses to run the level again.
				p.Run("button right", "button right", "button right", "button left");
				Assert.Equal(1.5f, p.Find("EditF").transform.localScale.x);
				p.Run("button left");
				foreach (int ads in new[] { 2, 3, 1 })
				{
					p.Run("button Submit", "trigger Finish rama");
					Assert.Equal(ads, GB.ads);
				}

				// Restart with r, then opening and confirming from the pause menu, is expected to
				// keep the game scene and a time scale of 1.
				p.Run("key r", "button right", "button right", "button Cancel", "button Submit");
				Assert.Equal("game", SceneManager.GetActiveScene().name);
				Assert.Equal(1f, Time.timeScale);
				// Once join.upal is set, the finish ignores the rama trigger and opens only for
				// the head, logging FINISH HEL.
				join.upal = true;
				p.Run("trigger Finish rama");
				Assert.False(p.Find("FinishMenu").activeSelf);
				p.Run("trigger Finish head");
				Assert.True(p.Find("FinishMenu").activeSelf);
				Assert.Contains("FINISH HEL", p.Log);
			}
		}

		[Fact]
		public void J31_LeanDriveBrakeAndJumpOnTheGround()
		{
			using (Play p = Game(Ground()))
			{
				// The springs on tors_a show leaning: holding left pulls the first one's connected
				// anchor below zero x and spins rama at 60.
				SpringJoint2D[] sj = p.Find("tors_a").GetComponents<SpringJoint2D>();
				Rigidbody2D rama = C<Rigidbody2D>(p, "rama"), wheel = C<Rigidbody2D>(p, "coleso_zad");
				p.Run("hold left", "frames 2");
				Assert.True(sj[0].connectedAnchor.x < 0);
				Assert.Equal(60f, rama.angularVelocity);
				p.Run("release left", "frames 5");
				Assert.True(sj[0].connectedAnchor.x >= 0);

				// Holding up spins the rear wheel at -150 and runs the zve motor at 100/6;
				// releasing up sets that motor's speed to 0.
				p.Run("hold up", "frames 2");
				Assert.Equal(-150f, wheel.angularVelocity);
				Assert.Equal(100f / 6, C<HingeJoint2D>(p, "zve").motor.motorSpeed, 3);
				p.Run("release up");
				Assert.Equal(0f, C<HingeJoint2D>(p, "zve").motor.motorSpeed);
				HingeJoint2D rear = C<HingeJoint2D>(p, "coleso_zad");
				// Down brakes by turning the rear hinge motor on at speed 0, and releasing it
				// turns the motor off.
				p.Run("hold down");
				Assert.True(rear.useMotor);
				Assert.Equal(0f, rear.motor.motorSpeed);
				p.Run("release down");
				Assert.False(rear.useMotor);

				// Left shift on the ground is expected to give rama an upward speed of 10.8.
				p.Run("hold left shift", "frames 3", "release left shift");
				Assert.True(coliss_jump.isGrounded);
				Assert.Equal(10.8f, rama.velocity.y, 3);

				// With join.upal set, touching b while holding left is expected to set isJumping
				// to 1, and ending the contact sets it back to 0.
				join.upal = true;
				p.Run("hold left", "collide rama b");
				Assert.Equal(1, colission.isJumping);
				p.Run("uncollide rama b");
				Assert.Equal(0, colission.isJumping);
			}
		}

		[Fact]
		public void RiderKeysAfterAFallWhileDeadAndForPlayerTwo()
		{
			using (Play p = Game())
			{
				// For player 2 the jump is tried on right shift; with no ground under the wheels
				// it gives no upward speed.
				C<hel_contr>(p, "hel").Player = 2;
				p.Run("hold right shift", "frames 3", "release right shift");
				Assert.False(coliss_jump.isGrounded);
				Assert.Equal(0f, C<Rigidbody2D>(p, "rama").velocity.y);

				// After a fall the keys act on the rider's body: a gives tors_a a torque of 50,
				// and w drives the legs, pushes tors_b up by 300 and closes the tors_a hinge limit
				// to 0 until released, when it goes back to 40.
				join.upal = true;
				p.Run("hold a");
				Assert.Equal(50f, C<ConstantForce2D>(p, "tors_a").torque);
				p.Run("release a", "hold w");
				Assert.True(C<HingeJoint2D>(p, "leg_r_a").useMotor && C<SpringJoint2D>(p, "leg_l_c").enabled);
				Assert.Equal(new Vector2(0, 300), C<ConstantForce2D>(p, "tors_b").force);
				Assert.Equal(0f, C<HingeJoint2D>(p, "tors_a").limits.max);
				p.Run("release w");
				Assert.Equal(40f, C<HingeJoint2D>(p, "tors_a").limits.max);

				// The bike keys are tried while dead and then after the finish; by the end the
				// rear wheel is expected to be at rest.
				join.upal = false;
				GB.dead = true;
				p.Run("hold w", "frames 3");
				GB.dead = false;
				FinishCollision.fin = true;
				p.Run("frames 3");
				Assert.Equal(0f, C<Rigidbody2D>(p, "coleso_zad").angularVelocity);
			}
		}

		[Fact]
		public void J32_RiderBreaksApart()
		{
			using (Play p = Game())
			{
				GameObject hel = p.Find("hel");
				// A force of 3000 is expected to free a hinge only, with no chop sprite, while
				// 6000 cuts the part off: arm_r_b goes under hel, arm_r_c loses its fixed joint
				// and the skin weights move to bone 1.
				p.Run("force arm_r_a 3000");
				Assert.False(C<HingeJoint2D>(p, "arm_r_a").enabled);
				Assert.Null(p.Find("s_arm_r_a chop"));

				p.Run("force arm_r_b 6000");
				Assert.Same(hel.transform, p.Find("arm_r_b").transform.parent);
				Assert.Null(C<FixedJoint2D>(p, "arm_r_c"));
				Assert.All(C<SkinnedMeshRenderer>(p, "s_arm_r_b").sharedMesh.boneWeights, w => Assert.Equal(1, w.boneIndex1));
				p.Run("force arm_l_b 6000");
				Assert.Null(C<FixedJoint2D>(p, "arm_l_c"));

				// 3000 on the body is enough for a fall: join.upal is set, the tors_a springs go,
				// and the chop sprite and both blood emitters show on tors_a.
				p.Run("force tors_a 3000");
				Assert.True(join.upal);
				Assert.Empty(p.Find("tors_a").GetComponents<SpringJoint2D>());
				Assert.Same(p.Find("tors_a").transform, p.Find("s_tors_a chop").transform.parent);
				Assert.True(p.Find("blood_tors_a0").activeSelf && p.Find("blood_tors_a1").activeSelf);
				// 6000 on tors_a is expected to disable the springs on tors_b as well.
				p.Run("force tors_a 6000");
				Assert.All(p.Find("tors_b").GetComponents<SpringJoint2D>(), s => Assert.False(s.enabled));

				// join.upal is reset so the head break can be seen to set it again, along with the
				// dead screen, blood, a disabled head hinge, all head weights on bone 3 and a
				// hidden sprite mesh.
				join.upal = false;
				p.Run("force head 6000");
				Assert.True(join.upal && p.Find("Dead").activeSelf && p.Find("blood_head0").activeSelf);
				Assert.False(C<HingeJoint2D>(p, "head").enabled);
				Assert.All(C<SkinnedMeshRenderer>(p, "s_head").sharedMesh.boneWeights, w => Assert.True(w.boneIndex0 == 3 && w.boneIndex1 == 3));
				Assert.False(C<Anima2D.SpriteMeshInstance>(p, "s_head").enabled);
			}
		}

		[Fact]
		public void BloodLeftOnTheLevelIsClearedOnRestart()
		{
			using (Play p = Game(Ground()))
			{
				// The fall starts the blood emitters; each particle hitting b is expected to leave
				// one blood object, its sorting order following GBgame.index_blood.
				p.Run("force tors_a 3000");
				p.Run("particles blood_tors_a0 b", "particles blood_tors_a1 b");
				Assert.Equal(2, GameObject.FindGameObjectsWithTag("blood").Length);
				Assert.Equal(2, GBgame.index_blood);
				Assert.Equal(2, GBgame.add_blood.Last().GetComponent<SpriteRenderer>().sortingOrder);
				// Restart is expected to remove the blood objects, empty the list and clear the
				// fall.
				p.Run("key r");
				Assert.Empty(GameObject.FindGameObjectsWithTag("blood"));
				Assert.Empty(GBgame.add_blood);
				Assert.False(join.upal);
			}
		}

		[Fact]
		public void J34_DragABodyWithTheMouse()
		{
			using (Play p = Game())
			{
				GameObject rama = p.Find("rama");
				// The pointer goes 11 pixels above rama's screen point; pressing there adds a
				// TargetJoint2D with a max force of 200000.
				Vector3 at = Camera.main.WorldToScreenPoint(rama.transform.position);
				p.Run("mouse " + at.x + " " + (at.y + 11), "down");
				TargetJoint2D t = rama.GetComponent<TargetJoint2D>();
				Assert.Equal(200000f, t.maxForce);
				// Moving the pointer 108 pixels right is expected to move the joint's target to
				// (1, 0), and releasing the button removes the joint.
				p.Run("mouse " + (at.x + 108) + " " + (at.y + 11));
				Assert.Equal(1f, t.target.x, 3);
				Assert.Equal(0f, t.target.y, 3);
				p.Run("up");
				Assert.Null(rama.GetComponent<TargetJoint2D>());
			}
		}

		[Fact]
		public void J35_BikeBonesTakeThePoseFromTheResource()
		{
			// The test writes the project's bike.json, so the finally block puts the read text
			// back whatever happens.
			string file = Path.Combine(Application.dataPath, "Resources", "bike.json"), saved = File.ReadAllText(file);
			try
			{
				using Play p = Game();
				// The pose is applied on the first frame: before it b_zad is at zero, after it at
				// (-0.8, -0.5) and turned 30 degrees.
				Assert.Equal(Vector3.zero, p.Find("b_zad").transform.localPosition);
				p.Run("frames 1");
				Assert.Equal(new Vector3(-0.8f, -0.5f, 0), p.Find("b_zad").transform.localPosition);
				Assert.Equal(30f, p.Find("b_zad").transform.localEulerAngles.z, 2);
				// Saving the unchanged pose must write the same text back, and a moved b_per must
				// show up as the third saved position.
				p.Find("bike").SendMessage("SavePos");
				Assert.Equal(saved, File.ReadAllText(file));
				p.Find("b_per").transform.localPosition = new Vector3(2, 3, 0);
				p.Find("bike").SendMessage("SavePos");
				Assert.Equal(2f, JsonUtility.FromJson<SavePos>(File.ReadAllText(file)).pos[2].x);
			}
			finally { File.WriteAllText(file, saved); }
		}

		[Fact]
		public void J36_RigTools()
		{
			using (Play p = Game())
			{
				Assert.Equal("player", C<SkinnedMeshRenderer>(p, "s_head").sortingLayerName);
				Assert.Equal(2, C<SkinnedMeshRenderer>(p, "s_head").sortingOrder);
				// One frame is expected to log nn 0.6 four times and set every tors_a spring
				// distance to 0.5.
				p.Run("frames 1");
				Assert.Equal(4, p.Log.Count(l => l == "nn 0.6"));
				Assert.All(p.Find("tors_a").GetComponents<SpringJoint2D>(), s => Assert.Equal(0.5f, s.distance));

				cutting_anima ca = C<cutting_anima>(p, "hel");
				// Clearing Skin and sending AddObj rebuilds it from the rig: 19 entries, leg_l_c's
				// hinge last and tors_b found.
				ca.Skin = null;
				p.Find("hel").SendMessage("AddObj");
				Assert.Equal(19, ca.Skin.Length);
				Assert.Equal(C<HingeJoint2D>(p, "leg_l_c"), ca.joint.Last());
				Assert.Same(p.Find("tors_b"), ca.obj_Tors_b);

				ViewSkeleton v = C<ViewSkeleton>(p, "skeleton");
				// Reset runs twice, so the second run must leave the same state: scale, layer and
				// material as checked, and Single fails if hair_par gained a second fixed joint to
				// p_Head.
				v.Reset();
				v.Reset();
				Assert.Equal(5.263158f, v.transform.localScale.x, 4);
				Assert.Equal("player", C<SkinnedMeshRenderer>(p, "hel_a").sortingLayerName);
				Assert.Equal(7, C<SkinnedMeshRenderer>(p, "hel_a").sortingOrder);
				Assert.Equal("hel_a", C<SkinnedMeshRenderer>(p, "hel_a").sharedMaterial.name);
				FixedJoint2D f = p.Find("hair_par").GetComponents<FixedJoint2D>().Single();
				Assert.Same(C<Rigidbody2D>(p, "p_Head"), f.connectedBody);
				Assert.Equal(0.0001f, C<Rigidbody2D>(p, "hair_par").mass);
			}
		}
	}
}
