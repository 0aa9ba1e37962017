/*
 * Carries a route as an LCM message: a time, a point count and that many nav_points. The count,
 * not the array length, decides how many points are written, read and copied. The points are
 * nested through their own _encodeRecursive, so no per-point fingerprint goes on the wire.
 * MapMatcher.FreshMap takes the points array as a new route.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class mt_info_report : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public int num_of_points;
        public obu_lcm.nav_points[] points;
 
        public mt_info_report()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 6333104390036439614UL;
 
        static mt_info_report()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            if (classes.Contains("obu_lcm.mt_info_report"))
                return 0L;
 
            classes.Add("obu_lcm.mt_info_report");
            // nav_points' hash is added in, so a change to nav_points' layout also changes this
            // fingerprint, and readers built on the old layout reject the bytes.
            ulong hash = LCM_FINGERPRINT_BASE
                 + obu_lcm.nav_points._hashRecursive(classes)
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
            outs.Write(this.gps_time);
 
            // The body is 8 + 4 + 33 bytes per point; with 2 points that is 78 bytes, 86 with the
            // fingerprint.
            outs.Write(this.num_of_points); 
 
            // points must hold at least num_of_points entries, or this loop throws.
            for (int a = 0; a < this.num_of_points; a++) {
                this.points[a]._encodeRecursive(outs); 
            }
 
        }
 
        public mt_info_report(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public mt_info_report(LCMDataInputStream ins)
        {
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        public static obu_lcm.mt_info_report _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.mt_info_report o = new obu_lcm.mt_info_report();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.num_of_points = ins.ReadInt32();
 
            // The array is sized from the count read off the wire; a negative count makes this
            // allocation throw.
            this.points = new obu_lcm.nav_points[(int) num_of_points];
            for (int a = 0; a < this.num_of_points; a++) {
                this.points[a] = obu_lcm.nav_points._decodeRecursiveFactory(ins);
            }
 
        }
 
        public obu_lcm.mt_info_report Copy()
        {
            obu_lcm.mt_info_report outobj = new obu_lcm.mt_info_report();
            outobj.gps_time = this.gps_time;
 
            outobj.num_of_points = this.num_of_points;
 
            // Each point is copied too, so the copy's points are separate objects from this
            // message's.
            outobj.points = new obu_lcm.nav_points[(int) num_of_points];
            for (int a = 0; a < this.num_of_points; a++) {
                outobj.points[a] = this.points[a].Copy();
            }
 
            return outobj;
        }
 
    }
}
