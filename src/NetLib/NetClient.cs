/*
 * Keeps one WebSocket at a time to the address Setup builds, and passes that socket's open, close,
 * error, text and binary events on as this class's own events. Setup must run before Open, and
 * each Open replaces the current socket. Every handler is tied to its own socket and fires only
 * while that socket is the current one, so events from a replaced socket are dropped.
 */
using System;
using System.Collections.Generic;
using WebSocket4Net;

namespace NetLib
{
    /// <summary>
    /// WebSocket client to the meeting server. The client data go out as handshake header items.
    /// Events are raised on the socket's thread.
    /// </summary>
    public class NetClient
    {
        public delegate void DelSessionConnected();
        public delegate void DelSessionClosed();
        public delegate void DelWebsocketError(Exception e);
        public delegate void DelMessageReceived(String value);
        public delegate void DelDataReceived(byte[] value);

        public event DelSessionConnected SessionConnected;
        public event DelSessionClosed SessionClosed;
        public event DelWebsocketError WebsocketError;
        public event DelMessageReceived MessageReceived;
        public event DelDataReceived DataReceived;

        private WebSocket mSocket = null;
        private String mUri = "";
        private List<KeyValuePair<String, String>> mClientData = null;

        public void Setup(String ip, int port, List<KeyValuePair<String, String>> clientData)
        {
            mUri = "ws://" + ip + ":" + port + "/";
            mClientData = clientData;
        }

        public void Open()
        {
            // A socket left from an earlier logon is dropped without raising its events.
            Drop();
            WebSocket socket = new WebSocket(mUri, "", null, mClientData);
            socket.Opened += (s, e) => Raise(socket, () => { if (SessionConnected != null) SessionConnected(); });
            socket.Closed += (s, e) => Raise(socket, () => { if (SessionClosed != null) SessionClosed(); });
            socket.Error += (s, e) => Raise(socket, () => { if (WebsocketError != null) WebsocketError(e.Exception); });
            socket.MessageReceived += (s, e) => Raise(socket, () => { if (MessageReceived != null) MessageReceived(e.Message); });
            socket.DataReceived += (s, e) => Raise(socket, () => { if (DataReceived != null) DataReceived(e.Data); });
            // The field is set before the socket opens so that Opened or Error, even if raised at
            // once, already passes the check in Raise.
            mSocket = socket;
            socket.Open();
        }

        public void Close()
        {
            // The field is kept, so this socket's Closed event still passes Raise and
            // SessionClosed is raised, unlike the silent drop in Open.
            if (mSocket != null) mSocket.Close();
        }

        public void Send(String value)
        {
            mSocket.Send(value);
        }

        private void Drop()
        {
            WebSocket old = mSocket;
            // Clearing the field before closing makes the old socket's Closed event fail the check
            // in Raise.
            mSocket = null;
            if (old != null && old.State == WebSocketState.Open) old.Close();
        }

        private void Raise(WebSocket socket, Action action)
        {
            if (socket == mSocket) action();
        }
    }
}
