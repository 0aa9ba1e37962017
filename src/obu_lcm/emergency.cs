/*
 * Defines a small LCM message with a timestamp, two single-byte emergency fields and a double
 * value. Encode writes the type fingerprint and then the four fields; the stream constructors
 * verify that fingerprint before reading them back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class emergency : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public byte   emergency_mode;
        public byte   emergency_level;
        public double emergency_value;
 
        public emergency()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        /// <summary>
        /// Rotated left one bit by _hashRecursive to give LCM_FINGERPRINT, which the static
        /// constructor sets once.
        /// </summary>
        public static readonly ulong LCM_FINGERPRINT_BASE = 18038729503200228948UL;
 
        static emergency()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            if (classes.Contains("obu_lcm.emergency"))
                return 0L;
 
            classes.Add("obu_lcm.emergency");
            ulong hash = LCM_FINGERPRINT_BASE
                ;
            classes.RemoveAt(classes.Count - 1);
            return (hash<<1) + ((hash>>63)&1);
        }
 
        public void Encode(LCMDataOutputStream outs)
        {
            outs.Write((long) LCM_FINGERPRINT);
            _encodeRecursive(outs);
        }
 
        /// <summary>
        /// The body is 8 + 1 + 1 + 8 = 18 bytes: two doubles around two bytes.
        /// </summary>
        public void _encodeRecursive(LCMDataOutputStream outs)
        {
            outs.Write(this.gps_time);
 
            outs.Write(this.emergency_mode); 
 
            outs.Write(this.emergency_level); 
 
            outs.Write(this.emergency_value);
 
        }
 
        public emergency(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public emergency(LCMDataInputStream ins)
        {
            // A different fingerprint means the data is another type or layout, so decoding stops
            // with IOException.
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// Decodes fields only, without reading a fingerprint.
        /// </summary>
        public static obu_lcm.emergency _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.emergency o = new obu_lcm.emergency();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.emergency_mode = ins.ReadByte();
 
            this.emergency_level = ins.ReadByte();
 
            this.emergency_value = ins.ReadDouble();
 
        }
 
        /// <summary>
        /// All four fields are value types, so the copy is independent.
        /// </summary>
        public obu_lcm.emergency Copy()
        {
            obu_lcm.emergency outobj = new obu_lcm.emergency();
            outobj.gps_time = this.gps_time;
 
            outobj.emergency_mode = this.emergency_mode;
 
            outobj.emergency_level = this.emergency_level;
 
            outobj.emergency_value = this.emergency_value;
 
            return outobj;
        }
 
    }
}
