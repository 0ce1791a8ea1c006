/*
 * Fades the music, ambient and listener low-pass filters between full range and filterFloor to
 * muffle or restore sound, and starts music through a child MusicPlayer. MuteAll enables the
 * filters and steps _muteLerp down on a repeating invoke; UnMuteAll steps it up and disables the
 * filters once it reaches 1. Both also ask DeckSounds to fade the rolling sound.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public float filterFloor;

	public AudioLowPassFilter lowPassFilterMusic;

	public AudioLowPassFilter lowPassFilterAmbient;

	public AudioLowPassFilter lowPassFilterMainListener;

	/// <summary>
	/// Found among this object's children in Awake.
	/// </summary>
	private MusicPlayer _musicPlayer;

	private static AudioManager _instance = null;

	public float _muteLerp = 1f;

	public float muteTimeStep = 0.02f;

	public static AudioManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// lowPassFilterMusic is not looked up here, so it must come from the serialized field.
	/// </summary>
	public void Initialize()
	{
		lowPassFilterAmbient = GameObject.FindWithTag("AmbientSounds").GetComponentInChildren<AudioLowPassFilter>();
		lowPassFilterMainListener = PlayerController.Instance.mainCameraTransform.GetComponentInChildren<AudioLowPassFilter>();
		UnMuteAll();
	}

	public void MuteAll()
	{
		lowPassFilterMusic.enabled = true;
		lowPassFilterAmbient.enabled = true;
		lowPassFilterMainListener.enabled = true;
		DeckSounds.Instance.SmoothMuteRolling();
		SmoothMuteFilters();
	}

	public void UnMuteAll()
	{
		DeckSounds.Instance.SmoothUnMuteRolling();
		SmoothUnMuteFilters();
	}

	private void SmoothMuteFilters()
	{
		// CancelInvoke stops every invoke on this component, so starting one fade halts any fade
		// already in progress.
		CancelInvoke();
		_muteLerp = 1f;
		InvokeRepeating("DoSmoothMuteFilters", 0f, muteTimeStep);
	}

	private void DoSmoothMuteFilters()
	{
		// Muting falls 2.85 times faster than unmuting rises: with muteTimeStep 0.02, each tick
		// takes away 0.057, so the fade reaches 0 after 18 ticks, about 0.36 seconds.
		_muteLerp -= muteTimeStep * 2.85f;
		if (_muteLerp < 0f)
		{
			_muteLerp = 0f;
		}
		// Maps _muteLerp 1 to 22000 Hz and 0 to filterFloor; with filterFloor 1000 and _muteLerp
		// 0.5, the cutoff is 22000 - 21000 * 0.5 = 11500.
		lowPassFilterMusic.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		lowPassFilterAmbient.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		lowPassFilterMainListener.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		// The clamp above guarantees that this exact comparison is eventually true.
		if (_muteLerp == 0f)
		{
			CancelInvoke();
		}
	}

	private void SmoothUnMuteFilters()
	{
		CancelInvoke();
		_muteLerp = 0f;
		InvokeRepeating("DoSmoothUnMuteFilters", 0f, muteTimeStep);
	}

	private void DoSmoothUnMuteFilters()
	{
		// Rising by 0.02 per 0.02-second tick, the full unmute takes 50 ticks, about one second.
		_muteLerp += muteTimeStep;
		if (_muteLerp > 1f)
		{
			_muteLerp = 1f;
		}
		if (lowPassFilterMusic != null)
		{
			lowPassFilterMusic.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		}
		if (lowPassFilterAmbient != null)
		{
			lowPassFilterAmbient.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		}
		if (lowPassFilterMainListener != null)
		{
			lowPassFilterMainListener.cutoffFrequency = 22000f - (22000f - filterFloor) * (1f - _muteLerp);
		}
		if (_muteLerp == 1f)
		{
			// Once the range is restored, the filters are switched off until MuteAll enables them
			// again.
			CancelInvoke();
			if (lowPassFilterMusic != null)
			{
				lowPassFilterMusic.enabled = false;
			}
			if (lowPassFilterAmbient != null)
			{
				lowPassFilterAmbient.enabled = false;
			}
			if (lowPassFilterMainListener != null)
			{
				lowPassFilterMainListener.enabled = false;
			}
		}
	}

	public void StartPlayingMusic()
	{
		_musicPlayer.StartPlayingMusic();
	}

	public void StartPlayingMusicAtTrackEleven()
	{
		StartPlayingMusicAtTrackNo(11);
	}

	private void StartPlayingMusicAtTrackNo(int newTrack)
	{
		Debug.LogError("music exists:" + (_musicPlayer != null));
		_musicPlayer.PlayTrack(newTrack, false);
		_musicPlayer.StartPlayingMusic();
	}

	/// <summary>
	/// Only the first AudioManager to wake becomes Instance.
	/// </summary>
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		_musicPlayer = GetComponentInChildren<MusicPlayer>();
	}
}
