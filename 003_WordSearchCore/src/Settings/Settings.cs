/*
 * Board background and foreground color modes, each with a follow option at zero.
 */
namespace WordSearch.Core.Settings
{
	public enum BackgroundMode
	{
        BMfollow = 0,
        BMblack = 1,
        BMwhite = 2
	}

    public enum ForegroundMode
    {
        FMfollow = 0,
        FMcolor = 1
    }
}
