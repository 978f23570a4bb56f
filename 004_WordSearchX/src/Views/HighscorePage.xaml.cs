using Xamarin.Forms;

namespace WordSearch.X.Views
{
    public partial class HighscorePage : ContentPage
    {
        public HighscorePage()
        {
            // Prism autowiring in the XAML supplies the binding context.
            InitializeComponent();
        }
    }
}
