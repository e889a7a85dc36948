namespace MarketDataService.Models
{
    /// <summary>
    ///     The different types of web socket messages <br /><br />
    ///     > 0 is client message <br />
    ///     >= 30 is server
    /// </summary>
    internal enum WebSocketMessageType
    {
        MarketDataSubscription = 1,
        MarketDataUnsubscription = 2,

        Connected = 30,
        Heartbeat = 31,
        TradeMessage=51,
        QuoteMessage=52,
        TradeQuoteMessage=53
    }
}
