/*
 * Holds the bindable state of the game board screen: the words to find split over two display
 * lines, the live score, the elapsed time and a short-lived notification. It also builds the
 * BoardPresenter that runs the board, but only once SetViews has been called with the page and
 * view. Notifications are chained so that each message is shown for two seconds after the previous
 * one has cleared. The class implements IAchievementService itself and passes itself to the
 * presenter, so an achievement unlock reported through it becomes an on-screen notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Achievements;
using Microsoft.Practices.Prism.Commands;
using WordSearch.Core.Settings;
using Shared.Portable.Settings;

namespace WordSearch.Core
{
    public class GameBoardViewModel : BindableBase, IAchievementService
    {
        private readonly ISuspensionManager _suspensionManager;
        private readonly SettingsViewModel _settings;
        private readonly IAchievementService _achievementService;
        private readonly IRandomizer _randomizer;
        private readonly BoardMetrics _boardMetrics;
        private ObservableCollection<string> _wordsToFind;
        private List<string> _wordsToFindFirstLine;
        private List<string> _wordsToFindSecondLine;
        private string _liveScore;
        private string _timeElapsed;
        private string _notification;
        private IGlobalNavigation _globalNavigation;
        /// <summary>
        /// Tail of the notification chain; each new message awaits this task before it is shown.
        /// </summary>
        private Task _lastNotification;
        private readonly IInterstitialAdService _interstitialAd;

        public GameBoardViewModel(SettingsViewModel settings, ISuspensionManager suspensionManager, 
            IAchievementService achievementService, IRandomizer randomizer, BoardMetrics boardMetrics, 
            IGlobalNavigation globalNavigation, IInterstitialAdService interstitialAd)
        {
            _settings = settings;
            _suspensionManager = suspensionManager;
            _achievementService = achievementService;
            _randomizer = randomizer;
            _boardMetrics = boardMetrics;
            _globalNavigation = globalNavigation;
            _interstitialAd = interstitialAd;

            // The null-conditional call makes the command do nothing until SetViews has created a
            // presenter.
            WikiTapped = new DelegateCommand(() => { Presenter?.WikiTapped(); });
        }

        public ICommand WikiTapped { get; set; }

        /// <summary>
        /// Null until SetViews runs; assigning it again replaces the presenter.
        /// </summary>
        public BoardPresenter Presenter { get; set; }

        public ObservableCollection<string> WordsToFind
        {
            get { return _wordsToFind; }
            set { SetProperty(ref _wordsToFind, value); }
        }

        public List<string> WordsToFindFirstLine
        {
            get { return _wordsToFindFirstLine; }
            private set { SetProperty(ref _wordsToFindFirstLine, value); }
        }

        public List<string> WordsToFindSecondLine
        {
            get { return _wordsToFindSecondLine; }
            private set { SetProperty(ref _wordsToFindSecondLine, value); }
        }

        public string LiveScore
        {
            get { return _liveScore; }
            set { SetProperty(ref _liveScore, value); }
        }

        public string TimeElapsed
        {
            get { return _timeElapsed; }
            set { SetProperty(ref _timeElapsed, value); }
        }

        public string Notification
        {
            // Returns an empty string for null, so bindings never receive null.
            get { return _notification ?? ""; }
            set { SetProperty(ref _notification, value); }
        }

        public void ShowWords()
        {
            // Integer division puts the smaller half on the first line: 15 words give 7 on the
            // first line and 8 on the second, and 20 words give 10 and 10. WordsToFind must be set
            // before this is called.
            var c = _wordsToFind.Count / 2;
            WordsToFindFirstLine = _wordsToFind.Take(c).ToList();
            WordsToFindSecondLine = _wordsToFind.Skip(c).ToList();
        }

        public void SetViews(IBoardViewPage page, IBoardView view)
        {
            // Easy mode hides more words than hard mode, 20 against 15.
            Int32 numWords = 15;
            if (_settings.IsEasy)
            {
                numWords = 20;
            }

            // This view model is passed as the presenter's owner and is then registered again
            // through SetAchievmentService, in addition to the injected achievement service.
            Presenter = new BoardPresenter(_boardMetrics, numWords, view, _settings, _suspensionManager, _achievementService, _randomizer, page, this, _globalNavigation, _interstitialAd);
            Presenter.SetAchievmentService(this);
        }

        public void GoBack()
        {
            _globalNavigation.GoBack();
        }

        public Task Notify(String message)
        {
            // The previous task is captured before the field is replaced, so the new message waits
            // behind it. Two quick calls show the first message from 0 to 2 s and the second from
            // 2 to 4 s.
            var last = _lastNotification;
            return _lastNotification = NotifyInternal(message, last);
        }

        private async Task NotifyInternal(String message, Task lastNotification)
        {
            if (lastNotification != null)
            {
                await lastNotification;
            }

            Notification = message;
            // Each message stays for two seconds and is then cleared to an empty string.
            await Task.Delay(2000);
            Notification = "";
        }

        public void RaiseAchievementUnlocked(Achievement achievement)
        {
            // The returned task is discarded; the message simply queues behind any earlier
            // notifications.
            Notify(WordSearch.Core.Resources.Res.AchievementUnlocked + "   " + achievement.Title);
        }
    }
}
