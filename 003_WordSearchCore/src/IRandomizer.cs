/*
 * Random source that GridGenerator uses for picks, directions and filler characters.
 */
namespace WordSearch.Core
{
	public interface IRandomizer
	{
        char GetChar();
        int Next(int maxValue);
        double NextDouble();
	}
}
