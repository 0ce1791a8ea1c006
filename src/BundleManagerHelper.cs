/*
 * Static lookup tables that turn scene names and gear resource paths into the short bundle names
 * BundleManager uses. A gear maps to a fixed name such as g1, and a scene becomes s plus its
 * position among the scene keys.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class  BundleManagerHelper
{
    static readonly Dictionary<string, string> sceneNameIdx = new Dictionary<string, string>()
    {
        {"Analytics_Final", "Assets/Scenes/0_Final/Analytics_Final.unity"},

        {"Loading_Final", "Assets/Scenes/1_Final/Loading_Final.unity"},

        {"Tutorial_Final", "Assets/Scenes/2_Final/Tutorial_Final.unity" }


    };

    static readonly Dictionary<string, string> gearsNameIdx = new Dictionary<string, string>()
    {

            { "Decks/Baker/0.prefab","g0"},
            { "Shoes/DC/Cole_Lite/Cole_Lite","g1"},
             { "Shoes/Lakai/Brea/Shoe_Lakai_Brea","g2"}


    };

    public static string[] AllGearsIndxes()
    {
        return gearsNameIdx.Select(kvp => kvp.Value).ToArray();
    }
    public static string[] AllLevelsIndxes()
    {
        // Each scene gets s plus its key position, e.g. s0, s1 and s2 for the three entries.
        return sceneNameIdx.Select(kvp => "s"+sceneNameIdx.Keys.ToList().IndexOf(kvp.Key)).ToArray();
    }

    public static string GetGearRelPathFromResPath(string resPath)
    {
       // Returns the text after the first Gears/, e.g. X/Gears/Decks/Baker/0.prefab gives
       // Decks/Baker/0.prefab.
       return resPath.Substring( resPath.IndexOf("Gears/")+(6), resPath.Length- resPath.IndexOf("Gears/")-6);
       
    }

    public static string GetGearIdxByName(string relativePathName)
    {
        
        // Throws KeyNotFoundException for a path that is not in the table.
        return gearsNameIdx[relativePathName];
    }


    public static string GetLevelIdxByName(string name)
    {
        // An unknown name makes IndexOf return -1, so the result is s-1.
        return "s"+sceneNameIdx.Keys.ToList().IndexOf(name);
    }
}
