using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenAspectRatio : MonoBehaviour { public static int screenHeight; }
