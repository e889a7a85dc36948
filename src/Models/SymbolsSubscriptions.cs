/*
 * A BindingList of symbol subscriptions whose item property changes reach bound views as list
 * changes.
 */
using System.ComponentModel;

namespace MarketDataService.Models
{
    internal class SymbolsSubscriptions: BindingList<SymbolSubscription>
    {
    }
}
