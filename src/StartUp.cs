/*
 * Starts the AppsFlyer SDK with the hidden key and app id on every platform except the macOS
 * editor. When it starts in the first scene, it survives later scene loads.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{   
[HideInInspector]
public string devKey;
[HideInInspector]
public string appID;
		
void Start()
{
	if (Application.loadedLevel == 0)
	{
		DontDestroyOnLoad(this);
  		DontDestroyOnLoad(gameObject);
	}
	if(Application.platform != RuntimePlatform.OSXEditor)
	{
		
    AppsFlyer.init (devKey);
		
    AppsFlyer.setIsDebug (true);
		AppsFlyer.setAppID (appID);
    // Conversion results are routed to the object and method names given as strings.
    AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks","didReceiveConversionData", "didReceiveConversionDataWithError");
		AppsFlyer.createValidateInAppListener ("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
    Debug.Log("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
	}
	   
}
}
