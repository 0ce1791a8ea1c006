/*
 * Progression outcomes for analytics: start, complete or fail, numbered one to three.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2,
        Fail = 3
    }
}
