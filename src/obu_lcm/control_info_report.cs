/*
 * Defines an LCM status report of position, heading, speed and actuator feedback, ending in a
 * variable-length list of reserved doubles whose length is carried in the num_of_reserved byte.
 * Encode writes a fingerprint and then the fields; the stream constructors check the fingerprint
 * and rebuild the list by reading the count first. Copy allocates its own reserved array, so the
 * copy shares no storage with the original.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class control_info_report : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public double lat;
        public double lon;
        public double yaw;
        public double vehicle_speed;
        public double steer_angle;
        public byte   steer_status;
        public double accel_value;
        public byte   accel_status;
        public double brake_value;
        public byte   brake_status;
        public byte   flashing_status;
        public byte   at_status;
        public byte   epb_status;
        /// <summary>
        /// Count of reserved values that are encoded and decoded, from 0 to 255; it must not exceed
        /// reserved.Length when encoding.
        /// </summary>
        public byte   num_of_reserved;
        /// <summary>
        /// Null after the parameterless constructor; it can stay null only while num_of_reserved is
        /// 0.
        /// </summary>
        public double[] reserved;
 
        public control_info_report()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 11940192576890458772UL;
 
        static control_info_report()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            if (classes.Contains("obu_lcm.control_info_report"))
                return 0L;
 
            classes.Add("obu_lcm.control_info_report");
            ulong hash = LCM_FINGERPRINT_BASE
                ;
            classes.RemoveAt(classes.Count - 1);
            // Rotates the base value left by one bit to form the fingerprint.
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
 
            outs.Write(this.yaw);
 
            outs.Write(this.vehicle_speed);
 
            outs.Write(this.steer_angle);
 
            outs.Write(this.steer_status); 
 
            outs.Write(this.accel_value);
 
            outs.Write(this.accel_status); 
 
            outs.Write(this.brake_value);
 
            outs.Write(this.brake_status); 
 
            outs.Write(this.flashing_status); 
 
            outs.Write(this.at_status); 
 
            outs.Write(this.epb_status); 
 
            // The count is written before the list so the decoder knows how many doubles to read.
            outs.Write(this.num_of_reserved); 
 
            // With num_of_reserved 3 this writes reserved[0] to reserved[2], 24 bytes; extra array
            // elements are not sent.
            for (int a = 0; a < this.num_of_reserved; a++) {
                outs.Write(this.reserved[a]); 
            }
 
        }
 
        public control_info_report(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public control_info_report(LCMDataInputStream ins)
        {
            // A fingerprint mismatch throws IOException before any field is read.
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// Skips the fingerprint; the stream must start at gps_time.
        /// </summary>
        public static obu_lcm.control_info_report _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.control_info_report o = new obu_lcm.control_info_report();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.lat = ins.ReadDouble();
 
            this.lon = ins.ReadDouble();
 
            this.yaw = ins.ReadDouble();
 
            this.vehicle_speed = ins.ReadDouble();
 
            this.steer_angle = ins.ReadDouble();
 
            this.steer_status = ins.ReadByte();
 
            this.accel_value = ins.ReadDouble();
 
            this.accel_status = ins.ReadByte();
 
            this.brake_value = ins.ReadDouble();
 
            this.brake_status = ins.ReadByte();
 
            this.flashing_status = ins.ReadByte();
 
            this.at_status = ins.ReadByte();
 
            this.epb_status = ins.ReadByte();
 
            this.num_of_reserved = ins.ReadByte();
 
            // The array is sized from the count just read, so for a count of 0 it is empty rather
            // than null.
            this.reserved = new double[(int) num_of_reserved];
            for (int a = 0; a < this.num_of_reserved; a++) {
                this.reserved[a] = ins.ReadDouble();
            }
 
        }
 
        public obu_lcm.control_info_report Copy()
        {
            obu_lcm.control_info_report outobj = new obu_lcm.control_info_report();
            outobj.gps_time = this.gps_time;
 
            outobj.lat = this.lat;
 
            outobj.lon = this.lon;
 
            outobj.yaw = this.yaw;
 
            outobj.vehicle_speed = this.vehicle_speed;
 
            outobj.steer_angle = this.steer_angle;
 
            outobj.steer_status = this.steer_status;
 
            outobj.accel_value = this.accel_value;
 
            outobj.accel_status = this.accel_status;
 
            outobj.brake_value = this.brake_value;
 
            outobj.brake_status = this.brake_status;
 
            outobj.flashing_status = this.flashing_status;
 
            outobj.at_status = this.at_status;
 
            outobj.epb_status = this.epb_status;
 
            outobj.num_of_reserved = this.num_of_reserved;
 
            // Sized from this instance's count, so elements past num_of_reserved in the source
            // array are not copied.
            outobj.reserved = new double[(int) num_of_reserved];
            for (int a = 0; a < this.num_of_reserved; a++) {
                outobj.reserved[a] = this.reserved[a];
            }
 
            return outobj;
        }
 
    }
}
