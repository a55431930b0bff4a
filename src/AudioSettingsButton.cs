/*
 * Toggle button that mutes or unmutes music or sounds in AudioManager, depending on audioType. Its
 * sprite and on/off labels mirror the manager's current flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AudioSettingsButton : MonoBehaviour
{
	bool _status;
	/// <summary>
	/// True means audio is audible, the inverse of the mute flag; the setter keeps sprite and
	/// labels in step.
	/// </summary>
	bool Status
	{
		get
		{
			return _status;
		}
		set
		{
			targetImage.sprite = value ? spriteOn : spriteOff;
			labelOn.SetActive(value);
			labelOff.SetActive(!value);
			_status = value;
		}
	}

	public AudioComponent.AudioType audioType;

	public Image targetImage;
	public Sprite spriteOff, spriteOn;
	public GameObject labelOff, labelOn;

	void SyncView()
	{
		switch (audioType)
		{
			case AudioComponent.AudioType.Music: Status = !AudioManager.Instance.MuteMusic; break;
			case AudioComponent.AudioType.Sound: Status = !AudioManager.Instance.MuteSounds; break;
		}
	}

	void OnEnable()
	{
		// Resynced on each enable, since the mute flag may have changed while this button was
		// hidden.
		SyncView();
	}

	public void OnClick()
	{
		switch (audioType)
		{
			case AudioComponent.AudioType.Music: AudioManager.Instance.MuteMusic = !AudioManager.Instance.MuteMusic; break;
			case AudioComponent.AudioType.Sound: AudioManager.Instance.MuteSounds = !AudioManager.Instance.MuteSounds; break;
		}

		SyncView();
	}
}
