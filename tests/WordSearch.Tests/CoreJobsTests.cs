/*
 * Each test reads generated puzzles back through WordSearchGrid.ReadWord, so the grid's letters
 * are checked and not just the returned placement list. Generators and solvers are fetched by
 * display name from WordSearchAlgorithms, with seeded Random instances so every layout is
 * repeatable. PDF checks run the pdfinfo and pdftotext tools, which must be on the path, and match
 * their text output. PNG checks load the bytes with ImageSharp and sample pixels at fixed
 * coordinates that assume 36-pixel cells starting at (40, 80).
 */
using System.Diagnostics;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using WordSearch.Core;
using WordSearch.Core.Common;
using WordSearch.Core.Export;
using WordSearch.Core.Models;
using Xunit;

namespace WordSearch.Tests;

/// <summary>The desktop window's jobs, through the same core calls MainWindow makes.</summary>
public class CoreJobsTests
{
    /// <summary>
    /// One word is in mixed case, so the generator's upper-casing of the word list is checked too.
    /// </summary>
    private static readonly string[] Fruit =
        ["apple", "Banana", "cherry", "grape", "lemon", "mango", "orange", "peach", "plum", "kiwi"];

    /// <summary>
    /// Reads as many letters as the word has, from the placement's start along its direction; a
    /// reversed placement reads back spelt backwards.
    /// </summary>
    private static string TextAt(WordSearchGrid grid, WordPlacement p) =>
        grid.ReadWord(p.Start, p.Direction, p.Word.Length);

    [Theory]
    [InlineData("Backtracking", false)]
    [InlineData("Backtracking", true)]
    [InlineData("Random Placement", true)]
    public void Generate_places_every_word_where_its_placement_says(string generatorName, bool reverse)
    {
        var generator = WordSearchAlgorithms.GetGenerator(generatorName);

        // With reverse on, probability 1 makes every placement reversed; with reverse off, the
        // 0.35 must have no effect, since the loop below expects no reversed placement.
        var puzzle = generator.Generate(Fruit, 12, 14, new Random(7), new GenerationOptions
        {
            AllowReversePlacement = reverse,
            ReversePlacementProbability = reverse ? 1 : 0.35,
        });

        Assert.Equal((12, 14), (puzzle.Grid.Rows, puzzle.Grid.Columns));
        Assert.Equal(Fruit.Select(w => w.ToUpperInvariant()), puzzle.Words);
        // Placements may come in any order, so both lists are sorted first; equal sorted lists
        // also mean each word is placed exactly once.
        Assert.Equal(puzzle.Words.Order(), puzzle.Placements.Select(p => p.Word).Order());
        foreach (var p in puzzle.Placements)
        {
            Assert.Equal(reverse, p.IsReversed);
            Assert.Equal(reverse ? WordHelpers.Reverse(p.Word) : p.Word, TextAt(puzzle.Grid, p));
        }

        Assert.DoesNotContain('\0', puzzle.Grid.Render());
        // '\0' marks an empty cell (see the removal test), so no '\0' and only capital letters
        // means every unused cell was filled.
        Assert.All(puzzle.Grid.Render().Replace(Environment.NewLine, ""), c => Assert.InRange(c, 'A', 'Z'));
    }

    [Theory]
    [InlineData("Brute Force")]
    [InlineData("Trie")]
    [InlineData("Hash Set Prefix")]
    public void Solve_finds_every_placed_word_and_flags_reversed_readings(string solverName)
    {
        var puzzle = WordSearchAlgorithms.GetGenerator("Backtracking")
            .Generate(Fruit, 15, 15, new Random(3), new GenerationOptions { AllowReversePlacement = true });

        var result = WordSearchAlgorithms.GetSolver(solverName)
            .Solve(puzzle.Grid, puzzle.Words, new SolveOptions { IncludeReverseWords = true });

        Assert.Equal(solverName, result.Algorithm);
        // Every placed word must be found at least once; a solver may report a word more than
        // once, which the Distinct below allows for.
        Assert.True(puzzle.Words.All(w => result.FoundWords.Any(f => f.Word == w)));
        foreach (var found in result.FoundWords)
        {
            var read = puzzle.Grid.ReadWord(found.Start, found.Direction, found.Word.Length);
            // Every find, including any chance match elsewhere, must read back from the grid
            // exactly as reported.
            Assert.Equal(found.IsReversed ? WordHelpers.Reverse(found.Word) : found.Word, read);
        }

        // In eight directions every word also reads forward from its other end, so without
        // reverse words each one is still found, none flagged.
        var forwardOnly = WordSearchAlgorithms.GetSolver(solverName)
            .Solve(puzzle.Grid, puzzle.Words, new SolveOptions { IncludeReverseWords = false });
        // Seed 3 is expected to give at least one reversed find when reverse words are included.
        Assert.Contains(result.FoundWords, f => f.IsReversed);
        Assert.DoesNotContain(forwardOnly.FoundWords, f => f.IsReversed);
        Assert.Equal(puzzle.Words.Order(), forwardOnly.FoundWords.Select(f => f.Word).Distinct().Order());
    }

