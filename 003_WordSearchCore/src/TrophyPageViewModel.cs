/*
 * Exposes the shared achievement set to the trophy page. The settings view model creates and
 * caches that set on first access.
 */
using WordSearch.Core.Settings;

namespace WordSearch.Core
{
    public class TrophyPageViewModel : BindableBase
    {
        private readonly SettingsViewModel _settingsViewModel;

        public TrophyPageViewModel(SettingsViewModel settingsViewModel)
        {
            _settingsViewModel = settingsViewModel;

            Achievements = _settingsViewModel.Achievements;
        }

        public WordSearchAchievements Achievements { get; set; }
    }
}
