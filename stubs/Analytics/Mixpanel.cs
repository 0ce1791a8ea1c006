// Stands in for the Mixpanel plugin: its settings are kept, events are logged, not sent.
using System.Collections.Generic;

public static class Mixpanel
{
	public static string Token;
	public static string DistinctID;
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

	public static void SendEvent(string eventName) { StandIns.ServiceLog.Call("Mixpanel.SendEvent", eventName); }
}
