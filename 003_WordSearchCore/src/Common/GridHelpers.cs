using WordSearch.Core.Models;

namespace WordSearch.Core.Common;

/// <summary>Reusable grid operations that implementations can rely on.</summary>
public static class GridHelpers
{
    /// <summary>
    /// Upper-case letters, matching the case that WordHelpers.Normalize produces.
    /// </summary>
    private const string DefaultFillAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Fills all uninitialized cells (<c>\0</c>) with random letters from the
    /// supplied alphabet. 
    /// </summary>
    public static void FillEmptyCells(
        WordSearchGrid grid,
        Random random,
        string alphabet = DefaultFillAlphabet)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(random);
        ArgumentException.ThrowIfNullOrEmpty(alphabet);

        for (var r = 0; r < grid.Rows; r++)
        {
            for (var c = 0; c < grid.Columns; c++)
            {
                // '\0' marks an empty cell, so this fills only cells that no placed word wrote;
                // run it after placement.
                if (grid[r, c] == '\0')
                {
                    // Letters are drawn uniformly by index, so a letter repeated in the alphabet
                    // is picked more often.
                    grid[r, c] = alphabet[random.Next(alphabet.Length)];
                }
            }
        }
    }

    /// <summary>
    /// Determines whether a word can be placed at <paramref name="start"/> in
    /// <paramref name="direction"/> without conflicting with existing letters.
    /// </summary>
    public static bool CanPlaceWord(
        WordSearchGrid grid,
        string word,
        GridPosition start,
        Direction direction)
    {
        var current = start;

        for (var i = 0; i < word.Length; i++)
        {
            // Bounds are checked at every step, so this works without a prior FitsOnGrid call. An
            // empty word returns true.
            if (!grid.IsInBounds(current))
            {
                return false;
            }

            var cell = grid[current];
            // Crossing is allowed where the cell already holds the same letter.
            if (cell != '\0' && cell != word[i])
            {
                return false;
            }

            if (i < word.Length - 1)
            {
                current = current.Offset(direction);
            }
        }

        return true;
    }

    /// <summary>
    /// Writes a word into the grid along the given start cell and direction.
    /// Caller is expected to check <see cref="CanPlaceWord"/> first.
    /// </summary>
    public static void PlaceWord(
        WordSearchGrid grid,
        string word,
        GridPosition start,
        Direction direction)
    {
        var current = start;

        for (var i = 0; i < word.Length; i++)
        {
            // Overwrites without checking for conflicts.
            grid[current] = word[i];

            if (i < word.Length - 1)
            {
                current = current.Offset(direction);
            }
        }
    }

    /// <summary>
    /// Clears the cells along a placed word, restoring them to their
    /// uninitialized state, except the letters of the words in
    /// <paramref name="stillPlaced"/>. Useful for backtracking generators.
    /// </summary>
    public static void RemoveWord(
        WordSearchGrid grid,
        string word,
        GridPosition start,
        Direction direction,
        IEnumerable<WordPlacement> stillPlaced)
    {
        var current = start;

        for (var i = 0; i < word.Length; i++)
        {
            // Also clears letters shared with crossing words that are still placed; those are
            // written again below.
            grid[current] = '\0';

            if (i < word.Length - 1)
            {
                current = current.Offset(direction);
            }
        }

        foreach (var placed in stillPlaced)
        {
            PlaceWord(grid, placed.IsReversed ? WordHelpers.Reverse(placed.Word) : placed.Word, placed.Start, placed.Direction);
        }
    }

    /// <summary>Lazily enumerates every (start, direction) pair where a word fits.</summary>
    public static IEnumerable<(GridPosition Start, Direction Direction)> GetValidPlacements(
        WordSearchGrid grid,
        string word)
    {
        // Lazy: yields in row, column, then Direction declaration order, and grid changes during
        // enumeration affect later results.
        for (var r = 0; r < grid.Rows; r++)
        {
            for (var c = 0; c < grid.Columns; c++)
            {
                var start = new GridPosition(r, c);

                foreach (var direction in DirectionExtensions.All)
                {
                    // A cheap end-point check before the letter-by-letter comparison.
                    if (!direction.FitsOnGrid(grid, start, word.Length))
                    {
                        continue;
                    }

                    if (CanPlaceWord(grid, word, start, direction))
                    {
                        yield return (start, direction);
                    }
                }
            }
        }
    }
}
