// Stand-in for Unity's animation: the legacy Animation component with its AnimationStates,
// AnimationClip (a length, events and Transform localPosition curves), AnimationEvent, Animator (triggers only),
// AnimationCurve / Keyframe and Gradient. Plain own code. A clip plays for its length (set by
// whoever builds the placeholder, default 0); its events are sent, by method name, to the
// object's scripts when the clip's time passes theirs. Animation.Tick runs once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		readonly List<(string Path, string Property, AnimationCurve Curve)> m_curves = new List<(string, string, AnimationCurve)>();
		/// <summary>Stand-in: settable, not taken from the curves.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent e) => m_events.Add(e);
		internal List<AnimationEvent> EventList => m_events;
		/// <summary>Stand-in: only Transform curves of "localPosition.x", ".y" or ".z" are sampled.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => m_curves.Add((relativePath, propertyName, curve));
		public void SampleAnimation(GameObject go, float time)
		{
			foreach (var (path, property, curve) in m_curves)
			{
				Transform t = path == "" ? go.transform : go.transform.Find(path);
				if (t == null) continue;
				Vector3 p = t.localPosition;
				p["xyz".IndexOf(property[property.Length - 1])] = curve.Evaluate(time);
				t.localPosition = p;
			}
		}
	}

	/// <summary>[Serializable] so that Instantiate gives the copy its own states.</summary>
	[Serializable]
	public sealed class AnimationState
	{
		internal AnimationClip m_clip;
		internal string m_name;
		internal bool m_playing;
		float m_time;
		float m_eventsFrom;
		bool m_eventsFromIncluded;

		public float length => m_clip != null ? m_clip.length : 0f;
		public float speed = 1f;
		public float time
		{
			get => m_time;
			set { m_time = value; m_eventsFrom = value; m_eventsFromIncluded = false; }
		}

		internal void Begin()
		{
			m_playing = true;
			m_eventsFrom = m_time;
			m_eventsFromIncluded = true;
		}

		internal void Stop() { m_playing = false; m_time = 0f; }

		internal void Advance(Animation owner, float dt)
		{
			float len = length;
			WrapMode mode = m_clip != null ? m_clip.wrapMode : WrapMode.Default;
			bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			m_time += dt * speed;
			if (m_clip != null && len > 0f) m_clip.SampleAnimation(owner.gameObject, loops ? m_time % len : Mathf.Min(m_time, len));
			if (len <= 0f)
			{
				m_time = 0f;
				if (!Fire(owner, 0f)) return;
				if (!loops && mode != WrapMode.ClampForever) m_playing = false;
				return;
			}
			if (loops)
			{
				while (m_time >= len)
				{
					m_time -= len;
					if (!Fire(owner, len)) return;
					m_eventsFrom = 0f; m_eventsFromIncluded = true;
				}
				Fire(owner, m_time);
				return;
			}
			if (m_time < len) { Fire(owner, m_time); return; }
			if (!Fire(owner, len)) return;
			if (mode == WrapMode.ClampForever) m_time = len;
			else Stop();
		}

		/// <summary>Sends the clip's events from the last point up to 'to'; false if this state stopped meanwhile.</summary>
		bool Fire(Animation owner, float to)
		{
			if (m_clip != null)
				foreach (AnimationEvent e in m_clip.EventList.Where(e => (m_eventsFromIncluded ? e.time >= m_eventsFrom : e.time > m_eventsFrom) && e.time <= to).OrderBy(e => e.time).ToArray())
				{
					foreach (Component c in owner.gameObject.m_components.ToArray())
						if (c is MonoBehaviour mb) Engine.Send(mb, e.functionName, Argument(mb, e));
					if (!m_playing || owner.m_destroyed) return false;
				}
			m_eventsFrom = to;
			m_eventsFromIncluded = false;
			return true;
		}

		static object Argument(Component c, AnimationEvent e)
		{
			var m = Engine.FindMethod(c.GetType(), e.functionName);
			var p = m?.GetParameters();
			if (p == null || p.Length == 0) return null;
			Type t = p[0].ParameterType;
			// No composed event carries a parameter: a method that takes one gets its type's default.
			return t == typeof(AnimationEvent) ? e : t.IsValueType ? Activator.CreateInstance(t) : null;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name] => Find(name);
		public bool isPlaying => m_states.Any(s => s.m_playing);
		public IEnumerator GetEnumerator() => m_states.ToList().GetEnumerator();

		AnimationState Find(string name)
		{
			AnimationState s = m_states.FirstOrDefault(x => x.m_name == name);
			if (s == null && clip != null && clip.name == name)
				m_states.Add(s = new AnimationState { m_clip = clip, m_name = name });
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			if (c == null) return;
			AnimationState s = m_states.FirstOrDefault(x => x.m_name == newName);
			if (s != null) s.m_clip = c;
			else m_states.Add(new AnimationState { m_clip = c, m_name = newName });
		}

		public AnimationClip GetClip(string name) => Find(name)?.m_clip;

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
		/// <summary>Stops the other states; a state already playing goes on from where it is, as in Unity.</summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = Find(name);
			if (s == null)
			{
				Debug.LogWarning($"The animation state {name} could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in m_states)
				if (other != s && other.m_playing) other.Stop();
			if (!s.m_playing) s.Begin();
			return true;
		}

		/// <summary>No blending here: the named state plays, the others stop.</summary>
		public bool CrossFade(string name, float fadeLength) => Play(name);

		/// <summary>Stops every state and rewinds it, as in Unity.</summary>
		public void Stop() { foreach (AnimationState s in m_states) s.Stop(); }
		/// <summary>No curves, so there is no pose to sample.</summary>
		public void Sample() { }

		void OnEnable() { if (playAutomatically && clip != null) Play(); }
		void OnDisable() => Stop();

		/// <summary>Advances the playing states of active, enabled Animations (called by Engine.Step).</summary>
		internal static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)))
				foreach (AnimationState s in a.m_states.ToArray())
					if (s.m_playing && !a.m_destroyed) s.Advance(a, dt);
		}
	}

	/// <summary>Fires nothing: the scripts' Animator controllers are not rebuilt.</summary>
	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Hermite curve through its keys (flat tangents), clamped outside them (an empty curve gives 0).</summary>
	[Serializable]
	public sealed class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (t >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < t) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (-2 * s3 + 3 * s2) * b.value;
		}
	}

	/// <summary>No composer gives a gradient keys: white, as a new Unity Gradient.</summary>
	[Serializable]
	public sealed class Gradient
	{
		public Color Evaluate(float t) => Color.white;
	}
}
