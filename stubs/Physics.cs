// Stand-in for Unity's physics and animation (UnityEngine): boxes without rotation, bodies that fall,
// are pushed and come to rest on what they meet, trigger and collision messages, and an Animator
// that keeps parameters and moves its object at its "Speed" in place of the run clips' root motion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		Vector3 force;
		bool pushed, resting;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else this.force += force;
			pushed = true;
			resting = false;
		}

		// Bodies do not turn here, so the point only matters for the push.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }

		// A push moves the body at least that frame; after that, meeting a solid collider stops it.
		internal void Move(float dt, List<Collider> colliders)
		{
			if (isKinematic || resting) return;
			if (useGravity) velocity += Physics.gravity * dt;
			ConstantForce constant = GetComponent<ConstantForce>();
			if (constant != null) force += constant.force;
			velocity += force / mass * dt;
			force = Vector3.zero;
			transform.position += velocity * dt;
			if (pushed)
			{
				pushed = false;
				return;
			}
			List<Collider> own = colliders.Where(c => c.attachedRigidbody == this).ToList();
			if (colliders.Any(c => !c.isTrigger && c.attachedRigidbody != this && own.Any(o => o.Overlaps(c))))
			{
				velocity = Vector3.zero;
				resting = true;
			}
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The body this collider belongs to, on its object or above it.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal virtual Vector3 Min { get { return transform.position; } }
		internal virtual Vector3 Max { get { return transform.position; } }

		internal bool Overlaps(Collider other)
		{
			return Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y && Min.z < other.Max.z && other.Min.z < Max.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Min { get { return transform.position + center - size / 2; } }
		internal override Vector3 Max { get { return transform.position + center + size / 2; } }
	}

	public class Collision
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<Collider> Live()
		{
			return Engine.Live<Collider>().Where(c => c.enabled).ToList();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Distance(c, position) <= radius).ToArray();
		}

		static float Distance(Collider c, Vector3 p)
		{
			Vector3 min = c.Min, max = c.Max;
			Vector3 nearest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
			return (p - nearest).magnitude;
		}

		// Moves the bodies, then sends OnTriggerEnter or OnCollisionEnter to both sides of each pair
		// that begins to overlap, where one side belongs to a body and not both to the same one.
		internal static void Step(float dt)
		{
			List<Collider> colliders = Live();
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
				body.Move(dt, colliders);

			HashSet<Tuple<Collider, Collider>> was = new HashSet<Tuple<Collider, Collider>>(touching);
			touching.Clear();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.Overlaps(b)) continue;
					Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if (bodyA == bodyB) continue;
					touching.Add(Tuple.Create(a, b));
					if (was.Contains(Tuple.Create(a, b)) || was.Contains(Tuple.Create(b, a))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = b.transform });
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = a.transform });
					}
				}
			}
		}
	}

	public class RuntimeAnimatorController
	{
		public string name;
	}

	// Plays no clips. Integer, Float and Bool parameters and triggers are kept by name.
	public class Animator : Behaviour
	{
		// Metres a second at "Speed" 1, standing in for the run clips' root motion.
		internal const float pace = 5;

		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, float> values = new Dictionary<string, float>();

		float Get(string name) { float v; return values.TryGetValue(name, out v) ? v : 0; }

		public void SetInteger(string name, int value) { values[name] = value; }
		public int GetInteger(string name) { return (int)Get(name); }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { return Get(name); }
		public void SetBool(string name, bool value) { values[name] = value ? 1 : 0; }
		public bool GetBool(string name) { return Get(name) != 0; }
		public void SetTrigger(string name) { values[name] = 1; }

		internal override Component CopyTo(GameObject go)
		{
			Animator copy = (Animator)base.CopyTo(go);
			copy.values = new Dictionary<string, float>(values);
			return copy;
		}
	}
}
