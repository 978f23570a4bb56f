/*
 * Xamarin.Forms page whose code only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordSearch.X.Views
{
    public partial class HomePage : ContentPage
    {
		public HomePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
	}
}
