// The host's commands, one a line (see README): input for the next frame, frames, host physics
// (triggers, collisions, particle hits and joint forces) and a look at an object.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Turns one text command into changes to the host's input, UI and physics state, then calls
	/// Host.Frame for every command except quit, show, blank lines and unknown verbs.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Parses with the invariant culture, so "0.5" is read the same under any system locale;
		/// non-numeric text throws FormatException.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command; false on quit.</summary>
		public static bool Run(string line)
		{
			// Splits at most once, so w[1] keeps every later space: "fill LoginName a b" gives w =
			// ["fill", "LoginName a b"].
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			// A blank line does nothing and keeps the read loop going; no frame is run.
			if (w.Length == 0) return true;
			string arg = w.Length > 1 ? w[1] : "";
			// The argument split into words, for the commands that take several values: "mouse 100
			// 200" gives a = ["100", "200"].
			string[] a = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				// Ends the loop at once, without running a frame or reading Host.quitRequested.
				case "quit": return false;
				case "frames": Host.Frames(int.Parse(arg)); break;
				// The key is down for exactly one Host.Frame call and up again afterwards, while
				// hold leaves it down until a later release command.
				case "key": Input.HostKey(arg, true); Host.Frame(); Input.HostKey(arg, false); break;
				case "hold": Input.HostKey(arg, true); Host.Frame(); break;
				case "release": Input.HostKey(arg, false); Host.Frame(); break;
				case "button": Input.HostButton(arg, true); Host.Frame(); Input.HostButton(arg, false); break;
				case "click":
					// A listener's exception is logged and the frame goes on, as Unity's event system does.
					Button b = Active<Button>(arg);
					if (b == null) Console.WriteLine("no active button " + arg); else try { b.onClick.Invoke(); } catch (Exception e) { Debug.LogException(e); }
					Host.Frame();
					break;
				case "slide":
					// The slider name is everything before the last space and the value is the
					// last word: "slide MASS 12.5" gives name "MASS" and value 12.5. With no space
					// at all, Substring(0, -1) throws.
					string name = arg.Substring(0, arg.LastIndexOf(' '));
					Slider s = Active<Slider>(name);
					// A bad number or an exception from the slider's listeners is logged here, and
					// the frame still runs.
					if (s == null) Console.WriteLine("no active slider " + name); else try { s.value = F(a[a.Length - 1]); } catch (Exception e) { Debug.LogException(e); }
					Host.Frame();
					break;
				case "type": Input.inputString = arg; Host.Frame(); break;
				case "fill":
					// Splits only at the first space, so the field text may contain spaces. "fill
					// LoginName" with no text empties the field.
					string[] f = arg.Split(new[] { ' ' }, 2);
					InputField field = Active<InputField>(f[0]);
					if (field == null) Console.WriteLine("no active field " + f[0]); else field.text = f.Length > 1 ? f[1] : "";
					Host.Frame();
					break;
				// z is 0; both coordinates are required.
				case "mouse": Input.mousePosition = new Vector3(F(a[0]), F(a[1]), 0); Host.Frame(); break;
				case "down": Input.HostMouse(0, true); Host.Frame(); break;
				case "up": Input.HostMouse(0, false); Host.Frame(); break;
				case "scroll": Input.HostScroll(F(arg)); Host.Frame(); break;
				// "trigger A B" means B's collider enters A's trigger; the order of the two names
				// matters.
				case "trigger": Contact("OnTriggerEnter2D", a[0], a[1]); Host.Frame(); break;
				case "collide": Contact("OnCollisionStay2D", a[0], a[1]); Host.Frame(); break;
				case "uncollide": Contact("OnCollisionExit2D", a[0], a[1]); Host.Frame(); break;
				case "particles": Contact("OnParticleCollision", a[0], a[1]); Host.Frame(); break;
				case "force":
					GameObject j = GameObject.Find(a[0]);
					// Sets only the x part of reactionForce; the named object must carry a
					// HingeJoint2D.
					if (j == null) Console.WriteLine("no object " + a[0]); else j.GetComponent<HingeJoint2D>().reactionForce = new Vector2(F(a[1]), 0);
					Host.Frame();
					break;
				// Runs no frame, so show only reads state and changes nothing.
				case "show": Console.WriteLine(Show(arg)); break;
				default: Console.WriteLine("unknown command " + w[0]); break;
			}
			// A script may ask to quit during the frame; that ends the loop just as the quit
			// command does.
			return !Host.quitRequested;
		}

		/// <summary>
		/// Returns the first found component of type T whose object has this name, or null, which
		/// callers report. With duplicate names the first one found wins.
		/// </summary>
		public static T Active<T>(string name) where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
		}

		/// <summary>A's scripts get the message about B: B's collider enters A's trigger (OnTriggerEnter2D),
		/// touches A (OnCollisionStay2D) or stops touching it (OnCollisionExit2D); A's particles hit B
		/// (OnParticleCollision).</summary>
		public static void Contact(string message, string a, string b)
		{
			GameObject ga = GameObject.Find(a), gb = GameObject.Find(b);
			// When both names are missing, only a is reported.
			if (ga == null || gb == null) { Console.WriteLine("no object " + (ga == null ? a : b)); return; }
			Collider2D c = gb.GetComponent<Collider2D>();
			// Particle hits need no collider on B, because that message is sent B's GameObject.
			if (c == null && message != "OnParticleCollision") { Console.WriteLine("no collider " + b); return; }
			// Each message gets the argument type its receiver takes: a GameObject for particles,
			// the Collider2D for a trigger, and for the collision messages a new Collision2D
			// wrapping that collider.
			object arg = message == "OnParticleCollision" ? gb : message == "OnTriggerEnter2D" ? c : (object)new Collision2D { collider = c };
			// With DontRequireReceiver, nothing is raised if no script on A handles the message.
			ga.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static string Show(string name)
		{
			// When GameObject.Find returns null, Host.FindAny is tried with the same name.
			GameObject g = GameObject.Find(name) ?? Host.FindAny(name);
			if (g == null) return name + ": not found";
			string s = name + ": active " + g.activeInHierarchy + " position " + g.transform.position + " scale " + g.transform.localScale;
			Text t = g.GetComponent<Text>();
			if (t != null) s += " text \"" + t.text + "\"";
			Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
			if (rb != null) s += " velocity " + rb.velocity + " spin " + rb.angularVelocity;
			foreach (Joint2D j in g.GetComponents<Joint2D>()) s += " " + j.GetType().Name + (j.enabled ? " on" : " off");
			Image im = g.GetComponent<Image>();
			if (im != null) s += " color " + im.color;
			Slider sl = g.GetComponent<Slider>();
			// The label is the first Text under the slider; with none, the ?. yields null, which
			// concatenates as an empty string.
			if (sl != null) s += " value " + sl.value + " label \"" + sl.GetComponentInChildren<Text>()?.text + "\"";
			RageSpline r = g.GetComponent<RageSpline>();
			// An object with RageSpline must also carry a Renderer for its sorting order; the
			// spline points are joined by spaces.
			if (r != null) s += " fill " + r.fillColor1 + " layer " + r.layer + " order " + g.GetComponent<Renderer>().sortingOrder + " points " + string.Join(" ", r.spline.points.Select(p => p.point.ToString()));
			return s;
		}
	}
}
