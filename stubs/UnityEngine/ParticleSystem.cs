// Stand-in for Unity's ParticleSystem: nothing is simulated; it only keeps whether it was started, and reports no collisions.
namespace UnityEngine
{
	public struct ParticleCollisionEvent
	{
		public Vector3 intersection { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 velocity { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool playing, paused;

		public bool isPlaying
		{
			get
			{
				return playing && !paused;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			return playing;
		}

		public void Play(bool withChildren = true)
		{
			playing = true;
			paused = false;
		}

		public void Stop(bool withChildren = true)
		{
			playing = false;
			paused = false;
		}

		public void Pause(bool withChildren = true)
		{
			paused = playing;
		}

		public void Clear(bool withChildren = true)
		{
		}

		public int GetSafeCollisionEventSize()
		{
			return 0;
		}

		/// <summary>
		/// Always returns 0 here and leaves the array untouched. Unity returns the number of
		/// collision events it wrote into the array.
		/// </summary>
		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] events)
		{
			return 0;
		}
	}
}
