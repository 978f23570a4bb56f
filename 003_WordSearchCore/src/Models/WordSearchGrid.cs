/*
 * Fixed-size rectangular character grid addressed by row and column or by GridPosition. The array
 * constructor and ToArray both clone, so a caller's array never shares storage with the internal
 * cells. Solvers call IsInBounds before using the indexers.
 */
namespace WordSearch.Core.Models;

public sealed class WordSearchGrid
{
    private readonly char[,] _cells;

    public WordSearchGrid(int rows, int columns)
    {
        // Both dimensions must be at least 1, so a grid always has at least one cell.
        if (rows <= 0 || columns <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rows), "Grid dimensions must be positive.");
        }

        Rows = rows;
        Columns = columns;
        _cells = new char[rows, columns];
    }

    /// <summary>
    /// Unlike the sized constructor, this one accepts any array shape, including zero rows or
    /// columns.
    /// </summary>
    public WordSearchGrid(char[,] cells)
    {
        ArgumentNullException.ThrowIfNull(cells);
        Rows = cells.GetLength(0);
        Columns = cells.GetLength(1);
        _cells = (char[,])cells.Clone();
    }

    public int Rows { get; }
    public int Columns { get; }

    /// <summary>
    /// The indexers do no range check of their own, so out-of-range indices throw from the array;
    /// callers test IsInBounds first.
    /// </summary>
    public char this[int row, int col]
    {
        get => _cells[row, col];
        set => _cells[row, col] = value;
    }

    public char this[GridPosition position]
    {
        get => this[position.Row, position.Col];
        set => this[position.Row, position.Col] = value;
    }

    public bool IsInBounds(GridPosition position)
    {
        return position.Row >= 0 && position.Row < Rows && position.Col >= 0 && position.Col < Columns;
    }

    public char[,] ToArray()
    {
        return (char[,])_cells.Clone();
    }

    public string Render()
    {
        var lines = new string[Rows];
        for (int row = 0; row < Rows; row++)
        {
            var chars = new char[Columns];
            for (int col = 0; col < Columns; col++)
            {
                // Unfilled cells keep the char default '\0' and are shown as spaces, so each
                // rendered line stays Columns characters wide.
                chars[col] = _cells[row, col] == '\0' ? ' ' : _cells[row, col];
            }

            lines[row] = new string(chars);
        }

        return string.Join(Environment.NewLine, lines);
    }
}
