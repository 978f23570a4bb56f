namespace WordSearch.Core.Export;

/// <summary>Options controlling what the exporter includes.</summary>
public sealed class PuzzleExportOptions
{
    /// <summary>Whether to include a column printing the words to find.</summary>
    public bool ShowWordList { get; init; } = true;

    /// <summary>Whether to include an answer key highlighting solution cells.</summary>
    public bool ShowAnswerKey { get; init; }

    /// <summary>Title printed above the grid.</summary>
    public string Title { get; init; } = "Word Search";
}
