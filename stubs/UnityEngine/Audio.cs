// Stand-in for the Unity engine: audio clips, sources and the listener; nothing sounds, the playing time is kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour, IEngineTick
	{
		bool playing, started;
		float position;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return playing; } }

		public void Play() { Set(clip != null); }

		public void Stop() { Set(false); }

		public void Pause()
		{
			started = true;
			playing = false;
		}

		void Set(bool play)
		{
			started = true;
			playing = play;
			position = 0f;
		}

		void IEngineTick.Tick(float deltaTime)
		{
			// playOnAwake takes effect at the source's first tick here, not when the object awakes
			// as in Unity, so isPlaying stays false until the first frame is stepped.
			if (!started && playOnAwake)
				Play();
			started = true;
			if (!playing || loop)
				return;
			position += deltaTime * Mathf.Abs(pitch);
			if (clip == null || position >= clip.length)
				Stop();
		}
	}
}
