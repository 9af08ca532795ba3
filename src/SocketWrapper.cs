/*
 * Wraps one TCP socket to an IPv4 endpoint given as text. Connect must run before Read or Write,
 * because both use the socket that Connect creates, and Dispose closes it. The timeout passed to
 * the constructor is applied only to sends, so receives wait as long as the socket default allows.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.IO;

namespace MBTcpClient
{
    /// <summary>
    /// 业务层
    /// </summary>
    class SocketWrapper : IDisposable
    {
        private String IP;
        private Int32 Port;
        /// <summary>
        /// Milliseconds, because SocketOptionName.SendTimeout takes its value in milliseconds.
        /// </summary>
        private Int32 TimeOut;
        /// <summary>
        /// Stays null until Connect assigns it, which is why Connect has to come first.
        /// </summary>
        private Socket socket = null;

        public SocketWrapper(String ip, Int32 port,int timeout)
        {
            IP = ip;
            Port = port;
            TimeOut = timeout;    //超时设置
        }

        /// <summary>
        /// 连接
        /// </summary>
        public void Connect()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, TimeOut);  //设置发送超时
            // IPAddress.Parse accepts only a literal address and throws FormatException for any
            // other text, including a host name.
            IPEndPoint ipPoint = new IPEndPoint(IPAddress.Parse(IP), Port);
            socket.Connect(ipPoint);     //连接至服务端
        }

        /// <summary>
        /// 读取指定长度数据
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public byte[] Read(Int32 length)
        {
            // Receive can deliver fewer bytes than asked, so it is called until length bytes are in.
            byte[] bytes = new byte[length];
            Int32 received = 0;
            while (received < length)
            {
                Int32 count = socket.Receive(bytes, received, length - received, SocketFlags.None);
                if (count == 0)
                {
                    throw new EndOfStreamException();  // the peer closed before length bytes came
                }
                received += count;
            }
            Log("Receive:", bytes);
            return bytes;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="data"></param>
        public void Write(byte[] data)
        {
            Log("Send:", data);
            socket.Send(data);
        }

        /// <summary>
        /// 记录协议日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        private void Log(String type, byte[] data)
        {
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Dispose()
        {
            // Dispose before Connect has nothing to close and does nothing.
            if (socket != null)
            {
                socket.Close();
            }
        }  
    }
}
