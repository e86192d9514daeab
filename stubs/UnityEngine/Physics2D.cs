// Stand-in for the Unity engine's 2D physics, kept as data: there is no simulation. Bodies, joints,
// motors, limits and forces hold what the scripts set; reaction forces and contacts come from the
// host. Physics2D's ray and circle queries test the world polygons of the enabled colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
	public enum ForceMode2D { Force, Impulse }
	public enum CollisionDetectionMode2D { Discrete, Continuous }
	[System.Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f, bounciness;
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f, gravityScale = 1f;
		public Vector2 velocity;
		public float angularVelocity;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public RigidbodyInterpolation2D interpolation;
		public CollisionDetectionMode2D collisionDetectionMode;
		public RigidbodyConstraints2D constraints;
		public bool simulated = true, freezeRotation, useAutoMass;
		public Vector2 centerOfMass;
		/// <summary>What AddForce and AddTorque handed in since the host last read them.</summary>
		public Vector2 addedForce;
		public float addedTorque;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.AngleAxis(value, Vector3.forward); } }
		public void AddForce(Vector2 f) { addedForce += f; }
		public void AddForce(Vector2 f, ForceMode2D mode) { addedForce += f; }
		public void AddTorque(float t) { addedTorque += t; }
		public void AddTorque(float t, ForceMode2D mode) { addedTorque += t; }
		public void MovePosition(Vector2 p) { position = p; }
		public void MoveRotation(float a) { rotation = a; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class ConstantForce2D : Behaviour
	{
		public Vector2 force, relativeForce;
		public float torque;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger, usedByEffector;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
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
		public bool OverlapPoint(Vector2 p) { return Physics2D.Inside(WorldOutline(), p); }
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
		public Vector2[] points { get { return (Vector2[])paths[0].Clone(); } set { paths[0] = (Vector2[])value.Clone(); } }
		public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); if (value < paths.Count) paths.RemoveRange(value, paths.Count - value); } }
		public Vector2[] GetPath(int i) { return (Vector2[])paths[i].Clone(); }
		public void SetPath(int i, Vector2[] p) { pathCount = Mathf.Max(pathCount, i + 1); paths[i] = (Vector2[])p.Clone(); }
		public int GetTotalPointCount() { return paths.Sum(p => p.Length); }
		internal override Vector2[] LocalOutline() { return paths.SelectMany(p => p).ToArray(); }
		internal IEnumerable<Vector2[]> WorldPaths() { return paths.Select(p => p.Select(q => (Vector2)transform.TransformPoint(q + offset)).ToArray()); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2[] LocalOutline() { Vector2 h = size * 0.5f; return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2[] LocalOutline() { return Enumerable.Range(0, 16).Select(i => new Vector2(Mathf.Cos(i * Mathf.PI / 8) * radius, Mathf.Sin(i * Mathf.PI / 8) * radius)).ToArray(); }
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public float edgeRadius;
		internal override Vector2[] LocalOutline() { return points; }
	}

	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }
	public struct JointAngleLimits2D { public float min, max; }
	public enum JointLimitState2D { Inactive, LowerLimit, UpperLimit, EqualLimits }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool enableCollision;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
		/// <summary>Set by the host's physics (the force command); Unity computes it each step.</summary>
		public Vector2 reactionForce { get; set; }
		public float reactionTorque { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
	}
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor, connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
	}
	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor, useLimits;
		JointMotor2D m;
		JointAngleLimits2D l;
		/// <summary>Setting the motor turns it on, and setting the limits turns them on, as in Unity.</summary>
		public JointMotor2D motor { get { return m; } set { m = value; useMotor = true; } }
		public JointAngleLimits2D limits { get { return l; } set { l = value; useLimits = true; } }
		public float jointAngle, jointSpeed;
		public JointLimitState2D limitState;
	}
	public class SpringJoint2D : AnchoredJoint2D
	{
		public float distance = 1f, dampingRatio, frequency = 1f;
		public bool autoConfigureDistance = true;
	}
	public class FixedJoint2D : AnchoredJoint2D { public float dampingRatio, frequency; }
	public class DistanceJoint2D : AnchoredJoint2D { public float distance = 1f; public bool maxDistanceOnly; }
	public class TargetJoint2D : Joint2D
	{
		public Vector2 anchor, target;
		public float maxForce = 1000f, dampingRatio = 1f, frequency = 5f;
		public bool autoConfigureTarget = true;
	}
	public class WheelJoint2D : AnchoredJoint2D { public bool useMotor; public JointMotor2D motor; }
	public class SliderJoint2D : AnchoredJoint2D { public bool useMotor; public JointMotor2D motor; }

	public struct ContactPoint2D { public Vector2 point, normal; public Collider2D collider, otherCollider; }

	public class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public ContactPoint2D[] contacts = new ContactPoint2D[0];
		public Vector2 relativeVelocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance, fraction;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "player only", "objects only", "player" };
		public static int NameToLayer(string name) { return System.Array.IndexOf(names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int GetMask(params string[] layers) { return layers.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l); }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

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
			PolygonCollider2D pc = c as PolygonCollider2D;
			if (pc != null) return pc.WorldPaths().Any(path => Inside(path, p));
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
			return Colliders(layerMask).Where(c => Holds(c, p))
				.Select(c => new RaycastHit2D { collider = c, point = p, distance = Vector3.Dot(c.transform.position - ray.origin, ray.direction) })
				.Where(h => h.distance <= distance).OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersectionAll(ray).FirstOrDefault(); }
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance) { return GetRayIntersectionAll(ray, distance).FirstOrDefault(); }
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) { return GetRayIntersectionAll(ray, distance, layerMask).FirstOrDefault(); }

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
		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircleAll(point, radius).FirstOrDefault(); }
		public static Collider2D OverlapPoint(Vector2 point) { return Colliders(DefaultRaycastLayers).FirstOrDefault(c => Holds(c, point)); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) { }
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
