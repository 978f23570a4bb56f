/*
 * Grid-generation settings: whether words may be placed reversed, and a probability defaulting to
 * 0.35.
 */
namespace WordSearch.Core.Models;

public sealed class GenerationOptions
{
    public bool AllowReversePlacement { get; init; }
    public double ReversePlacementProbability { get; init; } = 0.35;
}
