/*
 * Plain data for one snapshot of a symbol: its last trade, tick and total volume, open, high and
 * low prices, and the best bid and ask with their sizes.
 */
using System;

namespace MarketDataService.Models
{
    public class TradeQuoteSnapshot
    {
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public string Symbol { get; set; }
        public string ReportingExchange { get; set; }
        public decimal Last { get; set; }
        public int Size { get; set; }
        public int TickVolume { get; set; }
        /// <summary>
        /// Int64 so that large cumulative volumes fit beyond the int range.
        /// </summary>
        public Int64 TotalVolume { get; set; }
        public decimal Open { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }
        public int BidSize { get; set; }
        public decimal Bid { get; set; }
        public int AskSize { get; set; }
        public decimal Ask { get; set; }
    }
}
