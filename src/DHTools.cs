using System;
using System.Collections.Generic;
using UnityEngine;

public class DHTools : MonoBehaviour
{
    public static DHTools Instance;
    public void InvokeNextFrame(Action action) { }
    public static void Log(string message) { }
    public static void DestroyGameObjectWithMeshes(GameObject go) { }
    public static Dictionary<string, int> DictConvert(Dictionary<string, object> input) { return null; }
}
