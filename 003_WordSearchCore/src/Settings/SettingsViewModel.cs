/*
 * Central settings and score state shared by the page view models. The constructor loads a
 * SettingsModel from an XML string stored under the "Settings" key, falls back to defaults on any
 * failure, and copies the score lists into observable collections. Save reverses this: it
 * recomputes the selected word lists, copies the collections back and serializes the whole model
 * again. Most other properties read and write the model directly and raise notifications for the
 * bindings that depend on them. The current game is kept apart in session state through the
 * suspension manager, and every achievement unlock triggers a save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;
using Achievements;
using Shared.Portable.Settings;
using WordSearch.Core.Resources;
using WordSearch.Services;

namespace WordSearch.Core.Settings
{
    public class SettingsViewModel : BindableBase
    {
        private readonly ISuspensionManager _suspensionManager;
        private readonly ISettingManager _settingsManager;
        private List<string> _selectedLists;
        private List<WordList> _wordLists;
        private WordSearchAchievements _achievements;
        /// <summary>
        /// The loaded model; Save serializes it whole, so changes made through the properties
        /// persist only when Save runs.
        /// </summary>
        private SettingsModel Settings { get; set; }
        public CurrentGame CurrentGame { get; private set; }
        private IAchievementService _achievementsSvc;
        private readonly IRating _rating;
        /// <summary>
        /// One static serializer shared by loading and saving.
        /// </summary>
        private static XmlSerializer ser = new XmlSerializer(typeof(SettingsModel));

        public void ClearCurrentGame()
        {
            CurrentGame = null;
            // CurrentGame.SupsensionKey resolves to the constant on the type, not to the property
            // that was just nulled, so this call works after the assignment.
            _suspensionManager.SetSessionState(CurrentGame.SupsensionKey, null);
        }

        public void Save()
        {
            // Recomputing from the WordList flags carries list choices made in the UI into the
            // model; it also builds WordLists from resources on first use.
            CalcSelectedLists();
            // The observable collections are the live score lists, so snapshots of them replace
            // the model lists before writing.
            Settings.ScoreEasy = ScoreEasy.ToList();
            Settings.ScoreHard = ScoreHard.ToList();

            using (var sw = new System.IO.StringWriter())
            {
                ser.Serialize(sw, Settings);
                _settingsManager.SetSetting("Settings", sw.ToString());
            }
        }

        private Resources.Res _res = new Res();

        public SettingsViewModel(ISuspensionManager suspensionManager, ISettingManager settingsManager,
            IAchievementService achievementsSvc, IRating rating)
        {
            _suspensionManager = suspensionManager;
            _settingsManager = settingsManager;
            // The model must be loaded before the score collections are built from it.
            Settings = LoadSettings(false);
            ScoreEasy = new ObservableCollection<Score>(Settings.ScoreEasy);
            ScoreHard = new ObservableCollection<Score>(Settings.ScoreHard);

            _achievementsSvc = achievementsSvc;
            _rating = rating;
        }

        /// <summary>
        /// Starts from defaults and replaces them with the deserialized XML when a non-empty string
        /// is stored; any read or parse failure is swallowed and the defaults stand.
        /// </summary>
        private SettingsModel LoadSettings(bool useDistinctKeys)
        {
            SettingsModel settings = new SettingsModel();
            try
            {
                var xml = _settingsManager.GetSetting<String>("Settings", null);
                if (!String.IsNullOrEmpty(xml))
                {
                    using (System.IO.StringReader sr = new System.IO.StringReader(xml))
                    {
                        settings = (SettingsModel) ser.Deserialize(sr);
                    }
                }
            }
            catch (Exception e)
            {
                //can't load
            }

            // The constructor passes false, so there only the XML path runs. With true, single
            // keys override the XML values, and any failure is rethrown.
            if (useDistinctKeys)
            {
                try
                {
                    // IsEasy is true when "IsHard" is missing or exactly "false"; any other stored
                    // text means hard.
                    settings.IsEasy = _settingsManager.GetSetting("IsHard", "false") == "false";
                    settings.Background =
                        (BackgroundMode)
                            Enum.Parse(typeof(BackgroundMode),
                                _settingsManager.GetSetting("IsLight", BackgroundMode.BMblack.ToString()));

                    // Each embedded word list is selected when a boolean setting named after it is
                    // true; lists without a key default to unselected.
                    var embeddedLists = typeof(SettingsViewModel).GetTypeInfo().Assembly.GetManifestResourceNames()
                        .Where(n => n.StartsWith("WordSearch.Core.Words."))
                        .Select(n => new WordList(n)).ToList();
                    settings.SelectedLists = new List<string>();
                    foreach (var selectedList in embeddedLists)
                    {
                        if (_settingsManager.GetSetting(selectedList.OriginalName, false))
                        {
                            settings.SelectedLists.Add(selectedList.OriginalName);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return settings;
        }

        /// <summary>
        /// A missing entry or any exception leaves CurrentGame null, which HasCurrentGame reports
        /// as no saved game.
        /// </summary>
        public void LoadCurrentGame()
        {
            try
            {
                CurrentGame currentGame;
                if (_suspensionManager.TryGetSessionState(CurrentGame.SupsensionKey, out currentGame))
                {
                    CurrentGame = currentGame;
                }
                else
                {
                    CurrentGame = null;
                }
            }
            catch (Exception e)
            {
                CurrentGame = null;
            }
        }

        public string Level
        {
            get { return IsEasy ? Res.Easy : Res.Difficult; }
        }

        public bool FirstStart
        {
            get { return Settings.FirstStart; }
            set { Settings.FirstStart = value; }
        }

        /// <summary>
        /// Raises notifications for every property derived from difficulty, because they compute
        /// from IsEasy rather than holding their own values. The change stays in memory until Save.
        /// </summary>
        public bool IsEasy
        {
            get { return Settings.IsEasy; }
            set
            {
                Settings.IsEasy = value;
                OnPropertyChanged("IsEasy");
                OnPropertyChanged("Level");
                OnPropertyChanged("Scores");
                OnPropertyChanged("HasScore");
                OnPropertyChanged("Score1");
                OnPropertyChanged("Score2");
                OnPropertyChanged("Score3");
            }
        }

        /// <summary>
        /// Goes through IsEasy, so the same notifications fire.
        /// </summary>
        public bool IsDifficult
        {
            get { return !IsEasy; }
            set { IsEasy = !value; }
        }


        public bool IsLightBackground
        {
            get { return Settings.Background == BackgroundMode.BMwhite; }
            set { Settings.Background = value ? BackgroundMode.BMwhite : BackgroundMode.BMblack; }
        }

        /// <summary>
        /// Picks one of the two long-lived collections; they are edited in place and never
        /// replaced.
        /// </summary>
        public ObservableCollection<Score> Scores
        {
            get { return IsDifficult ? ScoreHard : ScoreEasy; }
        }

        public bool HasScore
        {
            get { return Scores != null && Scores.Any(); }
        }

        public ObservableCollection<Score> ScoreEasy { get; private set; }
        public ObservableCollection<Score> ScoreHard { get; private set; }

        public String Score1
        {
            get { return GetScoreI(1); }
        }

        public String Score2
        {
            get { return GetScoreI(2); }
        }

        public String Score3
        {
            get { return GetScoreI(3); }
        }

        /// <summary>
        /// pos is one-based and relies on the list being sorted, which HandleScore maintains. With
        /// easy scores 120 and 80, Score1 is "1. 120", Score2 is "2. 80" and Score3 is an empty
        /// string. An empty list gives the localized no-entries text for place 1 only.
        /// </summary>
        private String GetScoreI(int pos)
        {
            ObservableCollection<Score> scores = IsDifficult ? ScoreHard : ScoreEasy;
            if (pos - 1 < scores.Count)
            {
                return pos + ". " + scores[pos - 1].Value;
            }
            return pos == 1 ? Res.NoEntries : "";
        }

        public ObservableCollection<Score> GetScoreList()
        {
            return IsDifficult ? ScoreHard : ScoreEasy;
        }

        public void NavigatedToSettings()
        {
            Achievements.SettingsClicked.Unlock(_achievementsSvc);
        }

        /// <summary>
        /// Every finished game increments all three game-count achievements and unlocks each points
        /// achievement whose threshold the score meets, so one high score can unlock several at
        /// once.
        /// </summary>
        public void HandleScore(int score)
        {
            Achievements.GamesHi.Increment(_achievementsSvc);
            Achievements.GamesMed.Increment(_achievementsSvc);
            Achievements.GamesLo.Increment(_achievementsSvc);
            if (score >= WordSearchAchievements.HiPoints)
            {
                Achievements.PointsHi.Unlock(_achievementsSvc);
            }
            if (score >= WordSearchAchievements.MedPoints)
            {
                Achievements.PointsMed.Unlock(_achievementsSvc);
            }
            if (score >= WordSearchAchievements.LoPoints)
            {
                Achievements.PointsLo.Unlock(_achievementsSvc);
            }

            // The new score is appended, then the list is re-ranked by value in descending order,
            // places are renumbered from 1 and the list is cut to 30. Existing scores 90 and 50
            // plus a new 70 become 1: 90, 2: 70, 3: 50.
            ObservableCollection<Score> scores = IsDifficult ? ScoreHard : ScoreEasy;
            var newScore = new Score { Place = 1, Value = score, Date = DateTime.Now.ToString("d") };
            LastScore = newScore;
            scores.Add(newScore);
            var newScores = new ObservableCollection<Score>();
            int place = 0;
            // The ordering is stable, so a tie ranks the newer score after older scores with the
            // same value.
            foreach (var tmpScore in scores.OrderByDescending(s => s.Value))
            {
                tmpScore.Place = ++place;
                newScores.Add(tmpScore);
                if (place == 30)
                {
                    break;
                }
            }
            // Clearing and refilling in place keeps ScoreEasy, ScoreHard and any bound views on
            // the same instance.
            scores.Clear();
            foreach (var t in newScores)
            {
                scores.Add(t);
            }

            OnPropertyChanged("Scores");
            OnPropertyChanged("HasScore");
            OnPropertyChanged("LastScore");
            Save();

            // The rating prompt fires only when the combined count of both lists is exactly five.
            // It can fire again after ClearScore empties both lists.
            if (ScoreEasy.Count + ScoreHard.Count == 5)
            {
                _rating.AskForRating();
            }
        }

        /// <summary>
        /// Set to the newest score even when that score fell outside the top 30.
        /// </summary>
        public Score LastScore { get; set; }

        public List<string> SelectedLists
        {
            get { return Settings.SelectedLists; }
            private set
            {
                Settings.SelectedLists = value;
                OnPropertyChanged();
                OnPropertyChanged("SelectedListsDisplay");
            }
        }

        /// <summary>
        /// The getter has a side effect: with no selection it calls LoadSelectedLists, which adds
        /// the current language code. More than one list shows a count; otherwise the single code
        /// is looked up as a "WL_" resource, so ["de"] shows the WL_de string.
        /// </summary>
        public String SelectedListsDisplay
        {
            get
            {
                if (SelectedLists.Count == 0)
                {
                    LoadSelectedLists();
                }

                if (SelectedLists.Count > 1)
                {
                    return SelectedLists.Count + " " + Res.Selected;
                }
                var displayList = SelectedLists.Select(l => Res.ResourceManager.GetString("WL_" + l, Res.Culture));
                var listString = string.Join(", ", displayList);
                if (SelectedLists.Count > 2)
                {
                    listString += ", ...";
                }
                return listString;
            }
        }

        public void CalcSelectedLists()
        {
            SelectedLists =
                WordLists.Where(w => w.IsSelected).Select(w => w.OriginalName).ToList();
        }

        /// <summary>
        /// Syncs the IsSelected flags from the stored names. If no list matches, the "en" list is
        /// flagged, but that choice reaches SelectedLists only when CalcSelectedLists runs.
        /// </summary>
        public void LoadSelectedLists()
        {
            if (SelectedLists.Count == 0)
            {
                // Res.Culture wins over the thread culture when it is set; the same rule orders
                // WordLists.
                var cultureInfo = CultureInfo.CurrentCulture;
                if (Res.Culture != null)
                {
                    cultureInfo = Res.Culture;
                }
                var lang = cultureInfo.TwoLetterISOLanguageName;
                SelectedLists.Add(lang);
            }
            var selected = false;
            foreach (var l in WordLists)
            {
                if (SelectedLists.Contains(l.OriginalName))
                {
                    l.IsSelected = true;
                    selected = true;
                }
                else
                {
                    l.IsSelected = false;
                }
            }

            if (!selected)
            {
                var englishList = WordLists.FirstOrDefault(w => w.OriginalName == "en");
                if (englishList != null)
                {
                    englishList.IsSelected = true;
                }
            }
        }


        public List<BackgroundLoc> Backgrounds
        {
            get
            {
                return GetLocalizedEnum<BackgroundMode>((int) BackgroundMode.BMblack,
                    (int) BackgroundMode.BMwhite);
            }
        }

        /// <summary>
        /// The index is the enum value minus one, so index 0 maps to the member whose value is 1.
        /// </summary>
        public int BackgroundSel
        {
            get { return (int) Background - 1; }
            set
            {
                Background = (BackgroundMode) (value + 1);
                OnPropertyChanged();
            }
        }

        public BackgroundMode Background
        {
            get { return Settings.Background; }
            set
            {
                Settings.Background = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Walks the integer values from min to max inclusive and looks up each name of T as a
        /// resource key. Mode is always cast to BackgroundMode, so Foreground entries carry their
        /// ForegroundMode integer in that type.
        /// </summary>
        private List<BackgroundLoc> GetLocalizedEnum<T>(int min, int max)
        {
            var result = new List<BackgroundLoc>();
            for (var i = min; i <= max; i++)
            {
                string enumName = Enum.GetName(typeof (T), i);
                string value = Res.ResourceManager.GetString(enumName, Res.Culture);
                result.Add(new BackgroundLoc {DisplayName = value, Mode = (BackgroundMode) i});
            }
            return result;
        }

        public List<BackgroundLoc> Foregrounds
        {
            get
            {
                return GetLocalizedEnum<ForegroundMode>((int) ForegroundMode.FMfollow, (int) ForegroundMode.FMcolor);
            }
        }

        /// <summary>
        /// Built once from manifest resource names under the word-list prefix and cached for the
        /// life of this instance.
        /// </summary>
        public List<WordList> WordLists
        {
            get
            {
                if (_wordLists == null)
                {
                    var wordNames =
                        typeof (SettingsViewModel).GetTypeInfo()
                            .Assembly.GetManifestResourceNames();
                    _wordLists =
                        wordNames.Where(n => n.StartsWith("WordSearch.Core.Words."))
                            .Select(n => new WordList(n))
                            .ToList();
                    var culture = CultureInfo.CurrentCulture;
                    if (Res.Culture != null)
                    {
                        culture = Res.Culture;
                    }
                    var langList =
                        _wordLists.FirstOrDefault(w => w.OriginalName == culture.TwoLetterISOLanguageName);
                    if (langList == null)
                    {
                        langList = _wordLists.FirstOrDefault(w => w.OriginalName == "en");
                    }

                    // The group is the language list, followed by lists whose Lang equals its name
                    // and lists with an empty Lang whose name is not two characters long.
                    var langFirstList = new List<WordList>();
                    if (langList != null)
                    {
                        langFirstList.Add(langList);
                        langFirstList.AddRange(
                            _wordLists.Where(w => w.Lang == langList.OriginalName ||
                                                  string.IsNullOrEmpty(w.Lang) && w.OriginalName.Length != 2));

                        // Reversing and then inserting each entry at index 0 keeps the group in
                        // its order at the head. For example, [en, de, de_x, misc] with culture de
                        // becomes [de, de_x, misc, en].
                        langFirstList.Reverse();
                        foreach (var w in langFirstList)
                        {
                            _wordLists.Remove(w);
                            _wordLists.Insert(0, w);
                        }
                    }
                }
                return _wordLists;
            }
        }

        /// <summary>
        /// Dropping both achievement references makes the next Achievements access build a fresh
        /// set with new handlers; the empty state is saved at once.
        /// </summary>
        public void ClearScore()
        {
            ScoreEasy.Clear();
            ScoreHard.Clear();
            Settings.Achievements = null;
            _achievements = null;
            Save();

            OnPropertyChanged("Achievements");
            OnPropertyChanged("Scores");
            OnPropertyChanged("HasScore");
            OnPropertyChanged("Score1");
            OnPropertyChanged("Score2");
            OnPropertyChanged("Score3");
        }

        /// <summary>
        /// A game from NewCurrentGame counts as absent until its Grid is assigned.
        /// </summary>
        public bool HasCurrentGame()
        {
            return CurrentGame != null && CurrentGame.Grid != null;
        }

        public WordSearchAchievements Achievements
        {
            get { return _achievements ?? (_achievements = InitAchievements()); }
        }

        /// <summary>
        /// Reuses the model's set or creates one, then hooks Save to every Unlocked event and the
        /// rating flag to GamesLo. The result is cached by Achievements, so handlers attach once
        /// per set.
        /// </summary>
        private WordSearchAchievements InitAchievements()
        {
            if (Settings.Achievements == null)
            {
                Settings.Achievements = new WordSearchAchievements();
            }

            WordSearchAchievements achievements = Settings.Achievements;
            foreach (var achievement in achievements.AllAchievements)
            {
                achievement.Unlocked += achievement_Unlocked;
            }

            Settings.Achievements.GamesLo.Unlocked += GamesLo_Unlocked;
            return achievements;
        }

        private void GamesLo_Unlocked(object sender, EventArgs e)
        {
            AskForRating = true;
        }

        /// <summary>
        /// Static, so the flag is shared across instances; nothing shown here resets it.
        /// </summary>
        public static Boolean AskForRating { get; set; }

        /// <summary>
        /// Clears only the model's reference; the set cached behind Achievements is kept.
        /// </summary>
        public void ClearAchievements()
        {
            Settings.Achievements = null;
        }

        /// <summary>
        /// Any unlock persists the full settings immediately.
        /// </summary>
        void achievement_Unlocked(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Creates an empty game in memory only; nothing is written to session state here.
        /// </summary>
        public void NewCurrentGame()
        {
            CurrentGame = new CurrentGame();
        }
    }
}
