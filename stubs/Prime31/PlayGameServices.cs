// Stands in for Prime31's Play Game Services plugin: an unlock is logged, not sent.
namespace Prime31
{
	public class PlayGameServices
	{
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			StandIns.ServiceLog.Call("PlayGameServices.unlockAchievement", achievementId, showsCompletionNotification);
		}
	}
}
