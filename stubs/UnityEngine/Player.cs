// Stand-in for the Unity player's own loop (no Unity type of this name is called by the game): it
// keeps the live objects, runs the frame (Start, FixedUpdate, physics, Update, Invokes, coroutines,
// LateUpdate, OnGUI, then the coroutines that wait for the end of the frame), calls message methods by reflection and loads scenes from the host's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float FrameTime = 0.02f;

		/// <summary>Scene builders by name; the host fills this table.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static int Frame { get; private set; }
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_invokes = new List<InvokeCall>();
		static readonly List<Action> s_posted = new List<Action>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_building;
		static bool s_inEndOfFrame;
		static string s_pendingScene;
		static AsyncOperation s_pendingOperation;

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public float due;
		}

		public static void Log(string line)
		{
			Console.Error.WriteLine(line);
		}

		/// <summary>Clears every object, timer and scene state; the host's scene table stays.</summary>
		public static void Reset()
		{
			s_objects.Clear();
			s_pendingAwake.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			Frame = 0;
			QuitRequested = false;
			s_pendingScene = null;
			s_pendingOperation = null;
			Application.s_loadedLevelName = string.Empty;
			Input.Reset();
			Physics.Reset();
			s_posted.Clear();
			Device.Reset();
		}

		public static IEnumerable<GameObject> Objects { get { return s_objects.ToArray(); } }

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in s_objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (s_building)
				s_pendingAwake.Add(mb);
			else if (c.gameObject.activeInHierarchy)
				Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.m_awoken || mb.m_destroyed)
				return;
			mb.m_awoken = true;
			Call(mb, "Awake", null);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (s_building)
				return;
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (active && mb.gameObject.activeInHierarchy)
					Awake(mb);
				else if (!mb.gameObject.activeInHierarchy)
					foreach (Coroutine co in s_coroutines)
						if (co.m_owner == mb)
							co.m_done = true;
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is sent to the scripts removed here, unlike Unity.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			if (go.transform.m_parent != null)
				go.transform.m_parent.m_children.Remove(go.transform);
			go.transform.m_parent = null;
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			s_objects.Remove(go);
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			foreach (Transform child in go.transform.m_children)
				MarkDestroyed(child.gameObject);
		}

		/// <summary>Object.Instantiate: a deep copy of the hierarchy. Fields that point into the
		/// original hierarchy point into the copy, as in Unity.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> copies = new List<Component>();
			GameObject copy = CloneTree(original, null, map, copies);
			copy.name = original.name + "(Clone)";
			foreach (Component c in copies)
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v != null && map.ContainsKey(v))
							f.SetValue(c, map[v]);
					}
			foreach (Component c in copies)
				if (c is MonoBehaviour && copy.activeInHierarchy)
					Awake((MonoBehaviour)c);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.m_activeSelf = original.m_activeSelf;
			Transform t = copy.transform;
			t.m_parent = parent;
			if (parent != null)
				parent.m_children.Add(t);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = t;
			foreach (Component c in original.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				// A shallow copy: arrays, lists and other objects outside the hierarchy stay
				// shared between original and copy, unlike Unity, which gives the copy its own
				// serialized arrays and lists.
				Component cc = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				cc.m_gameObject = copy;
				if (cc is MonoBehaviour)
				{
					((MonoBehaviour)cc).m_awoken = false;
					((MonoBehaviour)cc).m_started = false;
				}
				copy.m_components.Add(cc);
				map[c] = cc;
				copies.Add(cc);
			}
			foreach (Transform child in original.transform.m_children)
				CloneTree(child.gameObject, t, map, copies);
			return copy;
		}

		internal static MethodInfo FindMethod(Type type, string name, int paramCount = 0)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount)
					{
						found = m;
						break;
					}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name, with the value when it takes one. False when
		/// the object has no such method.</summary>
		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = value != null ? FindMethod(target.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null)
				args = new object[] { value };
			else
			{
				m = FindMethod(target.GetType(), name, 0);
				if (m == null)
				{
					m = FindMethod(target.GetType(), name, 1);
					args = new object[] { null };
				}
			}
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, null, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Log("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		/// <summary>Runs an outside callback (the device's) at the start of the next frame.</summary>
		internal static void Post(Action action)
		{
			s_posted.Add(action);
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time)
		{
			s_invokes.Add(new InvokeCall { owner = owner, name = name, due = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_invokes.RemoveAll(call => call.owner == owner && call.name == name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_name = name, m_routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Log("Coroutine couldn't be started because " + owner.name + " is inactive");
				co.m_done = true;
				return co;
			}
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == owner && co.m_name == name)
					co.m_done = true;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.m_routine.MoveNext())
				{
					co.m_done = true;
					return;
				}
			}
			catch (Exception e)
			{
				co.m_done = true;
				Log("Exception in coroutine of " + co.m_owner.GetType().Name + ": " + e);
				return;
			}
			object wait = co.m_routine.Current;
			co.m_wait = wait;
			if (wait is WaitForSeconds)
				((WaitForSeconds)wait).m_until = Time.time + ((WaitForSeconds)wait).m_seconds;
			// WaitForEndOfFrame resumes at the end of this frame, unless that is where it yields.
			co.m_frame = (wait is WaitForEndOfFrame && !s_inEndOfFrame) ? Frame : Frame + 1;
		}

		static bool Ready(Coroutine co)
		{
			if (Frame < co.m_frame || (co.m_wait is WaitForEndOfFrame) != s_inEndOfFrame)
				return false;
			if (co.m_wait is WaitForSeconds)
				return Time.time >= ((WaitForSeconds)co.m_wait).m_until - 0.0001f;
			if (co.m_wait is Coroutine)
				return ((Coroutine)co.m_wait).m_done;
			if (co.m_wait is AsyncOperation)
				return ((AsyncOperation)co.m_wait).progress >= 1f;
			return true;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed)
							list.Add((MonoBehaviour)c);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_destroyed && mb.enabled && mb.m_started && mb.gameObject.activeInHierarchy)
					Call(mb, message, null);
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && co.m_owner && Ready(co))
					Advance(co);
			s_coroutines.RemoveAll(co => co.m_done || !co.m_owner);
		}

		/// <summary>Runs one frame of 0.02 s.</summary>
		public static void Step()
		{
			Frame++;
			Action[] posted = s_posted.ToArray();
			s_posted.Clear();
			foreach (Action action in posted)
				action();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_started && mb.m_awoken && mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.m_started = true;
					Call(mb, "Start", null);
				}
			// Exactly one FixedUpdate and physics step per frame here, unlike Unity, which runs as
			// many fixed steps as the elapsed time needs, zero or more.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy && go.GetComponent<Animation>() != null)
					go.GetComponent<Animation>().Advance(Time.deltaTime);
			foreach (InvokeCall call in s_invokes.ToArray())
			{
				if (Time.time < call.due - 0.0001f)
					continue;
				s_invokes.Remove(call);
				if (call.owner)
					Call(call.owner, call.name, null);
			}
			ResumeCoroutines();
			Each("LateUpdate");
			Each("OnGUI");
			s_inEndOfFrame = true;
			ResumeCoroutines();
			s_inEndOfFrame = false;
			Input.EndFrame();
			if (s_pendingScene != null)
				LoadPending();
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_pendingScene = name;
			s_pendingOperation = op;
		}

		/// <summary>Loads a scene at once: the host's start, and the end of a frame with a pending load.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.m_parent == null && !go.m_keep)
					Destroy(go);
			s_invokes.RemoveAll(call => !call.owner);
			s_coroutines.RemoveAll(co => !co.m_owner);
			Application.s_loadedLevelName = name;
			Action build;
			if (Scenes.TryGetValue(name, out build))
			{
				s_building = true;
				try
				{
					build();
				}
				finally
				{
					s_building = false;
				}
			}
			else
				Log("Scene " + name + " has no builder: it loads empty");
			List<MonoBehaviour> pending = new List<MonoBehaviour>(s_pendingAwake);
			s_pendingAwake.Clear();
			foreach (MonoBehaviour mb in pending)
				if (mb.gameObject.activeInHierarchy)
					Awake(mb);
		}

		static void LoadPending()
		{
			string name = s_pendingScene;
			AsyncOperation op = s_pendingOperation;
			s_pendingScene = null;
			s_pendingOperation = null;
			LoadScene(name);
			if (op != null)
				op.m_progress = 1f;
		}

		/// <summary>The end of the program: OnApplicationQuit goes to every live script.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				Call(mb, "OnApplicationQuit", null);
		}
	}
}
