/*
 * Fills a grid with the word list by depth-first search: PlaceFrom tries each shuffled valid
 * position of the current word, recurses to the next word, and on failure removes the word again
 * and tries the next position. The grid, the placement list and the attempt and depth counters are
 * shared by every level of the recursion, so each undo has to mirror its placement exactly.
 * GenerationSteps orders the words before the search and fills the rest of the grid after it.
 */
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Generation;

/// <summary>
/// Places the words one after another in shuffled valid positions; when a later word cannot fit,
/// the previous placement is undone and its next position is tried.
/// </summary>
public sealed class BacktrackingGenerator : IWordSearchGenerator
{
    /// <summary>Bounds the search, so an impossible word list ends in an error, not a hang.</summary>
    private const int MaxAttempts = 200_000;

    public string Name => "Backtracking";

    public WordSearchPuzzle Generate(
        IReadOnlyList<string> words,
        int rows,
        int columns,
        Random? random = null,
        GenerationOptions? options = null)
    {
        random ??= new Random();
        options ??= new GenerationOptions();
        var (normalized, pending) = GenerationSteps.Prepare(words, random, options);
        var grid = new WordSearchGrid(rows, columns);
        var placed = new List<WordPlacement>();
        var attempts = 0;
        var deepest = 0;

        if (!PlaceFrom(0))
        {
            // Names the word at the deepest index reached. For example, if words 0 to 2 were
            // placed but word 3 never fitted, word 3 is the one reported.
            throw GenerationSteps.CannotPlace(pending[Math.Min(deepest, pending.Count - 1)].Word, grid);
        }

        return GenerationSteps.Finish(grid, normalized, placed, random);

        bool PlaceFrom(int index)
        {
            if (index == pending.Count)
            {
                return true;
            }

            deepest = Math.Max(deepest, index);
            var word = pending[index];
            var candidates = GridHelpers.GetValidPlacements(grid, word.Text).ToList();
            Shuffle(candidates, random);

            foreach (var (start, direction) in candidates)
            {
                // The counter spans the whole search, not one word. Once 200 000 positions have
                // been tried, every level returns false in turn and Generate throws.
                if (++attempts > MaxAttempts)
                {
                    return false;
                }

                GridHelpers.PlaceWord(grid, word.Text, start, direction);
                placed.Add(new WordPlacement(word.Word, start, direction, word.IsReversed));

                if (PlaceFrom(index + 1))
                {
                    return true;
                }

                // The placement is dropped before RemoveWord runs, so the list it gets holds only
                // the words still on the grid.
                placed.RemoveAt(placed.Count - 1);
                GridHelpers.RemoveWord(grid, word.Text, start, direction, placed);
            }

            return false;
        }
    }

    private static void Shuffle<T>(IList<T> items, Random random)
    {
        for (var i = items.Count - 1; i > 0; i--)
        {
            // This is a Fisher–Yates shuffle, so every order is equally likely. j is drawn from 0
            // to i inclusive: with 3 items, i=2 picks j from 0 to 2, then i=1 picks j from 0 to 1.
            var j = random.Next(i + 1);
            (items[i], items[j]) = (items[j], items[i]);
        }
    }
}
