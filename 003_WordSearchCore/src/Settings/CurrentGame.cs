using System.Collections.Generic;

namespace WordSearch.Core.Settings
{
    /// <summary>
    /// Snapshot of an unfinished game kept in session state.
    /// </summary>
    public class CurrentGame
    {
        public char[][] Grid { get; set; }
        public List<string> WordsToFind { get; set; }
        public List<LogPoint> LogPoints { get; set; }
        public int WordScore { get; set; }
        public int TimeCounter { get; set; }
        /// <summary>
        /// The session state key under which the game is stored, cleared and restored.
        /// </summary>
        public const string SupsensionKey = "CurrentGame";
    }
}
