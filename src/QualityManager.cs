using System;
using System.Collections.Generic;
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public static QualityManager Instance;
    public float newScreenWidth;    // numeric, int or float (inferred)
    public float newScreenHeight;   // numeric, int or float (inferred)
    public Vector2 editorScreenRes;
    public bool isSlowDevice;
    public void SetQualityLevelAndScreenSize() { }
}
