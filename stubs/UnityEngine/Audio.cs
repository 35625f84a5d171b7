// Stand-in for the game engine (UnityEngine): AudioSource and AudioClip. Nothing is heard; the
// source keeps whether it is playing and which clip, so the host can show the music.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool m_playing;
		bool m_paused;

		/// <summary>True from Play (with a clip) until Stop; false while paused.</summary>
		public bool isPlaying { get { return m_playing && !m_paused; } }

		public void Play()
		{
			if (clip == null)
				return;
			m_playing = true;
			m_paused = false;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		public void PlayOneShot(AudioClip a_clip, float a_volumeScale) { }
	}
}
