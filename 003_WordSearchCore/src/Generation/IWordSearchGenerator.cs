using WordSearch.Core.Models;

namespace WordSearch.Core.Generation;

/// <summary>Produces a word search puzzle from a word list and grid size.</summary>
public interface IWordSearchGenerator
{
    /// <summary>Display name shown in the UI.</summary>
    string Name { get; }

    /// <summary>Generates a puzzle.</summary>
    WordSearchPuzzle Generate(
        IReadOnlyList<string> words,
        int rows,
        int columns,
        Random? random = null,
        GenerationOptions? options = null);
}
