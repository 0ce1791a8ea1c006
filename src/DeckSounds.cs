using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckSounds : MonoBehaviour
{
    public static DeckSounds Instance;
    public void SmoothMuteRolling() { }
    public void SmoothUnMuteRolling() { }
}
