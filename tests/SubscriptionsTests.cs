/*
 * Unit tests of Subscriptions and TradeQuote on their own, without the service. Each test builds a
 * fresh Subscriptions, so nothing is shared between tests.
 */
using MarketDataService;
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

public class SubscriptionsTests
{
    [Fact]
    public void AddIsNewOnlyForANewSymbolAndContainsTellsTheSource()
    {
        var subscriptions = new Subscriptions();
        Assert.True(subscriptions.Add("chart", "AAPL"));
        // Add returns true only for a symbol no source held before. Count counts symbols, not
        // sources.
        Assert.False(subscriptions.Add("scanner", "AAPL"));
        Assert.True(subscriptions.Contains("scanner", "AAPL"));
        Assert.False(subscriptions.Contains("news", "AAPL"));
        Assert.False(subscriptions.Contains("chart", "MSFT"));
        Assert.Equal(1, subscriptions.Count);
    }

    [Fact]
    public void ReduceIsTrueOnlyWhenTheLastSourceGoes()
    {
        var subscriptions = new Subscriptions();
        subscriptions.Add("chart", "AAPL");
        subscriptions.Add("scanner", "AAPL");
        subscriptions.Add("scanner", "AAPL");
        // Scanner was added twice, so it takes two Reduce calls: chart then scanner give false,
        // and only scanner's second Reduce, the last hold, gives true and empties the set.
        Assert.False(subscriptions.Reduce("chart", "AAPL"));
        Assert.False(subscriptions.Reduce("scanner", "AAPL"));
        Assert.True(subscriptions.Reduce("scanner", "AAPL"));
        Assert.Equal(0, subscriptions.Count);
    }

    [Fact]
    public void ReduceSourceRemovesAndReturnsTheSymbolsLeftWithNoSource()
    {
        var subscriptions = new Subscriptions();
        subscriptions.Add("chart", "AAPL");
        subscriptions.Add("chart", "MSFT");
        subscriptions.Add("scanner", "MSFT");
        // MSFT keeps its scanner hold, so only AAPL is left without a source and returned.
        Assert.Equal(new List<string> { "AAPL" }, subscriptions.ReduceSource("chart"));
        Assert.Equal(new List<string> { "MSFT" }, subscriptions.AllKeys());
        Assert.False(subscriptions.Contains("chart", "MSFT"));
    }

    [Fact]
    public void ReduceSymbolListForSourceReturnsAllButTheNewest()
    {
        var subscriptions = new Subscriptions();
        foreach (string symbol in new[] { "AAPL", "MSFT", "IBM", "SPY" })
        {
            subscriptions.Add("order-entry", symbol);
            // The pauses give each Add a later time. Keeping the two newest, SPY and IBM, returns
            // the rest newest first (MSFT, AAPL); chart holds only one symbol, so nothing is
            // returned for it.
            Thread.Sleep(5);
        }
        subscriptions.Add("chart", "QQQ");
        Assert.Equal(new List<string> { "MSFT", "AAPL" }, subscriptions.ReduceSymbolListForSource("order-entry", 2));
        Assert.Empty(subscriptions.ReduceSymbolListForSource("chart", 2));
    }

    [Fact]
    public void PumpCountsMessagesOfASubscribedSymbolOnly()
    {
        var subscriptions = new Subscriptions();
        subscriptions.Add("chart", "AAPL");
        subscriptions.Pump("AAPL");
        subscriptions.Pump("AAPL");
        // MSFT is not subscribed, so its pump is not counted.
        subscriptions.Pump("MSFT");
        Assert.Equal(2, Assert.Single(subscriptions.AllValues()).MessageCount);
    }

    [Fact]
    public void TradeQuoteReadsNineEntriesAndTheUtcTimeOnlyFromTwelve()
    {
        // A list of 9 entries: symbol, time, size, price, time, bid size, bid, ask size and ask.
        // The long and double entries are read as int and decimal.
        var data = new List<object> { "AAPL", new DateTime(2026, 12, 18, 9, 30, 0), 100L, 190.25, new DateTime(2026, 12, 18, 9, 30, 1), 3L, 190.24, 5L, 190.26 };
        var nine = new TradeQuote(data);
        Assert.Equal("AAPL", nine.Symbol);
        Assert.Equal(100, nine.TradeSize);
        Assert.Equal(190.25m, nine.TradePrice);
        Assert.Equal(190.24m, nine.Bid);
        Assert.Equal(5, nine.AskSize);
        Assert.Equal(190.26m, nine.Ask);
        Assert.Equal(default(DateTime), nine.TradeTimeUTC);

        // The tenth to twelfth entries follow the stub's order: exchange, total volume and UTC
        // time. The time is read with Kind Utc even though it was given as Unspecified.
        data.AddRange(new object[] { "Q", 1000L, new DateTime(2026, 12, 18, 14, 30, 0) });
        var twelve = new TradeQuote(data);
        Assert.Equal(new DateTime(2026, 12, 18, 14, 30, 0), twelve.TradeTimeUTC);
        Assert.Equal(DateTimeKind.Utc, twelve.TradeTimeUTC.Kind);
    }
}
