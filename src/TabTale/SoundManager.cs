/*
 * Plays sound clips by name on layers: Music for the looping background tune, Main for effects.
 * Each PlaySound call gets its own AudioSource, which plays the named clips one after another
 * (again from the first while looping) and is removed when done or when its layer is stopped.
 * Clips load from Resources/Sounds; a clip that is not there is skipped. Muting keeps playing but
 * silences every source, so unmuting picks up the background music where it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
	public enum SoundLayer
	{
		Main = 0,
		Music,
	}

	public class SoundManager : MonoBehaviour
	{
		private Dictionary<SoundLayer, List<AudioSource>> mLayerSources = new Dictionary<SoundLayer, List<AudioSource>>();

		private bool mMuted;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void PlaySound(List<string> pNames, SoundLayer pLayer, bool pLoop)
		{
			StartCoroutine(PlayList(pNames, pLayer, pLoop, -1));
		}

		/// <summary>
		/// Plays the clips over and over for pTimeToPlay seconds, e.g. a pour sound as long as the
		/// pour animation.
		/// </summary>
		public void PlayTimedSound(List<string> pNames, SoundLayer pLayer, float pTimeToPlay)
		{
			StartCoroutine(PlayList(pNames, pLayer, true, Time.time + pTimeToPlay));
		}

		public void StopSoundLayer(SoundLayer pLayer)
		{
			foreach (AudioSource source in GetLayer(pLayer))
			{
				source.Stop();
				Destroy(source);
			}
			GetLayer(pLayer).Clear();
		}

		public void MuteAllLayers()
		{
			SetMute(true);
		}

		public void UnMuteAllLayers(bool pResume)
		{
			SetMute(false);
		}

		private void SetMute(bool pMute)
		{
			mMuted = pMute;
			foreach (List<AudioSource> sources in mLayerSources.Values)
			{
				foreach (AudioSource source in sources)
				{
					source.mute = pMute;
				}
			}
		}

		private List<AudioSource> GetLayer(SoundLayer pLayer)
		{
			if (!mLayerSources.ContainsKey(pLayer))
			{
				mLayerSources.Add(pLayer, new List<AudioSource>());
			}
			return mLayerSources[pLayer];
		}

		private IEnumerator PlayList(List<string> pNames, SoundLayer pLayer, bool pLoop, float pEndTime)
		{
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.mute = mMuted;
			GetLayer(pLayer).Add(source);
			bool tPlayed = true;
			while (tPlayed && GetLayer(pLayer).Contains(source))
			{
				tPlayed = false;
				foreach (string name in pNames)
				{
					AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
					if (clip == null || !GetLayer(pLayer).Contains(source))
					{
						continue;
					}
					tPlayed = true;
					source.clip = clip;
					source.Play();
					while (source.isPlaying && (pEndTime < 0 || Time.time < pEndTime))
					{
						yield return null;
					}
				}
				tPlayed = tPlayed && pLoop && (pEndTime < 0 || Time.time < pEndTime);
			}
			if (GetLayer(pLayer).Remove(source))
			{
				source.Stop();
				Destroy(source);
			}
		}
	}
}
