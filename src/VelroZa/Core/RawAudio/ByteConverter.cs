/*
 * Converts between signed 16-bit samples and two-byte little-endian pairs. Index startIndex holds
 * the low byte and startIndex + 1 the high byte, the layout the audio buffers use.
 */
namespace VelroZa.Core.RawAudio
{
    internal static class ByteConverter
    {
        public static short GetShortFromLittleEndianBytes(byte[] data, int startIndex)
        {
            return (short)(
                (data[startIndex + 1] << 8)
                | data[startIndex]);
        }

        public static byte[] GetLittleEndianBytesFromShort(short data)
        {
            var result = new byte[2];
            result[0] = (byte)data;
            result[1] = (byte)((data >> 8) & 0xff);
            return result;
        }
    }
}
