/*
 * Runs end-to-end tests of MarketDataClient against the stub service, which runs as a separate
 * process on localhost:5443. One ServiceFixture is shared by every test in the "service"
 * collection. It starts the stub, sets the trader credentials, creates the process-wide client
 * with a 200 ms throttle, queues every quote it receives and keeps log4net events in memory. The
 * client, the quote queue and the log are never reset between tests, so each test uses its own
 * sources and symbols and measures change (counts before and after, Flowing) rather than absolute
 * totals.
 */
using CyleNia.MiscSupport;
using log4net;
using log4net.Appender;
using log4net.Config;
using MarketDataService;
using MarketDataService.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// The stand-in service from stubs/ on loopback, and the one MarketDataClient of this process joined to it as its caller joins it
public class ServiceFixture : IDisposable
{
    /// <summary>
    /// Four levels up from the test binaries: for example, root/tests/bin/Debug/X/ goes to X/..,
    /// then bin, then tests, which resolves to root.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
    /// <summary>
    /// The name of the base directory's parent, such as "Debug" in bin/Debug/X/, so the stub and
    /// the example are run from builds of the same configuration.
    /// </summary>
    public static readonly string Configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
    public readonly MemoryAppender Log = new MemoryAppender();
    public readonly ConcurrentQueue<TradeQuote> Quotes = new ConcurrentQueue<TradeQuote>();
    public readonly MarketDataClient Client;
    Process _stub;

    public ServiceFixture()
    {
        // Routes the client assembly's log4net repository to the MemoryAppender, so tests can read
        // the rendered messages.
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(MarketDataClient).Assembly), Log);
        StartStub();
        TIUserSession.UserName = "trader";
        TIUserSession.Password = "trader-pw";
        // The credentials are set before Create, in the same order as the example program.
        MarketDataClient.Create("localhost:5443", "stub-api-key", 200, true);
        Client = MarketDataClient.Instance;
        // Every quote from every test accumulates here and is never cleared, so per-symbol counts
        // only grow.
        Client.OnTradeQuoteAdd(Quotes.Enqueue);
    }

    public void StartStub()
    {
        // The DLL path is relative to the stub's project folder, which is set as the working
        // directory.
        _stub = Process.Start(new ProcessStartInfo("dotnet", $"bin/{Configuration}/net10.0/MarketDataStub.dll --urls https://localhost:5443")
            { WorkingDirectory = Path.Combine(Root, "stubs", "MarketDataStub"), UseShellExecute = false });
        // Polls until a TCP connect to port 5443 succeeds, meaning the stub is listening; after 30
        // s the fixture fails.
        Assert.True(Wait(() => { try { using (new TcpClient("localhost", 5443)) return true; } catch (SocketException) { return false; } }));
    }

    /// <summary>
    /// Waiting for the exit ensures the process is gone before StartStub can launch another one.
    /// </summary>
    public void StopStub() { _stub.Kill(); _stub.WaitForExit(); }

    public void Dispose() => StopStub();

    /// <summary>
    /// Checks the condition every 100 ms until it holds (true) or the deadline passes (false).
    /// Callers wrap the result in Assert.True.
    /// </summary>
    public static bool Wait(Func<bool> condition, int seconds = 30)
    {
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
            if (condition())
                return true;
        return false;
    }

    public int Count(string symbol) => Quotes.Count(q => q.Symbol == symbol);

    // the symbols whose quotes still come, once those already on their way have arrived
    public string[] Flowing(params string[] symbols)
    {
        // The first second lets quotes already in transit arrive. A symbol then counts as flowing
        // only if it gains quotes in the next 1.5 s: for example, IBM going from 40 to 47 is
        // returned, and IBM staying at 40 is not.
        Thread.Sleep(1000);
        int[] before = symbols.Select(Count).ToArray();
        Thread.Sleep(1500);
        return symbols.Where((symbol, i) => Count(symbol) > before[i]).ToArray();
    }

    /// <summary>
    /// Turns the callback into a blocking call: the callback completes the task, which is awaited
    /// for up to 30 s. An unknown symbol's result is null.
    /// </summary>
    public TradeQuoteSnapshot Snapshot(string symbol)
    {
        var snapshot = new TaskCompletionSource<TradeQuoteSnapshot>();
        Client.GetSnapshot(symbol, snapshot.SetResult);
        Assert.True(snapshot.Task.Wait(30000));
        return snapshot.Task.Result;
    }
}

/// <summary>
/// Every class in the "service" collection shares one fixture instance, and xUnit runs them one
/// after another.
/// </summary>
[CollectionDefinition("service")]
public class ServiceCollection : ICollectionFixture<ServiceFixture> { }

[Collection("service")]
public class EndToEndTests
{
    readonly ServiceFixture _service;
    readonly MarketDataClient _client;

