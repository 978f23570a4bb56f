/*
 * Immutable, value-compared grid cell that can move one step in any of eight directions.
 */
namespace WordSearch.Core.Models;

public readonly record struct GridPosition(int Row, int Col)
{
    /// <summary>
    /// Rows grow downward, so from (0,0) UpLeft gives (-1,-1), with no bounds check; undefined
    /// Direction values throw.
    /// </summary>
    public GridPosition Offset(Direction direction) => direction switch
    {
        Direction.Right => new(Row, Col + 1),
        Direction.Down => new(Row + 1, Col),
        Direction.DownRight => new(Row + 1, Col + 1),
        Direction.DownLeft => new(Row + 1, Col - 1),
        Direction.Left => new(Row, Col - 1),
        Direction.Up => new(Row - 1, Col),
        Direction.UpRight => new(Row - 1, Col + 1),
        Direction.UpLeft => new(Row - 1, Col - 1),
        _ => throw new ArgumentOutOfRangeException(nameof(direction))
    };
}
