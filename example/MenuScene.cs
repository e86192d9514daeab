// The host's builder of the "menu" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class MenuScene
	{
		public static void Register()
		{
			Host.RegisterScene("menu", Build);
		}

		static void Build()
		{
		}
	}
}
