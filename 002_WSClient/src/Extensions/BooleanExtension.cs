using System;
namespace WSClient.Extensions
{
    /// <summary>
    /// Extension helpers for booleans used when writing XML values.
    /// </summary>
    public static class BooleanExtension
    {
        /// <summary>
        /// Convert a boolean value to string in lower case. true -> "true", false -> "false"
        /// </summary>
        /// <param name="_bool"></param>
        /// <returns></returns>
        public static string ToLowerString(this bool _bool)
        {
            // bool.ToString gives "True"/"False"; lowering yields the XML Schema boolean form.
            return _bool.ToString().ToLower();
        }
    }
}
