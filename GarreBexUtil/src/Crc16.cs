using System.Text;

namespace GarreBex.Util
{
    /// <summary>
    /// 16-bit CRC of the text records of the DorbeRia instrument family: CRC-16/CCITT
    /// (polynomial 0x1021, initial value 0xFFFF, no reflection, no final XOR) over the record's
    /// characters taken as Latin-1 bytes. "123456789" gives 0x29B1.
    /// </summary>
    public class Crc16
    {
        private const int polynomial = 0x1021;
        private const int initialValue = 0xFFFF;

        public int CalcCRC(string text)
        {
            byte[] data = Encoding.GetEncoding(28591).GetBytes(text ?? string.Empty);
            int crc = initialValue;
            foreach (byte b in data)
            {
                crc ^= b << 8;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ polynomial) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc;
        }
    }
}
