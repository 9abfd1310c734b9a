using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using BeldeVia;
using VALLANIA;

/// <summary>
/// One TCP link to a server. A frame is [int32 MsgID][int32 body length][protobuf body], big-endian.
/// Replies are matched to their MsgID only; every callback runs in Update, on the game's thread.
/// </summary>
public class PackageTransceiver
{
    public static PackageTransceiver GameServer { get; } = new PackageTransceiver();
    public static PackageTransceiver DirServer { get; } = new PackageTransceiver();

    /// <summary>
    /// Waits for the message reply; when it is late, the callback gets ERR_NETWORK_TIMEOUT. With
    /// screensaver set, WndScreensaver shows once the wait passes delay seconds.
    /// </summary>
    public class MsgTimeout
    {
        public MsgID reply;
        public float seconds;
        public float timer;
        public bool screensaver;
        public float delay;
        public Action<RETURN_CODE> callback;

        public MsgTimeout(MsgID reply, float seconds, Action<RETURN_CODE> callback, bool screensaver = false, float delay = 0f)
        {
            this.reply = reply;
            this.seconds = seconds;
            this.callback = callback;
            this.screensaver = screensaver;
            this.delay = delay;
        }
    }

    private class Listener
    {
        public Type type;
        public List<Action<object>> handlers = new List<Action<object>>();
    }

    private const float ConnectSeconds = 5f;

    private Dictionary<MsgID, Listener> mListeners = new Dictionary<MsgID, Listener>();
    private List<MsgTimeout> mTimeouts = new List<MsgTimeout>();
    private Socket mSocket;
    private Task mConnecting;
    private float mConnectTimer;
    private Action<bool> mConnectDone;
    private byte[] mInput = new byte[4096];
    private int mInputCount;
    private bool mOverlay;

    public bool IsConnected
    {
        get { return mSocket != null && mConnecting == null; }
    }

    /// <summary>
    /// Closes any open link first; done(true/false) runs from Update once the connect ends.
    /// </summary>
    public void Connect(string ip, int port, Action<bool> done)
    {
        Disconnect();
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        mSocket.NoDelay = true;
        mConnecting = mSocket.ConnectAsync(ip, port);
        mConnectTimer = 0;
        mConnectDone = done;
    }

    public void Disconnect()
    {
        if (mSocket != null)
        {
            mSocket.Close();
        }
        mSocket = null;
        mConnecting = null;
        mInputCount = 0;
    }

    /// <summary>
    /// Closes the link and drops armed timeouts and unread input; listeners stay registered.
    /// </summary>
    public void Release()
    {
        Disconnect();
        mConnectDone = null;
        mTimeouts.Clear();
        ShowOverlay(false);
    }

    public void RegisterListener(MsgID id, Type type, Action<object> handler)
    {
        Listener listener;
        if (!mListeners.TryGetValue(id, out listener))
        {
            listener = new Listener();
            mListeners.Add(id, listener);
        }
        listener.type = type;
        if (!listener.handlers.Contains(handler))
        {
            listener.handlers.Add(handler);
        }
    }

    public void RemoveListener(MsgID id, Action<object> handler)
    {
        Listener listener;
        if (mListeners.TryGetValue(id, out listener))
        {
            listener.handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Sends msg (when connected) and arms timeout (may be null), so the caller always hears back.
    /// </summary>
    public void Request(MsgID id, object msg, MsgTimeout timeout)
    {
        if (timeout != null)
        {
            timeout.timer = 0;
            if (!mTimeouts.Contains(timeout))
            {
                mTimeouts.Add(timeout);
            }
        }
        if (!IsConnected)
        {
            return;
        }

        var body = new MemoryStream();
        ProtoBuf.Serializer.NonGeneric.Serialize(body, msg);
        var frame = new byte[8 + body.Length];
        BinaryPrimitives.WriteInt32BigEndian(frame, (int)id);
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), (int)body.Length);
        body.Position = 0;
        body.Read(frame, 8, (int)body.Length);
        try
        {
            mSocket.Send(frame);
        }
        catch (SocketException)
        {
            Disconnect();
        }
    }

