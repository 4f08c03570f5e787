// Stand-in for the Unity engine: Camera (kept values, main and current) and Gizmos (draw calls recorded for the host).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; }

		public static Camera main { get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

		public static Camera current { get; private set; }

		static IEnumerable<Camera> Enabled() { return EngineHost.FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled); }

		// Rendering each enabled camera in turn leaves the last one current.
		internal static void RenderFrame() { current = Enabled().LastOrDefault(); }
	}

	public static class Gizmos
	{
		public static readonly List<string> Drawn = new List<string>();

		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { Drawn.Add("cube " + center + " size " + size + " " + color); }

		public static void DrawAll()
		{
			Drawn.Clear();
			EngineHost.Broadcast("OnDrawGizmos");
		}
	}
}
