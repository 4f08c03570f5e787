// Stand-in for the Unity engine: the uGUI components the scripts use (UnityEngine.UI) and the SceneManagement namespace.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic { }

	public class ContentSizeFitter : Behaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
