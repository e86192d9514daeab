// Stand-in for the Unity engine's rendering types, kept as data: nothing is drawn. Renderer.bounds
// comes from the MeshFilter's mesh in world space; Camera maps screen and world for an orthographic
// view over a fixed Screen; Texture2D keeps pixels and encodes them in this stand-in's own format.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader carrying that name, so the result is never null, unlike
		/// Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		internal Renderer owner;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) ? (Color)v : Color.white; }
		public void SetInt(string n, int v) { props[n] = v; }
	}

	public class Renderer : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material shared = new Material((Shader)null) { name = "Default-Material" };
		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		public Material material
		{
			get { if (shared != null && shared.owner != this) { shared = new Material(shared) { owner = this }; } return shared; }
			set { shared = value; if (value != null) value.owner = this; }
		}
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f == null ? null : f.sharedMesh;
				if (m == null || m.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(transform.TransformPoint(m.vertices[0]), Vector3.zero);
				foreach (Vector3 v in m.vertices) b.Encapsulate(transform.TransformPoint(v));
				return b;
			}
		}
	}
	public class MeshRenderer : Renderer { }
	/// <summary>
	/// Bounds come from the inherited MeshFilter lookup, so a SpriteRenderer without one gets a
	/// zero-size box at its position, unlike Unity, which bounds the sprite.
	/// </summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
			}
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public override Bounds bounds
		{
			get
			{
				// The unskinned vertices are placed through this renderer's own transform and the
				// bones play no part, unlike Unity, where skinned bounds follow the root bone and
				// its animation.
				if (sharedMesh == null || sharedMesh.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(transform.TransformPoint(sharedMesh.vertices[0]), Vector3.zero);
				foreach (Vector3 v in sharedMesh.vertices) b.Encapsulate(transform.TransformPoint(v));
				return b;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public bool useWorldSpace = true;
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;
		public int numCapVertices;
		public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		/// <summary>
		/// Setting this overwrites both widths and reading it returns startWidth; in Unity it is a
		/// separate factor that multiplies the width curve.
		/// </summary>
		public float widthMultiplier { get { return startWidth; } set { startWidth = endWidth = value; } }
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];
		internal MeshFilter ownerFilter;
		public Vector2[] uv = new Vector2[0];
		BoneWeight[] weights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = value == null ? new int[0] : (int[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = value == null ? new BoneWeight[0] : (BoneWeight[])value.Clone(); } }
		public Bounds bounds
		{
			get
			{
				if (verts.Length == 0) return new Bounds();
				Bounds b = new Bounds(verts[0], Vector3.zero);
				foreach (Vector3 v in verts) b.Encapsulate(v);
				return b;
			}
		}
		public void Clear() { verts = new Vector3[0]; tris = new int[0]; uv = new Vector2[0]; weights = new BoneWeight[0]; }
		/// <summary>
		/// No normals are stored, so this does nothing; Unity computes the vertex normals from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh sharedMesh { get { return m; } set { m = value; } }
		public Mesh mesh
		{
			get
			{
				if (m == null) { m = new Mesh(); m.ownerFilter = this; }
				else if (m.ownerFilter != this) { Mesh copy = (Mesh)Object.Instantiate(m); copy.ownerFilter = this; copy.name = m.name + " Instance"; m = copy; }
				return m;
			}
			set { m = value; if (value != null) value.ownerFilter = this; }
		}
	}

	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32, RGB565 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		const string Magic = "STUBIMG1";
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width; this.height = height;
			pixels = Enumerable.Repeat(new Color32(205, 205, 205, 255), width * height).ToArray();
		}
		/// <summary>
		/// This does nothing, while Unity uploads the pixels to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>Nothing is drawn, so the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>This stand-in's own picture format, read back by LoadImage and WWW.texture.</summary>
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		/// <summary>
		/// The quality argument is ignored; Unity compresses to JPEG at that quality.
		/// </summary>
		public byte[] EncodeToJPG(int quality)
		{
			List<byte> b = new List<byte>(System.Text.Encoding.ASCII.GetBytes(Magic));
			b.AddRange(System.BitConverter.GetBytes(width));
			b.AddRange(System.BitConverter.GetBytes(height));
			foreach (Color32 p in pixels) { b.Add(p.r); b.Add(p.g); b.Add(p.b); b.Add(p.a); }
			return b.ToArray();
		}

		/// <summary>Reads this stand-in's format, or the size of a PNG (its pixels stay blank).</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (System.Text.Encoding.ASCII.GetString(data, 0, 8) == Magic)
			{
				width = System.BitConverter.ToInt32(data, 8); height = System.BitConverter.ToInt32(data, 12);
				pixels = new Color32[width * height];
				for (int i = 0; i < pixels.Length && 16 + i * 4 + 3 < data.Length; i++)
					pixels[i] = new Color32(data[16 + i * 4], data[17 + i * 4], data[18 + i * 4], data[19 + i * 4]);
				return true;
			}
			if (data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				pixels = Enumerable.Repeat(new Color32(255, 255, 255, 255), width * height).ToArray();
				return true;
			}
			// JPEG data reaches this line and gives false, so a .jpg loaded through Resources
			// keeps its blank pixels, while Unity decodes JPEG as well as PNG.
			return false;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}

	/// <summary>An orthographic camera over the fixed 1920x1080 Screen, looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		public float depth;

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c && c.enabled).ToArray(); } }

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			return transform.position + transform.right * ((p.x - Screen.width / 2f) * k) + transform.up * ((p.y - Screen.height / 2f) * k) + transform.forward * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 d = w - transform.position;
			float k = UnitsPerPixel;
			return new Vector3(Vector3.Dot(d, transform.right) / k + Screen.width / 2f, Vector3.Dot(d, transform.up) / k + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
		/// <summary>Draws nothing.</summary>
		public void Render() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