    [Fact]
    public void Export_pdf_is_one_A4_page_with_title_grid_words_and_answer_key()
    {
        var puzzle = WordSearchAlgorithms.GetGenerator("Backtracking").Generate(Fruit, 15, 15, new Random(5));
        var exporter = new PuzzleExporter();

        // The out value is pdfinfo's report; the returned string is the page text from pdftotext.
        var plain = PdfText(exporter.ExportPdf(puzzle, new PuzzleExportOptions { Title = "Fruit Salad" }), out var info);
        var keyed = PdfText(exporter.ExportPdf(puzzle, new PuzzleExportOptions { Title = "Fruit Salad", ShowAnswerKey = true }), out _);

        Assert.Matches(@"Pages:\s+1\n", info);
        Assert.Matches(@"Page size:\s+595\.4 x 842 pts \(A4\)", info);
        Assert.StartsWith("Fruit Salad", plain.TrimStart());
        Assert.Contains("Find these words:", plain);
        Assert.Contains(string.Join(", ", puzzle.Words.Order()), plain);
        // Spaces and line breaks are stripped before looking for the first grid row, since the
        // layout text may space its letters out.
        Assert.Contains(new string(Enumerable.Range(0, 15).Select(c => puzzle.Grid[0, c]).ToArray()), plain.Replace(" ", "").Replace("\n", ""));
        Assert.DoesNotContain("Answer key:", plain);
        Assert.Contains("Answer key:", keyed);
        var first = puzzle.Placements.OrderBy(p => p.Word).First();
        // The key uses 1-based positions: a word starting at (0, 2) appears as "row 1, col 3",
        // with " (reversed)" after a reversed word.
        Assert.Contains($"{first.Word}{(first.IsReversed ? " (reversed)" : "")} — row {first.Start.Row + 1}, col {first.Start.Col + 1}, {first.Direction}", keyed);
    }

    [Fact]
    public void Export_png_has_the_documented_size_letters_in_cells_and_shades_answers_only_with_the_key()
    {
        var puzzle = WordSearchAlgorithms.GetGenerator("Backtracking").Generate(Fruit, 15, 15, new Random(9));
        var exporter = new PuzzleExporter();
        var answer = puzzle.Placements[0].Start;
        // The first cell in row-major order that no placement covers; index 17 maps to (17 / 15,
        // 17 % 15) = (1, 2). First throws if every cell is covered.
        var other = Enumerable.Range(0, 225).Select(i => new GridPosition(i / 15, i % 15))
            .First(cell => puzzle.Placements.All(p => !Covers(p, cell)));

        using var keyed = Image.Load<Rgba32>(exporter.ExportPng(puzzle, new PuzzleExportOptions { ShowAnswerKey = true }));
        using var plain = Image.Load<Rgba32>(exporter.ExportPng(puzzle));

        Assert.Equal((620, 808), (keyed.Width, keyed.Height));
        // Only the keyed image shades answer cells; uncovered cells, and every cell without the
        // key, keep the background colour.
        Assert.Equal(new Rgba32(255, 236, 179), CellCorner(keyed, answer));
        Assert.Equal(new Rgba32(248, 249, 250), CellCorner(keyed, other));
        Assert.Equal(new Rgba32(248, 249, 250), CellCorner(plain, answer));
        // The letter is drawn in the middle of its cell, in black.
        var centre = Enumerable.Range(-8, 16).SelectMany(dx => Enumerable.Range(-8, 16).Select(dy => plain[58 + (answer.Col * 36) + dx, 98 + (answer.Row * 36) + dy]));
        Assert.Contains(centre, p => p.R < 60 && p.G < 60 && p.B < 60);
        // The word list under the grid wraps within the grid's width instead of running off the image.
        var wordList = Enumerable.Range(620, 188).SelectMany(y => Enumerable.Range(0, 620).Where(x => plain[x, y].R < 60).Select(x => (X: x, Y: y))).ToList();
        // The grid's right edge is 40 + (15 * 36) = 580, so the words must reach near it but stay
        // left of it.
        Assert.InRange(wordList.Max(p => p.X), 500, 579);
        Assert.True(wordList.Max(p => p.Y) > 690, "the words take a second line");
    }

