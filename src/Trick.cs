using System;
using System.Collections.Generic;
using UnityEngine;

public class Trick : RunEvent
{
    public string trickId;
    public string trickName;
    public string iconName;
    public string bodyRotIconName;
    public bool spriteHorzFlip;
    public bool spriteVertFlip;
    public bool bodyRotHorzFlip;
    public string cleannessString;
    public virtual bool TestEvent(Trick other) { return false; }
}
