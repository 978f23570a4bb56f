using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace WordSearch.Core.GeneratorNG
{
	/// <summary>
	/// Builds a ROWS x COLS letter grid hiding a random pick from a word list, tuned by difficulty
	/// settings.
	/// </summary>
	public class GridGenerator
	{
		public char[,] Grid { get; set; }
		public List<WordInfo> WordList { get; set; }

		#region parametri
		private readonly int COLS;
		private readonly int ROWS;
		private readonly int WORDS;

		private readonly Direction[] _directions;

		private readonly Random _rnd = new Random();
		/// <summary>
		/// Per difficulty, the allowed [min, max] range for the average length of the picked words.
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
		/// Stays default when the shorter constructor is used, so it never cancels in that case.
		/// </summary>
		private CancellationToken ct;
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

		/// <summary>
		/// Runs the placement exactly once per call; the loop bound of 1 means settings are fixed
		/// before a single board build.
		/// </summary>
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
					_numRandoms = 32767;
					_difficultymult = 3;
					// Next(2, 4) gives 2 or 3 secret words; only Expert sets more than one.
					_numSecretWords = _rnd.Next (2, 4);
				}

				NewBoard(wordList);
			}

			// Test mode marks every word but the first as found, leaving one word to finish the
			// game.
			if (testmode)
			foreach (var wi in WordList.Skip(1)) {
				wi.IsSelected = true;
			}


		}

		void NewBoard(List<string> wordList)
		{
			// The grid is reallocated here, so callers holding the old Grid reference keep the
			// previous board.
			Grid = new char[ROWS, COLS];
			ResetBoard();

			_numactcrossings = 0;
			_numactdiags = 0;
			_numrevs = 0;
			_numactdecoys = 0;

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

		/// <summary>
		/// Repeats whole attempts until every word is placed with the exact crossing count, then
		/// adds decoys and fills empty cells.
		/// </summary>
		List<WordInfo> GenerateBoard(List<string> dictionary)
		{
			var oldDifficulty = _difficulty;

			var isFinished = false;
			var longString = "";
			var num1 = 0;
			List<string> list = null;
			var wordInfoList = new List<WordInfo>();
			var num2 = 0;
			// Unbounded except by cancellation; word lists that can never satisfy the settings
			// make this loop forever.
			while (!isFinished)
			{
				ct.ThrowIfCancellationRequested();
				// Each attempt starts on an empty grid, so no letters of a failed attempt remain.
				ResetBoard();
				_numactcrossings = 0;
				_numactdiags = 0;
				_numrevs = 0;
				_numactdecoys = 0;
				num2 = 0;
				wordInfoList = new List<WordInfo>();
				num1 = 0;
				var num13 = 0;
				var num4 = -1d;
				var index = computeDifficultyIndex();
				var num5 = 0d;
				var num6 = 0;
				var num7 = -1d;
				List<string> list3 = null;
				longString = Text(dictionary, num2, num13, wordInfoList, num5, oldDifficulty, num4, index, num6, num7, list3, out isFinished, ref num1, ref list);
			}

			var num14 = 0;
			var num8 = 0;
			num14 = Num10(num14, num1, list, out num8);
			_numactdecoys = num14;

			num14 = 0;
			// Picks which filler cell, modulo _numRandoms, gets a fully random letter instead of
			// one drawn from the words' letters.
			var maxValue = random.Next(_numRandoms);
			for (var index2 = 0; index2 < ROWS; index2++)
			{
				for (var index3 = 0; index3 < COLS; index3++)
					if (Grid[index2, index3] == new char())
					{
						// Filler letters come from the concatenated chosen words, so blanks look
						// like the hidden words and give fewer clues.
						var ch = longString.ToCharArray()[random.Next(longString.Length)];
						// With num8 at 20 the decoy pass used all its tries, and random letters
						// are then skipped.
						if (oldDifficulty != Difficulty.Expert && num14%_numRandoms == maxValue && num8 != 20)
							ch = random.GetChar();
						Grid[index2, index3] = ch;
						num14++;
					}
			}

			wordInfoList.Sort();
			return wordInfoList;
		}

		/// <summary>
		/// Picks words until intersection and average length fit the difficulty, then places each;
		/// flag reports full success.
		/// </summary>
		private string Text(List<string> dictionary, int num2, int num3, List<WordInfo> list2, double num5, Difficulty difficulty, double num4, double[] array, int num6, double num7, List<string> list3, out bool flag, ref int num, ref List<string> list)
		{
			// After 20 picks the length rule is dropped, but the intersection range must still be
			// met, so the loop can keep going.
			while (num4 < array[0] || num4 > array[1] ||
				   (num6 < 20 && ((num5 < _lens[difficulty][0]) || (num5 > _lens[difficulty][1]))))
			{
				ct.ThrowIfCancellationRequested();
				num5 = 0;
				// Each pick draws _words distinct entries; the dictionary must hold at least
				// _words words or indexing fails.
				list = new List<string>(_words);
				var collection = new List<string>(dictionary);
				for (var index = 0; index < _words; index++)
				{
					var index2 = random.Next(collection.Count);
					list.Add(collection[index2]);
					num5 += collection[index2].Length;
					collection.RemoveAt(index2);
				}
				num5 /= _words;
				num4 = computeIndex(list);
				if (num4 > num7)
				{
					num7 = num4;
					list3 = list;
				}
				num6++;
			}

			// After exactly 20 picks the best-intersection list wins over the last drawn one.
			if (num6 == 20)
				list = list3;

			var text = "";
			foreach (var str in list)
				text += str;



			var flag2 = false;
			foreach (var original_word in list)
			{
				if (flag2)
					break;
				var index3 = original_word.ToCharArray();
				var numArray = new[] {-1, -1};
				var direction = Direction.Diagonal;
				num6 = 0;
				var reversed = false;
				var direct_reversed = false;
				while (numArray[0] == -1 && num6 < 20)
				{
					ct.ThrowIfCancellationRequested();
					var num10 = random.NextDouble();
					direct_reversed = false;
					index3 = original_word.ToCharArray();
					// One draw sets both direction and reversal; for example with _reverseProb 0.4
					// only vertical and some horizontal words are reversed.
					if (num10 < 0.3)
						direction = Direction.Vertical;
					else if (num10 < 0.6)
						direction = Direction.Horizontal;
					else
						direction = Direction.Diagonal;
					if (num10 < _reverseProb)
					{
						direct_reversed = true;
						// Each try starts from the word as written, so only this try's draw reverses
						// it.
						index3 = Reverse(index3);
					}



					switch (direction)
					{
						case Direction.Horizontal:
							// Crossing is only asked for while the quota is unmet, within a retry
							// limit, and once two words are on the board.
							numArray = GetLine(Grid, direction, new string(index3), num3 < _numCrossings && num6 < COLS &&
																						list2.Count > 1);
							break;
						case Direction.Vertical:
							numArray = GetLine(Grid, direction, new string(index3), num3 < _numCrossings && num6 < ROWS &&
																						list2.Count > 1);
							break;
						case Direction.Diagonal:
							numArray = GetLine(Grid, direction, new string(index3),
								num3 < _numCrossings && // verifica di aver raggiunto il num di crossings
								num6 < Math.Min(COLS, ROWS) && // verifica del numero di tentativi
								list2.Count > 1); // verifica che ci sia una parola presente
							break;
					}


					// A diagonal result above 999 means an up-right line starting at a bottom row,
					// and the word letters were matched reversed.
					if (direction == Direction.Diagonal && numArray[0] > 999)
					{
						reversed = true;
						numArray[0] -= 1000;
						numArray[1] -= 1000;
						index3 = Reverse(index3);
					}


					// Results above 99 mark a crossing placement; the offset is removed to get
					// real coordinates.
					if (numArray [0] > 99)
					{
						numArray[0] -= 100;
						numArray[1] -= 100;
						num3++;
						break;
					}
					num6++;
				}
				_numactcrossings = num3;

				if (direct_reversed)
					_numrevs++;

				// After 20 failed tries the board is cleared and the remaining words are skipped,
				// so this attempt is retried.
				if (num6 >= 20)
				{
					ResetBoard();
					flag2 = true;
				}
				else
				{
					for (var index2 = 0; index2 < index3.Length; index2++)
						if (direction == Direction.Horizontal)
							Grid[numArray[0], numArray[1] + index2] = index3[index2];
						else if (direction == Direction.Vertical)
							Grid[numArray[0] + index2, numArray[1]] = index3[index2];
						else
						{
							if (reversed)
								Grid[numArray[0] - index2, numArray[1] + index2] = index3[index2];
							else
								Grid[numArray[0] + index2, numArray[1] + index2] = index3[index2];
						}

					var numArray2 = new int[2];
					if (direction == Direction.Horizontal)
					{
						numArray2[0] = numArray[0];
						numArray2[1] = numArray[1] + index3.Length - 1;
					}
					else if (direction == Direction.Vertical)
					{
						numArray2[0] = numArray[0] + index3.Length - 1;
						numArray2[1] = numArray[1];
					}
					else
					{
						if (reversed)
						{
							numArray2[0] = numArray[0] - (index3.Length - 1);
							numArray2[1] = numArray[1] + index3.Length - 1;
						}
						else
						{
							numArray2[0] = numArray[0] + index3.Length - 1;
							numArray2[1] = numArray[1] + index3.Length - 1;
						}
						_numactdiags++;
					}

					// Counts letters placed, which later caps how many decoy letters may be added.
					num += original_word.Length;
					list2.Add(new WordInfo(original_word, numArray[0], numArray[1], numArray2[0], numArray2[1],
						num2 < _numSecretWords && (difficulty == Difficulty.Hard || difficulty == Difficulty.Expert)));
					num2++;
				}
			}

			var flag3 = list2.Count == _words;
			var flag4 = num3 == _numCrossings;
			var num11 = !flag2 ? 1 : 0;
			// Success needs all words placed, crossings exactly at quota, and no aborted word.
			flag = flag3 & flag4 & num11 != 0;
			return text;
		}



		/// <summary>
		/// Places up to _numDecoys word fragments in free lines; num11 counts tries, capped at 20,
		/// and is returned for the filler step.
		/// </summary>
		private int Num10(int num10, int num, List<string> list, out int num11)
		{
			num11 = 0;
			// Stops once about 98 letters fill the grid, or decoys or tries run out.
			while (num < 98 && (num10 < _numDecoys && num11 < 20))
			{
				ct.ThrowIfCancellationRequested();
				var wd = list[random.Next(list.Count)];
				var original_word = wd;

				// Fragments are the first third of a word with at least two letters; for example a
				// 9-letter word gives 3.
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
					// Appends random capitals until the fragment is no longer part of its source
					// word, so it cannot be mistaken for it.
					do
					{
						wd = wd + ((char) (random.Next(26) + 65));
					} while (original_word.Contains(wd));
				}


				var direction = _directions[random.Next(_directions.Length)];


				// Decoys never cross existing letters; they only go on fully empty lines.
				var numArray = GetLine(Grid, direction, wd, false);
				bool reversed = false;
			
				if (direction == Direction.Diagonal && numArray[0] > 999)
				{
					reversed = true;
				    numArray[0] -= 1000;
				    numArray[1] -= 1000;
				    wd = new string(Reverse(wd.ToCharArray()));
			    }

				if ((numArray[0] == -1))
				{
					num11++;
				}
				else
				{
					
					var charArray = wd.ToCharArray();
					for (var index = 0; index < charArray.Length; index++)
					{
						if (direction == Direction.Horizontal)
							Grid[numArray[0], numArray[1] + index] = charArray[index];
						else if (direction == Direction.Vertical)
							Grid[numArray[0] + index, numArray[1]] = charArray[index];
						else
						{
							if (reversed)
								Grid[numArray[0] - index, numArray[1] + index] = charArray[index];
							else
								Grid[numArray[0] + index, numArray[1] + index] = charArray[index];
						}
						num++;
					}
					num10++;
					num11++;

				}
			}
			return num10;
		}
		/// <summary>
		/// Returns the row and column of a fitting start cell, or {-1, -1}; with cross, only a line
		/// already holding letters that all match.
		/// </summary>
		private int[] GetLine(char[,] arr, Direction dir, string str, bool cross)
		{
			if (dir == Direction.Diagonal)
				return GetLineDiag(arr, str, cross);
			var length = str.Length;
			int maxValue;

			if (dir == Direction.Horizontal)
				maxValue = COLS - length + 1;
			else
				maxValue = ROWS - length + 1;

			// Scanning starts at a random offset and wraps, so every start is tried but the first
			// pick varies.
			var num4 = _rnd.Next(maxValue);
			var numArray = new[] {-1, -1};
			var num5 = maxValue;
			var num6 = maxValue;
			if (dir == Direction.Horizontal)
				num5 = ROWS;
			else if (dir == Direction.Vertical)
				num6 = COLS;
			var stringBuilder1 = new StringBuilder(str.ToUpperInvariant());
			for (var index1 = 0; index1 < num5; index1++)
			{
				for (var index2 = 0; index2 < num6; index2++)
				{
					var num7 = 0;
					var index3 = (num4 + index1)%num5;
					var index4 = (num4 + index2)%num6;

					var stringBuilder2 = new StringBuilder();
					for (var index5 = 0; index5 < length; index5++)
					{
						if (dir == Direction.Horizontal)
						{
							// Summing char codes is zero only when every cell on the line is
							// empty.
							num7 += (int) arr[index3, index4 + index5];
							if (arr[index3, index4 + index5] != new char())
								stringBuilder2.Append(char.ToUpperInvariant(arr[index3, index4 + index5]));
							else
								stringBuilder2.Append(char.ToUpperInvariant(stringBuilder1[index5]));
						}
						else if (dir == Direction.Vertical)
						{
							num7 += (int) arr[index3 + index5, index4];
							if (arr[index3 + index5, index4] != new char())
								stringBuilder2.Append(char.ToUpperInvariant(arr[index3 + index5, index4]));
							else
								stringBuilder2.Append(char.ToUpperInvariant(stringBuilder1[index5]));
						}
					}
					if (cross && (stringBuilder1.ToString().Equals(stringBuilder2.ToString()) && num7 != 0))
						return new[] {100 + index3, 100 + index4};
					if (!cross && num7 == 0)
						return new[] {index3, index4};
				}
			}
			return numArray;
		}

		/// <summary>
		/// Like GetLine for diagonals; an even random number tries up-right lines from the bottom
		/// first and adds 1000 to the result.
		/// </summary>
		private int[] GetLineDiag(char[,] arr, string str, bool cross)
		{
			var length = str.Length;
			var index1 = Math.Min(COLS, ROWS) - length + 1;
			var index2 = _rnd.Next(index1);
			var numArray = new[] {-1, -1};
			var num1 = _rnd.Next(100);
			var stringBuilder1 = new StringBuilder(str.ToUpperInvariant());
			for (var index3 = 0; index3 < 2; index3++)
			{
				ct.ThrowIfCancellationRequested();
				var func = new Func<int, bool>(j => j < index1);
				var index4 = 0;
				if (num1%2 == 0)
				{
					// Up-right scans start at length+1, so some start rows are skipped in this
					// pass.
					index4 = length + 1;
					func = j => j < Math.Min(COLS, ROWS);
					stringBuilder1 =
						new StringBuilder(new string(Reverse(stringBuilder1.ToString().ToCharArray())).ToUpperInvariant());
				}
				for (var index5 = index4; func(index5); ++index5)
				{
					ct.ThrowIfCancellationRequested();
					for (var index6 = 0; index6 < index1; ++index6)
					{
						var num2 = 0;
						index4 = (index2 + index5)%index1;
						if (num1%2 == 0)
							index4 = Math.Min(COLS, ROWS) - 1 - (index2 + index5)%index1;
						var index7 = (index2 + index6)%index1;
						var stringBuilder2 = new StringBuilder();
						var func1 = new Func<int, int>(s => index4 + s);
						if (num1%2 == 0)
							func1 = s => index4 - s;
						for (var index8 = 0; index8 < length; ++index8)
						{
							num2 += (int) arr[func1(index8), index7 + index8];
							if (arr[func1(index8), index7 + index8] != new char())
								stringBuilder2.Append(char.ToUpperInvariant(arr[func1(index8), index7 + index8]));
							else
								stringBuilder2.Append(stringBuilder1[index8]);
						}
						var num3 = num1%2 == 0 ? 1000 : 0;
						if (cross && (stringBuilder1.ToString().Equals(stringBuilder2.ToString()) && num2 != 0))
							return new[] {num3 + 100 + index4, num3 + 100 + index7};
						if (!cross && num2 == 0)
							return new[] {num3 + index4, num3 + index7};
					}
				}
				// Restores the word's original order before the second pass tries the other
				// diagonal direction.
				if (index3 == 0 && num1%2 == 0)
					stringBuilder1 =
						new StringBuilder(new string(Reverse(stringBuilder1.ToString().ToCharArray())).ToUpperInvariant());
				++num1;
			}
			return numArray;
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
			for (var index1 = 0; index1 < ROWS; ++index1)
			{
				for (var index2 = 0; index2 < COLS; ++index2)
					this.Grid[index1, index2] = new char();
			}
		}

		private double[] computeDifficultyIndex()
		{
			var numArray = new double[2];
			switch (_difficulty)
			{
				case Difficulty.Easy:
				case Difficulty.Medium:
					numArray[0] = 5.0;
					numArray[1] = 16.0;
					break;
				case Difficulty.Hard:
				case Difficulty.Expert:
					numArray[0] = 11.0;
					numArray[1] = 16.0;
					break;
			}
			return numArray;
		}

		private double computeIndex(List<string> list)
		{
			return (double) getIntersectionSize(list);
		}

		/// <summary>
		/// Counts distinct consonants shared by at least one pair of words; each letter counts once
		/// overall.
		/// </summary>
		private int getIntersectionSize(List<string> list)
		{
			var num = 0;
			var dictionary = new Dictionary<char, bool>();
			for (var index1 = 0; index1 < list.Count; ++index1)
			{
				for (var index2 = index1 + 1; index2 < list.Count; ++index2)
				{
					var str1 = list[index1];
					var str2 = list[index2];
					for (var index3 = 0; index3 < str1.Length; ++index3)
					{
						var key = str1[index3];
						if (str2.Contains(key.ToString()) && (!dictionary.ContainsKey(key) && !isVowel(key)))
						{
							++num;
							dictionary.Add(key, true);
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Upper-case only, so lower-case vowels count as consonants.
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
