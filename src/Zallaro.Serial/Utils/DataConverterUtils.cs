/*
 * Splits a 32-bit integer into four bytes, in either byte order.
 */
namespace Zallaro.Serial.Utils
{
    public class DataConverterUtils
    {
        /// <summary>
        /// Least significant byte first: 0x12345678 gives 78 56 34 12.
        /// </summary>
        public static byte[] intToBytes(int value)
        {
            byte[] src = new byte[4];
            src[3] = (byte)((value >> 24) & 0xFF);
            src[2] = (byte)((value >> 16) & 0xFF);
            src[1] = (byte)((value >> 8) & 0xFF);
            src[0] = (byte)(value & 0xFF);

            return src;
        }
        /// <summary>
        /// Most significant byte first: 0x12345678 gives 12 34 56 78. In both methods, -1 gives FF
        /// FF FF FF because each byte is masked.
        /// </summary>
        public static byte[] intToBytes2(int value)
        {
            byte[] src = new byte[4];
            src[0] = (byte)((value >> 24) & 0xFF);
            src[1] = (byte)((value >> 16) & 0xFF);
            src[2] = (byte)((value >> 8) & 0xFF);
            src[3] = (byte)(value & 0xFF);

            return src;
        }

    }
}
