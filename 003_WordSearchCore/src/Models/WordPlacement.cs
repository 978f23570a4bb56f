/*
 * Value record pairing a placed word with its start cell, direction and reversal.
 */
namespace WordSearch.Core.Models;

public readonly record struct WordPlacement(
    string Word,
    GridPosition Start,
    Direction Direction,
    bool IsReversed = false);
