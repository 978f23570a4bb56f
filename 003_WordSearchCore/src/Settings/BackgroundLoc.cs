/*
 * Pairs an enum mode with its localized display name for selection lists.
 */
namespace WordSearch.Core.Settings
{
    public struct BackgroundLoc
    {
        public BackgroundMode Mode { get; set; }
        public string DisplayName { get; set; }
    }
}
