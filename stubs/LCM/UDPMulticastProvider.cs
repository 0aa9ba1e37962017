// Replaces the LCM library's .NET runtime (no registry serves it): the UDP multicast transport.
// The bus stays on this machine: the socket joins the group on the loopback interface and sends
// there with a multicast TTL of 0, whatever ttl the url names.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LCM.LCM
{
    /// <summary>
    /// One datagram a message, in LCM's short-message layout: int32 magic, int32 sequence number,
    /// the channel, a NUL byte, the encoded message.
    /// </summary>
    public class UDPMulticastProvider : Provider
    {
        private const int MAGIC = 0x4c433032;

        private LCM lcm;
        private IPEndPoint group;
        private Socket sendSocket;
        private Socket recvSocket;
        private int sequence;

        public UDPMulticastProvider(LCM lcm, string url)
        {
            this.lcm = lcm;
            Uri uri = new Uri(url);
            group = new IPEndPoint(IPAddress.Parse(uri.Host), uri.Port);
            sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
            sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 0);
            sendSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, true);
        }

        public void Publish(string channel, byte[] data, int offset, int len)
        {
            byte[] name = Encoding.UTF8.GetBytes(channel);
            byte[] packet = new byte[8 + name.Length + 1 + len];
            BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(packet, 0, 4), MAGIC);
            BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(packet, 4, 4), Interlocked.Increment(ref sequence) - 1);
            Array.Copy(name, 0, packet, 8, name.Length);
            Array.Copy(data, offset, packet, 9 + name.Length, len);
            sendSocket.SendTo(packet, group);
        }

        /// <summary>
        /// The first subscription opens the receiving socket, which shares the port with every
        /// other LCM object on the same url.
        /// </summary>
        public void Subscribe(string channel)
        {
            lock (this)
            {
                if (recvSocket != null)
                {
                    return;
                }
                recvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                recvSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                recvSocket.Bind(new IPEndPoint(IPAddress.Any, group.Port));
                recvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(group.Address, IPAddress.Loopback));
                Thread thread = new Thread(ReceiveLoop);
                thread.IsBackground = true;
                thread.Start(recvSocket);
            }
        }

        public void Unsubscribe(string channel)
        {
        }

        public void Close()
        {
            lock (this)
            {
                sendSocket.Close();
                if (recvSocket != null)
                {
                    recvSocket.Close();
                }
            }
        }

        private void ReceiveLoop(object state)
        {
            Socket socket = (Socket)state;
            byte[] buffer = new byte[65536];
            while (true)
            {
                int count;
                try
                {
                    count = socket.Receive(buffer);
                }
                catch (Exception)
                {
                    return;
                }
                int end = Array.IndexOf(buffer, (byte)0, 8, Math.Max(count - 8, 0));
                if (count < 9 || BinaryPrimitives.ReadInt32BigEndian(buffer) != MAGIC || end < 0)
                {
                    continue;
                }
                string channel = Encoding.UTF8.GetString(buffer, 8, end - 8);
                byte[] data = new byte[count - end - 1];
                Array.Copy(buffer, end + 1, data, 0, data.Length);
                lcm.Receive(channel, data);
            }
        }
    }
}
