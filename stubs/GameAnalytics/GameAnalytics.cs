// Scratch stubs: GameAnalytics SDK (the GA* enums themselves are in src/GameAnalyticsSDK)
namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { }
        public static void NewResourceEvent(System.Enum flowType, string currency, float amount, string itemType, string itemId) { }
    }
}
