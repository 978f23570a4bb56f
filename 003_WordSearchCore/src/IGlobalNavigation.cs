/*
 * Contract for app-wide navigation between screens, opening a URI and launching rating.
 */
using System.Threading.Tasks;

namespace WordSearch.Core
{
	public interface IGlobalNavigation
	{
		void GoBack();
		void NavigateToGame();
		void NavigateToHighScore();
		void NavigateToTrophies();
		void NavigateToSettings();
		void NavigateToAbout();
		void LaunchUri(string uri);
		Task NavigateToMain();
		Task LaunchRateAsync();
	}
}
