/*
 * Contract for the page hosting the board: progress, back, messages and the finish scores.
 */
using System.Threading.Tasks;

namespace WordSearch.Core
{
    public  interface IBoardViewPage
    {
        void ShowProgress();
        void GoBack();
        Task ShowMessage(string message);
        void HideProgress();
        void NotifyFinished(int score, int wordScore);
    }
}
