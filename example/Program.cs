/*
 * Runs a console front end for MarketDataClient. It needs four arguments: it stores the user name
 * and password in TIUserSession, sets up log4net, creates the single client with the server, the
 * API key and an optional throttle, and prints every quote, connection message and subscription
 * change. A background thread reads console lines, splits them into words and posts each command
 * to the main thread, whose Application.Run loop carries them out in Run. "quit" or the end of
 * input posts ExitThread, which ends that loop and Main.
 */
using CyleNia.MiscSupport;
using log4net.Config;
using MarketDataService;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MarketDataExample
{
    /// <summary>
    /// The caller's part: sets the user's credentials, creates the client, prints what its callbacks get,
    /// and hands each typed command to the UI thread, where the window opens on "show"
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Printed at start, for an unknown command and when a command is missing an argument.
        /// </summary>
        const string COMMANDS = "commands: sub SOURCE SYMBOL [SYMBOL...] | unsub SOURCE SYMBOL [SYMBOL...] | unsubsource SOURCE | snap SYMBOL | status | show | quit";

        [STAThread]
        static void Main(string[] args)
        {
            // With fewer than four arguments only the usage is printed and no client is created.
            if (args.Length < 4)
            {
                Console.WriteLine("usage: mono MarketDataExample.exe server apiKey userName password [throttleMS]");
                return;
            }
            // Create gets no user name or password, so they are placed in the shared session
            // before it.
            TIUserSession.UserName = args[2];
            TIUserSession.Password = args[3];
            BasicConfigurator.Configure();
            // A missing fifth argument gives a throttle of 0, and a non-numeric one makes
            // int.Parse throw here.
            MarketDataClient.Create(args[0], args[1], args.Length > 4 ? int.Parse(args[4]) : 0, true);
            MarketDataClient client = MarketDataClient.Instance;
            client.AddCallbacks(q => Console.WriteLine($"quote {q.Symbol} last {q.TradePrice} size {q.TradeSize} bid {q.Bid} ask {q.Ask} time {q.TradeTime:HH:mm:ss}"),
                message => Console.WriteLine("connection " + message));
            client.OnSubscriptionsChangedAdd(symbols => Console.WriteLine("subscriptions changed " + string.Join(",", symbols)));

            // Created on the main thread, so posted commands run there once Application.Run below
            // pumps messages; "show" therefore opens its window on this STA thread.
            var ui = new WindowsFormsSynchronizationContext();
            new Thread(() =>
            {
                Console.WriteLine(COMMANDS);
                string line;
                // A null from ReadLine (end of input) also ends the loop, and "quit" is compared
                // after Trim, so surrounding spaces are allowed.
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    // A null separator splits on whitespace, and RemoveEmptyEntries drops the
                    // gaps, so a blank line gives no words and posts nothing.
                    string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0)
                        ui.Post(_ => Run(client, words), null);
                }
                // Ends the main thread's message loop so Main returns; IsBackground keeps this
                // reader thread from holding the process open.
                ui.Post(_ => Application.ExitThread(), null);
            }) { IsBackground = true }.Start();
            Application.Run();
        }

        /// <summary>
        /// Runs on the UI thread and prints each client call's result. A missing SOURCE or SYMBOL
        /// (for example "snap" alone) indexes past the array and lands in the catch below.
        /// </summary>
        static void Run(MarketDataClient client, string[] words)
        {
            try
            {
                switch (words[0])
                {
                    case "sub":
                        // Exactly one symbol ("sub chart AAPL") uses the string overload. Any
                        // other count uses the list overload, so "sub chart" passes an empty list.
                        Console.WriteLine(words.Length == 3 ? client.SubscribeTradeQuote(words[1], words[2]) : client.SubscribeTradeQuote(words[1], words.Skip(2).ToList()));
                        break;
                    case "unsub":
                        Console.WriteLine(client.UnSubscribeTradeQuote(words[1], words.Skip(2).ToList()));
                        break;
                    case "unsubsource":
                        Console.WriteLine(client.UnsubscribeSource(words[1]));
                        break;
                    case "snap":
                        // The result comes through the callback, and an unknown symbol prints "no
                        // snapshot" for a null result.
                        client.GetSnapshot(words[1], s => Console.WriteLine(s == null ? "no snapshot" :
                            $"snapshot {s.Symbol} {s.Type} {s.ReportingExchange} time {s.Time:G} last {s.Last} size {s.Size} ticks {s.TickVolume} volume {s.TotalVolume} " +
                            $"open {s.Open} high {s.High} low {s.Low} bid {s.BidSize}@{s.Bid} ask {s.AskSize}@{s.Ask}"));
                        break;
                    case "status":
                        Console.WriteLine($"status {client.Status} messages {client.MessageCount} subscriptions {client.SubscriptionCount} reconnects {client.Reconnects} connected {client.ConnectionMadeWhen:G}");
                        break;
                    case "show":
                        client.Show();
                        break;
                    default:
                        Console.WriteLine(COMMANDS);
                        break;
                }
            }
            catch (IndexOutOfRangeException) { Console.WriteLine(COMMANDS); }
        }
    }
}
