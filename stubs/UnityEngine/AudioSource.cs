// Stand-in for Unity's AudioSource and AudioClip: no sound device; a source "plays" its clip for the clip's length
// of engine time (a looping one until stopped), so isPlaying reads as in Unity.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				return playing && clip != null && (loop || Time.time - startedAt < clip.length);
			}
		}

		public void Play()
		{
			playing = clip != null;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}
}
