// Stand-in for the Unity engine, written from the game scripts' calls: plain physics. Colliders
// are world-space boxes; a rigidbody integrates velocity, gravity and forces, and its solid
// colliders are pushed out of solid colliders that have no rigidbody, with the friction of the
// engine's default material on what they rest on. Trigger and collision messages go to both
// objects when one side has a rigidbody.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		[NonSerialized] Vector3 force;

		/// <summary>A continuous force: it changes the velocity by force / mass over the next
		/// physics step.</summary>
		public void AddForce(Vector3 f)
		{
			force += f;
		}

		/// <summary>
		/// Only the position moves: the body never turns, so the FreezeRotation flags change
		/// nothing here, unlike Unity, where they stop the body rotating.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity += force / (mass > 0f ? mass : 1f) * dt;
			force = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		bool isEnabled = true;

		/// <summary>Turning a collider off and on makes its touches start over, so one that still
		/// overlaps gets OnTriggerEnter or OnCollisionEnter again.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (!value)
					Physics.Forget(this);
				isEnabled = value;
			}
		}

		/// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.rigidbody;
					if (body)
						return body;
				}
				return null;
			}
		}

		public abstract Bounds bounds { get; }

		/// <summary>Casts the ray against this collider alone.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			if (!Physics.RayBox(ray, bounds, out distance) || distance > maxDistance)
				return false;
			hitInfo.point = ray.GetPoint(distance);
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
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
				// Scales the box but does not turn it with the transform's rotation, so a rotated
				// box collides and is hit by rays as the unrotated box around the same centre,
				// unlike Unity, where the box turns with its object.
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	/// <summary>Treated as the box around the sphere.</summary>
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				float d = radius * scale * 2f;
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}
	}

	/// <summary>What OnCollisionEnter and OnCollisionStay get: the other side of the contact.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }

		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body ? body.transform : collider.transform;
			}
		}
	}

	public static class LayerMask
	{
		/// <summary>The layer names the host gives, by number.</summary>
		public static readonly Dictionary<string, int> names = new Dictionary<string, int>();

		public static int NameToLayer(string layerName)
		{
			int layer;
			return names.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		const float contactSlop = 0.001f;
		const float friction = 0.6f;
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> triggerPairs = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> contactPairs = new HashSet<KeyValuePair<Collider, Collider>>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (!a || !b)
				return;
			if (ignore)
			{
				ignored.Add(Pair(a, b));
				ignored.Add(Pair(b, a));
			}
			else
			{
				ignored.Remove(Pair(a, b));
				ignored.Remove(Pair(b, a));
			}
		}

		/// <summary>Every active collider whose box reaches into the sphere, triggers included.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in ActiveColliders())
			{
				Bounds b = c.bounds;
				Vector3 closest = new Vector3(
					Math.Max(b.min.x, Math.Min(position.x, b.max.x)),
					Math.Max(b.min.y, Math.Min(position.y, b.max.y)),
					Math.Max(b.min.z, Math.Min(position.z, b.max.z)));
				if ((closest - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>The nearest collider on a layer in the mask, triggers included.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				RaycastHit candidate;
				if (c.Raycast(ray, out candidate, maxDistance) && (!hit || candidate.distance < hitInfo.distance))
				{
					hitInfo = candidate;
					hit = true;
				}
			}
			return hit;
		}

		internal static bool RayBox(Ray ray, Bounds box, out float distance)
		{
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z };
			float[] max = { box.max.x, box.max.y, box.max.z };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1e-9f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - origin[i]) / direction[i];
				float t2 = (max[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (far < 0f || near > far)
				return false;
			// A ray that starts inside the box hits it at distance 0 here, unlike Unity, whose
			// raycasts do not detect a collider they start inside.
			distance = Math.Max(near, 0f);
			return true;
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && !collider.destroyed && collider.enabled)
						found.Add(collider);
				}
			}
			return found;
		}

		static KeyValuePair<Collider, Collider> Pair(Collider a, Collider b)
		{
			return new KeyValuePair<Collider, Collider>(a, b);
		}

		static bool Overlap(Bounds a, Bounds b, float slop)
		{
			return a.min.x <= b.max.x + slop && b.min.x <= a.max.x + slop
				&& a.min.y <= b.max.y + slop && b.min.y <= a.max.y + slop
				&& a.min.z <= b.max.z + slop && b.min.z <= a.max.z + slop;
		}

		/// <summary>Moves the body out of the box along the axis of least depth and takes away the
		/// velocity into it.</summary>
		static void PushOut(Rigidbody body, Bounds mine, Bounds other, float dt)
		{
			float[] depth =
			{
				other.max.x - mine.min.x, mine.max.x - other.min.x,
				other.max.y - mine.min.y, mine.max.y - other.min.y,
				other.max.z - mine.min.z, mine.max.z - other.min.z
			};
			int best = 0;
			for (int i = 1; i < depth.Length; i++)
				if (depth[i] < depth[best])
					best = i;
			if (depth[best] <= 0f)
				return;
			float sign = best % 2 == 0 ? 1f : -1f;
			Vector3 move = Vector3.zero;
			Vector3 v = body.velocity;
			switch (best / 2)
			{
				case 0:
					move.x = sign * depth[best];
					if (v.x * sign < 0f) v.x = 0f;
					break;
				case 1:
					move.y = sign * depth[best];
					if (v.y * sign < 0f) v.y = 0f;
					if (sign > 0f)
					{
						// Resting on top: sliding slows by friction times the weight.
						float speed = new Vector3(v.x, 0f, v.z).magnitude;
						float slowed = speed > 0f ? Math.Max(0f, speed - friction * -gravity.y * dt) / speed : 0f;
						v.x *= slowed;
						v.z *= slowed;
					}
					break;
				default:
					move.z = sign * depth[best];
					if (v.z * sign < 0f) v.z = 0f;
					break;
			}
			body.velocity = v;
			body.transform.position += move;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.rigidbody;
				if (body && !go.isPrefab && go.activeInHierarchy)
					body.Integrate(dt);
			}
			List<Collider> colliders = ActiveColliders();
			// Solid contacts, and the push-out from solid colliders without a rigidbody.
			HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();
			HashSet<KeyValuePair<Collider, Collider>> triggers = new HashSet<KeyValuePair<Collider, Collider>>();
			Rigidbody[] bodies = new Rigidbody[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
				bodies[i] = colliders[i].attachedRigidbody;
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = 0; j < colliders.Count; j++)
				{
					if (i == j || bodies[i] == null || (bodies[j] != null && j < i) || bodies[i] == bodies[j])
						continue;
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (ignored.Contains(Pair(a, b)))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Overlap(a.bounds, b.bounds, trigger ? 0f : contactSlop))
						continue;
					if (trigger)
					{
						triggers.Add(Pair(a, b));
						continue;
					}
					contacts.Add(Pair(a, b));
					// Two overlapping rigidbodies get collision messages but are not pushed apart
					// here, unlike Unity, which also separates them.
					if (bodies[j] == null)
						PushOut(bodies[i], a.bounds, b.bounds, dt);
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> lastTriggers = triggerPairs;
			HashSet<KeyValuePair<Collider, Collider>> lastContacts = contactPairs;
			triggerPairs = triggers;
			contactPairs = contacts;
			foreach (KeyValuePair<Collider, Collider> p in triggers)
				TriggerMessage(p, lastTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in lastTriggers)
				if (!triggers.Contains(p) && Live(p.Key) && Live(p.Value))
					TriggerMessage(p, "OnTriggerExit");
			// No OnCollisionExit is sent when a contact ends, unlike Unity, which sends it to both
			// objects.
			foreach (KeyValuePair<Collider, Collider> p in contacts)
				CollisionMessage(p, lastContacts.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter");
		}

		static bool Live(Collider c)
		{
			return c && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void TriggerMessage(KeyValuePair<Collider, Collider> p, string message)
		{
			SendBoth(p.Key, message, p.Value);
			SendBoth(p.Value, message, p.Key);
		}

		static void CollisionMessage(KeyValuePair<Collider, Collider> p, string message)
		{
			SendBoth(p.Key, message, new Collision { collider = p.Value });
			SendBoth(p.Value, message, new Collision { collider = p.Key });
		}

		/// <summary>To the collider's object, and to its rigidbody's object when that is a parent.</summary>
		static void SendBoth(Collider receiver, string message, object argument)
		{
			if (!Live(receiver))
				return;
			Rigidbody body = receiver.attachedRigidbody;
			Engine.SendToObject(receiver.gameObject, message, argument);
			if (body && body.gameObject != receiver.gameObject)
				Engine.SendToObject(body.gameObject, message, argument);
		}

		internal static void Forget(Collider c)
		{
			triggerPairs.RemoveWhere(p => p.Key == c || p.Value == c);
			contactPairs.RemoveWhere(p => p.Key == c || p.Value == c);
		}

		internal static void ResetState()
		{
			ignored.Clear();
			triggerPairs.Clear();
			contactPairs.Clear();
		}
	}
}
