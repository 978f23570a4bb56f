/*
 * Keeps no session state: stored values are discarded, and every lookup fails with null.
 */
using Shared.Portable.Settings;

namespace WordSearch
{
	class SuspensionManagerAndroid : ISuspensionManager
	{
		public void SetSessionState(string key, object o)
		{
		}

		public bool TryGetSessionState<T>(string key, out T val) where T : class
		{
			val = null;
			return false;
		}
	}
}
