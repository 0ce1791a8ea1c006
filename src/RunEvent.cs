using System;
using System.Collections.Generic;
using UnityEngine;

public class RunEvent
{
    public enum PlayerAction { grind, skill, aerialTrick, manual }
}
