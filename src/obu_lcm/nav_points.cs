/*
 * Carries one route point as an LCM message, also nested inside mt_info_report. The body is four
 * doubles and a one-byte code, 33 bytes, written in declaration order and read back in the same
 * order; a standalone message puts the 8-byte fingerprint first. MapMatcher.ReadMap fills p_x and
 * p_y with Mercator metres from lat and lon and sets p_g to 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class nav_points : LCM.LCM.LCMEncodable
    {
        public double p_x;
        public double p_y;
        public double p_h;
        public double p_v;
        /// <summary>
        /// One byte on the wire; a wider type would pick another Write overload and change the body
        /// size here and in mt_info_report.
        /// </summary>
        public byte   p_g;
 
        public nav_points()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 8221852261789662815UL;
 
        static nav_points()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            // nav_points has no nested message fields, so its hash is the base value rotated left
            // by one bit.
            if (classes.Contains("obu_lcm.nav_points"))
                return 0L;
 
            classes.Add("obu_lcm.nav_points");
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
 
        public void _encodeRecursive(LCMDataOutputStream outs)
        {
            outs.Write(this.p_x);
 
            outs.Write(this.p_y);
 
            outs.Write(this.p_h);
 
            outs.Write(this.p_v);
 
            outs.Write(this.p_g); 
 
        }
 
        public nav_points(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public nav_points(LCMDataInputStream ins)
        {
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        public static obu_lcm.nav_points _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.nav_points o = new obu_lcm.nav_points();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.p_x = ins.ReadDouble();
 
            this.p_y = ins.ReadDouble();
 
            this.p_h = ins.ReadDouble();
 
            this.p_v = ins.ReadDouble();
 
            // ReadByte takes exactly one byte, matching the single byte that Write(byte) puts out.
            this.p_g = ins.ReadByte();
 
        }
 
        public obu_lcm.nav_points Copy()
        {
            obu_lcm.nav_points outobj = new obu_lcm.nav_points();
            outobj.p_x = this.p_x;
 
            outobj.p_y = this.p_y;
 
            outobj.p_h = this.p_h;
 
            outobj.p_v = this.p_v;
 
            outobj.p_g = this.p_g;
 
            return outobj;
        }
 
    }
}
