using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MarketDataService
{ /// <summary>
  /// Symbols Subscription maintenance and management instance
  /// </summary>
    internal class Subscriptions
    {
        Dictionary<string, Subscription> _subscribedSymbols; // symbol variations

        // ctor
        public Subscriptions() { _subscribedSymbols = new Dictionary<string, Subscription>(); }

        // test for existing subscription
        public bool Contains(string source, string symbol)
        {
            return _subscribedSymbols.ContainsKey(symbol) && _subscribedSymbols[symbol].HasSource(source);
        }

        // maintain list of subscribed symbols
        // * this method optimizes behaviors of both client and web server based on what they do with the return parameter 
        // return true if subscription needs to be made, false if already subscribed
        public bool Add(string source, string symbol)
        {
            if (_subscribedSymbols.ContainsKey(symbol))
            {
                _subscribedSymbols[symbol].AddSource(source);   // keep score alive - other clients may request the same symbol
                return false; // already subscribed
            }
            _subscribedSymbols.Add(symbol, new Subscription(source, symbol)); // have client inform server of what changed initial source and first instance of symbol
            return true;  // new subscription
        } // end Add

        /// <summary>
        /// Reduce a source in a subscription - if no sources remain for symbol, return true
        /// </summary>
        /// <param name="source"></param>
        /// <param name="symbol"></param>
        /// <returns>true if symbol needed to be unsubscribed - () else false</returns>
        public bool Reduce(string source, string symbol)
        {
            if (!_subscribedSymbols.ContainsKey(symbol))
                return true; // no subscription in place - bad call
            _subscribedSymbols[symbol].ReduceSource(source);
            if (_subscribedSymbols[symbol].Count == 0)
            {
                _subscribedSymbols.Remove(symbol); // unsubscribe
                return true; // recurrence has reached its end
            }
            return false;  // keep symbol there - other sources still reference it
        } // end Reduce

        /// <summary>
        /// Return a list of known symbol that are still required to be subscribed but should be removed from the source
        /// </summary>
        public List<string> ReduceSymbolListForSource(string source, int retainCount)
        {
            return _subscribedSymbols.Where(s => s.Value.HasSource(source)) // 1) find all symbols who have the source
               .OrderByDescending(s => s.Value.SourceCreatedWhen(source))    // 2) if their source first added exceeds retain count
               .Select(s => s.Key)
               .Skip(retainCount).ToList();                                  // 3) send back a list of what to remove
        }

        // remove a source from any/all symbols - send back list of those unsubscribed/removed
        public List<string> ReduceSource(string source)
        {
            List<string> removeOnMatch = new List<string>();
            foreach (Subscription sc in _subscribedSymbols.Values) { if (sc.ReduceSource(source))  removeOnMatch.Add(sc.Symbol);  } //  remove list
            foreach (string symbol in removeOnMatch) {  _subscribedSymbols.Remove(symbol); } // remove symbols after iterator has completed use of list
            return removeOnMatch; // give client a list of what unsubscribed off this source
        } // end ReduceSource

        // return a list of symbols to resubscribe - client reconnect feature 
        public List<string> AllKeys() { return _subscribedSymbols.Keys.ToList(); } // all known subscribed symbols experienced by a specific client within client session
        public IReadOnlyCollection<Subscription> AllValues() { return _subscribedSymbols.Values.ToList();  }

        // dump all symbols and sources in the collection - using subscription ToString implementation
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Subscription sub in _subscribedSymbols.Values)
            {
                sb.Append($"{sub} ");
            }
            return sb.ToString();
        }
        // breadcrumbs - number of symbols subscribed
        public int Count => _subscribedSymbols.Keys.Count;

        // debug
        public void Pump(string symbol)
        {
            try
            {
                if (_subscribedSymbols.ContainsKey(symbol))
                    _subscribedSymbols[symbol].MessageCount++;
            }
            catch (Exception) { /* ignore */ }
        } // end Pump

    } // end class Subscriptions
} // end Market Data Service
