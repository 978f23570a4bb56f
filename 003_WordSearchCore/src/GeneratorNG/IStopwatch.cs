/*
 * Abstract stopwatch with start, stop, reset and elapsed time, plus a settable static Type.
 */
using System;

namespace WordSearch.Core.GeneratorNG
{
	public abstract class IStopwatch
	{
		public static Type Type { get; set; }

		public abstract TimeSpan Elapsed { get; }

		public abstract void Reset();

		public abstract void Start();

		public abstract void Stop();
	}
}
