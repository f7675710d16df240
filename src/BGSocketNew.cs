/*
 * A TCP link whose connect and read loop run on a background thread and whose results reach the
 * BGISocket handler only through onUpdate on the main thread. The events queue is the only state
 * the two threads share, and every access to it holds a lock on the queue itself. Each link gets a
 * session number that its thread stamps on everything it pushes. close raises the number and
 * empties the queue, so a dropped link's thread can keep running and failing without anything of
 * it reaching the handler. onUpdate has to be called every frame for any callback to happen.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// TCP client link for one BGISocket. Connecting and reading run on a background thread; what it
/// gets is queued and handed over by onUpdate, so every callback runs on the main thread:
/// socketConnected, receiveData with each chunk as it came, scoketDiconnected when the peer
/// closes or the link breaks, socketConnectFail. disconnect closes the link at once and reports
/// scoketDiconnected on the next onUpdate; release closes it with no callback.
/// </summary>
public class BGSocketNew
{
    /// <summary>
    /// One queued item: kind reuses the BGSocketState values connected, received, disconnected and
    /// connectFail as event tags, and data is set only for received.
    /// </summary>
    private class SocketEvent
    {
        public BGSocketState kind;
        public byte[] data;
    }

    public string socketName;

    private readonly BGISocket handler;
    private readonly Queue<SocketEvent> events = new Queue<SocketEvent>();
    /// <summary>
    /// The current link's socket, or null; connect replaces it and close nulls it.
    /// </summary>
    private Socket socket;
    // Raised by every connect, disconnect and release; what an older link's thread pushes is dropped.
    private int session;
    private bool released;
    private BGSocketState _state = BGSocketState.idle;

    public BGSocketNew(BGISocket h)
    {
        handler = h;
    }

    public BGSocketState state
    {
        get { return _state; }
    }

    public void connect(string host, int port)
    {
        // Closing first cuts loose the previous link's thread: its session no longer matches, and
        // its pending events are cleared.
        close();
        _state = BGSocketState.idle;
        Socket s = new Socket(SocketType.Stream, ProtocolType.Tcp);
        s.NoDelay = true;
        socket = s;
        // Read after close has raised session, so this thread's pushes match until the next
        // connect, disconnect or release.
        int id = session;
        // Connect and Receive block, so they get their own thread; as a background thread it does
        // not keep the process alive.
        Thread t = new Thread(() => run(s, id, host, port));
        t.IsBackground = true;
        t.Name = socketName;
        t.Start();
    }

    public void sendString(string str)
    {
        sendBytes(Encoding.UTF8.GetBytes(str));
    }

    public void sendBytes(byte[] data)
    {
        Socket s = socket;
        // Sends before onUpdate has delivered the connected event are dropped, because _state only
        // becomes connected there.
        if (s == null || _state != BGSocketState.connected)
        {
            return;
        }
        try
        {
            s.Send(data);
        }
        catch (Exception)
        {
            // A failed send is queued as disconnected under the current session, so onUpdate
            // closes the link and reports it like a break from the peer.
            push(session, BGSocketState.disconnected, null);
        }
    }

    public void onUpdate(float delta)
    {
        if (released)
        {
            return;
        }
        // disconnect already closed the socket and cleared the queue; this frame only reports it
        // and delivers nothing else.
        if (_state == BGSocketState.pleaseDisconnect)
        {
            _state = BGSocketState.disconnected;
            handler.scoketDiconnected();
            return;
        }
        // released is checked again on each pass because a handler callback may call release.
        while (!released)
        {
            SocketEvent ev;
            // Only the dequeue holds the lock, so handler callbacks run without blocking the
            // reader thread's pushes.
            lock (events)
            {
                if (events.Count == 0)
                {
                    return;
                }
                ev = events.Dequeue();
            }
            switch (ev.kind)
            {
                case BGSocketState.connected:
                    _state = BGSocketState.connected;
                    handler.socketConnected();
                    break;
                case BGSocketState.received:
                    handler.receiveData(ev.data);
                    break;
                case BGSocketState.disconnected:
                    // Closing before the callback drops anything still queued from this link, so a
                    // connect made inside the handler starts clean.
                    close();
                    _state = BGSocketState.disconnected;
                    handler.scoketDiconnected();
                    break;
                case BGSocketState.connectFail:
                    close();
                    _state = BGSocketState.connectFail;
                    handler.socketConnectFail();
                    break;
            }
        }
    }

    public void disconnect()
    {
        // With no socket there is nothing to report, so no pleaseDisconnect and no callback.
        if (socket == null)
        {
            return;
        }
        close();
        _state = BGSocketState.pleaseDisconnect;
    }

    public void release()
    {
        close();
        // connect does not reset this flag, so a released instance stays silent in onUpdate.
        released = true;
        _state = BGSocketState.idle;
    }

    private void close()
    {
        lock (events)
        {
            // Raising session under the same lock push uses means a racing push either lands
            // before the Clear or sees the new number and is dropped.
            session++;
            events.Clear();
        }
        if (socket != null)
        {
            // Closing the socket makes the reader thread's blocked call fail, so it leaves through
            // its final push, which the session check drops.
            socket.Close();
            socket = null;
        }
    }

    private void push(int id, BGSocketState kind, byte[] data)
    {
        lock (events)
        {
            if (id == session)
            {
                events.Enqueue(new SocketEvent { kind = kind, data = data });
            }
        }
    }

    private void run(Socket s, int id, string host, int port)
    {
        try
        {
            // Any connect failure, such as a refused connection or an unresolved host, is reported
            // only as connectFail.
            s.Connect(host, port);
        }
        catch (Exception)
        {
            push(id, BGSocketState.connectFail, null);
            return;
        }
        push(id, BGSocketState.connected, null);
        byte[] buf = new byte[8192];
        try
        {
            while (true)
            {
                // Receive returns 0 when the peer closes normally, which ends the loop.
                int n = s.Receive(buf);
                if (n <= 0)
                {
                    break;
                }
                // The read buffer is reused on the next Receive, so each chunk gets its own copy;
                // 100 bytes read give a 100-byte array.
                byte[] chunk = new byte[n];
                Buffer.BlockCopy(buf, 0, chunk, 0, n);
                push(id, BGSocketState.received, chunk);
            }
        }
        catch (Exception)
        {
        }
        // Reached on a normal close by the peer and on any receive error, including the one caused
        // by close.
        push(id, BGSocketState.disconnected, null);
    }
}
