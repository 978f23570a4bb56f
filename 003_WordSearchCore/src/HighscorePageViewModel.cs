/*
 * Exposes the score collection for the difficulty in force at construction. That collection is the
 * same instance that scoring later edits in place.
 */
using System.Collections.ObjectModel;
using WordSearch.Core.Settings;

namespace WordSearch.Core
{
    public class HighscorePageViewModel : BindableBase
    {
        private readonly SettingsViewModel _settingsViewModel;

        public HighscorePageViewModel(SettingsViewModel settingsViewModel)
        {
            _settingsViewModel = settingsViewModel;

            Scores = _settingsViewModel.Scores;
        }

        public ObservableCollection<Score> Scores { get; set; }
    }
}
