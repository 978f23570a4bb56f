/*
 * Walks outward from every cell in every direction, building the letters read one at a time. A
 * walk stops as soon as the string is no longer a prefix of any target, or of any reversed target
 * when reverse search is on. Each surviving prefix is offered to TryRecordMatch, so whole words
 * are recorded as the walk reaches them. The finds are then deduplicated and timed.
 */
using System.Diagnostics;
using System.Text;
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Solving;

public sealed class HashSetSolver : IWordSearchSolver
{
    public string Name => "Hash Set Prefix";

    public SolveResult Solve(WordSearchGrid grid, IReadOnlyList<string> targetWords, SolveOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(targetWords);
        options ??= new SolveOptions();

        var targets = SolverHelpers.BuildTargetSet(targetWords);
        var prefixes = BuildPrefixSet(targets, options.IncludeReverseWords);
        var found = new List<FoundWord>();
        long comparisons = 0;

        var stopwatch = Stopwatch.StartNew();
        for (int row = 0; row < grid.Rows; row++)
        {
            for (int col = 0; col < grid.Columns; col++)
            {
                var start = new GridPosition(row, col);
                foreach (var direction in DirectionExtensions.All)
                {
                    var prefix = new StringBuilder();
                    var cursor = start;

                    while (grid.IsInBounds(cursor))
                    {
                        // One comparison per cell read, including the cell whose letter breaks the
                        // prefix.
                        comparisons++;
                        prefix.Append(grid[cursor]);

                        // A new string is built at each step, so a walk of k letters creates k
                        // strings.
                        string current = prefix.ToString();
                        if (!prefixes.Contains(current))
                        {
                            break;
                        }

                        SolverHelpers.TryRecordMatch(found, targets, options, current, start, direction);
                        cursor = cursor.Offset(direction);
                    }
                }
            }
        }

        stopwatch.Stop();
        return new SolveResult(Name, SolverHelpers.Deduplicate(found, grid), stopwatch.Elapsed, comparisons);
    }

    /// <summary>
    /// Holds every non-empty prefix of each word, and of its reverse when includeReverse is true. A
    /// whole word counts as its own prefix, so a walk can reach its last letter. Example: CAT adds
    /// C, CA and CAT, and with reverse also T, TA and TAC.
    /// </summary>
    private static HashSet<string> BuildPrefixSet(IEnumerable<string> words, bool includeReverse)
    {
        var prefixes = new HashSet<string>();

        foreach (string word in words)
        {
            AddPrefixes(prefixes, word);
            if (includeReverse)
            {
                AddPrefixes(prefixes, WordHelpers.Reverse(word));
            }
        }

        return prefixes;
    }

    private static void AddPrefixes(HashSet<string> prefixes, string word)
    {
        // Starting at 1 skips the empty prefix, and word[..i] takes the first i characters.
        for (int i = 1; i <= word.Length; i++)
        {
            prefixes.Add(word[..i]);
        }
    }
}
