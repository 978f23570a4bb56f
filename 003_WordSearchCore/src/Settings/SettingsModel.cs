/*
 * Persisted user settings, written as XML by SettingsViewModel. The constructor's defaults are
 * easy mode, first start, a black background and empty lists. They apply whenever no stored
 * settings exist or loading fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WordSearch.Core.Settings
{
    [DataContract]
    public class SettingsModel
    {
        public SettingsModel()
        {
            IsEasy = true;
            FirstStart = true;
            SelectedLists = new List<string>();
            Background = BackgroundMode.BMblack;
            ScoreEasy = new List<Score>();
            ScoreHard = new List<Score>();
        }


        [DataMember]
        public List<Score> ScoreEasy { get; set; }

        [DataMember]
        public List<Score> ScoreHard { get; set; }
        [DataMember]
        public Boolean IsEasy { get; set; }

        [DataMember]
        public Boolean FirstStart { get; set; }

        [DataMember]
        public BackgroundMode Background { get; set; }

        [DataMember]
        public List<string> SelectedLists { get; set; }

        /// <summary>
        /// Created lazily by SettingsViewModel and set back to null when scores or achievements are
        /// cleared.
        /// </summary>
        public WordSearchAchievements Achievements { get; set; }
    }
}
