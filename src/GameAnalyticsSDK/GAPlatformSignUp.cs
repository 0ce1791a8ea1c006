/*
 * Sign-up platforms numbered from zero, so iOS has a different value than in the platform enum.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatformSignUp
    {
        iOS,
        Android
    }
}
