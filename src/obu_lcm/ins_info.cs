/*
 * Carries one navigation sample of eight doubles in LCM's binary form. Encode writes the 8-byte
 * fingerprint and then the eight doubles in declaration order, 72 bytes in all. The stream
 * constructor checks the fingerprint and _decodeRecursive reads the same order back, so a field
 * added or moved must change both methods alike. MapRecorder uses Copy to snapshot samples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public class ins_info : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public double lat;
        public double lon;
        public double heading;
        public double longitudinal_speed;
        public double heading_speed;
        public double X;
        public double Y;
 
        public ins_info()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 4691310855391965951UL;
 
        /// <summary>
        /// Static field initializers run before this body, so LCM_FINGERPRINT_BASE is already set
        /// when _hashRecursive reads it.
        /// </summary>
        static ins_info()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            // The class list guards against a type that contains itself: a name already on the
            // list adds 0 instead of recursing.
            if (classes.Contains("obu_lcm.ins_info"))
                return 0L;
 
            classes.Add("obu_lcm.ins_info");
            ulong hash = LCM_FINGERPRINT_BASE
                ;
            classes.RemoveAt(classes.Count - 1);
            // Rotates the 64-bit hash left by one bit, moving the top bit to bit 0.
            return (hash<<1) + ((hash>>63)&1);
        }
 
        public void Encode(LCMDataOutputStream outs)
        {
            outs.Write((long) LCM_FINGERPRINT);
            _encodeRecursive(outs);
        }
 
        public void _encodeRecursive(LCMDataOutputStream outs)
        {
            outs.Write(this.gps_time);
 
            outs.Write(this.lat);
 
            outs.Write(this.lon);
 
            outs.Write(this.heading);
 
            outs.Write(this.longitudinal_speed);
 
            outs.Write(this.heading_speed);
 
            outs.Write(this.X);
 
            outs.Write(this.Y);
 
        }
 
        public ins_info(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public ins_info(LCMDataInputStream ins)
        {
            // A mismatch means the bytes are of another message type or layout; decoding stops
            // with IOException before any field is set.
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// Reads the fields with no fingerprint, as _encodeRecursive writes a message nested inside
        /// another.
        /// </summary>
        public static obu_lcm.ins_info _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.ins_info o = new obu_lcm.ins_info();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.lat = ins.ReadDouble();
 
            this.lon = ins.ReadDouble();
 
            this.heading = ins.ReadDouble();
 
            this.longitudinal_speed = ins.ReadDouble();
 
            this.heading_speed = ins.ReadDouble();
 
            this.X = ins.ReadDouble();
 
            this.Y = ins.ReadDouble();
 
        }
 
        public obu_lcm.ins_info Copy()
        {
            // A field-by-field copy; all fields are doubles, so the copy shares nothing with this
            // object.
            obu_lcm.ins_info outobj = new obu_lcm.ins_info();
            outobj.gps_time = this.gps_time;
 
            outobj.lat = this.lat;
 
            outobj.lon = this.lon;
 
            outobj.heading = this.heading;
 
            outobj.longitudinal_speed = this.longitudinal_speed;
 
            outobj.heading_speed = this.heading_speed;
 
            outobj.X = this.X;
 
            outobj.Y = this.Y;
 
            return outobj;
        }
 
    }
}
