/*
 * Mutable layout numbers for the board, passed into each BoardPresenter.
 */
namespace WordSearch.Core.Settings
{
    public class BoardMetrics
    {
        public int FontSize { get; set; }
        public int Columns { get; set; }
        public int Rows { get; set; }
        public int StrokeWidth { get; set; }
    }
}
