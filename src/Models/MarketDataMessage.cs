/*
 * Trade-quote websocket message whose Data is an untyped positional list, like the one TradeQuote
 * reads by index.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MarketDataService.Models
{
    [JsonObject]
    internal class MarketDataMessage : WebSocketMessageBase
    {
        [JsonProperty]
        public override WebSocketMessageType MessageType => WebSocketMessageType.TradeQuoteMessage;

        [JsonProperty]
        public List<object> Data { get; set; }
    }
}
