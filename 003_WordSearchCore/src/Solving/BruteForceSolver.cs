/*
 * Finds target words by trying, at every cell and in every direction, each normalized target in
 * turn and reading exactly that many letters. Each read is passed to TryRecordMatch, which records
 * forward or reversed hits. Deduplicate then merges finds that cover the same cells, and the
 * timing and comparison count go into a SolveResult.
 */
using System.Diagnostics;
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Solving;

public sealed class BruteForceSolver : IWordSearchSolver
{
    public string Name => "Brute Force";

    public SolveResult Solve(WordSearchGrid grid, IReadOnlyList<string> targetWords, SolveOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(targetWords);
        options ??= new SolveOptions();

        var targets = SolverHelpers.BuildTargetSet(targetWords);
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
                    foreach (string target in targets)
                    {
                        // Counted before the fit check, so the total always equals rows × columns
                        // × directions × targets, whatever the grid holds.
                        comparisons++;
                        if (!direction.FitsOnGrid(grid, start, target.Length))
                        {
                            continue;
                        }

                        // The letters read may spell a different target, or the reverse of one,
                        // because TryRecordMatch checks the whole set and not just this target.
                        string candidate = DirectionExtensions.ReadWord(grid, start, direction, target.Length);
                        SolverHelpers.TryRecordMatch(found, targets, options, candidate, start, direction);
                    }
                }
            }
        }

        stopwatch.Stop();
        return new SolveResult(Name, SolverHelpers.Deduplicate(found, grid), stopwatch.Elapsed, comparisons);
    }
}
