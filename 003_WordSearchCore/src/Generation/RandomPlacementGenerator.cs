/*
 * Places each prepared word, longest first, by drawing up to 1000 random start cells and
 * directions and keeping the first that fits. A placed word is never moved, so an early word can
 * block a later one, and the run then fails with an error naming the later word.
 * GenerationSteps.Finish builds the filled puzzle.
 */
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Generation;

/// <summary>
/// Tries random start cells and directions for each word, a bounded number of times, and never
/// undoes a placement.
/// </summary>
public sealed class RandomPlacementGenerator : IWordSearchGenerator
{
    private const int MaxTriesPerWord = 1000;

    public string Name => "Random Placement";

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
        var directions = DirectionExtensions.All.ToArray();
        var placed = new List<WordPlacement>();

        foreach (var word in pending)
        {
            var done = false;
            // A failed draw still counts toward the limit. A word with few valid spots can
            // therefore miss them all in 1000 draws even though one exists.
            for (var attempt = 0; attempt < MaxTriesPerWord && !done; attempt++)
            {
                var start = new GridPosition(random.Next(rows), random.Next(columns));
                var direction = directions[random.Next(directions.Length)];
                // The && checks FitsOnGrid first, so CanPlaceWord only sees starts where the whole
                // word stays inside the grid.
                if (direction.FitsOnGrid(grid, start, word.Text.Length) &&
                    GridHelpers.CanPlaceWord(grid, word.Text, start, direction))
                {
                    GridHelpers.PlaceWord(grid, word.Text, start, direction);
                    placed.Add(new WordPlacement(word.Word, start, direction, word.IsReversed));
                    done = true;
                }
            }

            if (!done)
            {
                throw GenerationSteps.CannotPlace(word.Word, grid);
            }
        }

        return GenerationSteps.Finish(grid, normalized, placed, random);
    }
}
