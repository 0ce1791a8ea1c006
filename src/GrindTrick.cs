using System;
using System.Collections.Generic;
using UnityEngine;

public class GrindTrick : Trick { public string flippedHandTrickId; public GrindTrick(string trickId) { } }
