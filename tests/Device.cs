using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MBTcpClient.Tests
{
    /// <summary>
    /// The device stand-ins that run.sh starts, and peers for replies that no device sends on purpose.
    /// </summary>
    static class Device
    {
        public const int TcpPort = 15020;
        public const int RtuPort = 15021;

        public static byte[] Bytes(string hex)
        {
            return hex.Split(' ').Select(h => Convert.ToByte(h, 16)).ToArray();
        }

        public static string Hex(byte[] data)
        {
            return string.Join(" ", data.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// A port where nothing listens, so a connection is refused.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Serves one connection: reads one request and answers it with reply, sending the parts split
        /// by | 200 ms apart, or closes at once when reply is null.
        /// </summary>
        public static int Answer(string reply)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[256];
                    stream.Read(buffer, 0, buffer.Length);
                    if (reply != null)
                    {
                        foreach (string part in reply.Split('|'))
                        {
                            byte[] data = Bytes(part.Trim());
                            stream.Write(data, 0, data.Length);
                            Thread.Sleep(200);
                        }
                        stream.ReadTimeout = 5000;
                        try { stream.Read(buffer, 0, buffer.Length); } catch (IOException) { }
                    }
                }
                listener.Stop();
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
