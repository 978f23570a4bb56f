/*
 * Checks rules of the settings view model that ordinary play does not cover, using one in-memory
 * fake for all four services it needs. One test feeds 31 scores and checks ranking, the cap and
 * the rating prompt. It then builds a second view model over the same fake to check that the saved
 * values come back. Other tests cover unreadable saved data and how word list resource names are
 * parsed.
 */
using Achievements;
using Shared.Portable.Settings;
using WordSearch.Core.Settings;
using WordSearch.Services;
using Xunit;

namespace WordSearch.Tests;

/// <summary>Rules of the phone game's settings that a played game does not reach.</summary>
public class SettingsRulesTests
{
    /// <summary>
    /// One object plays all four roles, so the values written by one view model can be read by the
    /// next.
    /// </summary>
    private sealed class Memory : ISettingManager, ISuspensionManager, IAchievementService, IRating
    {
        public Dictionary<string, object> Values { get; } = new();
        public int RatingAsked { get; private set; }

        /// <summary>
        /// Returns the default when the key is missing or when the stored value is of another type.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public void SetSetting<T>(string key, T value) => Values[key] = value!;
        /// <summary>
        /// File and error calls throw, so any use of them makes the test fail.
        /// </summary>
        public void SaveError(Exception message) => throw new NotSupportedException();
        public Task SaveData<T>(string filename, T data, List<Type> knownTypes) => throw new NotSupportedException();
        public Task<T> LoadData<T>(string filename, List<Type> knownTypes, Func<T> makeDefault = null) => throw new NotSupportedException();
        public void SetSessionState(string key, object o) { }
        public bool TryGetSessionState<T>(string key, out T val) where T : class { val = null; return false; }
        public void RaiseAchievementUnlocked(Achievement achievement) { }
        public Task LaunchRateAsync() => Task.CompletedTask;
        public void AskForRating() => RatingAsked++;
    }

    [Fact]
    public void Scores_are_ranked_best_first_capped_at_thirty_and_the_rating_is_asked_at_the_fifth()
    {
        var memory = new Memory();
        var settings = new SettingsViewModel(memory, memory, memory, memory);

        // Scores rise from 100 to 3100, so each new one ranks first; the 31st pushes out the
        // lowest, leaving 200 last.
        for (var i = 1; i <= 31; i++)
        {
            settings.HandleScore(i * 100);
        }

        Assert.Equal(30, settings.Scores.Count);
        Assert.Equal(Enumerable.Range(1, 30), settings.Scores.Select(s => s.Place));
        Assert.Equal(3100, settings.Scores[0].Value);
        Assert.Equal(200, settings.Scores[^1].Value);
        Assert.Same(settings.Scores[0], settings.LastScore);
        Assert.Equal(1, memory.RatingAsked);
        Assert.Equal("1. 3100", settings.Score1);

        // Saved settings come back in a new instance, as after a restart.
        var restored = new SettingsViewModel(memory, memory, memory, memory);
        Assert.Equal(settings.Scores.Select(s => s.Value), restored.Scores.Select(s => s.Value));
        // Dividing by ten accepts any count from 30 to 39 games.
        Assert.Equal(3, restored.Achievements.GamesCount / 10);
        Assert.True(restored.Achievements.GamesLo.IsUnlocked);
    }

    [Fact]
    public void Unreadable_saved_settings_fall_back_to_the_defaults()
    {
        var memory = new Memory();
        // A cut-off XML string makes loading fail, so the defaults are used.
        memory.Values["Settings"] = "<SettingsModel><IsEasy>maybe";

        var settings = new SettingsViewModel(memory, memory, memory, memory);

        Assert.True(settings.IsEasy);
        Assert.Equal(BackgroundMode.BMblack, settings.Background);
        Assert.Empty(settings.Scores);
        Assert.Equal("No entries yet", settings.Score1);
    }

    [Fact]
    public void A_word_list_name_gives_its_list_language_and_count()
    {
        var english = new WordList("WordSearch.Core.Words.en.2000.dic");
        var anatomy = new WordList("WordSearch.Core.Words.anat.en.120.dic");

        // A list without a language segment has a null Lang.
        Assert.Equal(("en", "English", "2000 words", null), (english.OriginalName, english.DisplayName, english.Count, english.Lang));
        // The segment before the count gives the language.
        Assert.Equal(("anat", "Anatomy", "120 words", "en", "(English)"),
            (anatomy.OriginalName, anatomy.DisplayName, anatomy.Count, anatomy.Lang, anatomy.LangName));
    }
}
