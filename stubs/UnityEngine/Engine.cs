// Stand-in for Unity's player loop (a stand-in-only entry that the host and the tests call):
// object registry, Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy messages,
// coroutines, Destroy at the end of the frame and scene loading through the composers
// that the host registers. Plain own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene name -> the code that builds that scene (registered by the host).</summary>
		public static readonly Dictionary<string, Action> Composers = new Dictionary<string, Action>();

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_components = new List<Component>();
		static readonly HashSet<Component> s_awoken = new HashSet<Component>();
		static readonly HashSet<Component> s_started = new HashSet<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> s_timedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static List<GameObject> s_deferred;
		static int s_assetDepth;
		static string s_pendingScene;

		public static string ActiveScene { get; private set; } = "";
		/// <summary>Scripts' exceptions caught by the loop, as Unity logs and goes on.</summary>
		public static int ExceptionCount { get; private set; }
		/// <summary>Raised when a script calls Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Clears every object and all engine state (tests start from nothing).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
			s_objects.Clear(); s_components.Clear(); s_awoken.Clear(); s_started.Clear();
			s_coroutines.Clear(); s_destroyQueue.Clear(); s_timedDestroys.Clear();
			s_pendingScene = null; ActiveScene = ""; ExceptionCount = 0; QuitRequested = false;
			s_deferred = null; s_assetDepth = 0;
			Time.Reset(); Input.Reset();
		}

		internal static IEnumerable<GameObject> AllGameObjects() => s_objects.Where(g => !g.m_destroyed).ToArray();

		internal static void Register(GameObject go)
		{
			if (s_assetDepth > 0) return;
			s_objects.Add(go);
			s_deferred?.Add(go);
		}

		internal static bool IsAwake(Component c) => s_awoken.Contains(c);
		static bool Deferring(GameObject go) => s_deferred != null || s_assetDepth > 0 || !s_objects.Contains(go);

		internal static void ComponentAdded(Component c)
		{
			s_components.Add(c);
			if (!Deferring(c.gameObject) && c.gameObject.activeInHierarchy) Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (c.m_destroyed || !s_awoken.Add(c)) return;
			Send(c, "Awake");
			if (!c.m_destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
				Send(c, "OnEnable");
		}

		/// <summary>Builds objects that are not part of the scene (prefabs, assets): no messages, not found.</summary>
		public static T BuildAsset<T>(Func<T> build)
		{
			s_assetDepth++;
			try { return build(); }
			finally { s_assetDepth--; }
		}

		/// <summary>Builds objects whose Awake/OnEnable wait until the whole build is done, as on a scene load.</summary>
		internal static T BuildDeferred<T>(Func<T> build)
		{
			if (s_deferred != null || s_assetDepth > 0) return build();
			s_deferred = new List<GameObject>();
			List<GameObject> built;
			T result;
			try { result = build(); }
			finally { built = s_deferred; s_deferred = null; }
			foreach (GameObject go in built)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray()) Awaken(c);
			return result;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value) return;
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			HierarchyActivityChanged(go, was);
		}

		internal static void HierarchyActivityChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || Deferring(go)) return;
			foreach (GameObject g in Subtree(go))
			{
				if (g != go && !g.m_activeSelf) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					if (now)
					{
						if (!s_awoken.Contains(c)) Awaken(c);
						else if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
					}
					else if (s_awoken.Contains(c))
					{
						if (!(c is Behaviour b) || b.enabled) Send(c, "OnDisable");
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
				}
			}
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.m_children.ToArray())
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
		}

		// ---------------------------------------------------------------- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			s_methods[(type, name)] = m;
			return m;
		}

		internal static bool Has(Component c, string message) => FindMethod(c.GetType(), message) != null;

		/// <summary>Sends a Unity message (by method name) to a component, as Unity does.</summary>
		public static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null || c.m_destroyed) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex)
			{
				LogException(ex.InnerException ?? ex);
			}
		}

		internal static void LogException(Exception ex)
		{
			ExceptionCount++;
			Debug.LogException(ex);
		}

		// ---------------------------------------------------------------- the frame

		/// <summary>Runs one frame of deltaTime seconds of real time.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per Step, followed by one Physics.Simulate call,
			// whatever deltaTime is. Unity instead runs FixedUpdate on a fixed timestep, so a
			// frame can have no FixedUpdate calls or several.
			ForEachLive("FixedUpdate");
			Physics.Simulate();
			ForEachLive("Update");
			RunCoroutines(false);
			Animation.Tick();
			ForEachLive("LateUpdate");
			RunCoroutines(true);
			EndOfFrame();
			Input.EndFrame();
		}

		static bool Live(Component c) => !c.m_destroyed && s_awoken.Contains(c) && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				Component[] todo = s_components.Where(c => !s_started.Contains(c) && Live(c)).ToArray();
				if (todo.Length == 0) return;
				foreach (Component c in todo)
					if (Live(c) && s_started.Add(c)) Send(c, "Start");
			}
		}

		static void ForEachLive(string message)
		{
			foreach (Component c in s_components.ToArray())
				if (Live(c) && s_started.Contains(c) && Has(c, message)) Send(c, message);
		}

		static void EndOfFrame()
		{
			for (int i = s_timedDestroys.Count - 1; i >= 0; i--)
				if (s_timedDestroys[i].Key <= Time.time) { s_destroyQueue.Add(s_timedDestroys[i].Value); s_timedDestroys.RemoveAt(i); }
			Object[] queue = s_destroyQueue.ToArray();
			s_destroyQueue.Clear();
			foreach (Object o in queue) DestroyNow(o);
			s_components.RemoveAll(c => c.m_destroyed);
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadNow(scene);
			}
		}

		// ---------------------------------------------------------------- destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t <= 0) s_destroyQueue.Add(obj);
			else s_timedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, active);
				go.transform.m_parent?.m_children.Remove(go.transform);
				go.m_destroyed = true;
				s_objects.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			if (s_awoken.Contains(c))
			{
				if (active && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			if (c is MonoBehaviour mb) StopCoroutines(mb);
			c.m_destroyed = true;
			s_awoken.Remove(c);
			s_started.Remove(c);
		}

		// ---------------------------------------------------------------- scenes

		internal static void RequestScene(string name) => s_pendingScene = name;

		/// <summary>Loads a scene now: destroys what is not kept, then builds it with its composer.</summary>
		public static void LoadNow(string name)
		{
			if (!Composers.TryGetValue(name, out Action composer))
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && !g.m_dontDestroyOnLoad).ToArray())
				DestroyNow(go);
			s_components.RemoveAll(c => c.m_destroyed);
			ActiveScene = name;
			Time.LevelLoaded();
			BuildDeferred(() => { composer(); return 0; });
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy && !Deferring(owner.gameObject))
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var co = new Coroutine { Owner = owner, Routine = routine };
			co.Stack.Push(routine);
			s_coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			co.Frame = Time.frameCount;
			while (!co.Done)
			{
				IEnumerator top = co.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); Finish(co); return; }
				if (co.Done) return;
				if (!more)
				{
					co.Stack.Pop();
					if (co.Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
				co.Waiting = y;
				if (y is WaitForSeconds w) co.ResumeAt = Time.time + w.m_seconds;
				return;
			}
		}

		static void Finish(Coroutine co) { co.Done = true; s_coroutines.Remove(co); }

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.Waiting;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.Frame == Time.frameCount) return false;
			switch (y)
			{
				case WaitForSeconds _: return Time.time >= co.ResumeAt;
				case Coroutine c: return c.Done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.Done) continue;
				if (co.Owner.m_destroyed || !co.Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, endOfFrame)) Resume(co);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine co) { if (co != null && co.Owner == owner) Finish(co); }
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_coroutines.Where(c => c.Owner == owner && c.Routine == routine).ToArray()) Finish(co);
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.Where(c => c.Owner == owner).ToArray()) Finish(co);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal float ResumeAt;
		internal int Frame;
		internal bool Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
	}
}
