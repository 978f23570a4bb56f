/*
 * Tabbed page whose content is built from its XAML markup.
 */
using Xamarin.Forms;

namespace WordSearch.X.Views
{
	public partial class AboutPage : TabbedPage
	{
		public AboutPage()
		{
			// Loads the XAML-declared controls; nothing else is set up here.
			InitializeComponent();
		}
	}
}