    public void Update(float dt)
    {
        // While a connect or a reply is awaited, a frame lasts (at most) dt, so the timeouts run
        // on real time even when frames are run faster.
        if (mConnecting != null)
        {
            ((IAsyncResult)mConnecting).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(dt));
            mConnectTimer += dt;
            if (mConnecting.IsCompleted || mConnectTimer > ConnectSeconds)
            {
                bool ok = mConnecting.IsCompletedSuccessfully;
                mConnecting = null;
                if (!ok)
                {
                    Disconnect();
                }
                var done = mConnectDone;
                mConnectDone = null;
                if (done != null) done(ok);
            }
        }

        if (IsConnected)
        {
            if (mTimeouts.Count > 0)
            {
                mSocket.Poll((int)(dt * 1000000), SelectMode.SelectRead);
            }
            Receive();
        }

        // Timeouts: a snapshot, as callbacks may send again or release the link.
        bool waiting = false;
        foreach (var timeout in mTimeouts.ToArray())
        {
            if (!mTimeouts.Contains(timeout))
            {
                continue;
            }
            timeout.timer += dt;
            if (timeout.timer >= timeout.seconds)
            {
                mTimeouts.Remove(timeout);
                if (timeout.callback != null) timeout.callback(RETURN_CODE.ERR_NETWORK_TIMEOUT);
            }
            else if (timeout.screensaver && timeout.timer >= timeout.delay)
            {
                waiting = true;
            }
        }
        ShowOverlay(waiting);
    }

    private void Receive()
    {
        bool closed = false;
        try
        {
            while (mSocket.Available > 0)
            {
                if (mInputCount == mInput.Length)
                {
                    Array.Resize(ref mInput, mInput.Length * 2);
                }
                mInputCount += mSocket.Receive(mInput, mInputCount, mInput.Length - mInputCount, SocketFlags.None);
            }
            // Readable with nothing to read: the peer has closed.
            closed = mSocket.Poll(0, SelectMode.SelectRead) && mSocket.Available == 0;
        }
        catch (SocketException)
        {
            closed = true;
        }

        Socket socket = mSocket;
        while (mSocket == socket && mInputCount >= 8)
        {
            int length = BinaryPrimitives.ReadInt32BigEndian(mInput.AsSpan(4));
            if (mInputCount < 8 + length)
            {
                break;
            }
            var id = (MsgID)BinaryPrimitives.ReadInt32BigEndian(mInput);
            var body = new MemoryStream(mInput, 8, length).ToArray();
            mInputCount -= 8 + length;
            Buffer.BlockCopy(mInput, 8 + length, mInput, 0, mInputCount);
            Dispatch(id, body);
        }

        if (closed && mSocket == socket)
        {
            Disconnect();
        }
    }

    private void Dispatch(MsgID id, byte[] body)
    {
        int armed = mTimeouts.FindIndex(t => t.reply == id);
        if (armed >= 0)
        {
            mTimeouts.RemoveAt(armed);
        }

        Listener listener;
        if (!mListeners.TryGetValue(id, out listener) || listener.handlers.Count == 0)
        {
            return;
        }
        object msg = ProtoBuf.Serializer.NonGeneric.Deserialize(listener.type, new MemoryStream(body));
        Socket socket = mSocket;
        foreach (var handler in listener.handlers.ToArray())
        {
            // A handler may log out, which closes the link: the rest is dropped.
            if (mSocket != socket) break;
            handler(msg);
        }
    }

    private void ShowOverlay(bool show)
    {
        if (show == mOverlay)
        {
            return;
        }
        mOverlay = show;
        if (show)
        {
            Window<WndScreensaver>.Instance.TurnOn();
        }
        else
        {
            Window<WndScreensaver>.Instance.TurnOff();
        }
    }
}
