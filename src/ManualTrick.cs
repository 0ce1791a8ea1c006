using System;
using System.Collections.Generic;
using UnityEngine;

public class ManualTrick : Trick { public ManualTrick(string trickId) { } }
