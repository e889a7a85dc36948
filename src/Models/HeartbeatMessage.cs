/*
 * Heartbeat websocket message carrying text and a timestamp; OnWebsocketMessage takes no action on
 * it beyond counting it and stamping the last-message time.
 */
using Newtonsoft.Json;
using System;

namespace MarketDataService.Models
{
    [JsonObject]
    internal class HeartbeatMessage : WebSocketMessageBase
    {
        public override WebSocketMessageType MessageType => WebSocketMessageType.Heartbeat;
        public string Message { get; }
        public DateTime DateTime { get; }

        public HeartbeatMessage(string message, DateTime dateTime)
        {
            Message = message;
            DateTime = dateTime;
        }
    }
}
