// Stand-in for the Unity engine: the legacy screen elements GUIText and GUITexture, placed by their transform.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter }

	public enum TextAlignment { Left, Center }

	public abstract class GUIElement : Behaviour
	{
		// The element's rectangle in pixels, bottom-left origin.
		public abstract Rect GetScreenRect();

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public sealed class GUIText : GUIElement
	{
		Material ownMaterial;

		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Vector2 pixelOffset { get; set; }

		public Material material
		{
			get { return ownMaterial ?? font?.material ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}

		public override Rect GetScreenRect()
		{
			Vector2 size = GUI.TextSize(text, fontSize > 0 ? fontSize : font != null && font.fontSize > 0 ? font.fontSize : 16);
			Vector3 p = transform.position;
			int column = (int)anchor % 3, row = (int)anchor / 3;
			float x = p.x * Screen.width + pixelOffset.x - size.x * column / 2f;
			float y = p.y * Screen.height + pixelOffset.y - size.y * (2 - row) / 2f;
			return new Rect(x, y, size.x, size.y);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		// The scale's x and y times the screen size add to the inset, centred on the position.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2f + pixelInset.x, p.y * Screen.height - h / 2f + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}
}
