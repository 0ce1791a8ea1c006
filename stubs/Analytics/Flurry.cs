// Stands in for the Flurry analytics plugin (FlurryAgent): events are logged, not sent.
using System.Collections.Generic;

public class FlurryAgent
{
	static readonly FlurryAgent instance = new FlurryAgent();

	public static FlurryAgent Instance { get { return instance; } }

	public void onStartSession(string apiKey) { StandIns.ServiceLog.Call("FlurryAgent.onStartSession", apiKey); }

	public void logEvent(string eventId) { StandIns.ServiceLog.Call("FlurryAgent.logEvent", eventId); }

	public void logEvent(string eventId, Dictionary<string, string> parameters) { StandIns.ServiceLog.Call("FlurryAgent.logEvent", eventId, parameters); }
}
