// Stand-in for the Unity engine: renderers and particle systems; they keep their values and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
	}
}
