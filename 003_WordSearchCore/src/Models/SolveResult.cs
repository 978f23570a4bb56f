/*
 * Immutable result of one solver run, carrying the algorithm name, the words found, the elapsed
 * time and a comparison count whose unit each solver sets for itself.
 */
namespace WordSearch.Core.Models;

public sealed class SolveResult
{
    public SolveResult(string algorithm, IReadOnlyList<FoundWord> foundWords, TimeSpan elapsed, long comparisons)
    {
        Algorithm = algorithm;
        FoundWords = foundWords;
        Elapsed = elapsed;
        Comparisons = comparisons;
    }

    public string Algorithm { get; }
    public IReadOnlyList<FoundWord> FoundWords { get; }
    public TimeSpan Elapsed { get; }
    public long Comparisons { get; }
}
