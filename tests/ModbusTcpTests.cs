using Xunit;

namespace MBTcpClient.Tests
{
    public class ModbusTcpTests
    {
        [Theory]
        [InlineData(false, Device.TcpPort)]
        [InlineData(true, Device.RtuPort)]
        public void WritesAndReadsBackTheDevice(bool rtu, int port)
        {
            // The two cases write at different addresses, 110 for RTU and 100 for TCP.
            ushort start = (ushort)(rtu ? 110 : 100);
            // Ten coils need two bytes when packed eight per byte, so the second byte carries only
            // two bits.
            bool[] coils = { true, false, false, true, true, false, false, false, false, true };
            using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", port, 1, rtu))
            {
                // The three values are the smallest nonzero value, a value with only the top bit
                // set, and the 16-bit maximum.
                Assert.True(modbus.Preset_Multiple_Regs(start, 3, new ushort[] { 1, 0x8000, 65535 }));
                Assert.Equal(new ushort[] { 1, 0x8000, 65535 }, modbus.Read_Holding_Registers(start, 3));
                Assert.True(modbus.Force_Multiple_Coils(start, 10, coils));
                Assert.Equal(coils, modbus.Read_Coil_Status(start, 10));
                // Input registers are only read here, so the values 3 and 4 come from what the
                // device already holds.
                Assert.Equal(new ushort[] { 3, 4 }, modbus.Read_Input_Registers(2, 2));
            }
        }

        // Replies to Read_Holding_Registers(0, 2), or with write true to Preset_Single_Register(0x0102, 5),
        // sent as the first request of a new ModbusTcp for unit 1 (transaction ID 1). An RTU reply's CRC
        // is not checked, so it is 00 00 here.
        [Theory]
        [InlineData(false, false, "00 01 00 00 00 03 01 83 02", "Error : ILLEGAL_DATA_ADDRESS")]
        [InlineData(false, false, "00 01 00 00 00 07 02 03 04 00 05 00 06", "Error : UnitIdError")]
        [InlineData(false, false, "00 02 00 00 00 07 01 03 04 00 05 00 06", "Error : HeadDataError")]
        [InlineData(false, false, "00 01 00 00 00 05 01 03 02 00 05", "Error : DataLengthError")]
        [InlineData(false, true, "00 01 00 00 00 06 01 06 00 02 00 05", "Error : WriteFault")]
        [InlineData(true, false, "01 83 02 00 00", "Error : ILLEGAL_DATA_ADDRESS")]
        [InlineData(true, false, "02 03 04 00 05 00 06 00 00", "Error : UnitIdError")]
        [InlineData(true, false, "01 03 02 00 05 00 00", "Error : DataLengthError")]
        [InlineData(true, true, "01 06 00 02 00 05 00 00", "Error : WriteFault")]
        public void RejectsABadReply(bool rtu, bool write, string reply, string error)
        {
            // Each TCP reply breaks one rule. The first carries exception function 0x83 with code
            // 02. The second comes from unit 02. The third has transaction 2. The fourth gives a
            // byte count of 2 where two registers need 4. The write case echoes address 0x0002
            // instead of 0x0102.
            using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", Device.Answer(reply), 1, rtu))
            {
                // A read signals failure by returning null, so the `!= null` check turns it into
                // the same false result as a failed write.
                Assert.False(write ? modbus.Preset_Single_Register(0x0102, 5) : modbus.Read_Holding_Registers(0, 2) != null);
                Assert.Equal(error, modbus.ErrorMessage);
            }
        }

        [Theory]
        [InlineData(false, "00 01 00 00 00 07 | 01 03 04 00 05 00 06")]
        [InlineData(true, "01 03 | 04 00 05 00 06 00 00")]
        public void ReadsAReplyThatComesInParts(bool rtu, string reply)
        {
            // The "|" marks where the reply is split. For TCP the split falls right after the
            // six-byte header.
            using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", Device.Answer(reply), 1, rtu))
            {
                Assert.Equal(new ushort[] { 5, 6 }, modbus.Read_Holding_Registers(0, 2));
            }
        }

        [Fact]
        public void RtuFrameEndsWithItsCrc()
        {
            using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", Device.FreePort(), 1, true))
            {
                modbus.Read_Input_Registers(0, 10);
                // The frame reads as unit 01, function 04, start 0000 and count 000A (10),
                // followed by the two CRC bytes. TxData holds the frame even though nothing
                // listens on the port.
                Assert.Equal("01 04 00 00 00 0A 70 0D", Device.Hex(modbus.TxData));
            }
        }

        [Fact]
        public void NoReplyOrRefusedConnectionGivesNoResponse()
        {
            // Answer(null) and FreePort both leave the request without a reply, and each must give
            // the same NoResponse message.
            foreach (int port in new[] { Device.Answer(null), Device.FreePort() })
            {
                using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", port, 1, false))
                {
                    Assert.Null(modbus.Read_Input_Registers(0, 1));
                    Assert.Equal("Error : NoResponse", modbus.ErrorMessage);
                }
            }
        }

        [Fact]
        public void MultipleWritesCheckTheDataLengthBeforeSending()
        {
            using (ModbusTcp modbus = new ModbusTcp("127.0.0.1", Device.FreePort(), 1, false))
            {
                // Three coils are asked for but only two values are given.
                Assert.False(modbus.Force_Multiple_Coils(0, 3, new bool[2]));
                Assert.Equal("Error : 資料長度錯誤", modbus.ErrorMessage);
                // Clearing ErrorMessage before the next call means each assertion checks only the
                // message from the call just made.
                modbus.ErrorMessage = "";
                Assert.False(modbus.Preset_Multiple_Regs(0, 3, null));
                Assert.Equal("Error : 資料長度錯誤", modbus.ErrorMessage);
                modbus.ErrorMessage = "";
                Assert.Null(modbus.Read_Write_Multiple_Regs(0, 3, 0, 3, new ushort[2]));
                Assert.Equal("Error : 資料長度錯誤", modbus.ErrorMessage);
                // A null TxData shows that none of the three calls built a frame.
                Assert.Null(modbus.TxData);
            }
        }
    }
}
