/*
 * Contract for storing and looking up session state objects by key.
 */
namespace Shared.Portable.Settings
{
	public interface ISuspensionManager
	{
		void SetSessionState(string key, object o);
		bool TryGetSessionState<T>(string key, out T val) where T : class;
	}
}
