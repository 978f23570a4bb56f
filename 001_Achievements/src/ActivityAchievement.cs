/*
 * Achievement that unlocks directly through the inherited UnlockAchievement whenever Unlock is
 * called with a service.
 */
using System.Runtime.Serialization;

namespace Achievements
{
	[DataContract]
	public sealed class ActivityAchievement : Achievement, IActivityAchievement
	{
		#region Public Methods

		public void Unlock(IAchievementService achievementsSvc)
		{
			UnlockAchievement(achievementsSvc);
		}

		#endregion
	}
}
