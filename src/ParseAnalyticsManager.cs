using UnityEngine;
using System.Collections.Generic;

public class ParseAnalyticsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// This only builds sample dimensions. Nothing is sent, and the dictionary is then discarded.
	/// </summary>
	void Doit(){
		Debug.Log("doit");
		
		Dictionary<string,string> dimensions = new Dictionary<string,string>{
    {"level","7"},
    {"secondsPlayed", "190"},
    {"completed","true"}
};
}
}
