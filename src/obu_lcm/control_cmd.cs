/*
 * Defines a fixed-size LCM message carrying steering, accelerator, brake, parking brake and gear
 * commands, each paired with a driving-mode byte, plus a timestamp. Encode prefixes the fields
 * with a type fingerprint; the stream constructors verify that fingerprint and then read the
 * fields back in the order _encodeRecursive writes them. Copy duplicates all value fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class control_cmd : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public double steer_angle;
        public double steer_speed;
        public byte   steer_driving_mode;
        public double accel_value;
        public byte   accel_driving_mode;
        public double brake_value;
        public byte   brake_driving_mode;
        public byte   epb_enable;
        public byte   epb_driving_mode;
        public byte   gear_level;
        public byte   gear_driving_mode;
 
        public control_cmd()
        {
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        /// <summary>
        /// Base value for this layout; the published fingerprint is this value rotated left by one
        /// bit in _hashRecursive.
        /// </summary>
        public static readonly ulong LCM_FINGERPRINT_BASE = 8389655950210712735UL;
 
        static control_cmd()
        {
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            // Returns 0 when this type is already being hashed, which ends any cycle of nested
            // types.
            if (classes.Contains("obu_lcm.control_cmd"))
                return 0L;
 
            classes.Add("obu_lcm.control_cmd");
            ulong hash = LCM_FINGERPRINT_BASE
                ;
            classes.RemoveAt(classes.Count - 1);
            // Left rotation by one bit: the high bit wraps into bit 0.
            return (hash<<1) + ((hash>>63)&1);
        }
 
        public void Encode(LCMDataOutputStream outs)
        {
            outs.Write((long) LCM_FINGERPRINT);
            _encodeRecursive(outs);
        }
 
        /// <summary>
        /// Doubles take eight bytes and byte fields one, so a message body is 5 x 8 + 7 x 1 = 47
        /// bytes after the 8-byte fingerprint.
        /// </summary>
        public void _encodeRecursive(LCMDataOutputStream outs)
        {
            outs.Write(this.gps_time);
 
            outs.Write(this.steer_angle);
 
            outs.Write(this.steer_speed);
 
            outs.Write(this.steer_driving_mode); 
 
            outs.Write(this.accel_value);
 
            outs.Write(this.accel_driving_mode); 
 
            outs.Write(this.brake_value);
 
            outs.Write(this.brake_driving_mode); 
 
            outs.Write(this.epb_enable); 
 
            outs.Write(this.epb_driving_mode); 
 
            outs.Write(this.gear_level); 
 
            outs.Write(this.gear_driving_mode); 
 
        }
 
        public control_cmd(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        /// <summary>
        /// Reads and checks the fingerprint first; a mismatch throws IOException and no field is
        /// set.
        /// </summary>
        public control_cmd(LCMDataInputStream ins)
        {
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// Decodes without a fingerprint, for streams already past it.
        /// </summary>
        public static obu_lcm.control_cmd _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.control_cmd o = new obu_lcm.control_cmd();
            o._decodeRecursive(ins);
            return o;
        }
 
        /// <summary>
        /// Reads in exactly the order _encodeRecursive writes; reordering either side breaks
        /// decoding of messages encoded by the other.
        /// </summary>
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.steer_angle = ins.ReadDouble();
 
            this.steer_speed = ins.ReadDouble();
 
            this.steer_driving_mode = ins.ReadByte();
 
            this.accel_value = ins.ReadDouble();
 
            this.accel_driving_mode = ins.ReadByte();
 
            this.brake_value = ins.ReadDouble();
 
            this.brake_driving_mode = ins.ReadByte();
 
            this.epb_enable = ins.ReadByte();
 
            this.epb_driving_mode = ins.ReadByte();
 
            this.gear_level = ins.ReadByte();
 
            this.gear_driving_mode = ins.ReadByte();
 
        }
 
        /// <summary>
        /// Every field is a value type, so assigning each one yields a fully independent copy.
        /// </summary>
        public obu_lcm.control_cmd Copy()
        {
            obu_lcm.control_cmd outobj = new obu_lcm.control_cmd();
            outobj.gps_time = this.gps_time;
 
            outobj.steer_angle = this.steer_angle;
 
            outobj.steer_speed = this.steer_speed;
 
            outobj.steer_driving_mode = this.steer_driving_mode;
 
            outobj.accel_value = this.accel_value;
 
            outobj.accel_driving_mode = this.accel_driving_mode;
 
            outobj.brake_value = this.brake_value;
 
            outobj.brake_driving_mode = this.brake_driving_mode;
 
            outobj.epb_enable = this.epb_enable;
 
            outobj.epb_driving_mode = this.epb_driving_mode;
 
            outobj.gear_level = this.gear_level;
 
            outobj.gear_driving_mode = this.gear_driving_mode;
 
            return outobj;
        }
 
    }
}
