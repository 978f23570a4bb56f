using WordSearch.Core.Models;

namespace WordSearch.Core.Common;

/// <summary>Helpers for producing grid directions and reading words along them.</summary>
public static class DirectionExtensions
{
    /// <summary>All eight directions in a fixed order.</summary>
    public static IEnumerable<Direction> All { get; } = Enum.GetValues<Direction>();

    /// <summary>
    /// Returns whether a word of the given length starting at <paramref name="start"/>
    /// fits entirely within the grid bounds when placed in <paramref name="direction"/>.
    /// </summary>
    public static bool FitsOnGrid(
        this Direction direction,
        WordSearchGrid grid,
        GridPosition start,
        int length)
    {
        var end = start;
        // A length of 0 or 1 leaves the end equal to start; a length of 5 takes 4 steps.
        for (var i = 1; i < length; i++)
        {
            end = end.Offset(direction);
        }

        // Only the two end cells are checked here.
        return grid.IsInBounds(start) && grid.IsInBounds(end);
    }

    /// <summary>
    /// Reads the letters along <paramref name="direction"/> from <paramref name="start"/>,
    /// for exactly <paramref name="length"/> cells.
    /// </summary>
    public static string ReadWord(
        this WordSearchGrid grid,
        GridPosition start,
        Direction direction,
        int length)
    {
        // Does not check bounds itself; the caller must ensure the word fits, e.g. with
        // FitsOnGrid.
        var buffer = new char[length];
        var current = start;

        for (var i = 0; i < length; i++)
        {
            buffer[i] = grid[current];
            // Skipping the final step keeps current on the last read cell.
            if (i < length - 1)
            {
                current = current.Offset(direction);
            }
        }

        return new string(buffer);
    }
}
