/*
 * Typed form of the service's Connected websocket message; OnWebsocketMessage receives it but
 * takes no action.
 */
namespace MarketDataService.Models
{
    internal class ConnectionMsg : WebSocketMessageBase
    {
        public override WebSocketMessageType MessageType => WebSocketMessageType.Connected;

        public ConnectionMsg(string message) { Data = message; }

        public object Data
        {
            get;
        }
    }
}
