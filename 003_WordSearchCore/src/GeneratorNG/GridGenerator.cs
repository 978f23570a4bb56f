/*
 * Builds a word-search letter grid for a difficulty level from a list of words. NewGame sets the
 * targets for that level and calls NewBoard, which allocates Grid, runs GenerateBoard and scores
 * how close the result came to the targets. GenerateBoard repeats PickAndPlaceWords on an emptied
 * grid until it succeeds, then adds decoy fragments and fills the empty cells. GetLine and
 * GetLineDiag flag crossings with +100 and up-right diagonals with +1000, and callers strip these
 * flags. All steps share Grid and the counter fields, and Grid stays null until NewGame runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace WordSearch.Core.GeneratorNG
{
	public class GridGenerator
	{
		/// <summary>
		/// Indexed [row, column]; the default char '\0' marks an empty cell.
		/// </summary>
		public char[,] Grid { get; set; }
		/// <summary>
		/// X0/Y0 hold the start row and column, and X1/Y1 hold the end row and column.
		/// </summary>
		public List<WordInfo> WordList { get; set; }

		#region parametri
		private readonly int COLS;
		private readonly int ROWS;
		private readonly int WORDS;

		private readonly Direction[] _directions;

		private readonly Random _rnd = new Random();
		/// <summary>
		/// Lower and upper bound on the average length of a picked word set, checked only during
		/// the first 20 picks.
		/// </summary>
		private readonly Dictionary<Difficulty, double[]> _lens;

		private Difficulty _difficulty;
		private double _difficultymult;

		private int _numCrossings;
		private int _numDecoys;
		private int _numRandoms;
		private int _numSecretWords;

		private int _numactcrossings;
		private int _numactdiags;
		private int _numactdecoys;
		private int _numrevs;

		private double _reverseProb;

		private int _words;
		#endregion
		/// <summary>
		/// Stays default when the shorter constructor is used, and a default token is never
		/// cancelled.
		/// </summary>
		private CancellationToken ct;
		/// <summary>
		/// Drives word picks, directions, decoys and filler; GetLine, GetLineDiag and the Expert
		/// secret count use _rnd instead.
		/// </summary>
		private IRandomizer random;

		public GridGenerator(int cols, int rows, int numWords,  IRandomizer randomizer)
		{
			random = randomizer;
			COLS = cols;
			ROWS = rows;
			WORDS = numWords;
			_directions = new[] {Direction.Diagonal, Direction.Horizontal, Direction.Vertical};

			_lens = new Dictionary<Difficulty, double[]>();

			var below = new[] {6.01, 7.01};
			var above = new[] {5.501, 10.01};
			var def = new[] {5.501, 6.01};

			_lens[Difficulty.Easy] = below;
			_lens[Difficulty.Medium] = above;
			_lens[Difficulty.Hard] = def;
			_lens[Difficulty.Expert] = def;
		}
		public GridGenerator(CancellationToken ct, int cols, int rows, int numWords, IRandomizer randomizer) : this (cols, rows, numWords, randomizer)
		{
			this.ct = ct;
		}

		public void NewGame(Difficulty difficulty, List<string> wordList, bool testmode = false)
		{
			_difficulty = difficulty;
			for (var tentativi = 0; tentativi < 1; tentativi++)
			{
				if (difficulty == Difficulty.Easy)
				{
					_numCrossings = 2;
					_reverseProb = 0;
					_words = 8;
					_numDecoys = 2;
					_numRandoms = 1;
					_difficultymult = 1;
					_numSecretWords = 0;
				}
				else if (difficulty == Difficulty.Medium)
				{
					_numCrossings = 8;
					_reverseProb = 0.4;
					// Only Medium uses the constructor's word count; the other levels fix it at 8
					// or 12.
					_words = WORDS;
					_numDecoys = 8;
					_numRandoms = 5;
					_difficultymult = 3;
					_numSecretWords = 0;
				}
				else if (difficulty == Difficulty.Hard)
				{
					_numCrossings = 6;
					_reverseProb = 0.35;
					_words = 12;
					_numDecoys = 8;
					_numRandoms = 5;
					_difficultymult = 3;
					_numSecretWords = 1;
				}
				else
				{
					_numCrossings = 6;
					_reverseProb = 0.5;
					_words = 12;
					_numDecoys = 8;
					// Expert filler never swaps in random letters, so this value only serves as a
					// nonzero divisor and bound.
					_numRandoms = 32767;
					_difficultymult = 3;
					_numSecretWords = _rnd.Next (2, 4);
				}

				NewBoard(wordList);
			}

			// WordList is sorted, so Skip(1) leaves the alphabetically first word unselected.
			if (testmode)
			foreach (var wi in WordList.Skip(1)) {
				wi.IsSelected = true;
			}


		}

		void NewBoard(List<string> wordList)
		{
			Grid = new char[ROWS, COLS];
			ResetBoard();

			_numactcrossings = 0;
			_numactdiags = 0;
			_numrevs = 0;
			_numactdecoys = 0;

			// Only Expert has more than one secret word, so only Expert redraws its count here.
			if (_numSecretWords > 1)
				_numSecretWords = _rnd.Next (2, 4);


			WordList = GenerateBoard(wordList);

			// Each term is the share of its target reached: decoys, crossings, diagonals and
			// reversals.
			_difficultymult *=
				(_numactdecoys/(double) _numDecoys +
				 _numactcrossings/ (double)_numCrossings +
				_numactdiags/(0.4* _words) +
				_numrevs/(0.001 + _reverseProb * _words))/4;

			// Floors the multiplier at 0.5; for example Easy with both decoys, 1 diagonal and 0
			// reversals gives (1+1+1/3.2+0)/4 = 0.58.
			_difficultymult = Math.Max(0.5, _difficultymult);
		}

		List<WordInfo> GenerateBoard(List<string> dictionary)
		{
			var oldDifficulty = _difficulty;

			var isFinished = false;
			var longString = "";
			var placedLetters = 0;
			List<string> chosenWords = null;
			var wordInfoList = new List<WordInfo>();
			var placedCount = 0;
			// Retries whole boards until every word is placed with exactly _numCrossings crossings
			// and no abort.
			while (!isFinished)
			{
				ct.ThrowIfCancellationRequested();
				// Each attempt starts on an empty grid, so no letters of a failed attempt remain.
				ResetBoard();
				_numactcrossings = 0;
				_numactdiags = 0;
				_numrevs = 0;
				_numactdecoys = 0;
				placedCount = 0;
				wordInfoList = new List<WordInfo>();
				placedLetters = 0;
				var crossings = 0;
				// Starting at -1, below any range, forces at least one word pick per attempt.
				var intersection = -1d;
				var intersectionRange = computeDifficultyIndex();
				var averageLength = 0d;
				var tries = 0;
				var bestIntersection = -1d;
				List<string> bestWords = null;
				// The per-attempt locals are passed by value, so each attempt starts fresh;
				// placedLetters and chosenWords come back by ref for the decoy step.
				longString = PickAndPlaceWords(dictionary, placedCount, crossings, wordInfoList, averageLength, oldDifficulty, intersection, intersectionRange, tries, bestIntersection, bestWords, out isFinished, ref placedLetters, ref chosenWords);
			}

			_numactdecoys = PlaceDecoys(0, placedLetters, chosenWords, out var decoyTries);

			var fillerCount = 0;
			var randomSlot = random.Next(_numRandoms);
			for (var row = 0; row < ROWS; row++)
			{
				for (var column = 0; column < COLS; column++)
					if (Grid[row, column] == new char())
					{
						// Filler letters are drawn from the joined picked words, so letters that
						// repeat in the words appear more often.
						var ch = longString.ToCharArray()[random.Next(longString.Length)];
						// With decoyTries at 20 the decoy pass used all its tries, and random letters
						// are then skipped.
						if (oldDifficulty != Difficulty.Expert && fillerCount%_numRandoms == randomSlot && decoyTries != 20)
							ch = random.GetChar();
						// randomSlot chooses which cell in each run of _numRandoms fillers takes
						// random.GetChar(). With Medium's 5 and slot 2, that is fillers 2, 7 and
						// 12; Easy has 1 and slot 0, so every filler does.
						Grid[row, column] = ch;
						fillerCount++;
					}
			}

			wordInfoList.Sort();
			return wordInfoList;
		}

		/// <summary>
		/// Picks words until intersection and average length fit the difficulty, then places each;
		/// isFinished reports full success.
		/// </summary>
		private string PickAndPlaceWords(List<string> dictionary, int placedCount, int crossings, List<WordInfo> placedWords, double averageLength, Difficulty difficulty, double intersection, double[] intersectionRange, int tries, double bestIntersection, List<string> bestWords, out bool isFinished, ref int placedLetters, ref List<string> chosenWords)
		{
			// Keeps drawing while the intersection score lies outside its range, or while the
			// average length misses _lens during the first 20 tries. After 20 tries only the range
			// counts, so the loop can run past 20.
			while (intersection < intersectionRange[0] || intersection > intersectionRange[1] ||
				   (tries < 20 && ((averageLength < _lens[difficulty][0]) || (averageLength > _lens[difficulty][1]))))
			{
				ct.ThrowIfCancellationRequested();
				averageLength = 0;
				chosenWords = new List<string>(_words);
				// Each pick is removed from a copy, so a set never reuses an entry; with fewer
				// than _words entries, indexing the emptied copy throws.
				var collection = new List<string>(dictionary);
				for (var index = 0; index < _words; index++)
				{
					var picked = random.Next(collection.Count);
					chosenWords.Add(collection[picked]);
					averageLength += collection[picked].Length;
					collection.RemoveAt(picked);
				}
				averageLength /= _words;
				intersection = computeIndex(chosenWords);
				if (intersection > bestIntersection)
				{
					bestIntersection = intersection;
					bestWords = chosenWords;
				}
				tries++;
			}

			if (tries == 20)
				chosenWords = bestWords;

			var text = "";
			foreach (var str in chosenWords)
				text += str;



			var aborted = false;
			// Each word gets up to 20 tries, and a word that fails all of them ends the attempt.
			foreach (var original_word in chosenWords)
			{
				if (aborted)
					break;
				var letters = original_word.ToCharArray();
				var start = new[] {-1, -1};
				var direction = Direction.Diagonal;
				tries = 0;
				var reversed = false;
				var direct_reversed = false;
				while (start[0] == -1 && tries < 20)
				{
					ct.ThrowIfCancellationRequested();
					// The same draw sets direction and reversal. With Medium's 0.4, every vertical
					// (under 0.3) is reversed, horizontals only in 0.3–0.4, and diagonals (0.6 and
					// up) never are.
					var draw = random.NextDouble();
					direct_reversed = false;
					letters = original_word.ToCharArray();
					if (draw < 0.3)
						direction = Direction.Vertical;
					else if (draw < 0.6)
						direction = Direction.Horizontal;
					else
						direction = Direction.Diagonal;
					if (draw < _reverseProb)
					{
						direct_reversed = true;
						// Each try starts from the word as written, so only this try's draw reverses
						// it.
						letters = Reverse(letters);
					}



					// While crossings are below target, tries are under the line length and two
					// words are down, only a crossing is accepted; after that, only an empty line
					// is. For example, in 10 columns, horizontal tries 0–9 seek a crossing.
					switch (direction)
					{
						case Direction.Horizontal:
							start = GetLine(Grid, direction, new string(letters), crossings < _numCrossings && tries < COLS &&
																						placedWords.Count > 1);
							break;
						case Direction.Vertical:
							start = GetLine(Grid, direction, new string(letters), crossings < _numCrossings && tries < ROWS &&
																						placedWords.Count > 1);
							break;
						case Direction.Diagonal:
							start = GetLine(Grid, direction, new string(letters),
								crossings < _numCrossings && // verifica di aver raggiunto il num di crossings
								tries < Math.Min(COLS, ROWS) && // verifica del numero di tentativi
								placedWords.Count > 1); // verifica che ci sia una parola presente
							break;
					}


					// An up-right match was made against the reversed word, so the letters are
					// reversed to the form that matched.
					if (direction == Direction.Diagonal && start[0] > 999)
					{
						reversed = true;
						start[0] -= 1000;
						start[1] -= 1000;
						letters = Reverse(letters);
					}


					// A result above 99 marks a crossing; the flag is stripped and counted, and
					// the loop stops. These flags assume coordinates below 100.
					if (start [0] > 99)
					{
						start[0] -= 100;
						start[1] -= 100;
						crossings++;
						break;
					}
					tries++;
				}
				_numactcrossings = crossings;

				if (direct_reversed)
					_numrevs++;

				// The remaining words are skipped and isFinished ends false, so GenerateBoard
				// draws a new word set.
				if (tries >= 20)
				{
					ResetBoard();
					aborted = true;
				}
				else
				{
					for (var i = 0; i < letters.Length; i++)
						if (direction == Direction.Horizontal)
							Grid[start[0], start[1] + i] = letters[i];
						else if (direction == Direction.Vertical)
							Grid[start[0] + i, start[1]] = letters[i];
						else
						{
							if (reversed)
								Grid[start[0] - i, start[1] + i] = letters[i];
							else
								Grid[start[0] + i, start[1] + i] = letters[i];
						}

					// Example: a 5-letter up-right word starting at row 6, column 2 ends at row 2,
					// column 6.
					var end = new int[2];
					if (direction == Direction.Horizontal)
					{
						end[0] = start[0];
						end[1] = start[1] + letters.Length - 1;
					}
					else if (direction == Direction.Vertical)
					{
						end[0] = start[0] + letters.Length - 1;
						end[1] = start[1];
					}
					else
					{
						if (reversed)
						{
							end[0] = start[0] - (letters.Length - 1);
							end[1] = start[1] + letters.Length - 1;
						}
						else
						{
							end[0] = start[0] + letters.Length - 1;
							end[1] = start[1] + letters.Length - 1;
						}
						_numactdiags++;
					}

					// Adds each word's full length, so a letter shared at a crossing counts twice;
					// PlaceDecoys stops at 98.
					placedLetters += original_word.Length;
					placedWords.Add(new WordInfo(original_word, start[0], start[1], end[0], end[1],
						placedCount < _numSecretWords && (difficulty == Difficulty.Hard || difficulty == Difficulty.Expert)));
					placedCount++;
				}
			}

			// Crossing tries stop once the target is reached, so equality means the target was
			// met.
			var allPlaced = placedWords.Count == _words;
			var crossingsMet = crossings == _numCrossings;
			isFinished = allPlaced & crossingsMet & !aborted;
			return text;
		}



		/// <summary>
		/// Places up to _numDecoys word fragments in free lines; tries counts the attempts, capped at
		/// 20, and is handed back for the filler step.
		/// </summary>
		private int PlaceDecoys(int decoys, int placedLetters, List<string> words, out int tries)
		{
			tries = 0;
			// Successes and failures both count as attempts.
			while (placedLetters < 98 && (decoys < _numDecoys && tries < 20))
			{
				ct.ThrowIfCancellationRequested();
				var wd = words[random.Next(words.Count)];
				var original_word = wd;

				// The fragment is the first third of the word, with at least 2 letters: ELEPHANT
				// gives EL and CROCODILE gives CRO. A word under 2 letters makes Substring throw.
				if (wd.Length/3 < 2)
					wd = wd.Substring(0, 2);
				else
					wd = wd.Substring(0, wd.Length/3);

				if (random.NextDouble() < _reverseProb)
				{
					wd = new string(Reverse(wd.ToCharArray()));
				}
				else
				{
					// Appends capitals A–Z until the fragment is no longer part of the word: CRO
					// plus C gives CROC, still in CROCODILE, so another letter is added.
					do
					{
						wd = wd + ((char) (random.Next(26) + 65));
					} while (original_word.Contains(wd));
				}


				var direction = _directions[random.Next(_directions.Length)];


				// With cross false only fully empty lines qualify, so decoys never overlap placed
				// letters.
				var start = GetLine(Grid, direction, wd, false);
				bool reversed = false;
			
				if (direction == Direction.Diagonal && start[0] > 999)
				{
					reversed = true;
				    start[0] -= 1000;
				    start[1] -= 1000;
				    wd = new string(Reverse(wd.ToCharArray()));
			    }

				if ((start[0] == -1))
				{
					tries++;
				}
				else
				{
					
					var charArray = wd.ToCharArray();
					for (var index = 0; index < charArray.Length; index++)
					{
						if (direction == Direction.Horizontal)
							Grid[start[0], start[1] + index] = charArray[index];
						else if (direction == Direction.Vertical)
							Grid[start[0] + index, start[1]] = charArray[index];
						else
						{
							if (reversed)
								Grid[start[0] - index, start[1] + index] = charArray[index];
							else
								Grid[start[0] + index, start[1] + index] = charArray[index];
						}
						placedLetters++;
					}
					decoys++;
					tries++;

				}
			}
			return decoys;
		}
		/// <summary>
		/// Diagonals go to GetLineDiag. With cross true, it returns only a line whose filled cells
		/// already hold the same letters (compared in upper case), with at least one cell filled,
		/// plus 100 on each coordinate. With cross false, it returns only an all-empty line.
		/// Otherwise it returns {-1, -1}.
		/// </summary>
		private int[] GetLine(char[,] arr, Direction dir, string str, bool cross)
		{
			if (dir == Direction.Diagonal)
				return GetLineDiag(arr, str, cross);
			var length = str.Length;
			int startCount;

			if (dir == Direction.Horizontal)
				startCount = COLS - length + 1;
			else
				startCount = ROWS - length + 1;

			// startCount is the number of start positions: a 4-letter word in 10 columns has 7.
			// The scan starts at a random offset and wraps, so every start is still checked.
			var offset = _rnd.Next(startCount);
			var notFound = new[] {-1, -1};
			var rowCount = startCount;
			var columnCount = startCount;
			if (dir == Direction.Horizontal)
				rowCount = ROWS;
			else if (dir == Direction.Vertical)
				columnCount = COLS;
			var word = new StringBuilder(str.ToUpperInvariant());
			for (var i = 0; i < rowCount; i++)
			{
				for (var j = 0; j < columnCount; j++)
				{
					// Sums char codes along the line, so 0 means every cell is empty.
					var letterSum = 0;
					var row = (offset + i)%rowCount;
					var column = (offset + j)%columnCount;

					var line = new StringBuilder();
					for (var k = 0; k < length; k++)
					{
						if (dir == Direction.Horizontal)
						{
							letterSum += arr[row, column + k];
							if (arr[row, column + k] != new char())
								line.Append(char.ToUpperInvariant(arr[row, column + k]));
							else
								line.Append(char.ToUpperInvariant(word[k]));
						}
						else if (dir == Direction.Vertical)
						{
							letterSum += arr[row + k, column];
							if (arr[row + k, column] != new char())
								line.Append(char.ToUpperInvariant(arr[row + k, column]));
							else
								line.Append(char.ToUpperInvariant(word[k]));
						}
					}
					if (cross && (word.ToString().Equals(line.ToString()) && letterSum != 0))
						return new[] {100 + row, 100 + column};
					if (!cross && letterSum == 0)
						return new[] {row, column};
				}
			}
			return notFound;
		}

		/// <summary>
		/// Tries both orientations, starting with a random one. Odd reads down-right; even reads
		/// up-right against the reversed word and adds 1000 to the result. Matching follows
		/// GetLine's rules.
		/// </summary>
		private int[] GetLineDiag(char[,] arr, string str, bool cross)
		{
			var length = str.Length;
			// Starts and lines stay inside the top-left square of side Math.Min(COLS, ROWS).
			var startCount = Math.Min(COLS, ROWS) - length + 1;
			var offset = _rnd.Next(startCount);
			var notFound = new[] {-1, -1};
			var orientation = _rnd.Next(100);
			var word = new StringBuilder(str.ToUpperInvariant());
			for (var pass = 0; pass < 2; pass++)
			{
				ct.ThrowIfCancellationRequested();
				var inRange = new Func<int, bool>(j => j < startCount);
				var row = 0;
				if (orientation%2 == 0)
				{
					row = length + 1;
					inRange = j => j < Math.Min(COLS, ROWS);
					word =
						new StringBuilder(new string(Reverse(word.ToString().ToCharArray())).ToUpperInvariant());
				}
				for (var rowStep = row; inRange(rowStep); ++rowStep)
				{
					ct.ThrowIfCancellationRequested();
					for (var columnStep = 0; columnStep < startCount; ++columnStep)
					{
						var letterSum = 0;
						row = (offset + rowStep)%startCount;
						if (orientation%2 == 0)
							row = Math.Min(COLS, ROWS) - 1 - (offset + rowStep)%startCount;
						var column = (offset + columnStep)%startCount;
						var line = new StringBuilder();
						var rowAt = new Func<int, int>(s => row + s);
						if (orientation%2 == 0)
							rowAt = s => row - s;
						for (var k = 0; k < length; ++k)
						{
							letterSum += arr[rowAt(k), column + k];
							if (arr[rowAt(k), column + k] != new char())
								line.Append(char.ToUpperInvariant(arr[rowAt(k), column + k]));
							else
								line.Append(word[k]);
						}
						var upRightOffset = orientation%2 == 0 ? 1000 : 0;
						if (cross && (word.ToString().Equals(line.ToString()) && letterSum != 0))
							return new[] {upRightOffset + 100 + row, upRightOffset + 100 + column};
						if (!cross && letterSum == 0)
							return new[] {upRightOffset + row, upRightOffset + column};
					}
				}
				// Restores the word so the other orientation sees the form it expects.
				if (pass == 0 && orientation%2 == 0)
					word =
						new StringBuilder(new string(Reverse(word.ToString().ToCharArray())).ToUpperInvariant());
				++orientation;
			}
			return notFound;
		}


		private char[] Reverse(char[] arr)
		{
			var charArray = new char[arr.Length];
			for (var index = 0; index < arr.Length; ++index)
				charArray[index] = arr[arr.Length - index - 1];
			return charArray;
		}

		private void ResetBoard()
		{
			for (var row = 0; row < ROWS; ++row)
			{
				for (var column = 0; column < COLS; ++column)
					this.Grid[row, column] = new char();
			}
		}

		private double[] computeDifficultyIndex()
		{
			var range = new double[2];
			switch (_difficulty)
			{
				case Difficulty.Easy:
				case Difficulty.Medium:
					range[0] = 5.0;
					range[1] = 16.0;
					break;
				case Difficulty.Hard:
				case Difficulty.Expert:
					range[0] = 11.0;
					range[1] = 16.0;
					break;
			}
			return range;
		}

		private double computeIndex(List<string> list)
		{
			return getIntersectionSize(list);
		}

		/// <summary>
		/// Counts distinct letters other than A, E, I, O and U that occur in at least two words.
		/// Each letter counts once across all pairs, so CAT, ACT, DOG gives 2 (C and T).
		/// </summary>
		private int getIntersectionSize(List<string> list)
		{
			var size = 0;
			var counted = new Dictionary<char, bool>();
			for (var i = 0; i < list.Count; ++i)
			{
				for (var j = i + 1; j < list.Count; ++j)
				{
					var first = list[i];
					var second = list[j];
					for (var k = 0; k < first.Length; ++k)
					{
						var key = first[k];
						if (second.Contains(key.ToString()) && (!counted.ContainsKey(key) && !isVowel(key)))
						{
							++size;
							counted.Add(key, true);
						}
					}
				}
			}
			return size;
		}

		/// <summary>
		/// Only upper-case vowels match, so lower-case vowels count as consonants.
		/// </summary>
		private bool isVowel(char c)
		{
			switch (c)
			{
				case 'A':
				case 'E':
				case 'I':
				case 'O':
				case 'U':
					return true;
				default:
					return false;
			}
		}
	}
}
