namespace WordSearch.Core.Models;

/// <summary>A generated puzzle: the filled grid, the normalised words and where each one lies.</summary>
public sealed class WordSearchPuzzle
{
    public WordSearchPuzzle(WordSearchGrid grid, IReadOnlyList<string> words, IReadOnlyList<WordPlacement> placements)
    {
        Grid = grid;
        Words = words;
        Placements = placements;
    }

    public WordSearchGrid Grid { get; }
    public IReadOnlyList<string> Words { get; }
    public IReadOnlyList<WordPlacement> Placements { get; }
}
