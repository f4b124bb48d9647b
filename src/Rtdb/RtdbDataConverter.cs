/*
 * Every value travels as exactly four little-endian bytes. Reading an array shorter than four
 * bytes throws ArgumentOutOfRangeException, and any bytes past the fourth are ignored.
 */
using System.Buffers.Binary;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Converts parameter values to and from their raw 4 bytes, little-endian.
    /// </summary>
    public static class RtdbDataConverter
    {
        public static byte[] ToRaw(this int value)
        {
            var raw = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(raw, value);
            return raw;
        }

        public static byte[] ToRaw(this uint value)
        {
            var raw = new byte[4];
            BinaryPrimitives.WriteUInt32LittleEndian(raw, value);
            return raw;
        }

        /// <summary>
        /// The same bytes give different numbers depending on sign: FF FF FF FF is -1 here and
        /// 4294967295 through ToUInt.
        /// </summary>
        public static int ToInt(this byte[] raw)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(raw);
        }

        public static uint ToUInt(this byte[] raw)
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(raw);
        }
    }
}
