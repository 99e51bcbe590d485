// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, Animator and their enums: no pose is sampled,
// but clips keep their lengths and a playing state runs on the engine's Time, so isPlaying and time read as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8
	}

	public enum QueueMode
	{
		CompleteOthers = 0, PlayNow = 2
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>
		/// Empty here, so nothing is posed; Unity's SampleAnimation sets the object to the clip's
		/// pose at that time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time)
		{
		}
	}

	public class AnimationState
	{
		float t0, pausedTime, spd = 1f;
		internal bool playing;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; }
		public string name { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get
			{
				return clip.length;
			}
		}

		public float speed
		{
			get
			{
				return spd;
			}
			set
			{
				float t = time;
				spd = value;
				time = t;
			}
		}

		public float time
		{
			get
			{
				return playing ? (Time.time - t0) * spd : pausedTime;
			}
			set
			{
				pausedTime = value;
				t0 = spd == 0 ? Time.time : Time.time - value / spd;
			}
		}

		public float normalizedTime
		{
			get
			{
				return length > 0 ? time / length : 0;
			}
			set
			{
				time = value * length;
			}
		}

		internal bool Running
		{
			get
			{
				return playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
			}
		}

		internal float EndsAt
		{
			get
			{
				return t0 + (spd == 0 ? float.PositiveInfinity : length / spd);
			}
		}

		internal void Start(float at)
		{
			playing = true;
			pausedTime = 0;
			t0 = at;
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;

		public AnimationClip clip
		{
			get
			{
				return defaultClip;
			}
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		/// <summary>
		/// Only stored: nothing here plays the default clip on start, as Unity does when this is
		/// true.
		/// </summary>
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				return states.FirstOrDefault(s => s.name == name);
			}
		}

		public bool isPlaying
		{
			get
			{
				return states.Any(s => s.Running);
			}
		}

		public bool IsPlaying(string name)
		{
			return this[name]?.Running ?? false;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(clip, newName) { wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode });
		}

		public AnimationClip GetClip(string name)
		{
			return this[name]?.clip;
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public bool Play()
		{
			return defaultClip != null && Play(defaultClip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}

			// Every other state stops, since there are no layers here; Unity's default
			// PlayMode.StopSameLayer stops only states on the same layer.
			foreach (AnimationState o in states)
			{
				if (o != s)
				{
					o.playing = false;
				}
			}

			// The state always restarts at time 0, whereas Unity leaves an already playing state
			// where it is.
			s.Start(Time.time);
			return true;
		}

		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				return null;
			}

			float at = Time.time;
			if (queue == QueueMode.CompleteOthers)
			{
				foreach (AnimationState o in states)
				{
					if (o != s && o.Running)
					{
						at = Mathf.Max(at, o.EndsAt);
					}
				}
			}

			s.Start(at);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.playing = false;
				s.time = 0;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.playing = false;
				s.time = 0;
			}
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public class Avatar : Object
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;

		/// <summary>
		/// Empty here, so no state changes; Unity's Animator jumps to the named state.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
		}

		public void SetBool(string name, bool v)
		{
			parameters[name] = v;
		}

		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is bool b && b;
		}

		public void SetFloat(string name, float v)
		{
			parameters[name] = v;
		}

		public float GetFloat(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		}
	}
}