    public EndToEndTests(ServiceFixture service)
    {
        _service = service;
        _client = service.Client;
        // xUnit builds a new instance for each test, so each test first waits until the client is
        // connected again, including after the reconnect test.
        Assert.True(ServiceFixture.Wait(() => _client.Connected));
    }

    [Fact]
    public void LogsOnAndConnects()
    {
        Assert.Equal("Connected", _client.Status);
        Assert.NotEmpty(_client.AccessToken);
        Assert.NotEqual(default(DateTime), _client.ConnectionMadeWhen);
    }

    [Fact]
    public void SubscribedSymbolsStreamTheServicesQuotes()
    {
        int messages = _client.MessageCount;
        // An empty symbol is refused. A list holding one new symbol (MSFT) and one already held
        // (AAPL) is accepted.
        Assert.False(_client.SubscribeTradeQuote("chart", ""));
        Assert.True(_client.SubscribeTradeQuote("chart", "AAPL"));
        Assert.True(_client.SubscribeTradeQuote("scanner", new List<string> { "MSFT", "AAPL" }));
        Assert.True(ServiceFixture.Wait(() => _service.Count("AAPL") > 0 && _service.Count("MSFT") > 0));
        TradeQuoteSnapshot last = _service.Snapshot("MSFT");
        // The snapshot and the streamed quotes come from the same simulated market state, so a
        // later streamed MSFT quote is expected to match the snapshot's last, size and bid.
        Assert.True(ServiceFixture.Wait(() => _service.Quotes.Any(q => q.Symbol == "MSFT" && q.TradePrice == last.Last && q.TradeSize == last.Size && q.Bid == last.Bid)));
        Assert.True(_client.MessageCount > messages);
    }

    [Fact]
    public void UnsubscribedSymbolsStopOnceNoSourceHoldsThem()
    {
        var changes = new ConcurrentQueue<List<string>>();
        _client.OnSubscriptionsChangedAdd(changes.Enqueue);
        _client.SubscribeTradeQuote("chart", "IBM");
        _client.SubscribeTradeQuote("scanner", "IBM");
        Assert.True(_client.UnSubscribeTradeQuote("chart", new List<string> { "IBM" }));
        // Scanner still holds IBM after chart drops it, so IBM keeps streaming; once scanner drops
        // it too, the stream stops.
        Assert.Equal(new[] { "IBM" }, _service.Flowing("IBM"));
        Assert.True(_client.UnSubscribeTradeQuote("scanner", new List<string> { "IBM" }));
        Assert.Empty(_service.Flowing("IBM"));

        _client.SubscribeTradeQuote("news", new List<string> { "TSLA", "NVDA" });
        Assert.True(ServiceFixture.Wait(() => _service.Count("NVDA") > 0));
        int subscriptions = _client.SubscriptionCount;
        Assert.True(_client.UnsubscribeSource("news"));
        // Both of news's symbols were held by news alone, so removing the source removes two
        // subscriptions.
        Assert.Equal(subscriptions - 2, _client.SubscriptionCount);
        Assert.Empty(_service.Flowing("TSLA", "NVDA"));
        _client.OnSubscriptionsChangedRemove(changes.Enqueue);
        // The handler fires on each of the four IBM calls, including the second subscribe and the
        // first unsubscribe that left IBM held, plus once for the TSLA,NVDA subscribe and once for
        // removing the source.
        Assert.Equal(new[] { "IBM", "IBM", "IBM", "IBM", "TSLA,NVDA", "TSLA,NVDA" }, changes.Select(symbols => string.Join(",", symbols)));
    }

    [Fact]
    public void OrderEntryKeepsItsTwoNewestSymbols()
    {
        foreach (string symbol in new[] { "AMZN", "GOOG", "META" })
        {
            // The 50 ms pauses give each symbol a distinct subscribe time, so "newest" is well
            // defined. After META arrives, AMZN is expected to be dropped both from the source and
            // from the stream.
            Assert.True(_client.SubscribeTradeQuote("order-entry", symbol));
            Thread.Sleep(50);
        }
        Assert.Equal(new[] { "GOOG", "META" }, _client.GetSymbolsSubscriptions().Where(s => s.HasSource("order-entry")).Select(s => s.Symbol).OrderBy(s => s));
        Assert.Equal(new[] { "GOOG", "META" }, _service.Flowing("AMZN", "GOOG", "META"));
    }

    [Fact]
    public void SnapshotOfAKnownSymbolOnly()
    {
        TradeQuoteSnapshot snapshot = _service.Snapshot("SPY");
        Assert.Equal("SPY", snapshot.Symbol);
        // These values depend on the stub's configured SPY symbol.
        Assert.Equal("P", snapshot.ReportingExchange);
        Assert.Equal(560.15m, snapshot.Open);
        Assert.True(snapshot.Low <= snapshot.Last && snapshot.Last <= snapshot.High && snapshot.Bid < snapshot.Ask);
        // A symbol the stub does not know gives a null snapshot.
        Assert.Null(_service.Snapshot("ZZZZ"));
    }

