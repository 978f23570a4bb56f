using WordSearch.Core;
using WordSearch.Core.GeneratorNG;
using Xunit;

namespace WordSearch.Tests;

/// <summary>Rules of the phone game's board generator that a played game meets only by chance.</summary>
public class BoardGeneratorRulesTests
{
    [Fact]
    public void A_medium_board_reverses_only_the_words_drawn_reversed_so_down_right_diagonals_read_forward()
    {
        using var list = new StreamReader(typeof(GridGenerator).Assembly.GetManifestResourceStream("WordSearch.Core.Words.en.2000.dic")!);
        var words = list.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(w => w.ToUpper()).Where(w => w.Length <= 10).ToList();

        // As the game builds it: 10 columns, 12 rows, 15 words. Medium reverses only draws below
        // 0.4, and draws of 0.6 and above go diagonally.
        for (var game = 0; game < 60; game++)
        {
            var generator = new GridGenerator(10, 12, 15, new Randomizer());
            generator.NewGame(Difficulty.Medium, words);

            foreach (var word in generator.WordList.Where(w => w.X1 > w.X0 && w.Y1 > w.Y0))
            {
                var read = new string(word.DisplayWord.Select((_, i) => generator.Grid[word.X0 + i, word.Y0 + i]).ToArray());
                Assert.Equal(word.DisplayWord, read);
            }
        }
    }
}
