// Stand-in for the broker's market data service, which can't be had here: the logon, the snapshot and the
// throttled trade-quote WebSocket that MarketDataClient uses, over a simulated market, on loopback only.
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var settings = app.Configuration.GetSection("Market").Get<MarketSettings>();
var market = settings.Symbols.ToDictionary(s => s.Key, s => new Quote(s.Key, s.Value));
var tokens = new ConcurrentDictionary<string, Session>();  // token => its user and API key, for one hour

Session Live(string token) => token != null && tokens.TryGetValue(token, out var session) && session.Expires > DateTime.UtcNow ? session : null;

app.MapPost("/Administration/logon", (LogonRequest logon) =>
{
    settings.Users.TryGetValue(logon.userName ?? "", out var user);
    int status = user == null || user.Password != logon.password || !settings.ApiKeys.Contains(logon.apiKey) ? 401
        : user.Role is "Broker" or "Trader" ? 200 : 403;
    Console.WriteLine($"logon {logon.userName}: {status}");
    if (status != 200)
        return Results.StatusCode(status);
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
    tokens[token] = new Session(logon.userName, logon.apiKey, DateTime.UtcNow.AddHours(1));
    return Results.Json(new { Data = new { Token = token, UserName = logon.userName } });
});

app.MapGet("/MarketData/snapshot", (HttpRequest request, string symbols) =>
    Live(request.Headers.Authorization.ToString().Replace("Bearer ", "")) == null ? Results.Unauthorized()
        : Results.Json(new { Data = symbols.Split(',').Where(market.ContainsKey).Select(s => market[s].Snapshot()) }));

app.UseWebSockets();
app.Map("/MarketData/throttled-marketdata", async (HttpContext context, string apiKey, string userName, int throttleMS, string access_token) =>
{
    var session = Live(access_token);
    if (!context.WebSockets.IsWebSocketRequest || session == null || session.UserName != userName || session.ApiKey != apiKey)
    {
        Console.WriteLine($"websocket {userName}: refused");
        context.Response.StatusCode = 401;
        return;
    }
    using var ws = await context.WebSockets.AcceptWebSocketAsync();
    Console.WriteLine($"websocket {userName}: connected");
    var symbols = new ConcurrentDictionary<string, bool>();
    _ = Receive(ws, userName, symbols);
    try
    {
        await Send(ws, new { MessageType = 30, Message = "Connected" });
        DateTime lastSent = DateTime.Now;
        while (ws.State == WebSocketState.Open)
        {
            foreach (string symbol in symbols.Keys.Where(market.ContainsKey))
            {
                await Send(ws, new { MessageType = 53, Data = market[symbol].Tick() });
                lastSent = DateTime.Now;
            }
            if (DateTime.Now - lastSent > TimeSpan.FromSeconds(5))
            {
                await Send(ws, new { MessageType = 31, Message = "Heartbeat", DateTime = DateTime.Now });
                lastSent = DateTime.Now;
            }
            await Task.Delay(throttleMS > 0 ? throttleMS : settings.QuoteIntervalMS, app.Lifetime.ApplicationStopping);
        }
    }
    catch (Exception) { /* the client went away, or the service is stopping */ }
    try { await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closing", CancellationToken.None); } catch (Exception) { }
    Console.WriteLine($"websocket {userName}: closed");
});

app.Run();

static Task Send(WebSocket ws, object message) =>
    ws.SendAsync(new ArraySegment<byte>(JsonSerializer.SerializeToUtf8Bytes(message)), WebSocketMessageType.Text, true, CancellationToken.None);

// reads the client's subscription (1) and unsubscription (2) messages into the connection's set of symbols
static async Task Receive(WebSocket ws, string userName, ConcurrentDictionary<string, bool> symbols)
{
    byte[] buffer = new byte[65536];
    try
    {
        while (true)
        {
            int count = 0;
            WebSocketReceiveResult result;
            do
            {
                result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer, count, buffer.Length - count), CancellationToken.None);
                count += result.Count;
            } while (!result.EndOfMessage);
            if (result.MessageType == WebSocketMessageType.Close)
                return;
            var message = JsonSerializer.Deserialize<SubscriptionMessage>(buffer.AsSpan(0, count));
            foreach (string symbol in message.Symbols)
            {
                if (message.MessageType == 1)
                    symbols[symbol] = true;
                else
                    symbols.TryRemove(symbol, out _);
            }
            Console.WriteLine($"{(message.MessageType == 1 ? "subscription" : "unsubscription")} {userName}: {string.Join(",", message.Symbols)}");
        }
    }
    catch (Exception) { /* the connection has ended */ }
}

record LogonRequest(string apiKey, string userName, string password);
record Session(string UserName, string ApiKey, DateTime Expires);
record SubscriptionMessage(int MessageType, List<string> Symbols);

class MarketSettings
{
    public List<string> ApiKeys { get; set; }
    public Dictionary<string, UserSettings> Users { get; set; }
    public Dictionary<string, SymbolSettings> Symbols { get; set; }
    public int QuoteIntervalMS { get; set; }
}

class UserSettings
{
    public string Password { get; set; }
    public string Role { get; set; }
}

class SymbolSettings
{
    public decimal Open { get; set; }
    public string Exchange { get; set; }
}

// one symbol's market: starts at its opening price and takes a small random step on every tick
class Quote(string symbol, SymbolSettings settings)
{
    decimal last = settings.Open, high = settings.Open, low = settings.Open, bid = settings.Open - 0.01m, ask = settings.Open + 0.01m;
    int size, bidSize, askSize, tickVolume;
    long totalVolume;
    DateTime time = DateTime.Now;

    // the stream's data list, in the order the client's TradeQuote reads it
    public object[] Tick()
    {
        lock (this)
        {
            last = Math.Max(0.01m, last + Random.Shared.Next(-10, 11) / 100m);
            high = Math.Max(high, last);
            low = Math.Min(low, last);
            bid = last - 0.01m;
            ask = last + 0.01m;
            size = Random.Shared.Next(1, 10) * 100;
            bidSize = Random.Shared.Next(1, 20) * 100;
            askSize = Random.Shared.Next(1, 20) * 100;
            tickVolume++;
            totalVolume += size;
            time = DateTime.Now;
            return [symbol, time, size, last, time, bidSize, bid, askSize, ask, settings.Exchange, totalVolume, time.ToUniversalTime()];
        }
    }

    public object Snapshot()
    {
        lock (this)
            return new { Time = time, Type = "TradeQuote", Symbol = symbol, ReportingExchange = settings.Exchange, Last = last, Size = size, TickVolume = tickVolume,
                TotalVolume = totalVolume, Open = settings.Open, High = high, Low = low, BidSize = bidSize, Bid = bid, AskSize = askSize, Ask = ask };
    }
}
