/*
 * Declares an empty Xamarin.Forms view whose only member is a parameterless constructor.
 */
using Xamarin.Forms;

namespace WordSearch.X.Views
{
    public class AdView : View
    {
        public AdView()
            : base()
        {

        }
    }
}
