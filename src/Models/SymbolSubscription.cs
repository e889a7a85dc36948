/*
 * Tracks one symbol's subscription for display: its sources, the number of messages received, and
 * the latest trade and bid/ask values. Callers change state through Update and UpdateSubscription,
 * which raise PropertyChanged so bound views refresh. Setting properties directly raises no
 * notification.
 */
using System;
using System.ComponentModel;

namespace MarketDataService.Models
{
    internal class SymbolSubscription : INotifyPropertyChanged
    {
        public SymbolSubscription(string symbol, string sources, int messageCount, DateTime subscribedWhen)
        {
            Symbol = symbol;
            Sources = sources;
            MessageCount = messageCount;
            SubscribedWhen = subscribedWhen;
        }

        public string Symbol { get; set; }

        public DateTime SubscribedWhen { get; set; }

        public string Sources { get; set; }

        public int MessageCount { get; set; }

        public DateTime? LastTradeTime { get; set; }

        public int? LastTradeSize { get; set; }

        public decimal? LastTradePrice { get; set; }

        public decimal? Bid { get; set; }

        public decimal? Ask { get; set; }

        /// <summary>
        /// Raises the event only when a handler is attached. The name must match a property name
        /// exactly, or bound views will ignore it.
        /// </summary>
        public void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Counts one more message, then copies every trade and quote field. The source's null
        /// values overwrite earlier ones. Six notifications follow, one per changed property.
        /// </summary>
        public void Update(TradeQuote tradeQuote)
        {
            MessageCount ++;
            LastTradeTime = tradeQuote.TradeTime;
            LastTradePrice = tradeQuote.TradePrice;
            LastTradeSize = tradeQuote.TradeSize;
            Bid = tradeQuote.Bid;
            Ask = tradeQuote.Ask;
            NotifyPropertyChanged("MessageCount");
            NotifyPropertyChanged("LastTradeTime");
            NotifyPropertyChanged("LastTradePrice");
            NotifyPropertyChanged("LastTradeSize");
            NotifyPropertyChanged("Bid");
            NotifyPropertyChanged("Ask");
        }

        /// <summary>
        /// Only Sources changes here, so only its name is notified.
        /// </summary>
        public void UpdateSubscription(string sources)
        {
            Sources = sources;
            NotifyPropertyChanged("Sources");
        }
    }
}
