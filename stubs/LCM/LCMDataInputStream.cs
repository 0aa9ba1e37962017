// Replaces the LCM library's .NET runtime (no registry serves it): the input stream that a
// message's decoder reads, big-endian as on LCM's wire. Reading past the end throws.
using System;
using System.Buffers.Binary;

namespace LCM.LCM
{
    public class LCMDataInputStream
    {
        private byte[] data;
        private int position;

        public LCMDataInputStream(byte[] data)
        {
            this.data = data;
        }

        private ReadOnlySpan<byte> Take(int count)
        {
            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(data, position, count);
            position += count;
            return span;
        }

        public long ReadInt64()
        {
            return BinaryPrimitives.ReadInt64BigEndian(Take(8));
        }

        public int ReadInt32()
        {
            return BinaryPrimitives.ReadInt32BigEndian(Take(4));
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadInt64());
        }

        public byte ReadByte()
        {
            return Take(1)[0];
        }
    }
}
