/*
 * Contract for a service that is told when an achievement has been unlocked.
 */
namespace Achievements
{
    public interface IAchievementService
    {
		void RaiseAchievementUnlocked(Achievement achievement);
	}
}
