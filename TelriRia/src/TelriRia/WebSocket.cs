using System;

namespace TelriRia
{
    /// <summary>
    /// The channel to the desktop client. The served websocket-sharp client does the protocol
    /// work; this class hands its events on as TelriRia's own event data.
    /// </summary>
    public class WebSocket
    {
        private WebSocketSharp.WebSocket m_webSocket;

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        public WebSocket(string url)
        {
            m_webSocket = new WebSocketSharp.WebSocket(url);
            m_webSocket.OnOpen += (sender, e) => OnOpen?.Invoke(this, e);
            m_webSocket.OnMessage += (sender, e) => OnMessage?.Invoke(this, new MessageEventArgs(e.IsBinary ? Opcode.Binary : Opcode.Text, e.RawData));
            m_webSocket.OnError += (sender, e) => OnError?.Invoke(this, new ErrorEventArgs(e.Message, e.Exception));
            m_webSocket.OnClose += (sender, e) => OnClose?.Invoke(this, new CloseEventArgs(e.Code, e.Reason));
        }

        public bool IsConnected
        {
            get { return m_webSocket.ReadyState == WebSocketSharp.WebSocketState.Open; }
        }

        public void Connect()
        {
            m_webSocket.Connect();
        }

        public void Close()
        {
            m_webSocket.Close();
        }
    }
}
