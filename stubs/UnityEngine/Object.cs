// Stand-in for Unity 4's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with only the members the game calls. The frame loop that drives them is Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = string.Empty;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		/// <summary>
		/// Takes effect at once here: the object tests false and leaves its lists within this call,
		/// unlike Unity, which delays the destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				Player.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go)
				go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Always returns the copied GameObject, even when the original is a Component, unlike
			// Unity, which then returns the copy's matching component.
			return Player.Clone(go);
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;
		readonly Transform m_transform;

		// The host builds scenes with these; the game itself never creates a GameObject.
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Player.Register(this);
		}

		public Transform transform { get { return m_transform; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf)
						return false;
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			Player.ActiveChanged(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Player.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T)
					return c as T;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			Collect(m_transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found) where T : class
		{
			GameObject go = t.m_gameObject;
			if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
				return;
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && c is T)
					found.Add(c as T);
			foreach (Transform child in t.m_children.ToArray())
				Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					received |= Player.Call(c, methodName, value);
			if (!received)
				Player.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			return Player.Find(name);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: changing it sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal string m_name;
		internal IEnumerator m_routine;
		internal object m_wait;
		internal int m_frame;
		internal bool m_done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public void Invoke(string methodName, float time)
		{
			Player.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Player.CancelInvoke(this, methodName);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Player.FindMethod(GetType(), methodName);
			if (m == null)
				throw new MissingMethodException(GetType().Name, methodName);
			return Player.StartCoroutine(this, methodName, (IEnumerator)m.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Player.StartCoroutine(this, null, routine);
		}

		public void StopCoroutine(string methodName)
		{
			Player.StopCoroutine(this, methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			// Only position and rotation are carried over here; localScale is left as it was, so
			// the world scale changes under a scaled parent, unlike Unity, which also keeps the
			// world scale.
			set
			{
				// Like Unity, the world position and rotation stay where they were.
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = pos;
				rotation = rot;
				Player.ActiveChanged(m_gameObject);
			}
		}

		internal Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		internal Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition); }
			set
			{
				if (m_parent == null)
				{
					m_localPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
				Vector3 s = m_parent.lossyScale;
				m_localPosition = new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Transform target) { LookAt(target, Vector3.up); }

		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 dir = target.position - position;
			if (dir.magnitude > 1E-06f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
