/*
 * Serializes any object to JSON using default Newtonsoft settings.
 */
using Newtonsoft.Json;

namespace TalbeNex.Utility
{
    public class Utils
    {
        public static string Dump(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }       
    }
}
