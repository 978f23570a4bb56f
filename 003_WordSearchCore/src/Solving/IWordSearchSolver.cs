using WordSearch.Core.Models;

namespace WordSearch.Core.Solving;

/// <summary>Finds the cells belonging to each target word in a completed grid.</summary>
public interface IWordSearchSolver
{
    /// <summary>Display name shown in the UI.</summary>
    string Name { get; }

    /// <summary>Searches the grid and returns placements for each target word.</summary>
    SolveResult Solve(
        WordSearchGrid grid,
        IReadOnlyList<string> targetWords,
        SolveOptions? options = null);
}
