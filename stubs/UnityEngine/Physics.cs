// Stand-in for Unity's physics (Rigidbody, the colliders, Collision, RaycastHit, LayerMask,
// Physics): no real simulation. Each Physics.Simulate (once a frame, called by Engine.Step) a
// non-kinematic Rigidbody moves by its velocity and turns by its angularVelocity; Physics.gravity
// pulls it when its useGravity is on (drag applies, no collision response). Colliders are their
// world-space bounding boxes; a trigger whose box starts or stops overlapping another active
// collider's box sends OnTriggerEnter / OnTriggerExit to both sides, and a non-kinematic body's
// collider that starts, goes on or stops overlapping a solid collider sends OnCollisionEnter /
// Stay / Exit to both sides. As in Unity, a collider that is disabled, deactivated or destroyed
// leaves without an Exit message. Queries test the same boxes. Plain own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;

		public Quaternion rotation => transform.rotation;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;

		/// <summary>The velocity change a force gives, as one Unity physics step applies it.</summary>
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode); }
		/// <summary>The body's inertia is taken as its mass.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}
		/// <summary>Pushes away from the centre, falling off linearly to nothing at radius.</summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - position;
			float dist = d.magnitude;
			if (radius > 0f && dist > radius) return;
			Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
			AddForce(dir * force * (radius > 0f ? 1f - dist / radius : 1f), mode);
		}

		internal void Step(float dt)
		{
			if (isKinematic || dt <= 0f) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			velocity = Freeze(velocity, (int)constraints >> 1);
			angularVelocity = Freeze(angularVelocity, (int)constraints >> 4);
			transform.position += velocity * dt;
			float degrees = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (degrees > 0f) transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity.normalized) * transform.rotation;
		}

		static Vector3 Freeze(Vector3 v, int axes) =>
			new Vector3((axes & 1) != 0 ? 0f : v.x, (axes & 2) != 0 ? 0f : v.y, (axes & 4) != 0 ? 0f : v.z);
	}

	/// <summary>Also what RequireComponent(typeof(Collider)) adds: a box of the object's size (1 unit, scaled).</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public Bounds bounds => WorldBounds();

		internal virtual Bounds WorldBounds() => BoxBounds(Vector3.zero, Vector3.one);

		internal Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				b.Encapsulate(new Bounds(t.TransformPoint(corner), Vector3.zero));
			}
			return b;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() => BoxBounds(center, size);
	}

	public struct ContactPoint
	{
		public Vector3 point;
		/// <summary>Points from the other collider towards the one receiving the message.</summary>
		public Vector3 normal;
	}

	public sealed class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public ContactPoint[] contacts { get; internal set; }
		/// <summary>This body's velocity less the other's (a kinematic or missing body counts as still).</summary>
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		static LayerMask()
		{
			s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
		}

		int m_Mask;
		public static implicit operator int(LayerMask mask) => mask.m_Mask;
		public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

		/// <summary>Unity's built-in layers; the project's own layers get the numbers from 8 on, in the order first asked for.</summary>
		public static int NameToLayer(string name)
		{
			int i = Array.IndexOf(s_names, name);
			if (i >= 0) return i;
			for (i = 8; i < 32; i++)
				if (s_names[i] == null) { s_names[i] = name; return i; }
			return -1;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);
		static Dictionary<(Collider, Collider), bool> s_touching = new Dictionary<(Collider, Collider), bool>();

		static Collider[] LiveColliders() => Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);

		/// <summary>The nearest collider whose box (grown by radius) the sphere moving from origin meets; boxes it starts inside are skipped, as in Unity.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				if (!Enter(origin, d, b, out float t, out int axis) || t < 0f || t > best) continue;
				best = t;
				found = true;
				Vector3 normal = Vector3.zero;
				normal[axis] = d[axis] > 0 ? -1f : 1f;
				hitInfo = new RaycastHit { collider = c, distance = t, normal = normal, point = origin + d * t - normal * radius };
			}
			return found;
		}

		/// <summary>Slab test: the distance along the ray at which it enters the box, and the axis it enters through.</summary>
		static bool Enter(Vector3 o, Vector3 d, Bounds b, out float tEnter, out int axis)
		{
			tEnter = float.NegativeInfinity; axis = 0;
			float tExit = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tEnter) { tEnter = t1; axis = i; }
				tExit = Mathf.Min(tExit, t2);
			}
			return tEnter <= tExit;
		}

		/// <summary>Moves the bodies, then sends the trigger and collision messages (called by Engine.Step).</summary>
		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody))) rb.Step(dt);

			Collider[] all = LiveColliders();
			var box = all.ToDictionary(c => c, c => c.bounds);
			var body = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new Dictionary<(Collider, Collider), bool>();
			foreach (Collider a in all)
			{
				bool aMoves = body[a] != null && !body[a].isKinematic;
				if (!a.isTrigger && !aMoves) continue;
				foreach (Collider b in all)
				{
					if (a == b || a.gameObject == b.gameObject || body[a] != null && body[a] == body[b]) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (now.ContainsKey(key) || !box[a].Intersects(box[b])) continue;
					now[key] = a.isTrigger || b.isTrigger;
				}
			}
			var live = new HashSet<Collider>(all);
			Dictionary<(Collider, Collider), bool> before = s_touching;
			s_touching = now;
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key) && live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2))
					Message(pair.Key.Item1, pair.Key.Item2, pair.Value ? "OnTriggerExit" : "OnCollisionExit", box);
			foreach (var pair in now)
			{
				bool was = before.ContainsKey(pair.Key);
				if (pair.Value && !was) Message(pair.Key.Item1, pair.Key.Item2, "OnTriggerEnter", box);
				else if (!pair.Value) Message(pair.Key.Item1, pair.Key.Item2, was ? "OnCollisionStay" : "OnCollisionEnter", box);
			}
		}

		static void Message(Collider a, Collider b, string message, Dictionary<Collider, Bounds> box)
		{
			bool trigger = message.StartsWith("OnTrigger");
			Send(a, message, trigger ? (object)b : Hit(a, b, box));
			Send(b, message, trigger ? (object)a : Hit(b, a, box));
		}

		static Collision Hit(Collider self, Collider other, Dictionary<Collider, Bounds> box)
		{
			Bounds s = box[self], o = box[other];
			Vector3 lo = Vector3.Max(s.min, o.min), hi = Vector3.Min(s.max, o.max), overlap = hi - lo;
			int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : overlap.y <= overlap.z ? 1 : 2;
			Vector3 normal = Vector3.zero;
			normal[axis] = s.center[axis] >= o.center[axis] ? 1f : -1f;
			return new Collision { collider = other, relativeVelocity = Velocity(self) - Velocity(other), contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal } } };
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null && !rb.isKinematic ? rb.velocity : Vector3.zero;
		}

		/// <summary>To the scripts on the collider's object and, if it differs, on its Rigidbody's object.</summary>
		static void Send(Collider self, string message, object arg)
		{
			if (self.m_destroyed) return;
			GameObject own = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			foreach (GameObject go in rb != null && rb.gameObject != own ? new[] { own, rb.gameObject } : new[] { own })
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb) Engine.Send(mb, message, arg);
		}
	}
}