    [Fact]
    public void UserOfAnotherRoleIsNotAuthorized()
    {
        // Runs the example program under mono as the "viewer" user, with its console redirected.
        var example = Process.Start(new ProcessStartInfo("mono", $"example/bin/{ServiceFixture.Configuration}/net48/MarketDataExample.exe localhost:5443 stub-api-key viewer viewer-pw")
            { WorkingDirectory = ServiceFixture.Root, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        var lines = new BlockingCollection<string>();
        example.OutputDataReceived += (sender, e) => { if (e.Data != null) lines.Add(e.Data); };
        example.BeginOutputReadLine();
        // Each poll takes one line, so unrelated output is skipped until the refusal line appears.
        Assert.True(ServiceFixture.Wait(() => lines.TryTake(out string line) && line == "connection Unauthorized for Market Data"));
        example.StandardInput.WriteLine("status");
        // After the refused logon, the client's status text is expected to read "Not Authorized".
        Assert.True(ServiceFixture.Wait(() => lines.TryTake(out string line) && line.StartsWith("status Not Authorized ")));
        example.StandardInput.WriteLine("quit");
        Assert.True(example.WaitForExit(30000));
    }

    [Fact]
    public void ReconnectsAndSubscribesAgainWhenTheServiceComesBack()
    {
        // the client checks its connection every 5 seconds from when it was made: subscribing a second after one
        // check has the subscription worker wait past the next one, when the new connection is made
        Thread.Sleep(TimeSpan.FromSeconds(6 - (DateTime.Now - _client.ConnectionMadeWhen).TotalSeconds % 5));
        _client.SubscribeTradeQuote("chart", "QQQ");
        Assert.True(ServiceFixture.Wait(() => _service.Count("QQQ") > 0));
        _service.StopStub();
        Assert.True(ServiceFixture.Wait(() => _client.Status == "Disconnected"));
        _service.StartStub();
        // The 60 s limit covers the stub's restart and the client's next checks. The test then
        // expects QQQ to stream again without being subscribed anew.
        Assert.True(ServiceFixture.Wait(() => _client.Connected && _client.Reconnects == 1, 60));
        Assert.Equal(new[] { "QQQ" }, _service.Flowing("QQQ"));
        // the worker of the lost connection ends rather than run beside the new one
        Assert.True(ServiceFixture.Wait(() => _service.Log.GetEvents().Any(e => e.RenderedMessage.Contains("Exiting Subscription Worker"))));
    }

    [Fact]
    public void WindowShowsASubscribedSymbolsQuotes()
    {
        _client.SubscribeTradeQuote("window", "DIA");
        WindowsFormsSynchronizationContext ui = null;
        var started = new ManualResetEventSlim();
        // The form needs its own STA thread with a message loop. The context is created on that
        // thread so that Send runs work there.
        var thread = new Thread(() => { ui = new WindowsFormsSynchronizationContext(); started.Set(); Application.Run(); });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        started.Wait();
        ui.Send(_ => _client.Show(), null);
        object last = null, messages = null, ask = null;
        Assert.True(ServiceFixture.Wait(() =>
        {
            // Send blocks until the grid has been read on the UI thread; the reads repeat until
            // DIA's row shows a decimal Last and at least one message.
            ui.Send(_ =>
            {
                DataGridView grid = Application.OpenForms.OfType<frmGUI>().Single().Controls.OfType<DataGridView>().Single();
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Symbol"].Value == "DIA");
                last = row.Cells["Last"].Value;
                messages = row.Cells["Messages"].Value;
                ask = row.Cells["Ask"].FormattedValue;
            }, null);
            return last is decimal && (int)messages > 0;
        }));
        // The decimal separator may be a point or a comma, depending on the culture.
        Assert.Matches(@"[.,]\d{4}$", (string)ask);  // to the four places of bid and last
        // The form is closed and the loop ended so that the UI thread finishes.
        ui.Send(_ => { Application.OpenForms.OfType<frmGUI>().Single().Close(); Application.ExitThread(); }, null);
    }

    [Fact]
    public void LoggingHelpersStopAfterTwentyEntries()
    {
        // 25 rounds of the three helpers make 75 calls.
        for (int i = 0; i < 25; i++)
        {
            _client.LogUserInfo("info");
            _client.LogUserWarning("warning");
            _client.LogUserException(new Exception("exception"));
        }
        // every entry but the subscription worker's exit comes from the helpers
        Assert.Equal(20, _service.Log.GetEvents().Count(e => !e.RenderedMessage.Contains("Exiting Subscription Worker")));
    }
}
