/*
 * Reads and writes Modbus coils and registers over a TCP connection, framing each request either
 * as Modbus TCP (with a transaction header) or as RTU over IP (unit id plus CRC), and checking
 * every reply against its request. Each public operation builds a request body (function code,
 * address, quantity or values) and passes it to Send. Send wraps the body, stores it in txdata and
 * puts the reply in rxdata. isError then compares the two buffers, and only an OK result lets
 * GetRxShortArray or GetRxBoolArray decode the payload. Because txdata and rxdata are shared
 * state, the check and the decoding must follow their own Send before any other request is issued.
 * Failures are reported through ErrorMessage, the Acknowledged flag and null or false return
 * values rather than by exceptions.
 */
using System;
using System.Collections.Generic;


namespace MBTcpClient
{
    public class ModbusTcp : IDisposable
    {
        /// <summary>
        /// Connection settings kept from the constructor; the client object is created once from
        /// them and reused for every request.
        /// </summary>
        protected string _hostname;
        protected int _port;
        protected byte UnitId;
        /// <summary>
        /// Incremented before each Modbus TCP frame is built and matched against the first two
        /// bytes of the reply; as an unchecked ushort it wraps from 65535 to 0.
        /// </summary>
        protected ushort TransId;
        protected TcpClientWithTimeout tcpClient;
        /// <summary>
        /// Last fully framed request, including the header or CRC; the response checkers and
        /// GetRxBoolArray read quantities back out of it.
        /// </summary>
        private byte[] txdata;
        /// <summary>
        /// Selects the framing used by Send and the byte offsets used by every checker and decoder;
        /// it is fixed at construction.
        /// </summary>
        private bool asRTU;
        public byte[] TxData
        {
            get { return txdata; }
        }
        /// <summary>
        /// Raw reply to the last request, or null when the write threw or returned nothing.
        /// </summary>
        private byte[] rxdata;
        public byte[] RxData
        {
            get { return rxdata; }
        }
        /// <summary>
        /// True only when the last operation's check returned Exception_Codes.ACKNOWLEDGE. A
        /// request that fails locally before sending leaves it unchanged.
        /// </summary>
        private bool acknowledged;
        
        /// <summary>
        /// Reports false until a client exists; otherwise it reflects the client's own Connected
        /// state.
        /// </summary>
        public bool Connected 
        { 
            get 
            {
                if (tcpClient == null)
                {
                    return false;
                }
                
                return tcpClient.Connected;
            }
        }
        /// <summary>
        /// Only overwritten when an operation fails, so after a success it still holds the previous
        /// error text.
        /// </summary>
        public string ErrorMessage = "Normal";

        /// <summary>
        /// 可用於 TCP : ASTCP = false
        /// 或 RTU Over IP: ASRTU = true</summary>
        /// <param name="hostname">Modbus Server IP</param>
        /// <param name="port"></param>
        /// <param name="Unit_Id">通訊SlaveID</param>
        /// <param name="RTU"> true:RTU, false:TCP </param>
        public ModbusTcp(string hostname, int port, byte Unit_Id, bool RTU)
        {
            asRTU = RTU;
            _hostname = hostname;
            _port = port;
            UnitId = Unit_Id;
            tcpClient = new TcpClientWithTimeout(_hostname, _port, 10000);  //10秒連線timeout
            tcpClient.AsRTU = RTU;
        }

