/*
 * Home screen view model that turns each menu entry into a command. Most commands forward straight
 * to a global navigation method, while the mail and rating commands run local handlers. Settings
 * is exposed so the page can bind to the level and score summaries.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WordSearch.Core.Settings;

namespace WordSearch.Core
{
    public class HomePageViewModel : BindableBase
    {
        private readonly IGlobalNavigation _globalNavigation;

        public SettingsViewModel Settings { get; private set; }

        public HomePageViewModel(SettingsViewModel settingsViewModel, IGlobalNavigation globalNavigation)
        {
            _globalNavigation = globalNavigation;
            Settings = settingsViewModel;

            StartCommand = new DelegateCommand(_globalNavigation.NavigateToGame);
            HighScoreCommand = new DelegateCommand(_globalNavigation.NavigateToHighScore);
            TrophiesCommand = new DelegateCommand(_globalNavigation.NavigateToTrophies);
            SettingsCommand = new DelegateCommand(_globalNavigation.NavigateToSettings);
            AboutCommand = new DelegateCommand(_globalNavigation.NavigateToAbout);
            MailCommand = new DelegateCommand(LaunchMail);
            RateCommand = new DelegateCommand(RateExecuted);
        }

      
        /// <summary>
        /// async void fits the Action signature that DelegateCommand needs, so the command returns
        /// before the rating launch finishes.
        /// </summary>
        private async void RateExecuted()
        {
           await _globalNavigation.LaunchRateAsync();
        }


        /// <summary>
        /// Builds a mailto URI from resource strings: the address, then a subject made of
        /// "Feedback: ", the app title and " W10".
        /// </summary>
        private void LaunchMail()
        {
            _globalNavigation.LaunchUri("mailto:" + WordSearch.Core.Resources.Res.MailAdress + "?subject=Feedback: " + WordSearch.Core.Resources.Res.AppTitle + " W10");
        }

        public ICommand StartCommand { get; private set; }
        public ICommand HighScoreCommand { get; private set; }
        public ICommand TrophiesCommand { get; private set; }
        public ICommand SettingsCommand { get; private set; }
        public ICommand AboutCommand { get; private set; }
        public ICommand MailCommand { get; private set; }
        public ICommand RateCommand { get; private set; }

    }
}
