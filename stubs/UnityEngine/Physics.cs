// Stand-in for the Unity engine: physics (rigidbodies, box colliders, trigger and collision messages, rays against boxes; no response, no gravity).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate }

	public enum ForceMode { Force, Acceleration, Impulse }

	public class PhysicMaterial : Object { }

	public struct RaycastHit { }

	public class Rigidbody : Component
	{
		internal Vector3 velocityValue;
		internal bool velocitySet;

		public Vector3 velocity
		{
			get { return velocityValue; }
			set
			{
				velocityValue = value;
				velocitySet = true;
			}
		}

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 centerOfMass { get; set; }
		public bool detectCollisions { get; set; } = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			// A kinematic body still takes the force here, while Unity applies no forces to
			// kinematic bodies.
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
				force /= mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				force *= Time.fixedDeltaTime;
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		// A box collider placed in the world: an oriented box.
		class Box
		{
			public readonly BoxCollider collider;
			public readonly Rigidbody body;
			public readonly Vector3 center;
			readonly Vector3[] axes;
			readonly float[] half;

			public Box(BoxCollider c)
			{
				Transform t = c.transform;
				Quaternion r = t.rotation;
				Vector3 s = Vector3.Scale(c.size, t.lossyScale) * 0.5f;
				collider = c;
				body = c.attachedRigidbody;
				center = t.TransformPoint(c.center);
				axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
				half = new[] { Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z) };
			}

			float Radius(Vector3 axis)
			{
				float r = 0f;
				for (int i = 0; i < 3; i++)
					r += Mathf.Abs(Vector3.Dot(axes[i], axis)) * half[i];
				return r;
			}

			// Slab test in the box's own axes: whether the ray meets the box within distance.
			public bool Hit(Vector3 origin, Vector3 direction, float distance)
			{
				float near = 0f, far = distance;
				for (int i = 0; i < 3; i++)
				{
					float o = Vector3.Dot(origin - center, axes[i]), d = Vector3.Dot(direction, axes[i]);
					if (Mathf.Abs(d) < 1e-6f)
					{
						if (Mathf.Abs(o) > half[i])
							return false;
						continue;
					}
					float a = (-half[i] - o) / d, b = (half[i] - o) / d;
					near = Mathf.Max(near, Mathf.Min(a, b));
					far = Mathf.Min(far, Mathf.Max(a, b));
				}
				return near <= far;
			}

			// Separating-axis test: the face normals of both boxes and the cross products of their edges.
			public bool Overlaps(Box other)
			{
				var tests = axes.Concat(other.axes).ToList();
				foreach (Vector3 a in axes)
					foreach (Vector3 b in other.axes)
						tests.Add(Vector3.Cross(a, b));
				Vector3 d = other.center - center;
				foreach (Vector3 axis in tests)
					if (axis.sqrMagnitude > 1e-6f && Mathf.Abs(Vector3.Dot(d, axis)) > Radius(axis) + other.Radius(axis))
						return false;
				return true;
			}
		}

		class Pair
		{
			public Box a, b;
			public bool trigger;
		}

		static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();
		static Dictionary<Rigidbody, Vector3> lastPositions = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);

		internal static void Simulate(float dt)
		{
			var positions = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			foreach (Rigidbody rb in EngineHost.FindObjects(typeof(Rigidbody)))
			{
				Vector3 p = rb.transform.position;
				if (!rb.velocitySet && lastPositions.TryGetValue(rb, out Vector3 last))
					rb.velocityValue = (p - last) / dt;
				rb.velocitySet = false;
				positions[rb] = p;
			}
			lastPositions = positions;
			List<Box> boxes = EngineHost.FindObjects(typeof(BoxCollider)).Cast<BoxCollider>()
				.Where(c => c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.detectCollisions))
				.Select(c => new Box(c)).ToList();
			var now = new Dictionary<(int, int), Pair>();
			var events = new List<(Pair, string)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Box a = boxes[i], b = boxes[j];
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					// Only pairs where neither collider has a rigidbody and neither is a trigger
					// are skipped. So a trigger between two bodiless colliders raises messages,
					// and kinematic bodies are not told apart. Unity sends no messages between two
					// static colliders, and no collision messages between a kinematic body and a
					// static or kinematic collider.
					if ((a.body != null && a.body == b.body) || (!trigger && a.body == null && b.body == null) || !a.Overlaps(b))
						continue;
					int ia = a.collider.GetInstanceID(), ib = b.collider.GetInstanceID();
					var key = ia < ib ? (ia, ib) : (ib, ia);
					if (touching.Remove(key, out Pair pair))
					{
						// Trigger pairs get no Stay event, unlike Unity, which sends OnTriggerStay
						// each physics step while they overlap.
						if (!pair.trigger)
							events.Add((pair, "Stay"));
					}
					else
					{
						pair = new Pair { trigger = trigger };
						events.Add((pair, "Enter"));
					}
					pair.a = a;
					pair.b = b;
					now[key] = pair;
				}
			foreach (Pair gone in touching.Values)
				events.Add((gone, "Exit"));
			touching = now;
			foreach (var (pair, phase) in events)
			{
				Deliver(pair.a, pair.b, pair.trigger, phase);
				Deliver(pair.b, pair.a, pair.trigger, phase);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			// An origin inside a box counts as a hit here, since the slab test starts at distance
			// zero; Unity's raycasts miss colliders they start inside.
			return EngineHost.FindObjects(typeof(BoxCollider)).Cast<BoxCollider>()
				.Any(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && new Box(c).Hit(origin, direction.normalized, maxDistance));
		}

		static Vector3 Velocity(Rigidbody rb) { return rb != null ? rb.velocity : Vector3.zero; }

		// The message goes to the collider's object and to the object of its rigidbody.
		static void Deliver(Box self, Box other, bool trigger, string phase)
		{
			object arg = other.collider;
			if (!trigger)
			{
				Vector3 normal = (self.center - other.center).normalized;
				var contact = new ContactPoint { normal = normal == Vector3.zero ? Vector3.up : normal, thisCollider = self.collider };
				arg = new Collision
				{
					collider = other.collider,
					contacts = phase == "Exit" ? new ContactPoint[0] : new[] { contact },
					relativeVelocity = Velocity(self.body) - Velocity(other.body)
				};
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			GameObject go = self.collider.gameObject;
			EngineHost.Send(go, message, arg);
			if (self.body != null && self.body.gameObject != go)
				EngineHost.Send(self.body.gameObject, message, arg);
		}
	}
}
