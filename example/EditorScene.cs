// The host's builder of the "editor" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class EditorScene
	{
		public static void Register()
		{
			Host.RegisterScene("editor", Build);
		}

		static void Build()
		{
		}
	}
}
