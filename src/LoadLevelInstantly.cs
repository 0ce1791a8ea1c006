using System;
using System.Collections.Generic;
using UnityEngine;

public static class LoadLevelInstantly
{
    public static byte[] toByteArray(string s) { return null; }   // return type inferred
    public static byte[] updateCamera(TextAsset asset, byte[] a, byte[] b) { return null; }
}
