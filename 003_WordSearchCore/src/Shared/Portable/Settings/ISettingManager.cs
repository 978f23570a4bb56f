/*
 * Contract for persisting app settings: typed key lookups with a fallback default, error logging,
 * and async saving and loading of data files with a list of known types and an optional default
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.Portable.Settings
{
    public interface ISettingManager
    {
        T GetSetting<T>(string key, T defaultValue);
        void SetSetting<T>(string key, T value);

        void SaveError(Exception message);

        Task SaveData<T>(string filename, T data, List<Type> knownTypes);
        Task<T> LoadData<T>(string filename, List<Type> knownTypes, Func<T> makeDefault = null);
    }
}
