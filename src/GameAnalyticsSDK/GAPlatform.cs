/*
 * Target platform for analytics, with None as zero.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatform
    {        
        None =0,
        iOS = 1,
        Android = 2
    }
}
