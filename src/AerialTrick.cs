using System;
using System.Collections.Generic;
using UnityEngine;

public class AerialTrick : Trick { public AerialTrick(string trickId) { } }
