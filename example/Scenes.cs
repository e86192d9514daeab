// The host's registry of the scenes and prefabs that the scripts load by name.
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			MenuScene.Register();
			EditorScene.Register();
			GameScene.Register();
		}
	}
}
