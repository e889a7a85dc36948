using System;

namespace MarketDataService
{
    // as separate class because it is regenerated all the time in Subscription class, separation will save resources
    internal class Source
    {
        public Source(int count, DateTime createdWhen) { Count = count; CreatedWhen = createdWhen; }
        public int Count { get; set; }
        public DateTime CreatedWhen {  get; set; } 
    }
}
