/*
 * Shape of the JSON text GetLogHeader builds before each log entry; broker is always empty there.
 */
using Newtonsoft.Json;

namespace MarketDataService.Models
{
    [JsonObject]
    internal class LogHeader
    {
        /// <summary>
        /// JsonProperty is needed because Json.NET skips non-public properties by default.
        /// </summary>
        [JsonProperty]
        internal string userName { get; set; }
        [JsonProperty]
        internal string broker { get; set; }
        [JsonProperty]
        internal string version { get; set; }
        [JsonProperty]
        internal string sessionId { get; set; }
        [JsonProperty]
        internal string location { get; set; }
        [JsonProperty]
        internal string message { get; set; }
        [JsonProperty]
        internal object data { get; set; }
    }
}
