/*
 * Sets Mixpanel's token, distinct ID and device super-properties from inspector fields, then sends
 * an "App opened" event when the component starts.
 */
using UnityEngine;

public class MixPanelInitialiser : MonoBehaviour
{
	public string Token;

	public string DistinctID;

	public void Start()
	{
		Mixpanel.Token = Token;
		Mixpanel.DistinctID = DistinctID;
		Mixpanel.SuperProperties.Add("device", iPhoneSettings.generation.ToString());
		Mixpanel.SuperProperties.Add("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
		Mixpanel.SendEvent("App opened");
	}
}
