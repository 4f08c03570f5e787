// Placeholder until the world components are written.
namespace UnityEngine {
public class Camera : Behaviour { internal static void RenderFrame(){} }
public class Physics { internal static void Simulate(float dt){} }
public class Renderer : Component {} public class MeshRenderer : Renderer {}
public class Rigidbody : Component {} public class Collider : Component {} public class BoxCollider : Collider {}
public class AudioSource : Behaviour {} public class AudioClip : Object {} public class AudioListener {}
public class Animation : Behaviour {} public class ParticleSystem : Component {}
public class Collision {} public class PhysicMaterial : Object {} public struct RaycastHit {}
public class Gizmos {}
}