        //檢查通訊回應錯誤型態
        private Exception_Codes isRTU_Error()
        {
            // Validates an RTU reply, laid out as unit id, function, data and then two CRC bytes.
            // It checks in order: presence, minimum sizes, the echoed unit id, the function code,
            // and then the layout expected for that function.
            if (rxdata == null) return Exception_Codes.NoResponse;
            if (txdata == null) return Exception_Codes.TxError;
            if (txdata.Length < 8) return Exception_Codes.TxError;
            if (rxdata.Length < 5) return Exception_Codes.DataTooShort;
            if (rxdata[0] != txdata[0]) return Exception_Codes.UnitIdError;
            //檢查功能碼，是否收發相同
            //例外功能碼= 功能碼 +0x80
            //功能碼: 1讀取線圈;
            //        2離散輸入;
            //        3組暫存器;
            //        4輸入暫存器;
            //        5強制一個單一線圈;
            //        6單一暫存器, 
            //        15 強制多線圈; 
            //        16 Write Multiple registers.
            //        23 Read/Write Multiple registers
            if ((rxdata[1] & 0x7F) != txdata[1]) return Exception_Codes.FunctionError;

            //檢查資料內容是否正確
            if ((rxdata[1] & 0x80) > 0)               //錯誤訊息碼 0x80 marks exception
            {
                try
                {
                    return (Exception_Codes)rxdata[2];
                }
                catch
                {
                    return Exception_Codes.Other;
                }
            }
            else if (rxdata[1] == 5 || rxdata[1] == 6 || rxdata[1] == 15 || rxdata[1] == 16)
            {
                //Write Response Fixed at 6+2 bytes
                if (rxdata.Length != 8) return Exception_Codes.WriteFault;
                // Bytes 2 to 5 of a write reply echo the address and the quantity or value, so
                // they must equal the request's.
                for (int i = 2; i < 6; i++)
                {
                    if (rxdata[i] != txdata[i]) return Exception_Codes.WriteFault;
                }
                return Exception_Codes.OK;
            }
            else if (rxdata[1] == 1 || rxdata[1] == 2 || rxdata[1] == 3 || rxdata[1] == 4 || rxdata[1] == 23)
            {
                //Read Response Length is 3+2 bytes Plus the number of data
                if (rxdata.Length != rxdata[2] + 5) return Exception_Codes.DataLengthError;
                //收送的Length必須相同
                int l = (txdata[4] << 8) | txdata[5];
                if (rxdata[1] == 1 || rxdata[1] == 2)
                {
                    // Coils are packed 8 per byte and rounded up; for example, 10 coils need (10 +
                    // 7) / 8 = 2 data bytes.
                    if (rxdata[2] != (l + 7) / 8) return Exception_Codes.DataLengthError;
                    return Exception_Codes.OK;
                }
                else
                {
                    if (rxdata[2] != l * 2) return Exception_Codes.DataLengthError;
                    return Exception_Codes.OK;
                }
            }
            else
            {
                return Exception_Codes.Unknow;
            }
        }
        /// <summary>
        /// Validates a reply for the active framing. For Modbus TCP, the first four header bytes
        /// (transaction and protocol id) must match the request. The length field must also equal
        /// the remaining byte count, and the payload is then checked the same way as the RTU path,
        /// with offsets shifted by 6.
        /// </summary>
        private Exception_Codes isError()
        {
            if (asRTU)
            {
                return isRTU_Error();
            }
            
            if (rxdata == null) return Exception_Codes.NoResponse;
            if (txdata == null) return Exception_Codes.TxError;
            if (txdata.Length < 12) return Exception_Codes.TxError;
            //2 Byte - Transaction ID HI,LO
            //2 Byte - Protocol ID HI,LO, allways 0x0000
            //2 Byte - Length HI,LO, 後續Byte長度
            //1 Byte - Unit ID
            //1 Byte - Function Code (ex:03 Read Holding Registers)
            //  Function Code: 1Read Coil Status, 2Read Input Status, 3Read Holding Registers, 4Read Input Registers, 
            //                 5Force Single Coil, 6Preset Single Register, 15Force Multiple Coils, 16Preset Multiple Registers
            //n Byte - Data
            if (rxdata.Length < 9) return Exception_Codes.DataTooShort;
            if (rxdata[0] != txdata[0] || rxdata[1] != txdata[1] || 
                rxdata[2] != txdata[2] || rxdata[3] != txdata[3])
                return Exception_Codes.HeadDataError;
            if (rxdata[6] != txdata[6]) return Exception_Codes.UnitIdError;
            int l = ((rxdata[4] << 8) | rxdata[5]);
            // The length field counts everything after the first six header bytes; for example, a
            // 2-register read reply has length 7 and 13 bytes in total.
            if (rxdata.Length != l + 6) return Exception_Codes.DataLengthError;
            
            if ((rxdata[7] & 0x7F) != txdata[7]) return Exception_Codes.FunctionError;
            if ((rxdata[7] & 0x80) > 0)               //錯誤訊息碼 0x80 marks exception
            {
                try
                {
                    return (Exception_Codes)rxdata[8];
                }
                catch
                {
                    return Exception_Codes.Other;
                }
            }
            else if (rxdata[7] == 5 || rxdata[7] == 6 || rxdata[7] == 15 || rxdata[7] == 16)
            {
                //Write Response Fixed at 6+6 bytes
                if (rxdata.Length != 12) return Exception_Codes.WriteFault;
                // Bytes 8 to 11 of a write reply must echo the address and the quantity or value
                // from the request.
                for (int i = 8; i < 12; i++)
                {
                    if (rxdata[i] != txdata[i]) return Exception_Codes.WriteFault;
                }
                return Exception_Codes.OK;
            }
            else if (rxdata[7] == 1 || rxdata[7] == 2 || rxdata[7] == 3 || rxdata[7] == 4 || rxdata[7] == 23 )
            {
                //Read Response Length is 3+6 bytes Plus the number of data
                if (rxdata.Length != rxdata[8] + 9) return Exception_Codes.DataLengthError;
                //收送的Length必須相同
                l = (txdata[10] << 8) | txdata[11];
                if (rxdata[7] == 1 || rxdata[7] == 2)
                {
                    if (rxdata[8] != (l + 7) / 8) return Exception_Codes.DataLengthError;
                    return Exception_Codes.OK;
                }
                else
                {
                    if (rxdata[8] != l * 2) return Exception_Codes.DataLengthError;
                    return Exception_Codes.OK;
                }
            }
            else
            {
                return Exception_Codes.Unknow;
            }
        }
        /// <summary>
        /// Converts the reply payload into big-endian 16-bit values. The byte count sits at offset
        /// 2 (RTU) or 8 (TCP), and the register data begins right after it. The count is halved to
        /// get the number of registers.
        /// </summary>
        private ushort[] GetRxShortArray()
        {
            int i;
            if (asRTU)
            {
                i = 2;
            }
            else
            {
                i = 8;
            }
            ushort[] data = new ushort[rxdata[i] / 2];
            for (int j = 0; j < data.Length; j++)
            {
                data[j] = (ushort)((rxdata[i + 1 + j * 2] << 8) | rxdata[i + 1 + j * 2 + 1]);
            }
            return data;
        }
        /// <summary>
        /// Expands packed coil or input bits into one bool per requested item. The count comes from
        /// the quantity field of the request, and bits are read least significant first, starting
        /// at reply offset 3 (RTU) or 9 (TCP).
        /// </summary>
        private bool[] GetRxBoolArray()
        {
            int pos, si;
            if (asRTU)
            {
                pos = 4;
                si = 3;
            }
            else
            {
                pos = 10;
                si = 9;
            }
            int len = (txdata[pos] << 8) | txdata[pos + 1];
            int mask;
            mask = 1;
            bool[] data = new bool[len];
            for (int i = 0; i < data.Length; i++)
            {
                if ((rxdata[si] & mask) > 0)
                {
                    data[i] = true;
                }
                else
                {
                    data[i] = false;
                }
                mask <<= 1;
                // After eight bits the mask returns to bit 0 of the next data byte.
                if (mask >= 256)
                {
                    si++;
                    mask = 1;
                }
            }
            return data;
        }
        /// <summary>
        /// Builds the common 5-byte request body: function code, a 16-bit address, and a second
        /// 16-bit field holding the quantity or the value to write. It then sends the body and
        /// returns the reply check.
        /// </summary>
        private Exception_Codes RWRegCoil(ushort RegAddr, ushort LenData, byte Func)
        {
            byte[] data = new byte[5];
            data[0] = Func;
            data[1] = (byte)(RegAddr >> 8);
            data[2] = (byte)(RegAddr & 0xFF);
            data[3] = (byte)(LenData >> 8);
            data[4] = (byte)(LenData & 0xFF);

            //Send 寫入暫存器要求
            Send(data);
            return isError();
        }
        public bool Force_Single_Coil(ushort RegAddr, bool value)
        {
            // Modbus encodes a single coil as 0xFF00 for on and 0x0000 for off; this value goes in
            // the field that RWRegCoil fills with the quantity.
            ushort ON_OFF = 0x0000;
            if (value) ON_OFF = 0xff00;
            Exception_Codes err = RWRegCoil(RegAddr, ON_OFF, 5);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
            }
            return (err == Exception_Codes.OK);
        }
        public bool Preset_Single_Register(ushort RegAddr, ushort value)
        {
            Exception_Codes err = RWRegCoil(RegAddr, value, 6);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
            }
            return (err == Exception_Codes.OK);
        }
        public bool Force_Multiple_Coils(ushort CoilAddr, short Len, bool[] data)
        {
            // The array must hold at least Len items. It may be longer, and any extra items are
            // ignored.
            if (data == null || data.Length < Len)
            {
                ErrorMessage = "Error : 資料長度錯誤";
                return false;
            }
            // The body is function, address, quantity and byte count (6 bytes), followed by the
            // packed bits; for example, Len 10 gives 6 + 2 = 8 bytes.
            byte[] vals = new byte[6 + ((Len + 7) / 8)];
            vals[0] = 15;
            vals[1] = (byte)(CoilAddr >> 8);
            vals[2] = (byte)(CoilAddr & 0xFF);
            vals[3] = (byte)(Len >> 8);
            vals[4] = (byte)(Len & 0xFF);
            vals[5] = (byte)((Len + 7) / 8);

            // Coil states are packed least significant bit first. Bytes start at zero, so only the
            // bits set to true are ORed in.
            int mask = 0x01;
            int r = 6;
            for (int i = 0; i < Len; i++)
            {
                if (data[i])
                {
                    vals[r] = (byte)(vals[r] | mask);
                }
                mask <<= 1;
                if (mask >= (1 << 8))
                {
                    mask = 0x01;
                    r++;
                }
            }
            Send(vals);
            Exception_Codes err = isError();
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
            }
            return (err == Exception_Codes.OK);
        }
        public bool Preset_Multiple_Regs(ushort RegAddr, short Len, ushort[] data)
        {
            if (data == null || data.Length < Len)
            {
                ErrorMessage = "Error : 資料長度錯誤";
                return false;
            }
            // The body is function, address, count and byte count (6 bytes), followed by two
            // big-endian bytes per register.
            byte[] vals = new byte[6 + (Len * 2)];
            vals[0] = 16;
            vals[1] = (byte)(RegAddr >> 8);
            vals[2] = (byte)(RegAddr & 0xFF);
            vals[3] = (byte)(Len >> 8);
            vals[4] = (byte)(Len & 0xFF);
            vals[5] = (byte)(Len * 2);
            for (int i = 0; i < Len; i++)
            {
                vals[6 + i * 2] = (byte)(data[i] >> 8);
                vals[7 + i * 2] = (byte)(data[i] & 0xFF);
            }
            Send(vals);
            Exception_Codes err = isError();
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
            }
            return (err == Exception_Codes.OK);
        }
        /// <summary>
        /// Function 23 writes LenW registers and reads LenR registers in one exchange. It returns
        /// the values read, or null if the input is too short or the reply fails its check.
        /// </summary>
        public ushort[] Read_Write_Multiple_Regs(
            ushort RegAddrR, short LenR, ushort RegAddrW, short LenW, ushort[] data)
        {
            if (data == null || data.Length < LenW)
            {
                ErrorMessage = "Error : 資料長度錯誤";
                return null;
            }
            // The layout is function, read address, read quantity, write address, write quantity
            // and byte count (10 bytes), followed by the write values.
            byte[] vals = new byte[6 + (LenW * 2) + 4];
            vals[0] = 23;
            vals[1] = (byte)(RegAddrR >> 8);
            vals[2] = (byte)(RegAddrR & 0xFF);
            vals[3] = (byte)(LenR >> 8);
            vals[4] = (byte)(LenR & 0xFF);
            vals[5] = (byte)(RegAddrW >> 8);
            vals[6] = (byte)(RegAddrW & 0xFF);
            vals[7] = (byte)(LenW >> 8);
            vals[8] = (byte)(LenW & 0xFF);
            vals[9] = (byte)(LenW * 2);
            for (int i = 0; i < LenW; i++)
            {
                vals[10 + i * 2] = (byte)(data[i] >> 8);
                vals[11 + i * 2] = (byte)(data[i] & 0xFF);
            }
            Send(vals);
            Exception_Codes err = isError();
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
                return null;
            }
            else
            {
                return GetRxShortArray();
            }
        }
        public bool Acknowledged { get { return acknowledged; } }
        /// <summary>
        /// Each read helper follows the same sequence: build and send the request, check the reply,
        /// then decode it only when the check returns OK. On any other code, including an
        /// acknowledge, it returns null and records the code in ErrorMessage.
        /// </summary>
        public ushort[] Read_Holding_Registers(ushort RegAddr, ushort Length)
        {
            Exception_Codes err = RWRegCoil(RegAddr, Length, 0x03);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
                return null;
            }
            else
            {
                return GetRxShortArray();
            }

        }
        public ushort[] Read_Input_Registers(ushort RegAddr, ushort Length)
        {
            Exception_Codes err = RWRegCoil(RegAddr, Length, 0x04);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
                return null;
            }
            else
            {
                return GetRxShortArray();
            }
        }
        public bool[] Read_Coil_Status(ushort CoilAddr, ushort Length)
        {
            Exception_Codes err = RWRegCoil(CoilAddr, Length, 0x01);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
                return null;
            }
            else
            {
                return GetRxBoolArray();
            }
        }
        public bool[] Read_Input_Status(ushort CoilAddr, ushort Length)
        {
            Exception_Codes err = RWRegCoil(CoilAddr, Length, 0x02);
            acknowledged = (err == Exception_Codes.ACKNOWLEDGE);
            if (err != Exception_Codes.OK)
            {
                ErrorMessage = "Error : " + err.ToString();
                return null;
            }
            else
            {
                return GetRxBoolArray();
            }
        }

        /// <summary>
        /// Computes the standard Modbus CRC-16 (reflected polynomial 0xA001) over dataCrcLen bytes
        /// from start, using the given seed. Before returning, it swaps the two bytes so that the
        /// high byte of the result is the CRC's low byte.
        /// </summary>
        private UInt16 ModCrc(byte[] buf, int start, int dataCrcLen, UInt16 crcValue)
        {
            for (int k = start; k < dataCrcLen + start; k++)
            {
                crcValue ^= buf[k];
                for (int i = 0; i < 8; i++)
                {
                    UInt16 lowBit = (UInt16)(crcValue & 0x0001);
                    crcValue >>= 1;
                    if (lowBit > 0)
                        crcValue ^= 0xA001;
                }
            }
            UInt16 tmp = (UInt16)(crcValue >> 8);
            crcValue = (UInt16)((crcValue << 8) | tmp);
            return crcValue;
        }
        private byte[] AddCrc(byte[] data)
        {
            // The frame has one leading byte for the unit id and two trailing bytes for the CRC,
            // so its length is the body length plus 3.
            byte[] frame = new byte[data.Length + 3];

            data.CopyTo(frame,1);
            frame[0] = UnitId;

            // The CRC covers the unit id and the body. Because ModCrc swapped the bytes, writing
            // the high byte first puts the CRC's low byte first on the wire, as RTU framing
            // requires.
            UInt16 crc = ModCrc(frame, 0, data.Length+1, 0xFFFF);
            frame[data.Length + 1] = (byte)(crc >> 8); 
            frame[data.Length + 2] = (byte)(crc & 0x00FF);
            return frame;
        }
        /// <summary>
        /// 通訊TCP封包封裝
        /// </summary>
        /// <param name="message"></param>
        public void Send(byte[] message)
        {
            if (asRTU == true)
            {
                //RTU
                txdata = AddCrc(message);
            }
            else
            {
                //Modbus_TCP
                TransId++;
                // The Modbus TCP frame is a 7-byte header followed by the body. The length field
                // counts the unit id plus the body, hence the body length plus 1.
                txdata = new byte[message.Length + 7];
                txdata[0] = (byte)(TransId >> 8);
                txdata[1] = (byte)(TransId & 0x00FF);
                txdata[2] = 0x00;
                txdata[3] = 0x00;
                txdata[4] = (byte)((message.Length + 1) >> 8);
                txdata[5] = (byte)((message.Length + 1) & 0x00FF);
                txdata[6] = UnitId;
                message.CopyTo(txdata, 7);
            }
            // Clearing the old reply first makes a failed write show up as NoResponse in the later
            // check instead of leaving a stale reply to be validated.
            rxdata = null;
            //Send Tx && Read Rx data
            try
            {
                // Socket and other exceptions are caught and recorded in ErrorMessage. No
                // exception reaches the caller; the failure surfaces through the reply check.
                rxdata = tcpClient.Write(txdata);
            }
            catch (ArgumentNullException e)
            {
                ErrorMessage = "ArgumentNullException: " + e.Message;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                ErrorMessage = "SocketException:" + e.Message;
            }
            catch (Exception e)
            {
                ErrorMessage = "Exception:" + e.Message;
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Closes the client but keeps the object, unlike Dispose, which calls the client's
        /// Dispose.
        /// </summary>
        public void Close()
        {
            if (tcpClient != null)
                tcpClient.Close();
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (tcpClient != null)
                    tcpClient.Dispose();
            }
        }
        #endregion
    }
}
