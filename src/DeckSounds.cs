using System;
using UnityEngine;

/// <summary>
/// The board's sounds. The rolling sound is muted and unmuted smoothly: its volume moves fadeStep a
/// frame toward 0 or back to rollingVolume, whatever the time scale.
/// </summary>
public class DeckSounds : MonoBehaviour
{
	public static DeckSounds Instance;
	public AudioSource rollingSound;
	public float rollingVolume = 1f;
	public float fadeStep = 0.05f;

	private float _targetVolume;

	public void SmoothMuteRolling()
	{
		_targetVolume = 0f;
	}

	public void SmoothUnMuteRolling()
	{
		_targetVolume = rollingVolume;
	}

	void Update()
	{
		float volume = rollingSound.volume;
		if(volume < _targetVolume)
			rollingSound.volume = Math.Min(volume + fadeStep, _targetVolume);
		else if(volume > _targetVolume)
			rollingSound.volume = Math.Max(volume - fadeStep, _targetVolume);
	}

	void Awake()
	{
		if(Instance == null)
			Instance = this;

		_targetVolume = rollingVolume;
	}
}
