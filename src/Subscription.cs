using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MarketDataService
{
    /// <summary>
    /// Symbol marker in support of auto source unsubscribe
    /// maintains a dictionary of distributed sources and counts for a source, internally any count anomalies will be reset to correct value
    /// the symbol itself will be removed when >= count == 0  when using _subscription.Reduce() method 
    /// </summary>
    internal class Subscription
    {
        DateTime _firstCreated;
        string _symbol;
        Dictionary<string, Source> _sources; // value represents count

        // ctor
        public Subscription(string source, string symbol) { _symbol = symbol; _sources = new Dictionary<string, Source>(); AddSource(source); }

        public string Symbol => _symbol;  // breadcrumbs

        public bool HasSource(string source) { return _sources.ContainsKey(source); }   // test

        public DateTime FirstCreatedWhen => _firstCreated; // ever

        public DateTime SourceCreatedWhen(string source)
        {
            return _sources[source].CreatedWhen;
        }
        // breadcrumbs
        public int Count
        {
            get
            {
                return _sources.Values.Sum(s => s.Count);  // send back the sum of all sources (related to auto unsubscribe of symbol => lifetime and reference)
            }
        }
        
        public int MessageCount { get; set; } // debug, count messages received for the symbol

        // increment count 
        public void AddSource(string source)
        {
            if (_sources.Count == 0)
                _firstCreated = DateTime.Now;  // start of subscription ever
            if (!_sources.ContainsKey(source)) { _sources.Add(source, new Source(0, DateTime.Now)); }
            _sources[source].Count++;
        } // end AddSource

        // decrement count
        public bool ReduceSource(string source)
        {
            if (_sources.ContainsKey(source)) { _sources[source].Count--; if (_sources[source].Count == 0) { _sources.Remove(source); return (_sources.Count == 0); } } // remove source and sources have no more references - can remove symbol
            return false;
        } // end ReduceSource

        // used for debug and trace
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( _symbol + ":" );
            foreach (KeyValuePair<string, Source> sc in _sources)
            {
                sb.Append($"{sc.Key}~{sc.Value.Count}|");
            }
            return sb.ToString();
        }

        // used for debug and trace
        public string Sources()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, Source> sc in _sources)
            {
                sb.Append($"{sc.Key}({sc.Value.Count})  ");
            }
            return sb.ToString();
        }

    } // end class Subscription
} // end Market Data Service
