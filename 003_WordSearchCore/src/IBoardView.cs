/*
 * Contract for the board view: background, grid letters, the log of found-word lines (draw,
 * remove, redraw) and an awaitable end animation.
 */
using System.Threading.Tasks;
using WordSearch.Core.Settings;

namespace WordSearch.Core
{
    public interface IBoardView
    {
        void ApplyBackground(BackgroundMode backgroundMode);
        void PrepareGrid();
        void RedrawLog();
        void ClearLog();
        void ShowChars(char[][] grid);
        void DrawLine(LogPoint logPoint);
        void RemoveFromLog(LogPoint logPoint);
        void Redraw(LogPoint logPoint);
		Task RunEndAnimation();
    }
}
