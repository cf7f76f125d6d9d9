// Stand-in for Unity's UI and scene-management modules (UnityEngine.UI, UnityEngine.SceneManagement):
// only the members that the game's scripts call.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		float fill = 1;
		public Color color = new Color(1, 1, 1, 1);
		// Clamped to 0..1, as the engine does.
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(sceneName);
	}
}
