// The host's builder of the "game" scene and its prefabs: the objects the scripts look up, with the
// components and inspector fields they read.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class GameScene
	{
		public static void Register()
		{
			Host.RegisterScene("game", Build);
		}

		static void Build()
		{
		}
	}
}
