/*
 * Tests TcpClientWithTimeout and SocketWrapper against the local device. The checks cover
 * reconnecting after Close, clearing Busy whether a request succeeds or throws, collecting a reply
 * that arrives in parts, and sending to a host and port given per call. Every test sends the same
 * one-register Modbus TCP read and compares replies as hex.
 */
using System.Net.Sockets;
using Xunit;

namespace MBTcpClient.Tests
{
    public class TcpClientWithTimeoutTests
    {
        /// <summary>
        /// Transaction 1, length 6, unit 1, function 04, start 0 and quantity 1.
        /// </summary>
        static readonly byte[] ReadInput = Device.Bytes("00 01 00 00 00 06 01 04 00 00 00 01");
        /// <summary>
        /// The expected reply has byte count 2 and the register value 0x0001.
        /// </summary>
        const string InputRead = "00 01 00 00 00 05 01 04 02 00 01";

        [Fact]
        public void ReconnectsAfterClose()
        {
            using (TcpClientWithTimeout client = new TcpClientWithTimeout("127.0.0.1", Device.TcpPort, 3000))
            {
                Assert.Equal(InputRead, Device.Hex(client.Write(ReadInput)));
                client.Close();
                Assert.False(client.Connected);
                // Write after Close must reconnect by itself.
                Assert.Equal(InputRead, Device.Hex(client.Write(ReadInput)));
            }
        }

        [Fact]
        public void IsNotBusyOnceARequestEndsOrFails()
        {
            foreach (int port in new[] { Device.TcpPort, Device.Answer(null), Device.FreePort() })
            {
                using (TcpClientWithTimeout client = new TcpClientWithTimeout("127.0.0.1", port, 3000))
                {
                    // A refused port may throw SocketException. It is swallowed so that Busy is
                    // checked in every case.
                    try { client.Write(ReadInput); } catch (SocketException) { }
                    Assert.False(client.Busy);
                }
            }
        }

        [Fact]
        public void SocketWrapperReadsAllTheBytesAskedFor()
        {
            using (SocketWrapper socket = new SocketWrapper("127.0.0.1", Device.Answer("00 01 | 02 03"), 3000))
            {
                socket.Connect();
                socket.Write(ReadInput);
                // The reply is scripted in two parts, so Read(4) must wait for both.
                Assert.Equal("00 01 02 03", Device.Hex(socket.Read(4)));
            }
        }

        [Fact]
        public void WriteToAnotherHostOrPortSwitchesTheLink()
        {
            using (TcpClientWithTimeout client = new TcpClientWithTimeout("127.0.0.1", Device.FreePort(), 3000))
            {
                // The port given to Write overrides the free port passed to the constructor.
                Assert.Equal(InputRead, Device.Hex(client.Write(ReadInput, "127.0.0.1", Device.TcpPort)));
                client.AsRTU = true;
                byte[] rtuReply = client.Write(Device.Bytes("01 04 00 00 00 01 31 CA"), "127.0.0.1", Device.RtuPort);
                // Only the start is compared, so the reply's trailing CRC is not checked.
                Assert.StartsWith("01 04 02 00 01", Device.Hex(rtuReply));
            }
        }
    }
}
