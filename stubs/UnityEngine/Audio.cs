// Stand-in for Unity's AudioClip and AudioSource: clips of a length, sources that play them over stand-in time; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private AudioClip()
		{
		}

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_Loop;
		private float m_EndTime = float.NegativeInfinity;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		// A looping clip plays until stopped; otherwise until its length (or the longest one-shot) has passed.
		public bool isPlaying
		{
			get { return isActiveAndEnabled && Time.time < m_EndTime; }
		}

		public void Play()
		{
			if (m_Clip != null)
			{
				m_EndTime = m_Loop ? float.PositiveInfinity : Time.time + m_Clip.length;
			}
		}

		public void PlayOneShot(AudioClip oneShotClip, float volumeScale = 1f)
		{
			if (oneShotClip != null)
			{
				m_EndTime = Mathf.Max(m_EndTime, Time.time + oneShotClip.length);
			}
		}

		public void Stop()
		{
			m_EndTime = float.NegativeInfinity;
		}
	}
}
