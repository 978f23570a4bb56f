/*
 * Turns a typed word list and a chosen grid size into a generated word-search puzzle, solves it
 * with a chosen algorithm, highlights the solved cells and exports the puzzle as PDF or PNG. The
 * click handlers share four fields: the current puzzle, the last solve result and two cell sets
 * derived from that result. The render methods only read those fields, so each handler updates
 * state first and redraws afterwards. Generating a puzzle discards any earlier solve, and solving
 * or exporting does nothing until a puzzle exists. Every failure is caught and shown in the status
 * banner and the header dot instead of escaping the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using WordSearch.Core;
using WordSearch.Core.Common;
using WordSearch.Core.Export;
using WordSearch.Core.Generation;
using WordSearch.Core.Models;
using WordSearch.Core.Solving;
using WordSearch.Desktop.Models;

namespace WordSearch.Desktop;

public partial class MainWindow : Window
{
    /// <summary>
    /// One exporter instance serves every PDF and PNG export made from this window.
    /// </summary>
    private readonly PuzzleExporter _exporter = new();
    /// <summary>
    /// Stays null until a generation succeeds and goes back to null when one fails; Solve and
    /// Export return early while it is null.
    /// </summary>
    private WordSearchPuzzle? _puzzle;
    private SolveResult? _solveResult;
    /// <summary>
    /// Every grid cell covered by any found word, rebuilt by BuildHighlights and read by
    /// RenderPuzzleGrid.
    /// </summary>
    private HashSet<(int Row, int Col)> _foundCells = [];
    /// <summary>
    /// The cells of words that were found reversed, always a subset of _foundCells; their reversed
    /// styling wins over found styling.
    /// </summary>
    private HashSet<(int Row, int Col)> _reversedCells = [];

    public MainWindow()
    {
        InitializeComponent();
        // The algorithm lists are filled before ShowEmptyState, so the panels start hidden until
        // the first successful generation.
        LoadAlgorithmChoices();
        ShowEmptyState();
    }

    private void LoadAlgorithmChoices()
    {
        // The selection is set by name string; if no algorithm has that name, nothing is selected
        // and the click handlers fall back to the same default name.
        GeneratorComboBox.ItemsSource = WordSearchAlgorithms.Generators.Select(g => g.Name).ToList();
        GeneratorComboBox.SelectedItem = "Backtracking";

        SolverComboBox.ItemsSource = WordSearchAlgorithms.Solvers.Select(s => s.Name).ToList();
        SolverComboBox.SelectedItem = "Trie";
    }

    private void GeneratePuzzle_Click(object sender, RoutedEventArgs e)
    {
        // Clears the previous solve so a new puzzle is never drawn with highlights from the old
        // one.
        _solveResult = null;
        _foundCells.Clear();
        _reversedCells.Clear();
        ResultsPanel.Visibility = Visibility.Collapsed;

        try
        {
            // Both bounds are inclusive, so 5 and 30 pass; text such as "abc" or "4" throws here
            // and the catch shows the message.
            if (!int.TryParse(RowsTextBox.Text, out var rows) || rows is < 5 or > 30)
                throw new ArgumentException("Rows must be a number between 5 and 30.");

            if (!int.TryParse(ColsTextBox.Text, out var cols) || cols is < 5 or > 30)
                throw new ArgumentException("Columns must be a number between 5 and 30.");

            var words = ParseWords();
            var generator = WordSearchAlgorithms.GetGenerator(GeneratorComboBox.SelectedItem?.ToString() ?? "Backtracking");
            var options = new GenerationOptions
            {
                AllowReversePlacement = AllowReversePlacementCheckBox.IsChecked == true,
            };

            // Exceptions from the generator reach the same catch as the input checks.
            _puzzle = generator.Generate(words, rows, cols, null, options);
            RenderPuzzleGrid();
            RenderWordList();

            // Feeds the summary line, for example "12×15 grid · Backtracking · 3 reversed".
            var reversedCount = _puzzle.Placements.Count(p => p.IsReversed);
            PuzzleMetaTextBlock.Text = $"{_puzzle.Grid.Rows}×{_puzzle.Grid.Columns} grid · {generator.Name} · {reversedCount} reversed";

            SetStatus($"Puzzle generated successfully with {generator.Name}.", isError: false);
            SetHeaderStatus("Puzzle ready", success: true);
            EmptyStatePanel.Visibility = Visibility.Collapsed;
            PuzzlePanel.Visibility = Visibility.Visible;
            ExportPanel.Visibility = Visibility.Visible;
            SolveButton.IsEnabled = true;
        }
        catch (Exception ex)
        {
            // A failed generation drops the earlier puzzle as well, so the Solve and Export
            // handlers become no-ops until the next success.
            _puzzle = null;
            ShowEmptyState();
            PuzzlePanel.Visibility = Visibility.Collapsed;
            ExportPanel.Visibility = Visibility.Collapsed;
            SolveButton.IsEnabled = false;
            SetStatus(ex.Message, isError: true);
            SetHeaderStatus("Generation failed", success: false);
        }
    }

    private void SolvePuzzle_Click(object sender, RoutedEventArgs e)
    {
        if (_puzzle is null)
        {
            return;
        }

        try
        {
            var solverName = SolverComboBox.SelectedItem?.ToString() ?? "Trie";
            var solver = WordSearchAlgorithms.GetSolver(solverName);
            // The solver searches for the puzzle's own word list, not for the current contents of
            // the words text box.
            _solveResult = solver.Solve(_puzzle.Grid, _puzzle.Words, new SolveOptions
            {
                IncludeReverseWords = IncludeReverseWordsCheckBox.IsChecked == true,
            });

            // Highlights must be rebuilt before RenderPuzzleGrid, which reads _foundCells and
            // _reversedCells while it draws.
            BuildHighlights();
            RenderPuzzleGrid();
            RenderWordList();
            RenderResults();

            SetStatus($"{solver.Name} found {_solveResult.FoundWords.Count} of {_puzzle.Words.Count} words.", isError: false);
            SetHeaderStatus("Solve complete", success: true);
        }
        catch (Exception ex)
        {
            // If Solve throws, _solveResult keeps its earlier value and nothing is redrawn, so the
            // previous highlights stay on screen.
            SetStatus(ex.Message, isError: true);
            SetHeaderStatus("Solve failed", success: false);
        }
    }

    private void ExportPdf_Click(object sender, RoutedEventArgs e) =>
        Export("pdf", "PDF files (*.pdf)|*.pdf");

    private void ExportPng_Click(object sender, RoutedEventArgs e) =>
        Export("png", "PNG files (*.png)|*.png");

    private void Export(string extension, string filter)
    {
        if (_puzzle is null) return;

        var dialog = new SaveFileDialog
        {
            Filter = filter,
            FileName = $"word-search.{extension}",
            DefaultExt = extension,
        };

        // Cancelling the dialog returns without writing a file or changing the status.
        if (dialog.ShowDialog() != true) return;

        var options = new PuzzleExportOptions
        {
            Title = ExportTitleTextBox.Text,
            ShowWordList = true,
            ShowAnswerKey = ExportAnswerKeyCheckBox.IsChecked == true,
        };

        try
        {
            // Any extension other than "pdf" takes the PNG path.
            byte[] bytes = extension == "pdf"
                ? _exporter.ExportPdf(_puzzle, options)
                : _exporter.ExportPng(_puzzle, options);

            // A file locked by another program, or a folder without write access, throws here;
            // the catch below shows its message in the status banner.
            System.IO.File.WriteAllBytes(dialog.FileName, bytes);
            SetStatus($"Exported to {System.IO.Path.GetFileName(dialog.FileName)}.", isError: false);
            SetHeaderStatus("Export complete", success: true);
        }
        catch (Exception ex)
        {
            SetStatus(ex.Message, isError: true);
            SetHeaderStatus("Export failed", success: false);
        }
    }

    /// <summary>
    /// Splits on CR, LF and commas and trims each entry, so "cat, dog\r\nbird" gives cat, dog and
    /// bird; duplicates and letter case are kept.
    /// </summary>
    private List<string> ParseWords() =>
        WordsTextBox.Text
            .Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Where(w => w.Length > 0)
            .ToList();

    private void ShowEmptyState()
    {
        EmptyStatePanel.Visibility = Visibility.Visible;
        PuzzlePanel.Visibility = Visibility.Collapsed;
        ResultsPanel.Visibility = Visibility.Collapsed;
        ExportPanel.Visibility = Visibility.Collapsed;
    }

    private void RenderPuzzleGrid()
    {
        // The host's children and its row and column definitions are removed first; otherwise each
        // redraw would add to the previous grid.
        PuzzleGridHost.Children.Clear();
        PuzzleGridHost.RowDefinitions.Clear();
        PuzzleGridHost.ColumnDefinitions.Clear();

        if (_puzzle is null)
        {
            return;
        }

        // The larger dimension sets the cell size, clamped to 30–44: a 10×10 grid gives 52,
        // clamped to 44; a 15-column grid gives about 34.7; a 20×15 grid gives 26, raised to 30.
        var maxDim = Math.Max(_puzzle.Grid.Rows, _puzzle.Grid.Columns);
        var cellSize = Math.Clamp(520.0 / maxDim, 30, 44);

        for (var row = 0; row < _puzzle.Grid.Rows; row++)
            PuzzleGridHost.RowDefinitions.Add(new RowDefinition { Height = new GridLength(cellSize) });
        for (var col = 0; col < _puzzle.Grid.Columns; col++)
            PuzzleGridHost.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(cellSize) });

        for (var row = 0; row < _puzzle.Grid.Rows; row++)
        {
            for (var col = 0; col < _puzzle.Grid.Columns; col++)
            {
                // A cell can be in both sets, and the brush helpers then give it the reversed
                // style.
                var isReversed = _reversedCells.Contains((row, col));
                var isFound = _foundCells.Contains((row, col));

                // The border is 4 smaller than the track and has a 2-pixel margin on each side, so
                // it fills its cell exactly.
                var cellBorder = new Border
                {
                    Width = cellSize - 4,
                    Height = cellSize - 4,
                    CornerRadius = new CornerRadius(isFound || isReversed ? 9 : 7),
                    Background = GetCellBackground(isFound, isReversed),
                    BorderBrush = GetCellBorder(isFound, isReversed),
                    BorderThickness = new Thickness(isFound || isReversed ? 1.5 : 1),
                    Margin = new Thickness(2),
                    SnapsToDevicePixels = true,
                };

                // Cells under 34 get 13-point letters: 30-pixel cells from a 20-wide grid use 13,
                // and 34.7-pixel cells from a 15-wide grid use 15.
                var letterSize = cellSize < 34 ? 13 : 15;
                cellBorder.Child = new TextBlock
                {
                    Text = _puzzle.Grid[row, col].ToString(),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    FontFamily = new FontFamily("Cascadia Mono, Consolas, monospace"),
                    FontWeight = isFound || isReversed ? FontWeights.Bold : FontWeights.Medium,
                    FontSize = letterSize,
                    Foreground = isFound || isReversed ? Brushes.White : ThemeResources.GetBrush("TextPrimaryBrush"),
                };

                Grid.SetRow(cellBorder, row);
                Grid.SetColumn(cellBorder, col);
                PuzzleGridHost.Children.Add(cellBorder);
            }
        }
    }

    /// <summary>
    /// Reversed is checked first, so a cell in both sets gets the reversed colour.
    /// </summary>
    private static Brush GetCellBackground(bool isFound, bool isReversed)
    {
        if (isReversed) return ThemeResources.GetBrush("CellReversedBrush");
        if (isFound) return ThemeResources.GetBrush("CellFoundBrush");
        return ThemeResources.GetBrush("CellDefaultBrush");
    }

    private static Brush GetCellBorder(bool isFound, bool isReversed)
    {
        if (isReversed) return ThemeResources.GetBrush("WarningBrush");
        if (isFound) return ThemeResources.GetBrush("SuccessBrush");
        return ThemeResources.GetBrush("BorderSubtleBrush");
    }

    private void RenderWordList()
    {
        WordListPanel.Children.Clear();

        if (_puzzle is null) return;

        // Chips are sorted by word, and every puzzle word gets one whether or not it was found.
        foreach (var word in _puzzle.Words.OrderBy(w => w))
        {
            // Matching uses exact string equality; a word counts as reversed if any found entry
            // with that text has IsReversed set.
            var found = _solveResult?.FoundWords.Any(f => f.Word == word) == true;
            var reversed = _solveResult?.FoundWords.Any(f => f.Word == word && f.IsReversed) == true;

            var chip = new Border
            {
                Background = found ? ThemeResources.GetBrush("SuccessSoftBrush") : ThemeResources.GetBrush("BgElevatedBrush"),
                BorderBrush = found ? ThemeResources.GetBrush("SuccessBrush") : ThemeResources.GetBrush("BorderSubtleBrush"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(999),
                Padding = new Thickness(12, 6, 12, 6),
                Margin = new Thickness(0, 0, 8, 8),
                Opacity = found ? 1 : 0.85,
            };

            var stack = new StackPanel { Orientation = Orientation.Horizontal };
            stack.Children.Add(new TextBlock
            {
                Text = word,
                FontSize = 12,
                FontFamily = new FontFamily("Cascadia Mono, Consolas, monospace"),
                FontWeight = found ? FontWeights.SemiBold : FontWeights.Normal,
                Foreground = ThemeResources.GetBrush("TextPrimaryBrush"),
                VerticalAlignment = VerticalAlignment.Center,
            });

            if (reversed)
            {
                stack.Children.Add(new Border
                {
                    Background = ThemeResources.GetBrush("WarningSoftBrush"),
                    BorderBrush = ThemeResources.GetBrush("WarningBrush"),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(999),
                    Padding = new Thickness(6, 2, 6, 2),
                    Margin = new Thickness(8, 0, 0, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                    Child = new TextBlock
                    {
                        Text = "REV",
                        FontSize = 9,
                        FontWeight = FontWeights.Bold,
                        Foreground = ThemeResources.GetBrush("WarningBrush"),
                    },
                });
            }

            chip.Child = stack;
            WordListPanel.Children.Add(chip);
        }
    }

    private void RenderResults()
    {
        // A missing result or puzzle hides the panel, so stale statistics are never shown.
        if (_solveResult is null || _puzzle is null)
        {
            ResultsPanel.Visibility = Visibility.Collapsed;
            return;
        }

        ResultsTitleTextBlock.Text = "Results · " + _solveResult.Algorithm;
        StatFoundTextBlock.Text = $"{_solveResult.FoundWords.Count}/{_puzzle.Words.Count}";
        // Elapsed time is shown in milliseconds with two decimals and comparisons with group
        // separators, for example "1,234".
        StatTimeTextBlock.Text = $"{_solveResult.Elapsed.TotalMilliseconds:F2} ms";
        StatComparisonsTextBlock.Text = _solveResult.Comparisons.ToString("N0");

        ResultsListBox.ItemsSource = _solveResult.FoundWords.Select(found => new ResultItemViewModel
        {
            Word = found.Word,
            Details = $"Row {found.Start.Row + 1}, column {found.Start.Col + 1} · {found.Direction}",
            IsReversed = found.IsReversed,
        }).ToList();

        ResultsPanel.Visibility = Visibility.Visible;
    }

    private void BuildHighlights()
    {
        _foundCells.Clear();
        _reversedCells.Clear();

        // Without a result both sets stay empty, which draws a grid with no highlights.
        if (_solveResult is null) return;

        foreach (var found in _solveResult.FoundWords)
        {
            var position = found.Start;
            // The loop uses only the length, so the marked cells are Start plus one Offset step
            // along Direction per letter after the first; a 4-letter word covers Start and three
            // further cells.
            var placedWord = found.IsReversed ? WordHelpers.Reverse(found.Word) : found.Word;

            for (var i = 0; i < placedWord.Length; i++)
            {
                _foundCells.Add((position.Row, position.Col));
                if (found.IsReversed) _reversedCells.Add((position.Row, position.Col));

                // The step is skipped after the last letter, so position never moves past the end
                // of the word.
                if (i < placedWord.Length - 1)
                    position = position.Offset(found.Direction);
            }
        }
    }

    private void SetStatus(string message, bool isError)
    {
        StatusTextBlock.Text = message;
        // A blank or whitespace message hides the banner, while the colours below are set in
        // either case.
        StatusBanner.Visibility = string.IsNullOrWhiteSpace(message) ? Visibility.Collapsed : Visibility.Visible;

        if (isError)
        {
            StatusBanner.Background = ThemeResources.GetBrush("ErrorSoftBrush");
            StatusBanner.BorderBrush = ThemeResources.GetBrush("ErrorBrush");
            StatusTextBlock.Foreground = ThemeResources.GetBrush("ErrorBrush");
        }
        else
        {
            StatusBanner.Background = ThemeResources.GetBrush("BgElevatedBrush");
            StatusBanner.BorderBrush = ThemeResources.GetBrush("BorderSubtleBrush");
            StatusTextBlock.Foreground = ThemeResources.GetBrush("TextPrimaryBrush");
        }
    }

    private void SetHeaderStatus(string message, bool? success = null)
    {
        HeaderStatusTextBlock.Text = message;
        // With no success value the dot keeps its current colour, and only the text changes.
        if (success.HasValue)
        {
            HeaderStatusDot.Fill = success.Value
                ? ThemeResources.GetBrush("SuccessBrush")
                : ThemeResources.GetBrush("ErrorBrush");
        }
    }
}

/// <summary>
/// Looks up theme brushes by key from the application's resources; FindResource throws when a key
/// is missing, and the cast throws when the resource is not a SolidColorBrush.
/// </summary>
internal static class ThemeResources
{
    public static SolidColorBrush GetBrush(string key) =>
        (SolidColorBrush)Application.Current.FindResource(key);

    /// <summary>
    /// Returns the colour of the same keyed brush, so it fails in the same cases as GetBrush.
    /// </summary>
    public static Color GetColor(string key) => GetBrush(key).Color;
}
