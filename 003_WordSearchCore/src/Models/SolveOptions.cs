/*
 * Solver settings, where reverse-spelled target words are searched for unless this is turned off.
 */
namespace WordSearch.Core.Models;

public sealed class SolveOptions
{
    public bool IncludeReverseWords { get; init; } = true;
}
