using UnityEngine;

/// <summary>
/// Plays the game's music tracks on one AudioSource.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	public AudioSource musicSource;
	public AudioClip[] tracks;

	private int _currentTrack;

	/// <summary>
	/// Plays the current track, the first one unless PlayTrack chose another.
	/// </summary>
	public void StartPlayingMusic()
	{
		PlayTrack(_currentTrack, true);
	}

	/// <summary>
	/// Puts track trackNo on the source; playNow starts it at once.
	/// </summary>
	public void PlayTrack(int trackNo, bool playNow)
	{
		_currentTrack = trackNo;
		musicSource.clip = tracks[trackNo];
		if(playNow)
			musicSource.Play();
	}
}
