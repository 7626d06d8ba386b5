// Stand-in for Unity's AudioSource and AudioClip (UnityEngine): nothing is heard, the source keeps what plays.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;
		float m_startReal, m_startOffset, m_oneShotEnd;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		float Elapsed { get { return m_startOffset + (Time.realtimeSinceStartup - m_startReal) * System.Math.Abs(pitch); } }
		public float time
		{
			get { return clip == null ? 0f : System.Math.Min(Elapsed, clip.length); }
			set { m_startOffset = value; m_startReal = Time.realtimeSinceStartup; }
		}
		public bool isPlaying
		{
			get { return enabled && (Time.realtimeSinceStartup < m_oneShotEnd || m_playing && clip != null && Elapsed < clip.length); }
		}

		public void Play() { m_playing = true; time = 0f; }
		public void Stop() { m_playing = false; }
		/// <summary>
		/// Nothing is heard and volumeScale is ignored; only the time the clip would end is kept,
		/// for isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) m_oneShotEnd = System.Math.Max(m_oneShotEnd, Time.realtimeSinceStartup + clip.length / System.Math.Abs(pitch));
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			AudioSource a = (AudioSource)src;
			clip = a.clip; volume = a.volume; pitch = a.pitch;
		}
	}
}
