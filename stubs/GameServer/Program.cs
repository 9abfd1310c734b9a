// Stands in for the game's directory server and game server: one loopback port serves both links.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VALLANIA;

namespace BeldeVia.Server
{
    public static class Program
    {
        public static int Port;

        /// <summary>
        /// Listens on 127.0.0.1 and the port in the first argument (or GAME_SERVER's port; 0 picks a
        /// free one), then serves each connection on its own thread.
        /// </summary>
        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER")?.Split(':')[1];
            if (port == null)
            {
                Console.Error.WriteLine("usage: GameServer PORT (or GAME_SERVER=host:port)");
                return 1;
            }
            DataContainer.LoadAll();

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine("listening on " + Port);
            Console.Out.Flush();
            while (true)
            {
                var session = new Session(listener.AcceptSocket());
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>
    /// One client link: frames of [int32 MsgID][int32 body length][protobuf body], big-endian.
    /// Requests are handled one at a time across all links, under the server's lock.
    /// </summary>
    public class Session
    {
        private Socket mSocket;

        // The account this link logged in to the game server with.
        public Account Account;

        public Session(Socket socket)
        {
            mSocket = socket;
            mSocket.NoDelay = true;
        }

        public void Run()
        {
            var stream = new NetworkStream(mSocket);
            var header = new byte[8];
            try
            {
                while (ReadExact(stream, header))
                {
                    var body = new byte[BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(4))];
                    if (!ReadExact(stream, body))
                    {
                        break;
                    }
                    lock (Game.Lock)
                    {
                        Game.Handle(this, (MsgID)BinaryPrimitives.ReadInt32BigEndian(header), new MemoryStream(body));
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (Game.Lock)
            {
                Game.Logout(this);
            }
            mSocket.Close();
        }

        public void Send(MsgID id, object msg)
        {
            var body = new MemoryStream();
            ProtoBuf.Serializer.NonGeneric.Serialize(body, msg);
            var frame = new byte[8 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, (int)id);
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(4), (int)body.Length);
            body.ToArray().CopyTo(frame, 8);
            try
            {
                mSocket.Send(frame);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        private static bool ReadExact(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
