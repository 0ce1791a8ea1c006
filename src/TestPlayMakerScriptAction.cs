using UnityEngine;

/// <summary>
/// Logs the given string and always returns 1 to its caller.
/// </summary>
public class TestPlayMakerScriptAction : MonoBehaviour {
	
	public float DoAction(string toPrint) {
		Debug.Log(toPrint);
		return 1;
	}
}
