/*
 * Declares a Xamarin.Forms view that only holds three settable references: an interaction object,
 * a containing page and a game board view model.
 */
using WordSearch.Core;
using Xamarin.Forms;

namespace WordSearch.X.Views
{
    public class BoardView : View
    {
        public IBoardView Interaction { get; set; }

        public IBoardViewPage Container { get; set; }

        public GameBoardViewModel ViewModel { get; set; }

        public BoardView() : base()
        {

        }
    }

}
