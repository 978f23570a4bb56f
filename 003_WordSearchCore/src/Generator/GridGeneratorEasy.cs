/*
 * Declares an empty internal class whose only member is an empty parameterless constructor.
 */
namespace WordSearch.Core.Generator
{
    class GridGeneratorEasy
    {
        public GridGeneratorEasy()
        {
        }

        
    }
}
