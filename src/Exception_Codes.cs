/*
 * Result codes for a request. Codes 0x01 to 0x0B follow the protocol's exception codes, and codes
 * from 0x14 upward are separate outcomes added above that range.
 */
namespace MBTcpClient
{
       public enum Exception_Codes
        {
            OK = 0x00,
            ILLEGAL_FUNCTION = 0x01,
            ILLEGAL_DATA_ADDRESS = 0x02,
            ILLEGAL_DATA_VALUE = 0x03,
            SLAVE_DEVICE_FAILURE = 0x04,
            ACKNOWLEDGE = 0x05,
            Server_Busy = 0x06,
            Gateway_Problem = 0x0A,
            Targeted_Dev_Failed = 0x0B,
            /// <summary>
            /// These values sit past a gap after 0x0B, so they cannot clash with the codes below.
            /// </summary>
            NoResponse = 0x14,
            DataError = 0x15,
            DataTooShort = 0x16,
            TxError = 0x17,
            HeadDataError = 0x18,
            FunctionError = 0x19,
            UnitIdError = 0x1A,
            DataLengthError = 0x1B,
            WriteFault = 0x1C,
            Other = 0x1D,
            Unknow = 0x1E
        }
}
