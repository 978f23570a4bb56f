using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Generation;

/// <summary>The steps both generators share: preparing the words and finishing the puzzle.</summary>
internal static class GenerationSteps
{
    /// <summary>A word as it is to be written: forward, or reversed with the placement flagged.</summary>
    internal readonly record struct PendingWord(string Word, string Text, bool IsReversed);

    /// <summary>
    /// Normalises the words and decides for each one whether it is written reversed; longer words
    /// come first, since they are the hardest to fit.
    /// </summary>
    public static (List<string> Words, List<PendingWord> Pending) Prepare(IReadOnlyList<string> words, Random random, GenerationOptions options)
    {
        ArgumentNullException.ThrowIfNull(words);
        var normalized = WordHelpers.NormalizeWords(words);
        var pending = normalized
            .Select(word =>
            {
                var reversed = options.AllowReversePlacement && random.NextDouble() < options.ReversePlacementProbability;
                return new PendingWord(word, reversed ? WordHelpers.Reverse(word) : word, reversed);
            })
            .OrderByDescending(w => w.Text.Length)
            .ToList();
        return (normalized, pending);
    }

    public static InvalidOperationException CannotPlace(string word, WordSearchGrid grid) =>
        new($"Could not place the word '{word}' in a {grid.Rows}×{grid.Columns} grid.");

    /// <summary>Fills the empty cells and lists the placements in the order of the words.</summary>
    public static WordSearchPuzzle Finish(WordSearchGrid grid, List<string> words, List<WordPlacement> placements, Random random)
    {
        GridHelpers.FillEmptyCells(grid, random);
        var ordered = placements.OrderBy(p => words.IndexOf(p.Word)).ToList();
        return new WordSearchPuzzle(grid, words, ordered);
    }
}
