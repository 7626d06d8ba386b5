// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and Animator (UnityEngine), written from their callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		internal float length = 1f;
	}

	public class AnimationState
	{
		internal bool m_playing;
		internal AnimationClip clip { get; set; }
		internal string name { get; set; }
		public float speed { get; set; } = 1f;
		internal float time { get; set; }
		public WrapMode wrapMode { get; set; }
		internal float length { get { return clip.length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		readonly List<string> m_queue = new List<string>();

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s = m_states.Find(x => x.name == name);
			// Unlike Unity, which gives null for an unknown name, a placeholder object gets an
			// empty clip on demand.
			if (s == null && m_go.m_placeholder > 0) AddClip(new AnimationClip { m_name = name }, name);
			return m_states.Find(x => x.name == name);
		}
		internal void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(x => x.name == newName);
			m_states.Add(new AnimationState { clip = clip, name = newName });
		}
		public AnimationClip GetClip(string name) { AnimationState s = State(name); return s == null ? null : s.clip; }

		public bool isPlaying { get { return m_states.Exists(s => s.m_playing); } }
		public bool IsPlaying(string name) { AnimationState s = m_states.Find(x => x.name == name); return s != null && s.m_playing; }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			// Every other state stops whatever the mode, where Unity's StopSameLayer spares other
			// layers.
			foreach (AnimationState o in m_states) if (o != s) Halt(o);
			if (!s.m_playing) { s.time = s.speed < 0f ? s.length : 0f; s.m_playing = true; }
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// Plays at once and ignores fadeLength; Unity fades over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Blend(string animation) { AnimationState s = State(animation); if (s != null && !s.m_playing) { s.time = 0f; s.m_playing = true; } }
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = State(animation);
			if (s != null) { if (isPlaying) m_queue.Add(animation); else Play(animation); }
			return s;
		}
		public void Stop() { foreach (AnimationState s in m_states) Halt(s); m_queue.Clear(); }
		static void Halt(AnimationState s) { s.m_playing = false; s.time = 0f; }

		internal void Tick(float dt)
		{
			if (!enabled || !m_go.activeInHierarchy) return;
			foreach (AnimationState s in m_states)
			{
				if (!s.m_playing) continue;
				s.time += dt * s.speed;
				if (s.time < s.length && s.time >= 0f) continue;
				if (s.wrapMode == WrapMode.Loop) s.time = ((s.time % s.length) + s.length) % s.length;
				else Halt(s);
			}
			if (m_queue.Count > 0 && !isPlaying) { string next = m_queue[0]; m_queue.RemoveAt(0); Play(next); }
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			Animation a = (Animation)src;
			foreach (AnimationState s in a.m_states)
				m_states.Add(new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed, time = s.time, m_playing = s.m_playing });
		}
	}

	public class Animator : Behaviour
	{
		internal string m_state;
		/// <summary>
		/// Only records the state name; no Animator state machine runs.
		/// </summary>
		public void Play(string stateName) { m_state = stateName; }
	}
}
