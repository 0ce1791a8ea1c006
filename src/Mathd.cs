using System;
using System.Collections.Generic;
using UnityEngine;

public static class Mathd
{
    public static int[] PowersOf2;   // indexed, result cast to an enum (element type inferred)
    public static Vector3 GroundVect(Vector3 v) { return v; }
    public static int Log2Lookup(int value) { return 0; }
    public static string IntAsThreeDigitString(this int i) { return null; }
    public static string IntAsFourDigitString(this int i) { return null; }
}
