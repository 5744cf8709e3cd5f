// Stand-in for Unity 4's audio and legacy animation. Audio is silent: an AudioSource keeps its clip,
// volume and loop, and whether it is playing. Animation clips are named placeholders of a fixed
// length that the frame loop advances.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>A blank placeholder for a sound, of this many seconds.</summary>
		public float Length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float m_playedAt = -1f;
		bool m_paused;

		public bool isPlaying
		{
			get
			{
				if (m_playedAt < 0f || m_paused || clip == null)
					return false;
				return loop || Time.time - m_playedAt < clip.Length;
			}
		}

		public void Play()
		{
			m_playedAt = Time.time;
			m_paused = false;
		}

		public void Stop()
		{
			m_playedAt = -1f;
			m_paused = false;
		}

		public void Pause()
		{
			if (isPlaying)
				m_paused = true;
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationState
	{
		internal string m_name;
		internal float m_time;
		internal bool m_playing;

		public float length { get { return Animation.ClipLength; } }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		/// <summary>Every placeholder clip lasts this long.</summary>
		public const float ClipLength = 0.1f;

		readonly List<AnimationState> m_states = new List<AnimationState>();

		/// <summary>The host gives the object its named clips.</summary>
		public void AddClip(string name)
		{
			m_states.Add(new AnimationState { m_name = name });
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.m_name == name)
						return s;
				return null;
			}
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_states)
				if (s.m_playing)
				{
					s.m_time += dt * s.speed;
					if (s.wrapMode != WrapMode.Loop && s.m_time >= ClipLength)
						s.m_playing = false;
				}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.m_playing;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.m_playing)
						return true;
				return false;
			}
		}

		public void CrossFade(string name, float fadeLength)
		{
			foreach (AnimationState s in m_states)
				s.m_playing = false;
			AnimationState state = this[name];
			if (state == null)
				return;
			state.m_time = 0f;
			state.m_playing = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states)
				s.m_playing = false;
		}

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}
}
