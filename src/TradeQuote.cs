using System;
using System.Collections.Generic;

namespace MarketDataService
{
    /// <summary>
    /// The representation of a trade quote message from the market data service
    /// </summary>
    public class TradeQuote
    {
        /// <summary>
        /// TradeQuote JSON object class  *WEB CLIENT FACING* received from MDS
        /// </summary>
        /// <param name="data">A list of objects</param>
        public TradeQuote(List<object> data)
        {
            Symbol = data[0].ToString();
            TradeTime = DateTime.SpecifyKind(Convert.ToDateTime(data[1]), DateTimeKind.Unspecified);
            TradeSize = Convert.ToInt32(data[2]);
            TradePrice = Convert.ToDecimal(data[3]);
            QuoteTime = Convert.ToDateTime(data[4]);
            BidSize = Convert.ToInt32(data[5]);
            Bid = Convert.ToDecimal(data[6]);
            AskSize = Convert.ToInt32(data[7]);
            Ask = Convert.ToDecimal(data[8]);
            if (data.Count >= 12) { TradeTimeUTC = DateTime.SpecifyKind(Convert.ToDateTime(data[11]), DateTimeKind.Utc); }
        }

        public string Symbol { get; set; }
        public DateTime TradeTime { get; set; }
        public DateTime TradeTimeUTC { get; set; } // no conversion, straight from broker source
        public int TradeSize { get; set; }
        public decimal TradePrice { get; set; }
        public DateTime QuoteTime { get; set; }
        public int BidSize { get; set; }
        public decimal Bid { get; set; }
        public int AskSize { get; set; }
        public decimal Ask { get; set; }
    }
}
