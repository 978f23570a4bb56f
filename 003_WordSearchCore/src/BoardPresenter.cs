/*
 * Runs one word-search game: it builds a letter grid with its own random placer or with
 * GridGenerator, times and scores play, and turns pointer strokes into found words. CreateGrid
 * runs generation on a pool task under a cancellable token, and BeginGame then shows the grid,
 * saves state and starts the one-second timer, while NavigatedTo instead resumes a complete saved
 * CurrentGame. Strokes pass from ManipulationStarted through ManipulationDelta or
 * ManipulationCompleted into TouchUp and CheckWord, which reads letters from grid[column][row]
 * between the cells under the stroke's ends. Each found word raises _wordScore, joins logPoints
 * and is persisted through SaveState, and emptying WordsToFind ends the game in OnFinished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Achievements;
using WordSearch.Core.GeneratorNG;
using WordSearch.Core.Resources;
using WordSearch.Core.Settings;
namespace WordSearch.Core
{
    public class BoardPresenter
    {
        public BoardMetrics BoardMetrics { get; private set; }
        /// <summary>
        /// Strokes of found words, holding both pixel ends and cell indices; saved into CurrentGame
        /// and rescaled by RedrawLog when the board size changes.
        /// </summary>
        public List<LogPoint> logPoints = new List<LogPoint>();
        /// <summary>
        /// Strokes still being dragged, one per pointer id so several fingers can draw at once; an
        /// entry leaves when its stroke ends or completes a word.
        /// </summary>
        private readonly Dictionary<int, LogPoint> _activeLine = new Dictionary<int, LogPoint>();
        private readonly int _columns;
        private readonly int _rows;
        private readonly int _numWords;
        private readonly IBoardView _view;
        /// <summary>
        /// Letters indexed as grid[column][row]; a space marks a free cell only while
        /// generatePuzzle is placing words.
        /// </summary>
        private char[][] grid;
        /// <summary>
        /// Token of the current generation run, checked inside the placement loops and again before
        /// BeginGame.
        /// </summary>
        private CancellationToken ct;
        private SettingsViewModel _settings;
        private readonly Shared.Portable.Settings.ISuspensionManager _suspensionManager;
        /// <summary>
        /// Set by StopTimer; TimerMethod reads it once per second and leaves its loop.
        /// </summary>
        private bool _timerExit;
        /// <summary>
        /// Seconds played; drives the time score and is saved and restored with the game.
        /// </summary>
        private int _timeCounter;
        private CancellationTokenSource tokenSource;
        /// <summary>
        /// Board size in pixels from the last ManipulationStarted or RedrawLog; every pixel-to-cell
        /// conversion divides by it, so it must be set before a stroke is checked.
        /// </summary>
        private double _actualHeight;
        private double _actualWidth;
        /// <summary>
        /// Time-based part of the score, recomputed each second; _wordScore holds the summed
        /// bonuses of found words.
        /// </summary>
        private int _score;
        private int _wordScore;
        private IAchievementService _achievementsSvc;
        private GameBoardViewModel _viewModel;
        private readonly IGlobalNavigation _globalNavigation;
        private readonly IInterstitialAdService _interstitialAd;
        private IRandomizer _generator;
        private readonly IBoardViewPage _page;
        public BoardPresenter(BoardMetrics boardMetrics, int numWords, IBoardView view, SettingsViewModel settings, Shared.Portable.Settings.ISuspensionManager suspensionManager, IAchievementService achievementsSvc, IRandomizer randomizer, IBoardViewPage page, GameBoardViewModel viewModel, IGlobalNavigation globalNavigation, IInterstitialAdService interstitialAd)
        {
            BoardMetrics = boardMetrics;
            _generator = randomizer;
            _page = page;
            _viewModel = viewModel;
            _globalNavigation = globalNavigation;
            _interstitialAd = interstitialAd;
            _columns = BoardMetrics.Columns;
            _rows = BoardMetrics.Rows;
            _numWords = numWords;
            _view = view;
            _settings = settings;
            _suspensionManager = suspensionManager;
            // The background is applied at construction, before any grid exists.
            _view.ApplyBackground(_settings.Background);
            _achievementsSvc = achievementsSvc;
        }
        /// <summary>
        /// Builds the grid with GridGenerator at Medium difficulty from the same filtered word
        /// list; gen.Grid is indexed [row, column], so the copy loop below transposes it into
        /// grid[column][row].
        /// </summary>
        private void generateDifficultPuzzle()
        {
            grid = new char[_columns][];
            for (int i = 0; i < _columns; i++)
            {
                grid[i] = new char[_rows];
            }
            var wordList = GetWordList();
            GridGenerator gen = new GridGenerator(ct, _columns, _rows, _numWords, _generator);
            try
            {
                gen.NewGame(Difficulty.Medium, wordList, false);
            }
            catch (Exception)
            {
                throw;
            }
            for (int r = 0; r < _rows; r++)
            {
                for (int c = 0; c < _columns; c++)
                {
                    grid[c][r] = gen.Grid[r, c];
                }
            }
            // The player sees the generator's display forms, and CheckWord matches strokes against
            // exactly these strings.
            _viewModel.WordsToFind = new ObservableCollection<string>(gen.WordList.Select(w => w.DisplayWord));
        }
        /// <summary>
        /// Reads each selected word list from the assembly's embedded resources, one word per line,
        /// keeping uppercased words no longer than the smaller board side; on a 12-column, 10-row
        /// board only words up to 10 letters remain, so each kept word fits both across and down. A
        /// word present in several lists is kept once per list.
        /// </summary>
        private List<string> GetWordList()
        {
            var assembly = typeof(BoardPresenter).GetTypeInfo().Assembly;
            List<string> words = new List<string>();
            // Refreshes the selection flags before they are filtered below.
            _settings.LoadSelectedLists();
            var maxWordLen = Math.Min(_columns, _rows);
            foreach (var wordList in _settings.WordLists.Where(wl => wl.IsSelected))
            {
                var stream = assembly.GetManifestResourceStream(wordList.FileName);
                // A selected list whose resource is absent is replaced by a fixed embedded list,
                // so it still contributes words.
                if (stream == null)
                {
                    //Falling back to default
                    stream = assembly.GetManifestResourceStream("WordSearch.Words.en.23047.dic");
                }
                using var sr = new System.IO.StreamReader(stream);
                while (!sr.EndOfStream)
                {
                    var w = sr.ReadLine();
                    if (w != null && w.Length <= maxWordLen)
                    {
                        words.Add(w.ToUpper());
                    }
                }
            }
            return words;
        }
        /// <summary>
        /// Easy placement: each word runs left to right or top to bottom and may cross an earlier
        /// word only where the letters agree.
        /// </summary>
        private void generatePuzzle()
        {
            List<string> wordsUsedInPuzzle = new List<string>();
            grid = new char[_columns][];
            for (int i = 0; i < _columns; i++)
            {
                grid[i] = new char[_rows];
            }
            // Spaces mark free cells so the placement checks can tell them from letters; the
            // random fill at the end replaces them.
            for (int c = 0; c < _columns; c++)
            {
                for (int r = 0; r < _rows; r++)
                {
                    grid[c][r] = ' ';
                }
            }
            var words = GetWordList();
            // Each pass places exactly one new word, redrawing random words and positions until
            // one fits; a word list with fewer distinct fitting words than _numWords keeps it
            // drawing until the token stops it.
            for (int i = 0; i < _numWords; i++)
            {
                ct.ThrowIfCancellationRequested();
                bool wasPlaced = false;
                do
                {
                    ct.ThrowIfCancellationRequested();
                    int rand = _generator.Next(words.Count);
                    string word = words[rand].ToUpper();
                    // A word already in the puzzle is skipped, so no word appears twice.
                    if (!wordsUsedInPuzzle.Contains(word))
                    {
                        int randColumn = _generator.Next(_columns);
                        int randRow = _generator.Next(_rows);

                        if (_generator.Next(2) == 0)  // vertical word
                        {
                            // Fit check for a vertical word: a 4-letter word starting at row 6 of
                            // 10 rows fits because 6 + 4 = 10, while starting at row 7 it is
                            // rejected and a new draw follows.
                            if (randRow + word.Length <= _rows)
                            {
                                int j = 0;
                                for (int r = randRow; r < randRow + word.Length; r++)
                                {
                                    // A cell is usable if it is free or already holds the same
                                    // letter, which lets words share a crossing letter; wasPlaced
                                    // ends true only when every cell passes.
                                    if (!(grid[randColumn][r] == ' ' || grid[randColumn][r] == word[j]))
                                    {
                                        wasPlaced = false;
                                        break;
                                    }
                                    
                                    wasPlaced = true;
                                    j++;
                                }
                                if (wasPlaced)
                                {
                                    // Letters are written only after the whole span passed, so a
                                    // rejected word leaves the grid untouched.
                                    j = 0;
                                    for (int r = randRow; r < randRow + word.Length; r++)
                                    {
                                        grid[randColumn][r] = word[j];
                                        j++;
                                    }
                                    wordsUsedInPuzzle.Add(word);  // used so we don't use it more than once
                                }
                            }
                        }
                        else  // horizontal word
                        {
                            // Same fit rule across the columns: the word must end at or before the
                            // last column.
                            if (randColumn + word.Length <= _columns)
                            {
                                int j = 0;
                                for (int c = randColumn; c < randColumn + word.Length; c++)
                                {
                                    ct.ThrowIfCancellationRequested();
                                    if (!(grid[c][randRow] == ' ' || grid[c][randRow] == word[j]))
                                    {
                                        wasPlaced = false;
                                        break;
                                    }

                                    wasPlaced = true;
                                    j++;
                                }
                                if (wasPlaced)
                                {
                                    j = 0;
                                    for (int c = randColumn; c < randColumn + word.Length; c++)
                                    {
                                        grid[c][randRow] = word[j];
                                        j++;
                                    }
                                    wordsUsedInPuzzle.Add(word);  // used so we don't use it more than once
                                }
                            }
                        }
                    }
                } while (wasPlaced == false);
            }
            // Found-word list is sorted alphabetically, then every cell still holding a space
            // takes a letter from the randomizer.
            _viewModel.WordsToFind = new ObservableCollection<string>(wordsUsedInPuzzle.OrderBy(w => w));
            for (int column = 0; column < _columns; column++)
            {
                for (int row = 0; row < _rows; row++)
                {
                    if (grid[column][row] == ' ')
                    {
                        grid[column][row] = _generator.GetChar();
                    }
                }
            }
        }
        /// <summary>
        /// Called when the page is shown: a fresh grid is generated unless the saved CurrentGame
        /// has a grid, a word list and strokes.
        /// </summary>
        public void NavigatedTo()
        {
            _interstitialAd.Load();
            if(_settings.CurrentGame == null || _settings.CurrentGame.Grid == null || _settings.CurrentGame.WordsToFind == null || _settings.CurrentGame.LogPoints == null)
            {
                CreateGrid();
            }
            else
            {
                // grid is already set when this presenter still holds the game in memory, so the
                // saved copy is loaded only once.
                if (grid == null)
                {
                    grid = _settings.CurrentGame.Grid;
                    _viewModel.WordsToFind = new ObservableCollection<string>(_settings.CurrentGame.WordsToFind);
                    logPoints = _settings.CurrentGame.LogPoints;
                    _timeCounter = _settings.CurrentGame.TimeCounter;
                    _wordScore = _settings.CurrentGame.WordScore;
                    _view.PrepareGrid();
                    // Fields are restored first because BeginGame calls NewCurrentGame and
                    // SaveState then writes these fields back.
                    BeginGame();
                }
            }
        }
        public void InAnimationCompleted()
        {
            _view.RedrawLog();
        }

        /// <summary>
        /// Being async void, it returns to its caller at the first await, and the remaining steps
        /// run as the awaits complete.
        /// </summary>
        private async void CreateGrid()
        {
            _page.ShowProgress();
            _view.ClearLog();
            _view.PrepareGrid();
            // The source is cancelled after the five-minute wait below, or when the page is left,
            // which also bounds the retry loop in generatePuzzle.
            tokenSource = new CancellationTokenSource();
            ct = tokenSource.Token;

            // Generation runs off the calling thread; passing ct keeps the task from running at
            // all if the token is cancelled before it starts.
            var generation = Task.Factory.StartNew(bw_DoWork, ct);
            // Waits on a pool thread so the UI thread is not blocked during generation; only the
            // wait times out, so a worker that has not finished by then is always reported below.
            await Task.Factory.StartNew(() =>
            {
                generation.Wait(TimeSpan.FromSeconds(300));
            });
            // Attached after the wait, so a task that already finished runs it at once; a faulted
            // generation is rethrown wrapped in an exception that keeps the original as its inner
            // exception.
            generation.ContinueWith(t => { bw_RunWorkerCompleted(t); });
            // Still running after the wait: cancelling makes the placement loops throw at their
            // next check, and the page reports the timeout and navigates back.
            if (!generation.IsCompleted)
            {
                tokenSource.Cancel();
                await _page.ShowMessage(Res.CanceledGen);
                _page.GoBack();
            }
        }

        private void bw_RunWorkerCompleted(Task t)
        {
            if (t.IsFaulted)
            {
                throw new Exception("Cannot create grid", t.Exception);
            }
        }

        /// <summary>
        /// Runs on the pool task from CreateGrid; the IsEasy setting picks the generator.
        /// </summary>
        private void bw_DoWork()
        {
            // Cancellation is swallowed so the task ends without a fault and bw_RunWorkerCompleted
            // stays quiet; any other exception faults the task.
            try
            {
                if (_settings.IsEasy)
                {
                    generatePuzzle();
                }
                else
                {
                    generateDifficultPuzzle();
                }
                _timeCounter = 0;
                if(!ct.IsCancellationRequested)
                {
                    // Checked after generation so a run that finished after the page was left, or
                    // after the wait timed out, does not show its grid.
                    BeginGame();
                }
            }
            catch(OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Shared end of the new and restored paths; NewCurrentGame comes before SaveState because
        /// SaveState clears the stored session when CurrentGame is null.
        /// </summary>
        private void BeginGame()
        {
            _settings.NewCurrentGame();
            _page.HideProgress();
            _view.ShowChars(grid);
            _viewModel.ShowWords();
            SaveState();
            StartTimer();
        }

        /// <summary>
        /// Clears the exit flag and starts a loop that ticks once per second until StopTimer; each
        /// call starts its own loop.
        /// </summary>
        public void StartTimer()
        {
            _timerExit = false;
            Task.Factory.StartNew(TimerMethod);
        }
        private async void TimerMethod()
        {
            var interval = TimeSpan.FromSeconds(1);
            await Task.Delay(interval);
            while(!_timerExit)
            {
                _timeCounter++;
                // Time score falls 100 points per second from 10000 in easy mode or 20000
                // otherwise and stops at zero: 45 seconds in easy mode gives 5500, and from 100
                // seconds on (200 in the harder mode) it is 0.
                var calcScore = ((_settings.IsEasy ? 10000 : 20000)) - (_timeCounter * 100);
                if (calcScore < 0)
                    calcScore = 0;
                _score = calcScore;
                // Shown score is the time score plus all word bonuses; elapsed time shows minutes
                // and two-digit seconds, so 75 seconds reads 1:15.
                _viewModel.LiveScore = " " + (_score + _wordScore);
                _viewModel.TimeElapsed = " " + TimeSpan.FromSeconds(_timeCounter).ToString(@"m\:ss");
                await Task.Delay(interval);
            }
        }

        /// <summary>
        /// Called when a game begins and after each found word, so the stored time is the counter
        /// at the last save, not the live value.
        /// </summary>
        private void SaveState()
        {
            if(_settings.CurrentGame != null)
            {
                _settings.CurrentGame.Grid = grid;
                _settings.CurrentGame.WordScore = _wordScore;
                _settings.CurrentGame.TimeCounter = _timeCounter;
                _settings.CurrentGame.LogPoints = logPoints;
                _settings.CurrentGame.WordsToFind = _viewModel.WordsToFind.ToList();
                _suspensionManager.SetSessionState(CurrentGame.SupsensionKey, _settings.CurrentGame);
            }
            else
            {
                // Without a CurrentGame the session entry is cleared, so no game is resumed from
                // it.
                _suspensionManager.SetSessionState(CurrentGame.SupsensionKey, null);
            }
        }

        /// <summary>
        /// Leaving backwards discards the saved game; any departure cancels a generation still
        /// running. tokenSource stays null for a restored game, which never generated.
        /// </summary>
        public void NavigatedFrom(bool navigatedBack)
        {
            if (navigatedBack)
            {
                _settings.ClearCurrentGame();
            }
            if(tokenSource != null)
                tokenSource.Cancel();
        }

        public void WordTapped(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                QueryWiki(text);
            }
        }
        /// <summary>
        /// LastFound is null until a word is found by this presenter, including after a restore,
        /// and the player then gets a hint instead.
        /// </summary>
        public void WikiTapped()
        {
            if (LastFound == null)
                _page.ShowMessage(Res.WikiButtonHint);
            else
                QueryWiki(LastFound);
        }
        /// <summary>
        /// Unlocks the achievement on each lookup and opens the Wiktionary page for the lowercased
        /// word, taking the subdomain from the resource culture when one is set, otherwise from the
        /// current culture's two-letter language code.
        /// </summary>
        private void QueryWiki(string word)
        {
            _settings.Achievements.WikiClicked.Unlock(_achievementsSvc);
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            if (Res.Culture != null)
                culture = Res.Culture;
            _globalNavigation.LaunchUri("http://" + culture.TwoLetterISOLanguageName + ".wiktionary.org/wiki/" + word.ToLower());
        }

        /// <summary>
        /// Begins a stroke for one pointer: an unfinished stroke of that pointer is dropped, the
        /// board size is recorded, and a touch with posX at or below 0 or posY at or beyond the
        /// height starts nothing.
        /// </summary>
        public void ManipulationStarted(double posX, double posY, double height, double width, int pointerId)
        {
            LogPoint existingLine;
            if (_activeLine.TryGetValue(pointerId, out existingLine))
            {
                _view.RemoveFromLog(existingLine);
                _activeLine.Remove(pointerId);
            }
            _actualHeight = height;
            _actualWidth = width;
            const int minX = 0;
            double maxY = height;
            if (posX > minX && posY < maxY)
            {
                // The start snaps to the centre of the touched cell: width 400 over 10 columns
                // gives a 40-pixel step, so posX 95 falls in column 2 and the line starts at x
                // 100. The stroke begins as a point.
                var ix = GetIx(posX);
                var iy = GetIy(posY);
                var lineX = (int)GetCenterX(ix);
                var lineY = (int)GetCenterY(iy);
                var activeStroke = new LogPoint(lineX, lineY, lineX, lineY, ix, iy, ix, iy);
                _view.DrawLine(activeStroke);
                _activeLine[pointerId] = activeStroke;
            }
        }

        /// <summary>
        /// Pixel to cell index by truncating division; GetIy does the same on rows.
        /// </summary>
        private int GetIx(double x)
        {
            var step = _actualWidth/_columns;
            return (int)(x/step);
        }
        private int GetIy(double y)
        {
            var step = _actualHeight / _rows;
            return (int)(y / step);
        }
        /// <summary>
        /// Cell centre in pixels with both terms truncated, so width 410 over 10 columns (step 41)
        /// puts column 3 at 123 + 20 = 143; GetCenterY keeps fractions, which its callers drop with
        /// their own int cast.
        /// </summary>
        private double GetCenterX(int startC)
        {
            var step = _actualWidth / _columns;
            return (int)(startC * step) + (int)(step / 2);

        }
        private double GetCenterY(int startR)
        {
            var step = _actualHeight / _rows;
            return (startR * step) + (step / 2);
        }

        /// <summary>
        /// Pointer released: TouchUp drops the active line whether or not it ended on a word.
        /// </summary>
        public void ManipulationCompleted(double x, double y, int id)
        {
            TouchUp(x, y, true, id);
        }

        /// <summary>
        /// Pointer moved: the line follows and is dropped only if the move completes a word, so a
        /// word counts as found as soon as the drag reaches its last letter.
        /// </summary>
        public void ManipulationDelta(double x, double y, int id)
        {
            TouchUp(x, y, false, id);
        }

        /// <summary>
        /// Recomputes each found stroke's pixel ends from its stored cell indices for a new board
        /// size, which is why LogPoint keeps both.
        /// </summary>
        public void RedrawLog(double width, double height)
        {
            _actualWidth = width;
            _actualHeight = height;
            foreach (var point in logPoints)
            {
                point.X1 = (int)GetCenterX(point.BaseX1);
                point.X2 = (int)GetCenterX(point.BaseX2);
                point.Y1 = (int)GetCenterY(point.BaseY1);
                point.Y2 = (int)GetCenterY(point.BaseY2);
            }
            _view.RedrawLog();
        }
        /// <summary>
        /// Moves the active line's end to the raw pointer position and checks it; a match becomes a
        /// new stroke whose end snaps to the last cell's centre, is saved and drawn, and the active
        /// line is then removed. Only y is bounded here.
        /// </summary>
        private void TouchUp(double x, double y, bool remove, int id)
        {
            LogPoint existingLine;
            if (_activeLine.TryGetValue(id, out existingLine))
            {
                existingLine.X2 = (int)x;
                existingLine.Y2 = (int)y;
                const int minX = 0;
                double maxY = _actualHeight;
                if (y > minX && y < maxY && CheckWord(existingLine))
                {
                    var ix = GetIx(existingLine.X2);
                    var iy = GetIy(existingLine.Y2);
                    var lineX = (int)GetCenterX(ix);
                    var lineY = (int)GetCenterY(iy);
                    var activeStroke = new LogPoint(existingLine.X1, existingLine.Y1, lineX, lineY, existingLine.BaseX1, existingLine.BaseY1, ix, iy);
                    logPoints.Add(activeStroke);
                    SaveState();
                    _view.DrawLine(activeStroke);
                    remove = true;
                }
                if (remove)
                {
                    _view.RemoveFromLog(existingLine);
                    _activeLine.Remove(id);
                }
            }
        }

        /// <summary>
        /// Word bonus is 17 points per letter, doubled for a diagonal and doubled again when either
        /// step is negative; a 5-letter diagonal read upward scores 5 x 17 x 2 x 2 = 340. The Fast,
        /// Faster and Fastest timers are reported and restarted at every found word.
        /// </summary>
        private void HandleAchievements(int length, int diffC, int diffR)
        {
            bool angled = diffC != 0 && diffR != 0;
            bool backwards = diffC < 0 || diffR < 0;
            var scoreAddition = length * 17;
            if (angled)
                scoreAddition *= 2;
            if (backwards)
                scoreAddition *= 2;
            _wordScore += scoreAddition;
            _settings.Achievements.Newbie.Increment(_achievementsSvc);
            _settings.Achievements.Fast.CompletedSuccessfully(_achievementsSvc);
            _settings.Achievements.Fast.StartTimer();
            _settings.Achievements.Faster.CompletedSuccessfully(_achievementsSvc);
            _settings.Achievements.Faster.StartTimer();
            _settings.Achievements.Fastest.CompletedSuccessfully(_achievementsSvc);
            _settings.Achievements.Fastest.StartTimer();
        }

        /// <summary>
        /// Reads the letters under a stroke and, if they spell a word still to find, removes and
        /// scores it. The stroke is redrawn first, so the line follows the pointer whatever the
        /// result.
        /// </summary>
        private bool CheckWord(LogPoint stroke)
        {
            try
            {
                var step = _actualWidth / _columns;
                var hstep = _actualHeight / _rows;
                int startC = (int)(stroke.X1 / step);
                int startR = (int)(stroke.Y1 / hstep);
                int endC = (int)(stroke.X2 / step);
                int endR = (int)(stroke.Y2 / hstep);
                _view.Redraw(stroke);
                var diffInC = endC - startC;
                var diffInR = endR - startR;
                // Only straight lines count: same row, same column, or a 45-degree diagonal. A
                // stroke from cell (1,1) to (4,3) has steps 3 and 2 and is rejected.
                if (diffInC != 0 && diffInR != 0 && Math.Abs(diffInC) != Math.Abs(diffInR))
                {
                    return false;
                }
                // Each step moves by the sign of the difference: from (2,5) to (4,3) the step is
                // (+1,-1), visiting (2,5), (3,4) and (4,3).
                int addC = 0;
                int addR = 0;
                if (diffInR < 0)
                    addR = -1;
                else if (diffInR > 0) 
                    addR = 1;
                if (diffInC < 0)
                    addC = -1;
                else if (diffInC > 0)
                    addC = 1;

                int currC = startC;
                int currR = startR;
                int maxloop = 0;
                List<char> chars = new List<char>();
                chars.Add(grid[currC][currR]);
                // Letters are read from start to end, so a word matches only when dragged in the
                // direction that spells it; the walk stops at the end cell or after 100 steps.
                do
                {
                    maxloop++;
                    currC += addC;
                    currR += addR;
                    chars.Add(grid[currC][currR]);
                    if (currC == endC && currR == endR) //end of the stroke reached, exiting
                        break;

                } while (maxloop < 100);
                var s = new string(chars.ToArray());
                // A found word leaves WordsToFind, so tracing it again no longer matches.
                var result = _viewModel.WordsToFind.Contains(s);
                if (result)
                {
                    LastFound = s;
                    _viewModel.WordsToFind.Remove(s);
                    _viewModel.ShowWords();
                    HandleAchievements(s.Length, addC, addR);
                    if (_viewModel.WordsToFind.Count == 0)  //Win
                    {
                        // OnFinished is not awaited; true is returned while its end sequence is
                        // still waiting.
                        OnFinished();
                        return true;
                    }
                }
                return result;
            }
            catch(Exception)
            {
                // A cell outside the grid throws while indexing; such strokes count as no match.
                return false;
            }
        }

        private string LastFound { get; set; }

        /// <summary>
        /// Ends a won game: the saved game is cleared first so it cannot be resumed and the timer
        /// stops, then after a two-second pause the log is cleared, the end animation runs, the
        /// main page and the ad are shown, and only then are both score parts reported.
        /// </summary>
        private async void OnFinished()
        {
            _settings.ClearCurrentGame();
            StopTimer();
            await Task.Delay(2000);
            _view.ClearLog();
            await _view.RunEndAnimation();
            await _globalNavigation.NavigateToMain();
            await _interstitialAd.Show();
            _page.NotifyFinished(_score, _wordScore);
            _settings.HandleScore(_score + _wordScore);
        }

        public void StopTimer()
        {
            _timerExit = true;
        }

        /// <summary>
        /// Replaces the service used by all later achievement calls.
        /// </summary>
        public void SetAchievmentService(IAchievementService achievementService)
        {
            _achievementsSvc = achievementService;
        }
    }
}
