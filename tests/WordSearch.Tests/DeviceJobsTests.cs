/*
 * Drives the phone game through Phone: tests act with Tap, Drag, Back, Answer and Wait and assert
 * on the text that Screen returns. Every test body runs inside OnDevice on a thread of its own,
 * and a failure there is rethrown on the test thread. Saved settings and scores live in files
 * under a data folder of the test's own, so a second Phone started on it sees earlier changes and
 * WriteScores can seed scores before the first start. Tests that play read the board through
 * BoardRows, solve it with the core TrieSolver and replay each answer as a drag.
 */
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using Shared.Portable.Settings;
using WordSearch.Core.Models;
using WordSearch.Core.Settings;
using WordSearch.Core.Solving;
using WordSearch.Device;
using Xunit;

namespace WordSearch.Tests;

/// <summary>The phone game's jobs, each from the launcher activity on the device stand-in.</summary>
public sealed class DeviceJobsTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own data folder and no saved
    /// state leaks between tests.
    /// </summary>
    private readonly string _data = Path.Combine(Path.GetTempPath(), "wordsearch-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        // Directory.Delete throws on a missing folder, and a test need not have created it.
        if (Directory.Exists(_data))
        {
            Directory.Delete(_data, true);
        }
    }

    [Fact]
    public void Start_shows_the_splash_then_the_home_page() => OnDevice(() =>
    {
        var phone = Start();
        var screen = phone.Screen();

        Assert.StartsWith("=== Word Search ===", screen);
        Assert.Contains("toolbar: Rate  menu: About | Contact", screen);
        Assert.Contains("Start   Level   Easy   Word lists   English", screen);
        Assert.Contains("Settings", screen);
        Assert.Contains("Highscore", screen);
        Assert.Contains("Trophies", screen);
        // Fresh data holds no finished game, so no last score is shown.
        Assert.DoesNotContain("Last score", screen);

        // NoHistory kept the splash off the back stack: back on home ends the app.
        phone.Back();
        Assert.False(phone.IsRunning);
    });

    [Fact]
    public void Settings_unlock_customize_and_are_kept_after_a_restart() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Settings");
        // Taken on first opening, before any tap, so the toast and the off state come from that
        // moment.
        var settings = phone.Screen();
        phone.Tap("Difficult");
        phone.Tap("Light background");
        phone.Tap("English");
        Assert.Contains("English : off", phone.Screen());
        // English is turned off and back on, so its saved state is the last one set.
        phone.Tap("English");
        phone.Back();
        var home = phone.Screen();
        phone.Quit();

        // A new Phone on the same data folder stands for a restart.
        var again = Start();
        var restarted = again.Screen();
        again.Tap("Settings");
        var kept = again.Screen();
        // The Android head's settings store keeps a boolean or an integer with its type.
        var store = (ISettingManager)Activator.CreateInstance(Type.GetType("WordSearch.SettingsManagerAndroid, WordSearch.Droid")!, new Android.Content.Context())!;
        store.SetSetting("Sound", true);
        store.SetSetting("Level", 3);

        Assert.Contains("toast: Trophy unlocked: Customize", settings);
        Assert.Contains("Difficult: off", settings);
        Assert.Contains("Level   Difficult", home);
        Assert.Contains("Level   Difficult   Word lists   English", restarted);
        Assert.Contains("Difficult: on", kept);
        Assert.Contains("Light background: on", kept);
        Assert.Contains("English : on", kept);
        // The Customize toast appears only on the first opening, so its unlocked state was kept
        // across the restart.
        Assert.DoesNotContain("toast:", kept);
        // The defaults false and 0 would come back if a stored value lost its type.
        Assert.Equal((true, 3), (store.GetSetting("Sound", false), store.GetSetting("Level", 0)));
    });

    [Fact]
    public void Easy_game_finds_words_by_dragging_and_ends_with_a_score() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Start");
        var board = WaitForBoard(phone);
        var words = WordsToFind(board);
        var rows = phone.BoardRows()!;
        Assert.Equal(12, rows.Length);
        // An easy board has 12 rows of 10 letters.
        Assert.All(rows, row => Assert.Equal(10, row.Length));
        var finds = Solve(phone, words);
        // Solve gives one find per word, so equal sorted lists mean every listed word was found.
        Assert.Equal(words.Order(), finds.Select(f => f.Word).Order());

        var first = finds[0];
        // Drag takes column before row; this drag from the corner is not expected to spell a word.
        phone.Drag(0, 0, 1, 2);
        // A word is read from where the drag starts, so a drag from its last letter finds nothing.
        phone.Drag(first.To.Col, first.To.Row, first.From.Col, first.From.Row);
        Assert.DoesNotContain("lines:", phone.Screen());
        Assert.Contains(first.Word, WordsToFind(phone.Screen()));

        Drag(phone, first);
        var found = phone.Screen();
        // A found word is drawn as a line from (column, row) to (column, row).
        Assert.Contains($"lines: ({first.From.Col},{first.From.Row})-({first.To.Col},{first.To.Row})", found);
        Assert.DoesNotContain(first.Word, WordsToFind(found));
        Assert.Contains("Trophy unlocked:   Newbie", found);
        phone.Wait(1.2);
        var (time, score) = Clock(phone.Screen());
        phone.Wait(1.1);
        var (laterTime, laterScore) = Clock(phone.Screen());
        // With over a second between reads, the clock must advance while the live score drops.
        Assert.True(laterTime > time && laterScore < score, $"{time} {score} {laterTime} {laterScore}");

        foreach (var find in finds.Skip(1))
        {
            Drag(phone, find);
        }

        var animated = false;
        // Polls up to 25 times at 0.2 s, about 5 s in all, for the end-of-game animation.
        for (var i = 0; i < 25 && !animated; i++)
        {
            phone.Wait(0.2);
            animated = phone.Screen().Contains("(letters animating)");
        }

        Assert.True(animated);
        // After the animation the game returns to the home page.
        phone.Wait(3);
        var home = phone.Screen();
        var lastScore = int.Parse(Regex.Match(home, @"Last score\s+(\d+)").Groups[1].Value);
        var finished = Regex.Match(home, @"event: Game finished Score=(\d+), WordScore=(\d+)");
        Assert.StartsWith("=== Word Search ===", home);
        Assert.True(finished.Success, home);
        // Easy words run right or down only, so each letter scores 17.
        Assert.Equal(17 * words.Sum(w => w.Length), int.Parse(finished.Groups[2].Value));
        // The last score on home is Score plus WordScore from the finish event.
        Assert.Equal(lastScore, int.Parse(finished.Groups[1].Value) + int.Parse(finished.Groups[2].Value));

        phone.Tap("Highscore");
        // With fresh data this game is the only score, so it is first.
        Assert.Contains($"1.   {lastScore}", phone.Screen());
    });

    [Fact]
    public void Hard_game_hides_fifteen_words_diagonally_and_reversed_too() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Settings");
        phone.Tap("Difficult");
        phone.Tap("Light background");
        phone.Back();
        string board;
        List<string> words;
        List<Find> finds;
        // Counts boards played; after five the loop stops even without a diagonal word, and the
        // assertions below decide.
        var games = 0;
        do
        {
            // Each word runs diagonally only by chance, so an odd board has none: the game is
            // left and a new one started, a few times at most.
            if (games++ > 0)
            {
                phone.Back();
                // Back opens the quit dialog, and Yes returns home so Start can begin a new game.
                phone.Answer("Yes");
            }

            phone.Tap("Start");
            board = WaitForBoard(phone);
            words = WordsToFind(board);
            finds = Solve(phone, words);
        }
        while (games < 5 && !finds.Any(f => f.From.Row != f.To.Row && f.From.Col != f.To.Col));

        Assert.Contains("board (light background):", board);
        Assert.Equal(15, words.Count);
        Assert.Equal(words.Order(), finds.Select(f => f.Word).Order());
        Assert.Contains(finds, f => f.From.Row != f.To.Row && f.From.Col != f.To.Col);
        // From after To in a row or column means a word reads up or left, however the solver
        // reports its reading.
        Assert.Contains(finds, f => f.From.Row > f.To.Row || f.From.Col > f.To.Col);

        var diagonal = finds.First(f => f.From.Row != f.To.Row && f.From.Col != f.To.Col);
        Drag(phone, diagonal);
        var screen = phone.Screen();
        Assert.Contains($"lines: ({diagonal.From.Col},{diagonal.From.Row})-({diagonal.To.Col},{diagonal.To.Row})", screen);
        Assert.DoesNotContain(diagonal.Word, WordsToFind(screen));
    });

    [Fact]
    public void Back_during_a_game_asks_before_quitting() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Start");
        var board = WaitForBoard(phone);

        phone.Back();
        Assert.Contains("[dialog] Word Search: Quit this game?  buttons: [Yes] | [No]", phone.Screen());
        phone.Answer("No");
        // No keeps the same game: its word list is compared with the first one below.
        var stayed = phone.Screen();
        phone.Back();
        phone.Answer("Yes");
        var home = phone.Screen();

        Assert.Equal(WordsToFind(board), WordsToFind(stayed));
        Assert.DoesNotContain("[dialog]", stayed);
        Assert.StartsWith("=== Word Search ===", home);
        // After quitting, no board is shown.
        Assert.Null(phone.BoardRows());
    });

    [Fact]
    public void Wiki_shows_its_hint_then_opens_the_words_pages() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Start");
        var words = WordsToFind(WaitForBoard(phone));
        var finds = Solve(phone, words);

        phone.Tap("wiki.png");
        // Before any word is found, the wiki button shows a hint instead of opening a page.
        Assert.Contains("[dialog] : Find a word first, then tap here to look it up.  buttons: [OK]", phone.Screen());
        phone.Answer("OK");
        Drag(phone, finds[0]);
        phone.Tap("wiki.png");
        var afterFind = phone.Screen();
        // Tapping a word in the list opens that word's page, in lower case.
        phone.Tap(finds[1].Word);
        var tapped = phone.Screen();
        // The Curiosity trophy notice is only checked after this wait.
        phone.Wait(2.2);
        var notified = phone.Screen();

        Assert.Contains($"opened: http://en.wiktionary.org/wiki/{finds[0].Word.ToLowerInvariant()}", afterFind);
        Assert.Contains($"opened: http://en.wiktionary.org/wiki/{finds[1].Word.ToLowerInvariant()}", tapped);
        Assert.Contains("Trophy unlocked:   Curiosity", notified);
    });

    [Fact]
    public void The_fifth_score_asks_for_a_rating_and_the_highscores_mark_the_last_one() => OnDevice(() =>
    {
        // Four saved scores make this game's score the fifth, which brings the rating question.
        WriteScores(12000, 3000, 2000, 1000);
        var phone = Start();
        var score = PlayEasyGame(phone);
        var asked = phone.Screen();
        phone.Answer("No");
        var declined = phone.Screen();
        phone.Tap("Highscore");
        // Highscore entries are the lines starting with a bullet.
        var list = phone.Screen().Split(Environment.NewLine).Where(l => l.StartsWith("  • ")).ToList();

        Assert.Contains("[dialog] Rate this game: Do you enjoy the game? Please rate it in the store.  buttons: [Yes] | [No]", asked);
        Assert.DoesNotContain("opened:", declined);
        Assert.Equal(5, list.Count);
        // The second field, split on three spaces, is the score value, and the list must be sorted
        // from high to low.
        var values = list.Select(l => int.Parse(l.Split("   ")[1])).ToList();
        Assert.Equal(values.OrderDescending(), values);
        // Only the line holding this game's score carries the highlight colour; every other line
        // is white.
        Assert.All(list, l => Assert.EndsWith(l.Contains($"   {score}   ") ? "(#FF007ACC)" : "(#FFFFFFFF)", l));
        Assert.StartsWith("  • 1.   12000   ", list[0]);
    });

    [Fact]
    public void Rating_yes_rate_and_contact_open_the_store_and_the_mail() => OnDevice(() =>
    {
        // Again four saved scores, so the game played here asks for a rating and Yes opens the
        // store.
        WriteScores(1000, 1000, 1000, 1000);
        var phone = Start();
        phone.Tap("Rate");
        var rate = phone.Screen();
        phone.Tap("Contact");
        var contact = phone.Screen();
        PlayEasyGame(phone);
        phone.Answer("Yes");

        Assert.Contains("opened: market://details?id=org.example.wordsearch", rate);
        Assert.Contains("opened: mailto:feedback@example.com?subject=Feedback: Word Search W10", contact);
        Assert.Contains("opened: market://details?id=org.example.wordsearch", phone.Screen());
    });

    [Fact]
    public void Trophies_list_all_twelve_with_the_unlocked_ones() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("Settings");
        // Opening Settings unlocks Customize, which must be the only active trophy, listed third.
        phone.Back();
        phone.Tap("Trophies");
        var list = phone.Screen().Split(Environment.NewLine).Where(l => l.StartsWith("  • ")).ToList();

        Assert.Equal(12, list.Count);
        Assert.Equal("  • Customize   Open the settings   active", list[2]);
        Assert.Single(list, l => l.EndsWith("   active"));
        Assert.Contains("  • 10000 points   Score 10000 points in one game   inactive", list);
    });

    [Fact]
    public void About_has_two_tabs_whose_addresses_open() => OnDevice(() =>
    {
        var phone = Start();
        phone.Tap("About");
        var about = phone.Screen();
        phone.Tap("feedback@example.com");
        var mail = phone.Screen();
        phone.Tap("https://www.example.com/");
        var web = phone.Screen();
        phone.Tap("Privacy");

        Assert.Contains("tabs: [About] | Privacy", about);
        Assert.Contains("opened: mailto:feedback@example.com", mail);
        Assert.Contains("opened: https://www.example.com/", web);
        Assert.Contains("tabs: About | [Privacy]", phone.Screen());
    });

    /// <summary>Runs the steps on a thread of their own, which the device takes as its UI thread.</summary>
    private static void OnDevice(Action steps)
    {
        Exception? failure = null;
        // An unhandled exception on a thread ends the whole process, so it is caught here and
        // stored for the test thread.
        var thread = new Thread(() =>
        {
            try
            {
                steps();
            }
            catch (Exception e)
            {
                failure = e;
            }
        });
        thread.Start();
        thread.Join();
        if (failure != null)
        {
            // ExceptionDispatchInfo rethrows the exception with its original stack trace.
            ExceptionDispatchInfo.Throw(failure);
        }
    }

    private Phone Start()
    {
        // Each call makes a new Phone on this test's folder, so calling Start twice is a restart.
        var phone = new Phone(_data);
        phone.Start();
        return phone;
    }

    /// <summary>Scores saved before, in the form the game saves its settings.</summary>
    private void WriteScores(params int[] scores)
    {
        // Places run 1, 2, … in the order given, so scores are passed highest first.
        var model = new SettingsModel { ScoreEasy = scores.Select((s, i) => new Score { Place = i + 1, Value = s, Date = "1/2/2026" }).ToList() };
        using var xml = new StringWriter();
        new XmlSerializer(typeof(SettingsModel)).Serialize(xml, model);
        // Written where Android keeps an app's shared preferences: a map with one string entry,
        // named Settings, holding the serialized settings.
        var file = Path.Combine(_data, "shared_prefs", "org.example.wordsearch_preferences.xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        new XElement("map", new XElement("string", new XAttribute("name", "Settings"), xml.ToString())).Save(file);
    }

    private static int PlayEasyGame(Phone phone)
    {
        phone.Tap("Start");
        foreach (var find in Solve(phone, WordsToFind(WaitForBoard(phone))))
        {
            Drag(phone, find);
        }

        // Starts unmatched; if home never shows in 60 polls of 0.25 s, the empty group makes
        // int.Parse throw and the test fails.
        var home = Match.Empty;
        for (var i = 0; i < 60 && !home.Success; i++)
        {
            phone.Wait(0.25);
            home = Regex.Match(phone.Screen(), @"Last score\s+(\d+)");
        }

        return int.Parse(home.Groups[1].Value);
    }

    /// <summary>The game's clock in seconds and its live score.</summary>
    private static (int Seconds, int Score) Clock(string screen)
    {
        // "Time: 1:05   Score: 900" gives (60 + 5, 900) = (65, 900).
        var clock = Regex.Match(screen, @"Time:\s+(\d+):(\d\d)\s+Score:\s+(\d+)");
        Assert.True(clock.Success, screen);
        return ((int.Parse(clock.Groups[1].Value) * 60) + int.Parse(clock.Groups[2].Value), int.Parse(clock.Groups[3].Value));
    }

    private static string WaitForBoard(Phone phone)
    {
        // Waits, up to 120 polls of 0.25 s, until BoardRows has a non-empty first row, then 0.3 s
        // more before reading the screen; after the last poll the screen is returned anyway.
        for (var i = 0; i < 120 && phone.BoardRows() is not [{ Length: > 0 }, ..]; i++)
        {
            phone.Wait(0.25);
        }

        phone.Wait(0.3);
        return phone.Screen();
    }

    /// <summary>The words to find, on the line under the board page's title.</summary>
    private static List<string> WordsToFind(string screen) =>
        screen.Split(Environment.NewLine)[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();

    /// <summary>
    /// From is where the drag starts, the word's first letter; To is its last letter.
    /// </summary>
    private sealed record Find(string Word, GridPosition From, GridPosition To);

    /// <summary>Finds the words on the board with the core's solver, each as a drag from its first letter to its last.</summary>
    private static List<Find> Solve(Phone phone, List<string> words)
    {
        var rows = phone.BoardRows()!;
        // The rows are copied into a char[,] because WordSearchGrid is built from one.
        var cells = new char[rows.Length, rows[0].Length];
        for (var r = 0; r < rows.Length; r++)
        {
            for (var c = 0; c < rows[r].Length; c++)
            {
                cells[r, c] = rows[r][c];
            }
        }

        return new TrieSolver().Solve(new WordSearchGrid(cells), words).FoundWords
            .GroupBy(f => f.Word)
            // A short word may also turn up by chance elsewhere: the one read right or down wins.
            .Select(g => g.OrderBy(f => f.IsReversed || f.Direction is not (Direction.Right or Direction.Down)).First())
            .Select(f =>
            {
                var end = f.Start;
                // Takes one step fewer than the word's length: a four-letter word ends three steps
                // along its direction from Start.
                for (var i = 1; i < f.Word.Length; i++)
                {
                    end = end.Offset(f.Direction);
                }

                // A reversed reading spells the word backwards from Start, so the word begins at
                // the end cell and the drag runs from there back to Start.
                return f.IsReversed ? new Find(f.Word, end, f.Start) : new Find(f.Word, f.Start, end);
            })
            .ToList();
    }

    /// <summary>
    /// Phone.Drag takes each point as column, then row.
    /// </summary>
    private static void Drag(Phone phone, Find find) => phone.Drag(find.From.Col, find.From.Row, find.To.Col, find.To.Row);
}
