/*
 * Sends app-level page changes to Prism's navigation service by page key, opens external links
 * through the device, and hands rating requests to the injected rating service. Both collaborators
 * arrive through the constructor and are kept for the object's lifetime.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using WordSearch.Core;
using WordSearch.Services;
using Xamarin.Forms;

namespace WordSearch.X
{
    public class GlobalNavigation : IGlobalNavigation
    {
        private readonly INavigationService _navigationService;
        private readonly IRating _rating;

        public GlobalNavigation(INavigationService navigationService, IRating rating)
        {
            _navigationService = navigationService;
            _rating = rating;
        }

        public void GoBack()
        {
            // The returned task is discarded, so this returns before navigation finishes. The void
            // navigation methods below do the same.
            _navigationService.GoBackAsync();
        }

        public void NavigateToGame()
        {
            _navigationService.NavigateAsync("GameBoard");
        }

        public void NavigateToHighScore()
        {
            _navigationService.NavigateAsync("HighscorePage");
        }

        public void NavigateToTrophies()
        {
            _navigationService.NavigateAsync("TrophyPage");
        }

        public void NavigateToSettings()
        {
            _navigationService.NavigateAsync("SettingsPage");
        }

        public void NavigateToAbout()
        {
            _navigationService.NavigateAsync("AboutPage");
        }

        public void LaunchUri(string uri)
        {
            // new Uri throws on a null, malformed or relative string before anything is opened.
            Device.OpenUri(new Uri(uri));
        }

        /// <summary>
        /// Unlike the void methods, this returns the navigation task so callers can await it.
        /// </summary>
        public Task NavigateToMain()
        {
            return _navigationService.NavigateAsync("HomePage");
        }

        public Task LaunchRateAsync()
        {
            return _rating.LaunchRateAsync();
        }
    }
}
