/*
 * Sends a request frame over TCP and returns the reply bytes, connecting on demand. Write connects
 * when the connected flag is false. Connect starts BeginConnect on a background thread and waits
 * up to the timeout. The helper thread sets connection and connected, or stores the exception;
 * Connect then takes the stream, rethrows that exception, or throws TimeoutException. A failure
 * while sending or reading closes the link, so the next Write reconnects. One overload switches
 * host or port first, and another collects replies into a list.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace MBTcpClient
{
    /// <summary>
    /// 通讯底层
    /// </summary>
    public class TcpClientWithTimeout : IDisposable
    {
        protected string _hostname;
        protected int _port;
        protected int _timeout_milliseconds;
        protected TcpClient connection;
        /// <summary>
        /// The flag Write checks before reconnecting. BeginConnect sets it on the helper thread,
        /// and Connect and Close clear it.
        /// </summary>
        protected bool connected;
        /// <summary>
        /// Carries a connect error from the helper thread back to Connect.
        /// </summary>
        protected Exception exception;
        protected NetworkStream stream;
        /// <summary>
        /// True for RTU over TCP, whose reply length follows from its function code; false for
        /// Modbus TCP, whose header gives the length.
        /// </summary>
        public bool AsRTU;

        //检测连接是否在使用中
        bool busy = false;
        /// <summary>
        /// Write sets busy true on entry and sets it back to false when it returns or throws.
        /// </summary>
        public bool Busy
        {
            get
            {
                return busy;
            }
        }

        public TcpClientWithTimeout(string hostname, int port, int timeout_milliseconds)
        {
            _hostname = hostname;
            _port = port;
            _timeout_milliseconds = timeout_milliseconds;
        }

        /// <summary>
        /// Close swallows every error. Because it clears connected, the next Write opens a new
        /// connection.
        /// </summary>
        public void Close()
        {
            try
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (connection != null)
                {
                    connection.Close();
                }
                connected = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 握手信号
        /// </summary>
        public Boolean Connected
        {
            get
            {
                // Reports the live socket state, which is separate from the connected field Write
                // relies on.
                if (stream == null || connection == null)
                {
                    return false;
                }
                return connection.Connected;
            }
        }

        /// <summary>
        /// A different host or port closes the current link first, so the Write that follows
        /// connects to the new target. The same host and port reuse the link.
        /// </summary>
        public byte[] Write(byte[] Data,String hostname,Int32 port)
        {
            if (_hostname != hostname || _port != port)
            {
                Close();
            }
            this._hostname = hostname;
            this._port = port;
            return Write(Data);
        }

        /// <summary>
        /// Adds a reply only when it is non-null, so a failed request leaves the list unchanged.
        /// </summary>
        public void Write(byte[] Data, List<byte[]> DataArray)
        {
            byte[] data = Write(Data);
            if (data != null)
            {
                DataArray.Add(data);
            }
        }

        public byte[] Write(byte[] Data)
        {
            busy = true;  //标记正在使用连接
            //连接设备
            // A connect that timed out can still set connected on the helper thread, with no stream.
            if (!connected || stream == null)
            {
                // Errors from Connect are outside the try below, so they propagate out of Write.
                try
                {
                    Connect(); // may throw TimeoutException
                }
                catch
                {
                    busy = false;
                    throw;
                }
            }
            if (connected)
            {
                try
                {
                    byte[] bytes = null;

                    this.stream.Write(Data, 0, Data.Length);

                    
                    // One Read takes at most 1536 bytes.
                    Byte[] buffer = new Byte[1536];
                    // A read that gets no data within 5000 ms throws IOException, which the catch
                    // turns into Close and a null result.
                    stream.ReadTimeout = 5000;
                    // Adds 45 ms to every request before the first read.
                    Thread.Sleep(45);  //确保接收到完整数据,应答最长超时30ms
                    Int32 readCount = stream.Read(buffer, 0, buffer.Length);
                    // A reply can come in several segments, so reading goes on until all of it is in.
                    while (readCount > 0 && readCount < ReplyLength(buffer, readCount))
                    {
                        Int32 count = stream.Read(buffer, readCount, buffer.Length - readCount);
                        if (count == 0) break;
                        readCount += count;
                    }

                    // A count of 0 means the peer closed, so bytes stays null. For example, a
                    // count of 12 copies 12 bytes into a new array.
                    if (readCount > 0)
                    {
                        bytes = new byte[readCount];
                        for (Int32 i = 0; i < readCount; i++)
                        {
                            bytes[i] = buffer[i];
                        }
                    }
                    
                    //如果结果反悔为null则数据已经不正常了
                    this.busy = false;
                    return bytes;
                }
                catch
                {
                    this.busy = false;
                    this.Close();
                    return null;
                }

            }
            else
            {
                this.busy = false;
                return null;
            }
        }
        
        /// <summary>
        /// The length of the whole reply once count bytes of it are in, or of the part that tells it.
        /// </summary>
        private Int32 ReplyLength(byte[] reply, Int32 count)
        {
            if (!AsRTU)
            {
                return count < 6 ? 6 : 6 + ((reply[4] << 8) | reply[5]);
            }
            if (count < 3) return 3;
            if ((reply[1] & 0x80) > 0) return 5;
            if (reply[1] == 5 || reply[1] == 6 || reply[1] == 15 || reply[1] == 16) return 8;
            return reply[2] + 5;
        }

        /// <summary>
        /// Bounds the blocking connect by joining for _timeout_milliseconds. With 3000, an
        /// unanswered host gives TimeoutException after 3 s. A refused connection ends the helper
        /// early, and its exception is rethrown.
        /// </summary>
        private TcpClient Connect()
        {
            // Clears the previous attempt's flag and error so they are not mistaken for this
            // attempt's result.
            connected = false;
            exception = null;
            Thread thread = new Thread(new ThreadStart(BeginConnect));
            thread.IsBackground = true;
            thread.Start();
            thread.Join(_timeout_milliseconds);

            if (connected)
            {
                thread.Abort();
                stream = connection.GetStream();
                return connection;
            }
            if (exception != null)
            {
                thread.Abort();
                throw exception;
            }
            thread.Abort();
            string message = string.Format("TcpClient connection to {0}:{1} timed out", _hostname, _port);
            throw new TimeoutException(message);
        }

        /// <summary>
        /// Runs on the helper thread. The TcpClient(host, port) constructor resolves the name and
        /// connects, blocking until it finishes or fails.
        /// </summary>
        protected void BeginConnect()
        {
            try
            {
                connection = new TcpClient(_hostname, _port);
                connected = true;
            }
            catch (Exception ex)
            {
                exception = ex;
            }
        }
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes only when called from Dispose, and does nothing on the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }
        #endregion


    }
}
