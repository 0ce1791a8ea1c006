using System;
using System.Collections.Generic;
using UnityEngine;

public class CamRemoveAlphaFromRenderTex : MonoBehaviour { public bool isDoing; }
