/*
 * Value record for a found word's text, start cell, direction and reversed flag.
 */
namespace WordSearch.Core.Models;

public readonly record struct FoundWord(
    string Word,
    GridPosition Start,
    Direction Direction,
    bool IsReversed = false);
