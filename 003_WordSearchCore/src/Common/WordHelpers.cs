namespace WordSearch.Core.Common;

/// <summary>Small helpers for normalising and reversing words.</summary>
public static class WordHelpers
{
    /// <summary>Returns an upper-case, whitespace-trimmed copy of the word.</summary>
    public static string Normalize(string word)
        => word.Trim().ToUpperInvariant();

    /// <summary>Returns a reversed copy of the word.</summary>
    public static string Reverse(string word)
    {
        // Reverses UTF-16 code units.
        var chars = word.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>
    /// Validates and normalises a collection of words, dropping empty entries
    /// and duplicates (compared case-insensitively).
    /// </summary>
    public static List<string> NormalizeWords(IReadOnlyList<string> words)
    {
        // Throws only for an empty list; a list of blank entries returns an empty result instead.
        // A null entry fails in Trim.
        if (words.Count == 0)
        {
            throw new ArgumentException("At least one word is required.", nameof(words));
        }

        // Distinct runs after normalising, so "cat " and "Cat" collapse to one "CAT".
        return words
            .Select(Normalize)
            .Where(w => w.Length > 0)
            .Distinct()
            .ToList();
    }
}
