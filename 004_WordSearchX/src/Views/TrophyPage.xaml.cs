using Xamarin.Forms;

namespace WordSearch.X.Views
{
    public partial class TrophyPage : ContentPage
    {
        public TrophyPage()
        {
            // Prism autowiring in the XAML supplies the binding context.
            InitializeComponent();
        }
    }
}
