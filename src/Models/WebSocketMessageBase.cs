/*
 * Abstract base: each subclass reports its own fixed web socket message type.
 */
namespace MarketDataService.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal abstract class WebSocketMessageBase
    {
        public abstract WebSocketMessageType MessageType { get; }
    }
}
