/*
 * Carries a chassis report as an LCM message: five doubles and two one-byte fields. Encode writes
 * the fingerprint and then the body, 5 × 8 + 2 = 42 bytes, so 50 in all. The stream constructor
 * rejects any other fingerprint, and _decodeRecursive reads the fields back in the same order.
 * Copy gives an independent object, since every field is a value type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class vehicle_info : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public double vehicle_speed;
        public double steer_angle;
        public double accel_value;
        public double brake_value;
        /// <summary>
        /// Each byte field takes one byte on the wire; changing either to a wider type picks
        /// another Write overload and shifts every later byte.
        /// </summary>
        public byte   gear_level;
        public byte   chassis_error;
 
        public vehicle_info()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 9830334996950158774UL;
 
        static vehicle_info()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            if (classes.Contains("obu_lcm.vehicle_info"))
                return 0L;
 
            classes.Add("obu_lcm.vehicle_info");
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
            outs.Write(this.gps_time);
 
            outs.Write(this.vehicle_speed);
 
            outs.Write(this.steer_angle);
 
            outs.Write(this.accel_value);
 
            outs.Write(this.brake_value);
 
            // Write(byte) is chosen for both byte fields, one byte each, ending the 42-byte body.
            outs.Write(this.gear_level); 
 
            outs.Write(this.chassis_error); 
 
        }
 
        public vehicle_info(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public vehicle_info(LCMDataInputStream ins)
        {
            // The first 8 bytes must equal this type's fingerprint; any other message type fails
            // here with IOException, before any field is read.
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// For use when vehicle_info is nested in another message, whose bytes carry no separate
        /// fingerprint for it.
        /// </summary>
        public static obu_lcm.vehicle_info _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.vehicle_info o = new obu_lcm.vehicle_info();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.vehicle_speed = ins.ReadDouble();
 
            this.steer_angle = ins.ReadDouble();
 
            this.accel_value = ins.ReadDouble();
 
            this.brake_value = ins.ReadDouble();
 
            this.gear_level = ins.ReadByte();
 
            this.chassis_error = ins.ReadByte();
 
        }
 
        public obu_lcm.vehicle_info Copy()
        {
            obu_lcm.vehicle_info outobj = new obu_lcm.vehicle_info();
            outobj.gps_time = this.gps_time;
 
            outobj.vehicle_speed = this.vehicle_speed;
 
            outobj.steer_angle = this.steer_angle;
 
            outobj.accel_value = this.accel_value;
 
            outobj.brake_value = this.brake_value;
 
            outobj.gear_level = this.gear_level;
 
            outobj.chassis_error = this.chassis_error;
 
            return outobj;
        }
 
    }
}
