/*
 * Internal contract for achievements unlocked by a single explicit call.
 */
namespace Achievements
{
	interface IActivityAchievement
	{
		void Unlock(IAchievementService achievementsSvc);
	}
}
