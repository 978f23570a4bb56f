using System.Threading.Tasks;
using WordSearch.Core;

namespace WordSearch.X.Droid.PlatformServices
{
	/// <summary>The game shows no ads: loading and showing complete at once.</summary>
	public class NoInterstitialAdService : IInterstitialAdService
	{
		public Task Load()
		{
			return Task.CompletedTask;
		}

		public Task Show()
		{
			return Task.CompletedTask;
		}
	}
}
