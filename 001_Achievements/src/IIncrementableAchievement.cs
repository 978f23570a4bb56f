/*
 * Contract for achievements unlocked after a counted number of increments.
 */
namespace Achievements
{
	public interface IIncrementableAchievement
	{
		int UnlockAmount { get; }

		int CurrentAmount { get; }

		int RemainingAmount { get; }

		void Increment(IAchievementService achievementsSvc);
	}
}
