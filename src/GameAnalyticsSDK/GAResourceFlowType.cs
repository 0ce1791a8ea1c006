/*
 * Resource flow direction for analytics, with source as one and sink as two.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2,
    }
}
