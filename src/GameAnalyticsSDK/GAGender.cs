/*
 * Gender values for analytics, starting at one with no zero member.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Male = 1,
        Female= 2
    }
}
