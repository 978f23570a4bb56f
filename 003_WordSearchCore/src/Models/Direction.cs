namespace WordSearch.Core.Models;

/// <summary>The eight directions a word can run in from its starting cell.</summary>
public enum Direction
{
    /// <summary>
    /// Declaration order sets the order of DirectionExtensions.All and so the order of
    /// GetValidPlacements results.
    /// </summary>
    Right,
    Down,
    DownRight,
    DownLeft,
    Left,
    Up,
    UpRight,
    UpLeft,
}
