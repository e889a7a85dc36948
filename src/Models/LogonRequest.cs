/*
 * Logon posts this as JSON with the fixed application id, assembly version, API key and user
 * credentials.
 */
using Newtonsoft.Json;

namespace MarketDataService.Models
{
    public class LogonRequest
    {
        public int applicationId{ get; set; }
        public string applicationVersion { get; set; }
        public string apiKey { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
    }
}
