using System;
using System.Collections.Generic;
using UnityEngine;

public static class MiniJSONFenretec
{
    public static string jsonEncode(object json) { return null; }
    public static object jsonDecode(string json) { return null; }
}
