/*
 * Defines the placement directions, the difficulty levels and WordInfo, which records a placed
 * word's start and end cells with selected and secret flags.
 */
using System;
using System.Globalization;

namespace WordSearch.Core.GeneratorNG
{
	public enum Direction
	{
		Vertical,
		Horizontal,
		Diagonal
	}

    public enum Difficulty
    {
        Easy,
        Medium,
        Hard,
        Expert
    }

	public class WordInfo : IComparable
	{
		public string DisplayWord { get; set; }
		public int X0 { get; set; }
		public int Y0 { get; set; }
		public int X1 { get; set; }
		public int Y1 { get; set; }
		public bool IsSelected { get; set; }
		public bool IsSecret { get; set; }

		public WordInfo(string word, int x0, int y0, int x1, int y1, bool isSecret)
		{
			DisplayWord = word;
			X0 = x0;
			Y0 = y0;
			X1 = x1;
			Y1 = y1;
			IsSecret = isSecret;
		}

		/// <summary>
		/// Orders by DisplayWord, ignoring case, using the invariant culture; an argument that is
		/// not a WordInfo throws InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			return CultureInfo.InvariantCulture.CompareInfo.Compare(DisplayWord, ((WordInfo)obj).DisplayWord, CompareOptions.IgnoreCase);
		}
	}


}
