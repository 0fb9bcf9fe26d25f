// Stand-in for Xamarin.Essentials: Preferences, kept as JSON in the app's data folder so they survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Only strings and Get, Set and Remove exist here; Essentials also offers ContainsKey, Clear,
    /// shared names and typed overloads such as bool, int and DateTime.
    /// </summary>
    public static class Preferences
    {
        static readonly object locker = new object();

        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        public static void Remove(string key)
        {
            lock (locker)
            {
                var values = Load();
                if (values.Remove(key))
                    Save(values);
            }
        }

        public static string Get(string key, string defaultValue)
        {
            lock (locker)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// As on a device, setting null removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            lock (locker)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(values);
            }
        }

        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
