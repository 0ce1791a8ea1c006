using System;
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public void StartPlayingMusic() { }
    public void PlayTrack(int trackNo, bool b) { }   // called PlayTrack(newTrack, false)
}
