// Replaces the LCM library's .NET runtime (no registry serves it): the output stream that a
// message's Encode writes, big-endian as on LCM's wire.
using System;
using System.Buffers.Binary;
using System.IO;

namespace LCM.LCM
{
    public class LCMDataOutputStream
    {
        private MemoryStream stream = new MemoryStream();

        public void Write(long value)
        {
            byte[] bytes = new byte[8];
            BinaryPrimitives.WriteInt64BigEndian(bytes, value);
            stream.Write(bytes, 0, 8);
        }

        public void Write(int value)
        {
            byte[] bytes = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(bytes, value);
            stream.Write(bytes, 0, 4);
        }

        public void Write(double value)
        {
            Write(BitConverter.DoubleToInt64Bits(value));
        }

        public void Write(byte value)
        {
            stream.WriteByte(value);
        }

        internal byte[] ToArray()
        {
            return stream.ToArray();
        }
    }
}
