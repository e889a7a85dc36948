/*
 * Mirrors the subscription model but with the unsubscription message type. It names which data
 * types to stop for which symbols, and a single value is wrapped in a one-element list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MarketDataService.Models
{

    [JsonObject]
    internal class MarketDataUnSubscription: WebSocketMessageBase
    {
        [JsonProperty]
        public override WebSocketMessageType MessageType => WebSocketMessageType.MarketDataUnsubscription;

        [JsonProperty]
        internal IReadOnlyList<MarketDataType> DataTypes { get; set; }
        [JsonProperty]
        internal IReadOnlyList<string> Symbols { get; set; }

        /// <summary>
        /// The lists are stored as given, not copied, so later changes by the caller show up when
        /// the message is serialized.
        /// </summary>
        internal MarketDataUnSubscription( IReadOnlyList<MarketDataType> dataTypes, IReadOnlyList<string> symbols)
        {
            Symbols = symbols;
            DataTypes = dataTypes;
        }

        internal MarketDataUnSubscription(MarketDataType dataType, IReadOnlyList<string> symbols)
        {
            Symbols = symbols;
            DataTypes = new List<MarketDataType> { dataType };
        }

        internal MarketDataUnSubscription(MarketDataType dataType, string symbol)
        {
            Symbols =  new  List<string> { symbol };
            DataTypes = new List<MarketDataType> { dataType };
        }

    }
}
