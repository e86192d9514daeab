// Stand-in for the Unity engine's 2D physics, kept as data: there is no simulation. Bodies, joints,
// motors, limits and forces hold what the scripts set; reaction forces and contacts come from the
// host. Physics2D's ray and circle queries test the world polygons of the enabled colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// In this stub a collider's bounds are already empty inside 47-57, and nothing is said about
	/// Unity there.
	/// </summary>
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation2D { None, Interpolate }

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f, bounciness;
		public PhysicsMaterial2D() { }
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1f, angularDrag = 0.05f, gravityScale = 1f;
		public Vector2 velocity;
		public float angularVelocity;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public RigidbodyInterpolation2D interpolation;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.AngleAxis(value, Vector3.forward); } }
		/// <summary>No simulation: the torque is not applied.</summary>
		public void AddTorque(float torque) { }
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force;
		public float torque;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		/// <summary>The collider's outline in local space, before the transform.</summary>
		internal virtual Vector2[] LocalOutline() { return new Vector2[0]; }
		internal Vector2[] WorldOutline() { return LocalOutline().Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); }
		public Bounds bounds
		{
			get
			{
				Vector2[] w = WorldOutline();
				if (w.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(new Vector3(w[0].x, w[0].y, transform.position.z), Vector3.zero);
				foreach (Vector2 p in w) b.Encapsulate(new Vector3(p.x, p.y, transform.position.z));
				return b;
			}
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[] path = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
		public Vector2[] points { get { return (Vector2[])path.Clone(); } set { path = (Vector2[])value.Clone(); } }
		internal override Vector2[] LocalOutline() { return path; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2[] LocalOutline() { Vector2 h = size * 0.5f; return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// Queries see the circle as a 16-sided polygon whose corners lie on the rim, so points
		/// between an edge and the arc miss; Unity tests the exact circle.
		/// </summary>
		internal override Vector2[] LocalOutline() { return Enumerable.Range(0, 16).Select(i => new Vector2(Mathf.Cos(i * Mathf.PI / 8) * radius, Mathf.Sin(i * Mathf.PI / 8) * radius)).ToArray(); }
	}

	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }
	public struct JointAngleLimits2D { public float min, max; }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		/// <summary>Set by the host's physics (the force command); Unity computes it each step.</summary>
		public Vector2 reactionForce { get; set; }
	}
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor, connectedAnchor;
	}
	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor;
		JointMotor2D m;
		/// <summary>Setting the motor turns it on, as in Unity.</summary>
		public JointMotor2D motor { get { return m; } set { m = value; useMotor = true; } }
		public JointAngleLimits2D limits;
	}
	public class SpringJoint2D : AnchoredJoint2D
	{
		public float distance = 1f;
	}
	public class FixedJoint2D : AnchoredJoint2D { }
	public class TargetJoint2D : Joint2D
	{
		public Vector2 anchor, target;
		public float maxForce = 1000f;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "player only", "objects only", "player" };
		public static int NameToLayer(string name) { return System.Array.IndexOf(names, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		static IEnumerable<Collider2D> Colliders(int mask)
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c && c.enabled);
		}
		internal static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}
		static bool Holds(Collider2D c, Vector2 p)
		{
			return Inside(c.WorldOutline(), p);
		}
		static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
			return Vector2.Distance(p, a + ab * t);
		}

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) { return GetRayIntersectionAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance) { return GetRayIntersectionAll(ray, distance, DefaultRaycastLayers); }
		/// <summary>The colliders whose world polygon holds the ray's x,y, nearest along the ray first.</summary>
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
		{
			Vector2 p = ray.origin;
			// The normal stays zero, and distance is the collider transform's position projected
			// on the ray, not the hit surface, so a collider behind the origin gets a negative
			// distance; Unity reports the surface normal and the distance to the hit point.
			return Colliders(layerMask).Where(c => Holds(c, p))
				.Select(c => new RaycastHit2D { collider = c, point = p, distance = Vector3.Dot(c.transform.position - ray.origin, ray.direction) })
				.Where(h => h.distance <= distance).OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersectionAll(ray).FirstOrDefault(); }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c =>
			{
				if (Holds(c, point)) return true;
				Vector2[] w = c.WorldOutline();
				for (int i = 0; i < w.Length; i++) if (SegmentDistance(point, w[i], w[(i + 1) % w.Length]) <= radius) return true;
				return false;
			}).ToArray();
		}
	}
}

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
	public class Collider : Component { public bool enabled = true; }
}
