/*
 * Contract for launching the rating page and asking the user to rate.
 */
using System.Threading.Tasks;

namespace WordSearch.Services
{
	public interface IRating
	{
		Task LaunchRateAsync();
		void AskForRating();
	}
}
