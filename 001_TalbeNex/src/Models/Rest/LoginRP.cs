/*
 * Maps a login reply whose JSON keys are the status codes "200", "400", "401" and "444", each onto
 * its own string property.
 */
using Newtonsoft.Json;

namespace TalbeNex.Models.Rest
{
    public class LoginRP
    {
        [JsonProperty("200")]
        public string Success { get; set; }
        [JsonProperty("400")]
        public string Wrong { get; set; }
        [JsonProperty("401")]
        public string NotAllowed { get; set; }
        [JsonProperty("444")]
        public string Error { get; set; }
    }
}
