/*
 * Models a client request to subscribe symbols to trade, quote or combined feeds, serialized with
 * Newtonsoft.Json. Its message type is fixed by the class. The constructors take lists, or wrap a
 * single data type or symbol in a one-element list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MarketDataService.Models
{
    internal enum MarketDataType
    {
        Trades = 1,
        Quotes = 2,
        TradeQuotes=3
    }


    [JsonObject]
    internal class MarketDataSubscription: WebSocketMessageBase
    {
        [JsonProperty]
        public override WebSocketMessageType MessageType => WebSocketMessageType.MarketDataSubscription;

        /// <summary>
        /// JsonProperty is needed because Newtonsoft.Json skips non-public members by default, so
        /// these internal properties would otherwise not be serialized.
        /// </summary>
        [JsonProperty]
        internal IReadOnlyList<MarketDataType> DataTypes { get; set; }
        [JsonProperty]
        internal IReadOnlyList<string> Symbols { get; set; }

        internal MarketDataSubscription(WebSocketMessageType messageType, IReadOnlyList<MarketDataType> dataTypes, IReadOnlyList<string> symbols)
        {
            Symbols = symbols;
            DataTypes = dataTypes;
        }

        internal MarketDataSubscription(MarketDataType dataType, IReadOnlyList<string> symbols)
        {
            Symbols = symbols;
            DataTypes = new List<MarketDataType> { dataType };
        }

        internal MarketDataSubscription(MarketDataType dataType, string symbol)
        {
            Symbols =  new  List<string> { symbol };
            DataTypes = new List<MarketDataType> { dataType };
        }

    }
}
