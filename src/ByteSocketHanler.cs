/*
 * connectServer clears manualdisconnect and calls tryConnect, which takes the entry at
 * serviceIndex, replaces any BGSocketNew with a fresh one and empties the buffer before
 * connecting. LateUpdate drives that socket each frame, and its callbacks land in the explicit
 * BGISocket methods, which set state and raise the events. A drop or a failed connect moves
 * serviceIndex on and queues tryConnect again. disconnectServer and OnDestroy set
 * manualdisconnect, so any queued tryConnect returns at once.
 */
using System;
using UnityEngine;

/// <summary>
/// The chat server link on the "Socket" object. Incoming bytes are gathered in a ByteStream and
/// cut into NDataPacks by NDataProtocol (8-byte little-endian header, then the body); each pack is
/// raised through OnReceive on the main thread. The address is an entry of RoomData.chatServices:
/// with an empty list the connect waits, and after a drop that disconnectServer did not cause,
/// or a failed connect, the next entry is tried 3 seconds later.
/// </summary>
public class ByteSocketHanler : MonoBehaviour, BGISocket
{
    /// <summary>
    /// Only the first instance to wake is kept here; later ones leave it unchanged.
    /// </summary>
    public static ByteSocketHanler onlyone = null;

    public event DataReceiver OnReceive;
    public event SocketEventHandler onSocketConnect;
    public event SocketEventHandler onSocketDisconnect;

    public const float RETRY_TIME = 3;

    private BGSocketNew bgSocket;
    private readonly ByteStream buffer = new ByteStream();
    private readonly NDataProtocol protocol = new NDataProtocol();
    private TransportState state = TransportState.closed;
    private int serviceIndex = 0;
    /// <summary>
    /// Starts true, so no attempt runs before connectServer; tryConnect returns while it is set.
    /// </summary>
    private bool manualdisconnect = true;

    public bool isConnected
    {
        get { return state != TransportState.closed; }
    }

    void Awake()
    {
        if (onlyone == null)
        {
            onlyone = this;
        }
    }

    void LateUpdate()
    {
        if (bgSocket != null)
        {
            bgSocket.onUpdate(Time.deltaTime);
        }
    }

    void OnDestroy()
    {
        manualdisconnect = true;
        if (bgSocket != null)
        {
            bgSocket.release();
        }
        bgSocket = null;
    }

    public void connectServer()
    {
        manualdisconnect = false;
        tryConnect();
    }

    private void tryConnect()
    {
        if (manualdisconnect || isConnected)
        {
            return;
        }
        if (RoomData.chatServices.Count == 0)
        {
            // With no entries yet, tryConnect is queued to run again later instead of failing.
            FrameDelayCall.Add(tryConnect, 60, this, true);
            return;
        }
        // Wraps the index: with two entries, failures at 0 and 1 push it to 2, and it is reset to
        // 0 here.
        if (serviceIndex >= RoomData.chatServices.Count)
        {
            serviceIndex = 0;
        }
        RoomServiceInfo info = (RoomServiceInfo)RoomData.chatServices[serviceIndex];
        if (bgSocket != null)
        {
            bgSocket.release();
        }
        bgSocket = new BGSocketNew(this);
        bgSocket.socketName = "chatSocket";
        // Emptied so bytes left from the previous link are not joined to the new stream.
        buffer.clean();
        Debug.Log("chat connect to:" + info.ipAddress + ":" + info.port);
        bgSocket.connect(info.ipAddress, info.port);
    }

    public void disconnectServer()
    {
        manualdisconnect = true;
        if (bgSocket != null)
        {
            bgSocket.release();
        }
        bgSocket = null;
        if (isConnected)
        {
            state = TransportState.closed;
            if (onSocketDisconnect != null)
            {
                onSocketDisconnect();
            }
        }
    }

    public void send(NDataPack pack)
    {
        if (bgSocket != null && isConnected)
        {
            bgSocket.sendBytes(pack.generate());
        }
    }

    void BGISocket.receiveData(byte[] receiveData)
    {
        buffer.write(receiveData);
        // The state check stops delivery if a handler closes the link mid-batch; an exception in a
        // handler is logged so the packs after it are still delivered.
        while (state != TransportState.closed && protocol.exists(buffer))
        {
            NDataPack pack = (NDataPack)protocol.next(buffer);
            if (OnReceive != null)
            {
                try
                {
                    OnReceive(pack);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
        if (buffer.available() == 0)
        {
            buffer.clean();
        }
        if (state != TransportState.closed)
        {
            // readBody means a partial pack is still waiting in the buffer; readHead means the
            // buffer was fully consumed.
            state = buffer.available() > 0 ? TransportState.readBody : TransportState.readHead;
        }
    }

    void BGISocket.socketConnected()
    {
        state = TransportState.readHead;
        if (onSocketConnect != null)
        {
            onSocketConnect();
        }
    }

    void BGISocket.scoketDiconnected()
    {
        state = TransportState.closed;
        if (onSocketDisconnect != null)
        {
            onSocketDisconnect();
        }
        // Retries after a drop; if disconnectServer already set manualdisconnect, the queued
        // tryConnect does nothing.
        retry();
    }

    void BGISocket.socketConnectFail()
    {
        retry();
    }

    private void retry()
    {
        // tryConnect wraps this back to 0 once it passes the last entry.
        serviceIndex++;
        FrameDelayCall.AddTime(tryConnect, RETRY_TIME, this, true);
    }
}
