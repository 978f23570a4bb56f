/*
 * Finds words by walking a trie alongside the grid. The trie holds the normalized targets, plus
 * their reversals when reverse search is on. From every cell in every direction, each letter read
 * follows one trie edge. A walk ends at the grid edge, or when no edge exists for the letter. Each
 * (word, reversed) pair stored on a reached node becomes a find at once, and Deduplicate later
 * merges finds that cover the same cells. The trie is built once per Solve call and is only read
 * during the search.
 */
using System.Diagnostics;
using WordSearch.Core.Common;
using WordSearch.Core.Models;

namespace WordSearch.Core.Solving;

public sealed class TrieSolver : IWordSearchSolver
{
    public string Name => "Trie";

    public SolveResult Solve(WordSearchGrid grid, IReadOnlyList<string> targetWords, SolveOptions? options = null)
    {
        ArgumentNullException.ThrowIfNull(grid);
        ArgumentNullException.ThrowIfNull(targetWords);
        options ??= new SolveOptions();

        var trie = TrieNode.Build(targetWords, options.IncludeReverseWords);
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
                    TrieNode? current = trie;
                    var cursor = start;

                    while (grid.IsInBounds(cursor))
                    {
                        // Counts each cell read, including the one whose letter has no trie edge.
                        comparisons++;
                        char letter = grid[cursor];
                        current = current.GetChild(letter);
                        if (current == null)
                        {
                            break;
                        }

                        // A node can hold several matches. For example, a palindrome inserted
                        // forward and reversed ends on the same node, and its two finds share
                        // cells, so Deduplicate merges them.
                        foreach (var match in current.Matches)
                        {
                            found.Add(new FoundWord(match.Word, start, direction, match.IsReversed));
                        }

                        cursor = cursor.Offset(direction);
                    }
                }
            }
        }

        stopwatch.Stop();
        return new SolveResult(Name, SolverHelpers.Deduplicate(found, grid), stopwatch.Elapsed, comparisons);
    }

    /// <summary>
    /// Each node maps a letter to a child node. _matches lists every inserted path that ends at
    /// this node, stored as the forward word plus whether the path was its reversal.
    /// </summary>
    private sealed class TrieNode
    {
        private readonly Dictionary<char, TrieNode> _children = new();
        private readonly List<(string Word, bool IsReversed)> _matches = new();

        public IReadOnlyList<(string Word, bool IsReversed)> Matches => _matches;

        /// <summary>
        /// Example: CAT with reverse on creates root→C→A→T holding (CAT, false) and root→T→A→C
        /// holding (CAT, true).
        /// </summary>
        public static TrieNode Build(IReadOnlyList<string> words, bool includeReverse)
        {
            var root = new TrieNode();

            foreach (string word in WordHelpers.NormalizeWords(words))
            {
                Insert(root, word, canonicalWord: word, isReversed: false);
                if (includeReverse)
                {
                    Insert(root, WordHelpers.Reverse(word), canonicalWord: word, isReversed: true);
                }
            }

            return root;
        }

        /// <summary>
        /// Creates any missing nodes along path and appends the match at the last node. Matches on
        /// the root are never read, because a search always follows one edge before checking.
        /// </summary>
        private static void Insert(TrieNode root, string path, string canonicalWord, bool isReversed)
        {
            var current = root;
            foreach (char letter in path)
            {
                if (!current._children.TryGetValue(letter, out var next))
                {
                    next = new TrieNode();
                    current._children[letter] = next;
                }

                current = next;
            }

            current._matches.Add((canonicalWord, isReversed));
        }

        /// <summary>
        /// Null means no inserted path continues with this letter, which ends the caller's walk.
        /// </summary>
        public TrieNode? GetChild(char letter)
        {
            return _children.TryGetValue(letter, out var child) ? child : null;
        }
    }
}
