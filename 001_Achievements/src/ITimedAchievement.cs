/*
 * Contract for achievements judged by elapsed time against an allowed duration.
 */
using System;

namespace Achievements
{
	public interface ITimedAchievement
	{
		DateTime? StartTime { get; }

		DateTime? EndTime { get; }

		TimeSpan? ElapsedTime { get; }

		TimeSpan AchievementTime { get; }
	}
}
