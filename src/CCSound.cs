/*
 * Static audio front end over a lazily created, shared SoundManager: background music goes to the
 * Music layer, effects and timed effects to the Main layer, and object sounds play through a
 * GameObject's own AudioSource with clips loaded from Resources under "Sounds/". Audio types and
 * scene IDs are turned into names through GameAudioData, then passed to the string overloads. A
 * shared enable flag gates background music and object sounds. Disabling mutes all layers and
 * unloads the clips of every GameObject tracked in m_SoundList.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using TabTale;

public class CCSound
{
	public SoundManager m_SoundManager;
	static CCSound _this;
	public List<GameObject> m_SoundList;
	public CCSound ()
	{
		m_SoundList = new List<GameObject>();
	}
	/// <summary>
	/// Created on first access, which also fetches the SoundManager through CCTool; every static
	/// method reaches the manager through here.
	/// </summary>
	static private CCSound Instance
	{
		get
		{
			if (_this == null) 
			{
				_this = new CCSound();
				_this.m_SoundManager = CCTool.GetInstance<SoundManager>();
			}
			return _this;
		}
	}

	/// <summary>
	/// Starts enabled; only SetSoundEnable changes it.
	/// </summary>
	static private bool m_SoundEnable = true;
	public string bgMusic = string.Empty;
	
	public static void PlayBgMusic(GameSceneID ID)
	{
		string bgName = GameAudioData.Instance.GetBgName(ID);

		PlayBgMusic(bgName);
	}

	public static void PlayBgMusic(GameAudioType Type)
	{
		string audioName = GameAudioData.Instance.GetAudioName(Type);
		PlayBgMusic(audioName);
	}

	public static void PlayBgMusic (string musicName)
	{
		// The name is stored before the enable check, so the requested track is remembered even
		// while sound is off.
		Instance.bgMusic = musicName;
		if (!m_SoundEnable) 
		{
			return;
		}

		// Stopping the Music layer first keeps only one background track playing at a time.
		Instance.m_SoundManager.StopSoundLayer (SoundLayer.Music);
		List<string> musciList = new List<string> ();
		musciList.Add (musicName);
		Instance.m_SoundManager.PlaySound (musciList, SoundLayer.Music, true);
	}
	
	
	public static void StopBgMusic ()
	{
		Instance.m_SoundManager.StopSoundLayer (SoundLayer.Music);
	}

	public static void StopSound()
	{
		Instance.m_SoundManager.StopSoundLayer (SoundLayer.Main);
	}

	public static void Play(GameAudioType Type)
	{
		string audiotName = GameAudioData.Instance.GetAudioName(Type);
		Play (audiotName);
	}

	public static void PlayTimedSound(GameAudioType Type, float timeToPlay)
	{
		string audiotName = GameAudioData.Instance.GetAudioName(Type);
		List<string> list = new List<string>();
		list.Add (audiotName);
		Instance.m_SoundManager.PlayTimedSound(list, SoundLayer.Main, timeToPlay);		
	}

	public static void Play(string musicName)
	{
		List<string> musciList = new List<string>();
		musciList.Add(musicName);
		Instance.m_SoundManager.PlaySound(musciList, SoundLayer.Main, false);
	}

	public static void SetSoundEnable(bool enable)
	{
		// Returns without changing the flag when no SoundManager was found, so the enable state
		// stays as it was.
		if( Instance == null  || Instance.m_SoundManager == null){ return; }
		if (enable) 
		{
			Instance.m_SoundManager.UnMuteAllLayers(true);
		} 
		else 
		{
			Instance.m_SoundManager.MuteAllLayers();
		}

		// Object clips are unloaded only on disable; re-enabling does not restart them.
		if (!enable) 
		{
			Instance.StopGameObjectSound();
		}

		m_SoundEnable = enable;
	}

	public static bool GetSoundEnable()
	{
		return m_SoundEnable;
	}

	public static void Play(GameObject pGameObject, GameAudioType pTargetType, bool pIsLoop = false)
	{
		string audioName = GameAudioData.Instance.GetAudioName(pTargetType);
		Play(pGameObject, audioName, pIsLoop);
	}

	public static void Play(GameObject pGameObject, string pAudioName, bool pIsLoop = false)
	{
		// An empty name or disabled sound returns before any AudioSource is added to the object.
		if( pAudioName == string.Empty ){ return; }

		if (GetSoundEnable()==false) {
			return;
		}

		// For example, the name "Click" loads the Resources path "Sounds/Click".
		pAudioName="Sounds/"+pAudioName;
		AudioSource source = pGameObject.GetComponent<AudioSource>();
		if(source == null){ source = pGameObject.AddComponent<AudioSource>(); }
		
		AudioClip clip = Resources.Load(pAudioName, typeof(AudioClip)) as AudioClip;
		if( clip == null){ return; }
		if(source.clip!=null&&source.clip.name==clip.name)
		{
			if(source.loop){// if source has a loop clip, it can not use read source which has loop clip, so just return so because it is useless ,if user want to change loop status, they need to load a new source.
				return ;
			}
			if (source.loop) 
			{
				source.loop=false;
			}
			else
			{
				source.loop=true;
				if(!source.isPlaying)
				{
					source.Play();
				}
			}
		}
		// The previous clip is unloaded before the new one is assigned and played.
		if(source.clip != null){ Resources.UnloadAsset(source.clip); source.clip = null; }

		source.loop = pIsLoop;
		source.clip = clip;
		source.Play();
		// Registers the object so StopGameObjectSound can unload it later; CheckGameObjectSound
		// then drops entries whose GameObject has been destroyed.
		Instance.m_SoundList.Add(pGameObject);
		Instance.CheckGameObjectSound();
	}

	public static void Stop(GameObject pGameObject)
	{
		AudioSource source = pGameObject.GetComponent<AudioSource>();
		if(source != null)
		{
			// Unloads and clears the clip and drops the object from the tracked list.
			Resources.UnloadAsset(source.clip); source.clip = null;
			Instance.m_SoundList.Remove(pGameObject);
		}
	}

	public void StopGameObjectSound()
	{
		foreach (GameObject o in m_SoundList) 
		{
			if( o != null )
			{
				AudioSource source = o.GetComponent<AudioSource>();
				if(source != null)
				{
					Resources.UnloadAsset(source.clip);
					source.clip =null;
				}
			}
		}

		m_SoundList.Clear();
	}

	public void CheckGameObjectSound()
	{
		// Builds a new list instead of removing entries inside the foreach, which would throw.
		List<GameObject> newList = new List<GameObject>();
		foreach (GameObject o in m_SoundList) 
		{
			if( o != null )
			{
				newList.Add(o);
			}
		}
		m_SoundList.Clear();
		m_SoundList = newList;
	}
}
