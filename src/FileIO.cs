using System;
using System.Collections.Generic;
using UnityEngine;

public static class FileIO
{
    public static void WriteStringToFileFullPath(string contents, string fullPath) { }
}
