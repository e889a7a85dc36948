/*
 * Server trade/quote message whose Data payload is an untyped object list that consumers must
 * interpret.
 */
using System;
using System.Collections.Generic;

namespace MarketDataService.Models
{

    internal class TradeQuoteMessage : WebSocketMessageBase
    {
        public override WebSocketMessageType MessageType => WebSocketMessageType.TradeQuoteMessage;
        public List<Object> Data { get; set; }
    }
}
