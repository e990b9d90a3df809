/*
 * Loads background music and effect clips from Resources into dictionaries keyed by name at Awake,
 * and plays them. Music uses one looping source. Effects use a fixed set of child sources: an
 * inactive child counts as free, and a coroutine deactivates it when its clip finishes. Saved
 * volumes are read from PlayerPrefs, with a default of 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : SingletonObject<SoundManager>
{
	public int m_iMAXFXCount = 20;
	
	private Dictionary<string, AudioClip> m_BGMDictionary;
	private Dictionary<string, AudioClip> m_EffectDictionary;
	
	
	private AudioSource m_BGMPlayer;
	
	private List<AudioSource> m_EffectList;
	
	public float BGMVolume = 1;
	public float FXVolume = 1;

	protected override void Awake()
	{
		base.Awake();
		SetDictionary(ResourcesPath.BGMPath, ref m_BGMDictionary);
		SetDictionary(ResourcesPath.EffectSoundPath, ref m_EffectDictionary);
		
		m_BGMPlayer = gameObject.AddComponent<AudioSource>();
		m_BGMPlayer.loop = true;
		
		m_EffectList = new List<AudioSource>();
		// There is one child source for each allowed simultaneous effect. Later lookups index this
		// list up to m_iMAXFXCount, so that value must stay as it was at Awake.
		for(int i=0;i<m_iMAXFXCount;++i)
		{
			GameObject child = NGUITools.AddChild(this.gameObject);
			child.SetActive(false);
			m_EffectList.Add(child.AddComponent<AudioSource>());
		}
		
		BGMVolume = PlayerPrefs.GetFloat("BGM",1);
		FXVolume = PlayerPrefs.GetFloat("Fx",1);
		
	}
	
	private void SetDictionary(string path, ref Dictionary<string, AudioClip> dic)
	{
		dic = new Dictionary<string, AudioClip>();
		AudioClip[] audioArray = Utility.ResourcesLoadALL<AudioClip>(path);
	
		for(int i=0;i<audioArray.Length;++i)
		{
			// Dictionary.Add throws on a repeated clip name, so clip names under one path must be
			// unique.
			dic.Add(audioArray[i].name, audioArray[i]);
		}
	}
	
	public void PlayBGM(string name)
	{
		if(CheckSound(name, m_BGMDictionary))
		{
			// Asking for the track already playing does nothing, so the song does not restart.
			if(m_BGMPlayer.clip!=null && m_BGMPlayer.clip.name.CompareTo(name)==0 && m_BGMPlayer.isPlaying) return;
			m_BGMPlayer.clip = m_BGMDictionary[name];
			m_BGMPlayer.volume = BGMVolume;
			m_BGMPlayer.Play();
		}
	}
	
	public void StopBGM()
	{
		m_BGMPlayer.Stop();
	}
	
	private AudioSource GetReposeFXObject()
	{
		for(int i=0;i<m_iMAXFXCount;++i)
		{
			if(!m_EffectList[i].gameObject.activeSelf)
			{
				return m_EffectList[i];
			}
		}
		
		// When every source is busy, slot 0 is reused, cutting off whatever it was playing.
		return m_EffectList[0];
	}
	
	public void PlayFX(string name, System.Action action = null)
	{
		if(!CheckSound(name, m_EffectDictionary)) return;
		
		AudioClip ac;
		AudioSource ase;
		ac = m_EffectDictionary[name];
		ase = GetReposeFXObject();
		ase.gameObject.SetActive(true);
		ase.name = name;
		ase.clip = ac;
		ase.volume = FXVolume;
		ase.Play();
		// The callback runs only after the clip stops, from the coroutine below.
		StartCoroutine(EndSoundCheck(ase,action));
	}
	
	private IEnumerator EndSoundCheck(AudioSource audio, System.Action action = null)
	{
		while(audio.isPlaying)
		{
			yield return null;
		}
		
		// Deactivating the child marks this source free again for GetReposeFXObject.
		audio.gameObject.SetActive(false);
		
		if(action != null)
		{
			action();
		}
	}
	
	private bool CheckSound(string key, Dictionary<string, AudioClip> dic)
	{
		if( string.IsNullOrEmpty(key)||
			dic == null ||
			dic.Count == 0 ||
			!dic.ContainsKey(key))
			return false;
		return true;
	}
	
	/// <summary>
	/// The playing music changes at once, and later PlayBGM calls reuse the value.
	/// </summary>
	public void SetBgmVolume(float v)
	{
		m_BGMPlayer.volume = v;
		BGMVolume = v;
	}
	
}
