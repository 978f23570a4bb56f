/*
 * Contract for loading and then showing an interstitial ad asynchronously.
 */
using System.Threading.Tasks;

namespace WordSearch.Core
{
	public interface IInterstitialAdService
	{
		Task Load();
		Task Show();
	}
}
