/*
 * Tests three achievement kinds against a recording service: one unlocked directly, one unlocked
 * by counting increments, and one unlocked only when completed after its timer starts and within
 * its time. Each test checks the achievement's own state and what reached the service, so repeated
 * unlocks must reach the service only once.
 */
using Achievements;
using Xunit;

namespace WordSearch.Tests;

public class AchievementsTests
{
    /// <summary>
    /// Records every achievement passed to it, in call order, so a test can count how many unlocks
    /// reached the service and which ones.
    /// </summary>
    private sealed class Service : IAchievementService
    {
        public List<Achievement> Unlocked { get; } = new();

        public void RaiseAchievementUnlocked(Achievement achievement) => Unlocked.Add(achievement);
    }

    [Fact]
    public void An_activity_achievement_unlocks_once_through_the_service_and_the_event()
    {
        var service = new Service();
        var achievement = new ActivityAchievement { Title = "Curious" };
        var events = 0;
        // Counts raises of Unlocked; the second Unlock call must raise neither the event nor a
        // second service call.
        achievement.Unlocked += (_, _) => events++;

        achievement.Unlock(service);
        achievement.Unlock(service);

        Assert.True(achievement.IsUnlocked);
        Assert.Equal([achievement], service.Unlocked);
        Assert.Equal(1, events);
    }

    [Fact]
    public void An_incrementable_achievement_unlocks_at_its_unlock_amount()
    {
        var service = new Service();
        var achievement = new IncrementableAchievement { UnlockAmount = 3 };

        achievement.Increment(service);
        achievement.Increment(service);
        Assert.False(achievement.IsUnlocked);
        // After two of three increments, RemainingAmount is 3 - 2 = 1.
        Assert.Equal(1, achievement.RemainingAmount);

        achievement.Increment(service);
        achievement.Increment(service);
        Assert.True(achievement.IsUnlocked);
        // The fourth increment goes past UnlockAmount, yet CurrentAmount stays 3 and the service
        // holds one entry.
        Assert.Equal(3, achievement.CurrentAmount);
        Assert.Single(service.Unlocked);
        // UnlockAmount can no longer be changed once the achievement is unlocked.
        Assert.Throws<ArgumentException>(() => achievement.UnlockAmount = 5);
    }

    [Fact]
    public void A_timed_achievement_unlocks_only_within_its_time()
    {
        var service = new Service();
        var inTime = new TimedAchievement { AchievementTime = TimeSpan.FromHours(1) };
        var tooSlow = new TimedAchievement { AchievementTime = TimeSpan.FromTicks(-1) };
        var neverStarted = new TimedAchievement { AchievementTime = TimeSpan.FromHours(1) };

        inTime.StartTimer();
        inTime.CompletedSuccessfully(service);
        tooSlow.StartTimer();
        tooSlow.CompletedSuccessfully(service);
        // Completed without StartTimer, so it must stay locked.
        neverStarted.CompletedSuccessfully(service);

        Assert.True(inTime.IsUnlocked);
        Assert.False(tooSlow.IsUnlocked);
        // The failed completion cleared the timer's start.
        Assert.Null(tooSlow.StartTime);
        Assert.False(neverStarted.IsUnlocked);
        Assert.Equal([inTime], service.Unlocked);
        // A zero time is rejected, although the negative time above was accepted.
        Assert.Throws<ArgumentException>(() => inTime.AchievementTime = TimeSpan.Zero);
    }
}
