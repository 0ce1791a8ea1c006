/*
 * Outside the editor, starts an analytics session with the Android override key when it is set,
 * otherwise with the general API key.
 */
using UnityEngine;

public class FlurryInit : MonoBehaviour {

	public string flurryAPIKey;
	public string flurryAndroidOverridingKey;

	// Use this for initialization
	void Awake () {
		if(!Application.isEditor){

			if(!string.IsNullOrEmpty(flurryAndroidOverridingKey)){
				FlurryAgent.Instance.onStartSession(flurryAndroidOverridingKey);
			}
			else{
				FlurryAgent.Instance.onStartSession(flurryAPIKey);
			}
		}


	}
}
