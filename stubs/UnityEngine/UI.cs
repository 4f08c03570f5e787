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
		public int fontSize { get; set; } = 14;
	}

	public class Image : Graphic { }

	// Fits its object's width to the text's estimated size once a frame, as the layout pass would.
	public class ContentSizeFitter : Behaviour, IEngineTick
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit { get; set; }

		void IEngineTick.Tick(float deltaTime)
		{
			Text t = GetComponent<Text>();
			if (horizontalFit != FitMode.Unconstrained && t != null && transform is RectTransform r)
				r.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, horizontalFit == FitMode.MinSize ? 0f : GUI.TextSize(t.text, t.fontSize).x);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
