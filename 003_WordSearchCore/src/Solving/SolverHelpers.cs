/*
 * Shared solver steps: building the set of normalized targets, recording a candidate as a forward
 * or reversed match, and merging duplicate finds. Deduplicate groups finds by word and by the set
 * of cells covered. This means a word read forwards from one end and reversed from the other end
 * is reported once, in a stable order.
 */
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Solving;

internal static class SolverHelpers
{
    public static HashSet<string> BuildTargetSet(IReadOnlyList<string> targetWords)
    {
        return WordHelpers.NormalizeWords(targetWords).ToHashSet();
    }

    public static void TryRecordMatch(
        List<FoundWord> found,
        HashSet<string> targets,
        SolveOptions options,
        string candidate,
        GridPosition start,
        Direction direction)
    {
        // An exact match wins and returns. The reversed check runs only when there is no exact
        // match, so a palindrome is recorded as forward.
        if (targets.Contains(candidate))
        {
            found.Add(new FoundWord(candidate, start, direction, IsReversed: false));
            return;
        }

        if (!options.IncludeReverseWords)
        {
            return;
        }

        // Reverses every target on each call. The first target whose reverse equals the candidate
        // is stored under its forward spelling with IsReversed true.
        foreach (string target in targets)
        {
            if (WordHelpers.Reverse(target) == candidate)
            {
                found.Add(new FoundWord(target, start, direction, IsReversed: true));
                return;
            }
        }
    }

    public static List<FoundWord> Deduplicate(IReadOnlyList<FoundWord> found, WordSearchGrid grid)
    {
        return found
            .GroupBy(f => (f.Word, Signature: GetCellSignature(f)))
            .Select(group => NormalizeFind(group, grid))
            .OrderBy(f => f.Word)
            .ThenBy(f => f.Start.Row)
            .ThenBy(f => f.Start.Col)
            .ToList();
    }

    /// <summary>
    /// Keeps the find with the lowest start (row, then column) in each group. It then re-reads the
    /// grid along that find's direction to recompute IsReversed, which is true only when the
    /// letters spell the word backwards and the word is not a palindrome.
    /// </summary>
    private static FoundWord NormalizeFind(IEnumerable<FoundWord> group, WordSearchGrid grid)
    {
        // Ordering by start position first ensures deterministic output.
        var first = group.OrderBy(f => f.Start.Row).ThenBy(f => f.Start.Col).First();
        var word = DirectionExtensions.ReadWord(grid, first.Start, first.Direction, first.Word.Length);
        bool isReversed = word == WordHelpers.Reverse(first.Word) && word != first.Word;

        return new FoundWord(first.Word, first.Start, first.Direction, isReversed);
    }

    /// <summary>
    /// Lists the covered cells as sorted row,col pairs joined by '|'. A 3-letter find starting at
    /// (0,2) toward lower columns and one starting at (0,0) toward higher columns both give
    /// 0,0|0,1|0,2.
    /// </summary>
    private static string GetCellSignature(FoundWord found)
    {
        string word = found.IsReversed ? WordHelpers.Reverse(found.Word) : found.Word;
        var cells = new List<(int row, int col)>(word.Length);

        var cursor = found.Start;
        for (int i = 0; i < word.Length; i++)
        {
            cells.Add((cursor.Row, cursor.Col));
            // The cursor is offset only between letters, so no position past the last cell is
            // computed.
            if (i < word.Length - 1)
            {
                cursor = cursor.Offset(found.Direction);
            }
        }

        cells.Sort();
        return string.Join("|", cells.Select(c => $"{c.row},{c.col}"));
    }
}
