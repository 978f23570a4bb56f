/*
 * One high-score entry: its rank, its points and a short-date string.
 */
namespace WordSearch.Core.Settings
{
    public class Score
    {
        public int Place { get; set; }
        public int Value { get; set; }
        public string Date { get; set; }
    }
}
