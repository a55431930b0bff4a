/*
 * Describes one playable audio cue and hands it to AudioManager as music or a one-shot sound. It
 * can fire on start, on any attached button click, or from other scripts calling Execute. Each
 * play picks a random clip from the main clip plus the alternatives.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioComponent : MonoBehaviour
{
	AudioClip[] AllClips
	{
		get
		{
			var clips = new List<AudioClip>();
			clips.Add(clip);
			clips.AddRange(altClips);

			// Duplicates and null slots are removed, so a clip listed twice is not picked more
			// often.
			return clips
				.Distinct()
				.Where(c => c != null)
				.ToArray();
		}
	}

	AudioClip RandomClip
	{
		get
		{
			var clips = AllClips;
			// Shuffling by random keys and taking the first gives each distinct clip an equal
			// chance; null means no clip, and AudioManager ignores null.
			return (clips.Length > 0)
				? clips.OrderBy(_ => UnityEngine.Random.value).First()
				: null;
		}
	}

	[Header("Общее")]
	public AudioType type;
	public AudioClip clip;
	[Tooltip("Дополнительные варианты клипа")]
	public AudioClip[] altClips;
	[Range(0, 1)]
	public float volume;

	[Header("Для музыки")]
	public bool executeOnStart;
	public bool loop;
	public bool stopOtherMusic;

	[Header("Для звуков")]
	public Button[] onClickAttachment;

	[System.Serializable]
	public enum AudioType
	{
		Sound,
		Music
	}

	void Start()
	{
		if (executeOnStart) Execute();
		foreach (var btn in onClickAttachment)
		{
			// Empty slots in the inspector array are skipped instead of throwing.
			if (btn == null) continue;
			btn.onClick.AddListener(Execute);
		}
	}

	public void Execute()
	{
		// Other music stops before this cue plays whatever its type, but tracks using any of this
		// cue's own clips keep playing.
		if (stopOtherMusic)
			AudioManager.Instance.StopAllMusic(AllClips);
		
		switch (type)
		{
			case AudioType.Music:
				AudioManager.Instance.PlayMusic(RandomClip, volume, loop);
				break;

			case AudioType.Sound:
				AudioManager.Instance.PlaySound(RandomClip, volume);
				break;
		}
	}
}
