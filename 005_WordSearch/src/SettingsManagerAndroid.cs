using System;

using Android.Content;
using Android.Preferences;
using Shared.Portable.Settings;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WordSearch
{
	class SettingsManagerAndroid : ISettingManager
	{
		readonly Context _context;

		public SettingsManagerAndroid(Context context)
		{
			_context = context;
		}

		public T GetSetting<T>(string key, T defaultValue)
		{
			object result;
			// Reads the whole default preferences map on every call, so a missing key or a stored
			// value of another type returns the default.
			var all = PreferenceManager.GetDefaultSharedPreferences(_context).All;

			var success = all.TryGetValue(key, out result);
			// Only a value stored with exactly type T is returned; anything else falls back to the
			// default rather than being converted.
			if (success && result is T)
			{
				return (T) result;
			}

			return defaultValue;
		}

		public void SetSetting<T>(string key, T value)
		{
			var prefs = PreferenceManager.GetDefaultSharedPreferences(_context);
			var editor = prefs.Edit();

			// Booleans and integers are written with their own type, so GetSetting reads them back
			// as T; any other value is written as a string, and a non-string one becomes null.
			if (value is bool boolValue)
				editor.PutBoolean(key, boolValue);
			else if (value is int intValue)
				editor.PutInt(key, intValue);
			else
				editor.PutString(key, value as string);
			// Apply writes asynchronously, but the in-memory preferences already hold the new
			// value for the next read.
			editor.Apply();
		}

		public void SaveError(Exception message)
		{
			throw new NotImplementedException();
		}

		public Task SaveData<T>(string filename, T data, List<Type> knownTypes)
		{
			throw new NotImplementedException();
		}

		public Task<T> LoadData<T>(string filename, List<Type> knownTypes, Func<T> makeDefault = null)
		{
			throw new NotImplementedException();
		}
	}
}
