/*
 * Stores string, bool and double settings in Xamarin.Essentials Preferences. Each Set encrypts the
 * value's text form with Encryption before writing, and each Get decrypts it on read.
 */
using System.Collections.Generic;
using Xamarin.Essentials;

namespace TalbeNex.Utility
{
    public class LocalSave
    {
        public static void Set(string name, string value)
        {
            Preferences.Set(name, Encryption.Encrypt(value));
        }

        public static void Set(string name, bool value)
        {
            Preferences.Set(name, Encryption.Encrypt(value.ToString()));
        }

        public static void Set(string name, double value)
        {
            Preferences.Set(name, Encryption.Encrypt(value.ToString()));
        }

        public static string Get(string name)
        {
            return Encryption.Decrypt(Preferences.Get(name, null));
        }

        public static bool Get(string name, bool defaultValue)
        {
            var response = Encryption.Decrypt(Preferences.Get(name, null));

            // A missing key comes back from Preferences as null, and Decrypt turns that into "",
            // so defaultValue is returned. A stored "True" parses to true.
            return string.IsNullOrEmpty(response) ? defaultValue : bool.Parse(response);
        }

        public static double Get(string name, double defaultValue)
        {
            var response = Encryption.Decrypt(Preferences.Get(name, null));

            return string.IsNullOrEmpty(response) ? defaultValue : double.Parse(response);
        }

        public static void Remove(string name)
        {
            // Deletes the stored entry directly, so nothing needs decrypting.
            Preferences.Remove(name);
        }
    }
}
