// Stand-in for the Unity engine's Resources, TextAsset, JsonUtility and WWW. Resources reads files
// under Application.dataPath/Resources and prefabs from the host's builders; JsonUtility hands on to
// Newtonsoft.Json with Unity's field rules; WWW reads file:/ URLs and fetches http:// ones with .NET's
// HttpClient (which honours the proxy setting).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class RuntimeAnimatorController : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		static string Find(string path, params string[] extensions)
		{
			foreach (string e in extensions)
			{
				string f = Path.Combine(Application.dataPath, "Resources", path + e);
				if (File.Exists(f)) return f;
			}
			return null;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, System.Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = Engine.LoadPrefab(path);
				if (prefab != null || type == typeof(GameObject)) return prefab;
			}
			string f;
			if (type == typeof(Object) || type == typeof(TextAsset))
				if ((f = Find(path, ".txt", ".json", ".bytes")) != null) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			if (type == typeof(Object) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
				if ((f = Find(path, ".png", ".jpg")) != null)
				{
					Texture2D t = new Texture2D(2, 2) { name = Path.GetFileName(path) };
					t.LoadImage(File.ReadAllBytes(f));
					if (type == typeof(Sprite)) return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
					return t;
				}
			// Only the name is kept: the .mat file is not read and the shader is null, unlike
			// Unity, which loads the material's shader and properties.
			if (type == typeof(Material) && (f = Find(path, ".mat")) != null) return new Material((Shader)null) { name = Path.GetFileName(path) };
			return null;
		}
	}

	public static class JsonUtility
	{
		class UnityFields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(System.Type t)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				// Dictionary fields pass this filter and are written, while Unity's JsonUtility
				// skips dictionaries.
				for (System.Type b = t; b != null && b != typeof(object); b = b.BaseType)
					list.InsertRange(0, b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !typeof(Object).IsAssignableFrom(f.FieldType)
							&& !typeof(System.Delegate).IsAssignableFrom(f.FieldType)));
				return list;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				JsonProperty p = base.CreateProperty(member, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFields(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			FloatFormatHandling = FloatFormatHandling.DefaultValue,
		};
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
	}

	public class WWWForm
	{
		internal MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string fieldName, string value) { content.Add(new StringContent(value ?? ""), fieldName); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, fieldName, null); }
		/// <summary>
		/// mimeType is ignored, so the part gets no content type; Unity sends the given type, or
		/// application/octet-stream when it is null.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			ByteArrayContent b = new ByteArrayContent(contents);
			content.Add(b, fieldName, fileName ?? fieldName);
		}
	}

	public class WWW
	{
		// A client takes the proxy setting when made: a new one when the host changes it.
		static HttpClient client;
		static System.Net.IWebProxy proxy;
		Task<HttpResponseMessage> request;
		byte[] data;
		string failure;
		bool finished;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("file:"))
			{
				string path = url.Substring(5);
				while (path.StartsWith("//")) path = path.Substring(1);
				if (File.Exists(path)) data = File.ReadAllBytes(path); else failure = "Couldn't open file " + path;
				finished = true;
				return;
			}
			if (client == null || proxy != HttpClient.DefaultProxy) { proxy = HttpClient.DefaultProxy; client = new HttpClient(); }
			request = form == null ? client.GetAsync(url) : client.PostAsync(url, form.content);
		}

		void Finish()
		{
			if (finished || request == null) return;
			// The host's network answers within a frame: wait for the reply, so runs repeat.
			((System.IAsyncResult)request).AsyncWaitHandle.WaitOne(10000);
			if (!request.IsCompleted) return;
			finished = true;
			if (request.IsFaulted || request.IsCanceled) { failure = request.Exception == null ? "Cancelled" : request.Exception.GetBaseException().Message; data = new byte[0]; return; }
			HttpResponseMessage r = request.Result;
			data = r.Content.ReadAsByteArrayAsync().Result;
			if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
		}
		/// <summary>
		/// isDone blocks here until the reply arrives or the wait ends; Unity's isDone returns at
		/// once while the request runs.
		/// </summary>
		public bool isDone { get { Finish(); return finished; } }
		public string error { get { Finish(); return failure; } }
		public byte[] bytes { get { Finish(); return data ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				if (!t.LoadImage(bytes)) t = new Texture2D(8, 8);
				return t;
			}
		}
	}
}
