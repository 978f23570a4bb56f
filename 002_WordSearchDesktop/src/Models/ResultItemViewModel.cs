/*
 * Immutable display data for one search result.
 */
using System.Windows;

namespace WordSearch.Desktop.Models;

public sealed class ResultItemViewModel
{
    public required string Word { get; init; }
    public required string Details { get; init; }
    public bool IsReversed { get; init; }

    /// <summary>
    /// Collapsed, not Hidden, so unreversed results reserve no layout space for the badge.
    /// </summary>
    public Visibility ReversedBadgeVisibility
        => IsReversed ? Visibility.Visible : Visibility.Collapsed;
}
