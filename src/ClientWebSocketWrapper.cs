using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MarketDataService
{
    /// <summary>
    /// Web socket client connection - hands each complete text message to the message handler and tells the disconnect handler once when the connection ends
    /// </summary>
    internal class ClientWebSocketWrapper
    {
        readonly Uri _uri;
        readonly ClientWebSocket _ws = new ClientWebSocket();
        readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1); // one send at a time on the socket
        Action<string, ClientWebSocketWrapper> _onMessage;
        Action<ClientWebSocketWrapper> _onDisconnect;

        ClientWebSocketWrapper(string uri) { _uri = new Uri(uri); }

        public static ClientWebSocketWrapper Create(string uri) => new ClientWebSocketWrapper(uri);

        public void OnMessage(Action<string, ClientWebSocketWrapper> onMessage) { _onMessage = onMessage; }
        public void OnDisconnect(Action<ClientWebSocketWrapper> onDisconnect) { _onDisconnect = onDisconnect; }

        public bool Connected => _ws.State == WebSocketState.Open;

        public async Task Connect()
        {
            await _ws.ConnectAsync(_uri, CancellationToken.None);
            _ = Task.Run(Receive);
        }

        public async Task SendMessageAsync(string message)
        {
            await _sendLock.WaitAsync();
            try { await _ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None); }
            finally { _sendLock.Release(); }
        }

        // receive loop - joins frames up to the end of each message, ends on close, reset or receive error
        async Task Receive()
        {
            byte[] buffer = new byte[8192];
            MemoryStream message = new MemoryStream();
            try
            {
                while (_ws.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await _ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        _onMessage?.Invoke(Encoding.UTF8.GetString(message.ToArray()), this);
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception) { /* the connection has ended */ }
            _ws.Abort();
            _onDisconnect?.Invoke(this);
        }
    }
}