    [Fact]
    public void Generation_errors_have_messages_for_the_status_banner()
    {
        var generator = WordSearchAlgorithms.GetGenerator("Backtracking");

        Assert.Equal("At least one word is required. (Parameter 'words')",
            Assert.Throws<ArgumentException>(() => generator.Generate([], 10, 10)).Message);
        Assert.Contains("'ABCDEFGHIJKL'",
            Assert.Throws<InvalidOperationException>(() => generator.Generate(["cat", "abcdefghijkl"], 10, 10)).Message);
        Assert.Throws<ArgumentOutOfRangeException>(() => generator.Generate(["cat"], 0, 10));
        Assert.Contains("Backtracking, Random Placement",
            Assert.Throws<ArgumentException>(() => WordSearchAlgorithms.GetGenerator("Nope")).Message);
    }

    [Fact]
    public void Backtracking_undoes_a_placement_when_a_later_word_cannot_fit()
    {
        // Five words with no shared letters fill a 5 x 5 grid only as five parallel lines, so any
        // early row placed across an early column has to be taken back.
        string[] words = ["ABCDE", "FGHIJ", "KLMNO", "PQRST", "UVWXY"];

        for (var seed = 0; seed < 20; seed++)
        {
            var puzzle = WordSearchAlgorithms.GetGenerator("Backtracking").Generate(words, 5, 5, new Random(seed));
            // A placement that was taken back but still listed, or whose cells a later word
            // overwrote, would read back wrong here.
            Assert.All(puzzle.Placements, p => Assert.Equal(p.Word, TextAt(puzzle.Grid, p)));
        }
    }

    [Fact]
    public void Removing_a_word_keeps_the_letters_of_a_crossing_word_still_placed()
    {
        var grid = new WordSearchGrid(3, 3);
        var cat = new WordPlacement("CAT", new GridPosition(0, 0), Direction.Right);
        GridHelpers.PlaceWord(grid, "CAT", cat.Start, cat.Direction);
        // CAT runs across row 0 and COW down column 0; they share the C at (0, 0).
        GridHelpers.PlaceWord(grid, "COW", new GridPosition(0, 0), Direction.Down);

        // The remaining placements are passed in, so cells they still use keep their letters.
        GridHelpers.RemoveWord(grid, "COW", new GridPosition(0, 0), Direction.Down, [cat]);

        Assert.Equal("CAT", TextAt(grid, cat));
        // Only the cells that COW alone used go back to '\0'.
        Assert.Equal("C\0\0", grid.ReadWord(new GridPosition(0, 0), Direction.Down, 3));
    }

    /// <summary>
    /// Walks the placement one cell at a time from its start, for as many steps as the word has
    /// letters.
    /// </summary>
    private static bool Covers(WordPlacement p, GridPosition cell)
    {
        var pos = p.Start;
        for (var i = 0; i < p.Word.Length; i++, pos = pos.Offset(p.Direction))
        {
            if (pos == cell)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Samples 4 pixels in from the top-left corner of a 36-pixel cell whose grid starts at (40,
    /// 80); cell (1, 2) samples (116, 120).
    /// </summary>
    private static Rgba32 CellCorner(Image<Rgba32> image, GridPosition cell) =>
        image[40 + (cell.Col * 36) + 4, 80 + (cell.Row * 36) + 4];

    private static string PdfText(byte[] pdf, out string info)
    {
        var path = Path.GetTempFileName();
        File.WriteAllBytes(path, pdf);
        info = Run("pdfinfo", path);
        // -layout keeps the page's text positions, and "-" sends the text to standard output.
        return Run("pdftotext", $"-layout {path} -");
    }

    private static string Run(string tool, string args)
    {
        using var process = Process.Start(new ProcessStartInfo(tool, args) { RedirectStandardOutput = true })!;
        // Output is read to the end before WaitForExit, so a full output pipe cannot block the
        // tool.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
