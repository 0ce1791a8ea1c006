/*
 * At start, logs the real time since startup, then requests that unused assets be unloaded.
 */
using UnityEngine;

public class SceneComponentMemTest : MonoBehaviour {

	void Start () {
        Debug.Log(Time.realtimeSinceStartup);
        Resources.UnloadUnusedAssets(); 
    }
	
	void Update () {
        
    }
}
