// Stands in for the Unity engine: plain physics. Colliders are axis-aligned boxes; a body falls with
// gravity, rests on the solid colliders under it, and is told when it enters or leaves a trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's ForceMode also has Impulse and VelocityChange. This stub has only Force and
	/// Acceleration, and with no mass the two act alike.
	/// </summary>
	public enum ForceMode { Force, Acceleration }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					b.Encapsulate(new Bounds(transform.TransformPoint(corner), Vector3.zero));
				}
				return b;
			}
		}
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 force, acceleration;
		[NonSerialized] HashSet<Collider> triggers = new HashSet<Collider>();

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force) force += f;
			else acceleration += f;
		}

		internal void Step(float dt)
		{
			if (!isKinematic && constraints != RigidbodyConstraints.FreezeAll)
			{
				velocity += (force + acceleration + Physics.gravity) * dt;   // a mass of 1, as Unity's default
				float w = angularVelocity.magnitude;
				if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
				transform.position += velocity * dt;
				// Unity resolves contacts with every collider, moving bodies included. Here the
				// only contact is this lift onto colliders that have no Rigidbody. It keeps the
				// horizontal velocity and zeroes only a downward vertical one.
				Rest();
			}
			force = acceleration = Vector3.zero;
		}

		// The box around the body's solid colliders; returns the first of them, or null when it has none.
		Collider Solid(out Bounds b)
		{
			b = new Bounds();
			Collider first = null;
			foreach (Collider c in Physics.Colliders())
				if (!c.isTrigger && c.body == this)
				{
					if (first != null) b.Encapsulate(c.bounds);
					else { b = c.bounds; first = c; }
				}
			return first;
		}

		// Lifts the body onto the top of any solid collider that it has sunk into from above.
		void Rest()
		{
			Bounds me;
			if (Solid(out me) == null) return;
			float lift = 0;
			foreach (Collider c in Physics.Colliders())
			{
				if (c.isTrigger || c.body != null) continue;
				Bounds s = c.bounds;
				float sink = s.max.y - me.min.y;
				if (sink > 0 && sink < me.size.y && me.min.x < s.max.x && me.max.x > s.min.x && me.min.z < s.max.z && me.max.z > s.min.z)
					lift = Math.Max(lift, sink);
			}
			if (lift > 0)
			{
				transform.position += new Vector3(0, lift, 0);
				if (velocity.y < 0) velocity.y = 0;
			}
		}

		internal void CheckTriggers()
		{
			Bounds me;
			HashSet<Collider> now = new HashSet<Collider>();
			Collider mine = Solid(out me);
			if (mine != null)
				foreach (Collider c in Physics.Colliders())
					if (c.isTrigger && c.body != this && c.bounds.Intersects(me)) now.Add(c);
			// Only enter and exit messages are sent here. Unity also sends OnTriggerStay while the
			// two overlap.
			foreach (Collider c in now)
				if (!triggers.Contains(c))
				{
					Player.Send(c.gameObject, "OnTriggerEnter", mine);
					Player.Send(gameObject, "OnTriggerEnter", c);
				}
			foreach (Collider c in triggers)
				if (!now.Contains(c) && c.Live)
				{
					Player.Send(c.gameObject, "OnTriggerExit", mine);
					Player.Send(gameObject, "OnTriggerExit", c);
				}
			triggers = now;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Fixed and internal here. Unity's Physics.gravity is a public property that the game can
		/// set.
		/// </summary>
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static IEnumerable<Collider> Colliders()
		{
			foreach (Component c in Player.components.ToArray())
			{
				Collider col = c as Collider;
				if (col != null && col.Live) yield return col;
			}
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Component c in Player.components)
				if (c is Rigidbody && c.gameObject.activeInHierarchy) bodies.Add((Rigidbody)c);
			foreach (Rigidbody rb in bodies) rb.Step(dt);
			foreach (Rigidbody rb in bodies) if (rb) rb.CheckTriggers();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// The nearest collider on the given layers that the ray enters; one it starts inside is passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				// The ray meets each collider's axis-aligned world box. A rotated box or a wheel
				// is therefore hit as its enclosing box, not as its true shape as in Unity.
				Bounds b = c.bounds;
				float enter = 0, exit = float.PositiveInfinity;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref enter, ref exit)
					|| !Slab(origin.y, d.y, b.min.y, b.max.y, ref enter, ref exit)
					|| !Slab(origin.z, d.z, b.min.z, b.max.z, ref enter, ref exit)) continue;
				if (enter <= 0 || enter > best) continue;
				best = enter;
				hit = true;
				hitInfo = new RaycastHit { collider = c, distance = enter, point = origin + d * enter };
			}
			return hit;
		}

		static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}
}
