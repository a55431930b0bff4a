/*
 * Central player that outlives its creator, with a lazily found or created singleton. Music uses a
 * growing pool of 2D AudioSources, reused by clip or by idleness. Every sound shares one source
 * through PlayOneShot. Mute flags are cached from PlayerPrefs on first read and written back on
 * change. The volume asked for each music clip is remembered, so unmuting can restore it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;
	public static AudioManager Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<AudioManager>();
			// With no manager in the scene, one is created on demand, so callers never get null.
			if (instance == null) instance = new GameObject("Auto_AudioManager").AddComponent<AudioManager>();
			return instance;
		}
	}

	List<AudioSource> musicSources = new List<AudioSource>();
	AudioSource soundsSource;
	Dictionary<AudioClip, float> volumeCache = new Dictionary<AudioClip, float>();

	bool? _muteSounds, _muteMusic;
	public bool MuteSounds
	{
		get
		{
			if (_muteSounds == null)
				_muteSounds = PlayerPrefs.GetInt("Mute_Sounds", 0) == 1;
			return _muteSounds.Value;
		}
		set
		{
			if (value) StopSounds();
			PlayerPrefs.SetInt("Mute_Sounds", value ? 1 : 0);
			_muteSounds = value;
		}
	}

	public bool MuteMusic
	{
		get
		{
			if (_muteMusic == null)
				_muteMusic = PlayerPrefs.GetInt("Mute_Music", 0) == 1;
			return _muteMusic.Value;
		}
		set
		{
			// Unmuting restores each source to its clip's last requested volume, or 0 if that clip
			// was never played through PlayMusic.
			if (value) musicSources.ForEach(s => s.volume = 0);
			else musicSources.ForEach(s => s.volume = volumeCache.ContainsKey(s.clip) ? volumeCache[s.clip] : 0);

			PlayerPrefs.SetInt("Mute_Music", value ? 1 : 0);
			_muteMusic = value;
		}
	}

	void Awake()
	{
		gameObject.DontDestroyOnLoad(true);
	}

	AudioSource NewAudioSource(AudioComponent.AudioType type)
	{
		var source = new GameObject("Auto_AudioSource").AddComponent<AudioSource>();
		source.spatialBlend = 0; //0 = 2D
		source.transform.SetParent(transform);

		switch (type)
		{
			case AudioComponent.AudioType.Music:
				musicSources.Add(source);
				return source;

			case AudioComponent.AudioType.Sound:
				// Only one sound source is kept; a new one replaces the reference.
				soundsSource = source;
				return source;
		}

		return null;
	}

	void AddToCache(AudioClip clip, float volume01)
	{
		if (volumeCache.ContainsKey(clip)) volumeCache[clip] = volume01;
		else volumeCache.Add(clip, volume01);
	}

	public void StopAllMusic(params AudioClip[] exceptClips)
	{
		foreach (var src in musicSources)
		{
			if (src.isPlaying && !exceptClips.Contains(src.clip))
				src.Stop();
		}
	}

	public void StopSounds()
	{
		if (soundsSource == null) return;
		soundsSource.Stop();
	}

	public void PlayMusic(AudioClip clip, float volume01, bool isLoop)
	{
		if (clip == null) return;
		// The unmuted volume is cached before muting zeroes it, which is what MuteMusic restores
		// later.
		AddToCache(clip, volume01);
		if (MuteMusic) volume01 = 0;

		// A source already holding this clip is reused, so replaying a playing track only updates
		// volume and loop and does not restart it.
		var lookInCache = musicSources.FirstOrDefault(s => s.clip == clip);
		if (lookInCache != null)
		{
			lookInCache.volume = Mathf.Clamp01(volume01);
			lookInCache.loop = isLoop;
			if (!lookInCache.isPlaying) 
				lookInCache.Play();
		}
		else
		{
			// Otherwise an idle pooled source is taken; a new one is added only when every source
			// is busy.
			var src = musicSources.FirstOrDefault(s => !s.isPlaying) ?? NewAudioSource(AudioComponent.AudioType.Music);
			src.clip = clip;
			src.volume = Mathf.Clamp01(volume01);
			src.loop = isLoop;
			src.Play();
		}
	}

	public void PlaySound(AudioClip clip, float volume01)
	{
		if (clip == null) return;
		if (MuteSounds) volume01 = 0;

		var src = soundsSource ?? NewAudioSource(AudioComponent.AudioType.Sound);
		// One-shots overlap on the shared source; StopSounds cuts all of them at once.
		src.PlayOneShot(clip, Mathf.Clamp01(volume01));
	}
}
