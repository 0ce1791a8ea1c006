// Stands in for the AppsFlyer attribution plugin: calls are logged, nothing is sent and no callback comes back.
using System;

public class AppsFlyer
{
	static string appsFlyerId;

	public static void init(string devKey) { StandIns.ServiceLog.Call("AppsFlyer.init", devKey); }

	public static void setIsDebug(bool shouldEnable) { StandIns.ServiceLog.Call("AppsFlyer.setIsDebug", shouldEnable); }

	public static void setAppID(string appleAppId) { StandIns.ServiceLog.Call("AppsFlyer.setAppID", appleAppId); }

	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		StandIns.ServiceLog.Call("AppsFlyer.loadConversionData", callbackObject, callbackMethod, callbackFailedMethod);
	}

	public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod)
	{
		StandIns.ServiceLog.Call("AppsFlyer.createValidateInAppListener", aObject, callbackMethod, callbackFailedMethod);
	}

	public static string getAppsFlyerId()
	{
		// A random GUID, new each run; the SDK's ID persists across launches.
		if (appsFlyerId == null) appsFlyerId = Guid.NewGuid().ToString();
		return appsFlyerId;
	}
}
