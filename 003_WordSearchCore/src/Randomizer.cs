/*
 * Wraps System.Random behind IRandomizer. GetChar yields uppercase A to Z because the upper bound
 * of Next is exclusive. TestRandomizer overrides only GetChar and returns a fixed '_' for
 * predictable output.
 */
using System;

namespace WordSearch.Core
{
    public class Randomizer : IRandomizer
    {
        private readonly Random _generator;

        public Randomizer()
        {
            _generator = new Random();
        }

        public virtual Char GetChar()
        {
            return (Char) _generator.Next(65, 91);
        }

        public Int32 Next(Int32 maxValue)
        {
            return _generator.Next(maxValue);
        }

        public double NextDouble()
        {
            return _generator.NextDouble();
        }
    }

    public class TestRandomizer : Randomizer
    {
        public override char GetChar()
        {
            return '_';
        }
    }
}
