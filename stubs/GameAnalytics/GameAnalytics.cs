// Stands in for the GameAnalytics SDK (the GA* enums are in src/GameAnalyticsSDK): events are logged, not sent.
namespace GameAnalyticsSDK
{
	public class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) { StandIns.ServiceLog.Call("GameAnalytics.NewDesignEvent", eventName); }

		public static void NewResourceEvent(System.Enum flowType, string currency, float amount, string itemType, string itemId)
		{
			StandIns.ServiceLog.Call("GameAnalytics.NewResourceEvent", flowType, currency, amount, itemType, itemId);
		}
	}
}
