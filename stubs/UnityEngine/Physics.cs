// Stand-in for Unity 4's physics: each fixed step integrates every Rigidbody (gravity, drag, forces
// in each ForceMode, torque) and sends OnTriggerEnter/Stay/Exit to both objects whose collider
// bounds overlap. Colliders are boxes placed by their transform; there is no collision
// response.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public bool useGravity = true;
		internal bool m_sleeping;
		Vector3 m_force;
		Vector3 m_torque;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_sleeping = false;
			switch (mode)
			{
			case ForceMode.Force:
				m_force = m_force + force;
				break;
			case ForceMode.Impulse:
				velocity = velocity + force / mass;
				break;
			case ForceMode.VelocityChange:
				velocity = velocity + force;
				break;
			}
		}

		public void AddTorque(float x, float y, float z) { m_torque = m_torque + new Vector3(x, y, z); }

		public void AddRelativeTorque(Vector3 torque) { m_torque = m_torque + transform.rotation * torque; }

		public void Sleep()
		{
			m_sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { m_sleeping = false; }

		internal void Integrate(float dt)
		{
			if (m_sleeping)
			{
				m_force = m_torque = Vector3.zero;
				return;
			}
			Vector3 accel = m_force / mass;
			if (useGravity)
				accel = accel + Physics.gravity;
			velocity = (velocity + accel * dt) * (1f / (1f + drag * dt));
			// Torque is divided by mass here, unlike Unity, which uses the body's inertia tensor
			// for angular acceleration.
			angularVelocity = (angularVelocity + m_torque / mass * dt) * (1f / (1f + angularDrag * dt));
			m_force = m_torque = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			float angle = angularVelocity.magnitude * dt * 57.29578f;
			if (angle > 1E-05f)
				transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal virtual void Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a0, a1, b0, b1;
			Bounds(out a0, out a1);
			other.Bounds(out b0, out b1);
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)) * 0.5f;
			Vector3 c = transform.position + transform.rotation * Vector3.Scale(center, s);
			min = c - half;
			max = c + half;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		/// <summary>
		/// Stored only in this stub: nothing reads them and no body falls asleep by itself, unlike
		/// Unity, which puts slow bodies to sleep.
		/// </summary>
		public static float sleepVelocity { get; set; }
		public static float sleepAngularVelocity { get; set; }

		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_touching.Clear();
		}

		internal static void Step()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Player.Objects)
			{
				if (!go.activeInHierarchy)
					continue;
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null)
					body.Integrate(Time.fixedDeltaTime);
				foreach (Component c in go.m_components)
					if (c is Collider && ((Collider)c).enabled)
						colliders.Add((Collider)c);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject)
						continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null)
						continue;
					if (a.Overlaps(b))
						now.Add((a, b));
				}
			foreach ((Collider a, Collider b) in now)
				Send(a, b, s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider a, Collider b) in s_touching)
				if (!now.Contains((a, b)) && a && b)
					Send(a, b, "OnTriggerExit");
			s_touching = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			// Only enabled scripts get the message here, unlike Unity, which also sends trigger
			// messages to disabled MonoBehaviours.
			foreach (Component c in a.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
					Player.Call(c, message, b);
			foreach (Component c in b.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
					Player.Call(c, message, a);
		}
	}
}
