/*
 * Defines the game's twelve achievements and exposes their unlock state as plain properties. Each
 * achievement object is built on first read, with localized texts from Res and fixed reward
 * values, and AllAchievements gathers them into one cached collection. The achievement objects are
 * marked XmlIgnore, so XML serialization sees only the bool flags and GamesCount. Their setters
 * write through to the achievements, so setting a saved value first builds the default achievement
 * through its getter and then overlays that value.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Achievements;
using WordSearch.Core.Resources;

namespace WordSearch.Core.Settings
{
    [DataContract]
    public class WordSearchAchievements
    {
        /// <summary>
        /// Filled once on first read of AllAchievements and never rebuilt, so an achievement
        /// replaced later through a setter is not the instance this collection holds.
        /// </summary>
        private ObservableCollection<Achievement> _allAchievements;
        private IncrementableAchievement _newbie;
        private ActivityAchievement _wikiClicked;
        private TimedAchievement _fast;
        private TimedAchievement _faster;
        private TimedAchievement _fastest;
        private ActivityAchievement _settingsClicked;
        private ActivityAchievement _pointsLo;
        private ActivityAchievement _pointsMed;
        private ActivityAchievement _pointsHi;
        private IncrementableAchievement _gamesLo;
        private IncrementableAchievement _gamesMed;
        private IncrementableAchievement _gamesHi;

        /// <summary>
        /// The thresholds appear in texts and unlock amounts. LoGames (10) also serves as the
        /// reward value of the middle tiers, which pay 10 between the 5 of the low tiers and the 20
        /// of the high ones.
        /// </summary>
        public const int LoPoints = 5000;
        public const int MedPoints = 7500;
        public const int HiPoints = 10000;
        public const int LoGames = 10;
        public const int MedGames = 100;
        public const int HiGames = 500;

        public WordSearchAchievements()
        {
        }

        [XmlIgnore]
        public ObservableCollection<Achievement> AllAchievements
        {
            get
            {
                // The initializer reads each achievement property, which creates any achievement
                // not yet built, and fixes the display order: Newbie, the two activity ones, the
                // three speed ones, then points and games tiers.
                if (_allAchievements != null) return _allAchievements;

                return _allAchievements = new ObservableCollection<Achievement>
                {
                    Newbie,
                    WikiClicked,
                    SettingsClicked,
                    Fast,Faster,Fastest,
                    PointsLo,PointsMed,PointsHi,
                    GamesLo,GamesMed,GamesHi,
                };
            }
        }
		[XmlIgnore]
		public IncrementableAchievement Newbie
		{
			// UnlockAmount 1 means a single increment reaches the unlock amount.
			get {return _newbie ?? (_newbie = new IncrementableAchievement
				{
					Description = Res.NewbieHint, 
					Title = Res.Newbie, 
					IsHidden = false, 
					UnlockAmount = 1,
					AchievementValue = 1
				});}
			set { _newbie = value; }
		}
		[XmlIgnore]
        public ActivityAchievement WikiClicked
        {
            get {return _wikiClicked ?? (_wikiClicked = new ActivityAchievement { Description = Res.CuriosityHint,Title = Res.Curiosity, IsHidden = false,AchievementValue = 1});}
            set { _wikiClicked = value; }
        }
		[XmlIgnore]
		public ActivityAchievement SettingsClicked
		{
			get {return _settingsClicked ?? (_settingsClicked = new ActivityAchievement { Description = Res.CustomizeHint,Title = Res.Customize, IsHidden = false,AchievementValue=1});}
			set { _settingsClicked = value; }
		}
		[XmlIgnore]
		public ActivityAchievement PointsLo
		{
			// The point threshold goes only into the title and hint texts; nothing in this class
			// compares a score with it. Unlocking comes through the IsUnlocked flag, such as
			// PointsLoUnlocked.
			get {return _pointsLo ?? (_pointsLo = new ActivityAchievement{Description = string.Format(Res.PointsXHint,LoPoints), Title = string.Format(Res.PointsX,LoPoints),IsHidden = false,AchievementValue = 5});}
            set { _pointsLo = value; }
		}
		[XmlIgnore]
		public ActivityAchievement PointsMed
		{
			// AchievementValue here is LoGames, so the reward is 10.
			get {return _pointsMed ?? (_pointsMed = new ActivityAchievement{Description = string.Format(Res.PointsXHint,MedPoints), Title = string.Format(Res.PointsX,MedPoints),IsHidden = false,AchievementValue = LoGames});}
			set { _pointsMed = value; }
		}
        [XmlIgnore]
		public ActivityAchievement PointsHi
		{
			get {return _pointsHi ?? (_pointsHi = new ActivityAchievement{Description = string.Format(Res.PointsXHint,HiPoints), Title = string.Format(Res.PointsX,HiPoints),IsHidden = false,AchievementValue = 20});}
            set { _pointsHi = value; }
		}
        [XmlIgnore]
		public IncrementableAchievement GamesLo
		{
			// The three game tiers share one counter through GamesCount and differ only in
			// UnlockAmount: 10, 100 and 500.
			get {return _gamesLo ?? (_gamesLo = new IncrementableAchievement{Description = string.Format(Res.GamesXHint,LoGames), Title = string.Format(Res.GamesX,LoGames),UnlockAmount = LoGames,AchievementValue = 5});}
            set { _gamesLo = value; }
		}
        [XmlIgnore]
        public IncrementableAchievement GamesMed
        {
            get {return _gamesMed ?? (_gamesMed = new IncrementableAchievement{Description = string.Format(Res.GamesXHint,MedGames), Title = string.Format(Res.GamesX,MedGames),UnlockAmount = MedGames,AchievementValue = LoGames});}
            set { _gamesMed = value; }
        }
        [XmlIgnore]
        public IncrementableAchievement GamesHi
        {
            get {return _gamesHi ?? (_gamesHi = new IncrementableAchievement{Description = string.Format(Res.GamesXHint,HiGames), Title = string.Format(Res.GamesX,HiGames),UnlockAmount = HiGames,AchievementValue = 20});}
            set { _gamesHi = value; }
        }
        [XmlIgnore]
        public TimedAchievement Fast
        {
            // The three speed tiers pass the same first format argument, 2, to FastXHint; the
            // second argument always equals the seconds in AchievementTime: 4, 2 and 1 here and
            // below.
            get {return _fast ?? (_fast = new TimedAchievement {Description = string.Format(Res.FastXHint,2,4), Title = Res.Fast,AchievementTime = TimeSpan.FromSeconds(4),AchievementValue = 5});}
            set { _fast = value; }
        }
        [XmlIgnore]
        public TimedAchievement Faster
        {
            get {return _faster ?? (_faster = new TimedAchievement {Description = string.Format(Res.FastXHint,2,2), Title = Res.Faster,AchievementTime = TimeSpan.FromSeconds(2),AchievementValue = LoGames});}
            set { _faster = value; }
        }
        [XmlIgnore]
        public TimedAchievement Fastest
        {
            get {return _fastest ?? (_fastest = new TimedAchievement {Description = string.Format(Res.FastXHint,2,1), Title = Res.Fastest, AchievementTime = TimeSpan.FromSeconds(1),AchievementValue = 20});}
            set { _fastest = value; }
        }

        /// <summary>
        /// Each flag getter and setter goes through the lazy achievement property, so reading or
        /// writing a flag also creates that achievement if needed.
        /// </summary>
        public bool NewbieUnlocked
        {
            get { return Newbie.IsUnlocked; }
            set { Newbie.IsUnlocked = value; }
        }
        public bool WikiUnlocked
        {
            get { return WikiClicked.IsUnlocked; }
            set { WikiClicked.IsUnlocked = value; }
        }
        public bool SettingsUnlocked
        {
            get { return SettingsClicked.IsUnlocked; }
            set { SettingsClicked.IsUnlocked = value; }
        }
        public bool PointsLoUnlocked
        {
            get { return PointsLo.IsUnlocked; }
            set { PointsLo.IsUnlocked = value; }
        }
        public bool PointsMedUnlocked
        {
            get { return PointsMed.IsUnlocked; }
            set { PointsMed.IsUnlocked = value; }
        }
        public bool PointsHiUnlocked
        {
            get { return PointsHi.IsUnlocked; }
            set { PointsHi.IsUnlocked = value; }
        }

        /// <summary>
        /// Reading uses GamesHi alone, since all three tiers are set together. Setting 120, for
        /// example, gives every tier CurrentAmount 120: past GamesLo's 10 and GamesMed's 100 but
        /// short of GamesHi's 500.
        /// </summary>
        public int GamesCount
        {
            get { return GamesHi.CurrentAmount; }
            set { GamesHi.CurrentAmount = value; GamesLo.CurrentAmount = value; GamesMed.CurrentAmount = value; }
        }
        public bool GamesLoUnlocked
        {
            get { return GamesLo.IsUnlocked; }
            set { GamesLo.IsUnlocked = value; }
        }
        public bool GamesMedUnlocked
        {
            get { return GamesMed.IsUnlocked; }
            set { GamesMed.IsUnlocked = value; }
        }
        public bool GamesHiUnlocked
        {
            get { return GamesHi.IsUnlocked; }
            set { GamesHi.IsUnlocked = value; }
        }
        /// <summary>
        /// The speed flags, like the others, keep only IsUnlocked. AchievementTime and the texts
        /// are rebuilt from the constants above each time an achievement is created.
        /// </summary>
        public bool FastUnlocked
        {
            get { return Fast.IsUnlocked; }
            set { Fast.IsUnlocked = value; }
        }
        public bool FasterUnlocked
        {
            get { return Faster.IsUnlocked; }
            set { Faster.IsUnlocked = value; }
        }
        /// <summary>
        /// FastestUnlocked is the last serialized flag and matches the one-second Fastest tier.
        /// </summary>
        public bool FastestUnlocked
        {
            get { return Fastest.IsUnlocked; }
            set { Fastest.IsUnlocked = value; }
        }
    }


}
