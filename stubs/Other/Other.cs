// Scratch stubs: other third-party (MiniJSON variants, ArabicSupport, mset/Marmoset Skyshop, Unity-wiki scripts,
// FPS Graph, i_disk plugin, Prime31 Play Game Services)
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniJSONJoey { public static class Json { public static string Serialize(object obj) { return null; } } }
namespace MiniJSONGallalia { public static class Json { public static string Serialize(object obj) { return null; } } }
namespace ArabicSupport { internal static class NamespaceMarker { } }
namespace mset { public class Sky : MonoBehaviour { public void Apply() { } } }

// Unity-wiki "ScreenWipe" script
public class ScreenWipe : MonoBehaviour
{
    public static ScreenWipe use;
    public bool fadeForwards;
    public IEnumerator CrossFadePro(Camera cam1, Camera cam2, float time) { return null; }
}
public class BlurEffect2 : MonoBehaviour { }

// FPS Graph - Performance Analyzer (Dented Pixel)
public class FPSGraphC : MonoBehaviour { public void showPerformance() { } }

// i_disk native disk-space plugin
public class i_disk
{
    public const string API_VERSION = "";
    public static int info(string path, int mode) { return 0; }
    public static long freeSpace() { return 0; }
}

namespace Prime31
{
    public class PlayGameServices
    {
        public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { }
    }
}
