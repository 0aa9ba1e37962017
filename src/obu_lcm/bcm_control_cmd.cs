/*
 * Defines a fixed-size LCM message of body-control commands: a double timestamp, sixteen
 * single-byte control fields and four reserved bytes. Encode writes a fingerprint followed by the
 * fields, and the stream constructors check that fingerprint before decoding the same fields in
 * the same order. The fingerprint is computed once in the static constructor, and Copy gives an
 * independent instance with its own reserved array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LCM.LCM;
 
namespace obu_lcm
{
    public sealed class bcm_control_cmd : LCM.LCM.LCMEncodable
    {
        public double gps_time;
        public byte   speaker_control;
        public byte   high_beam_ctrl;
        public byte   low_beam_ctrl;
        public byte   left_turn_ctrl;
        public byte   right_turn_ctrl;
        public byte   front_wiper_ctrl;
        public byte   rear_wiper_ctrl;
        public byte   position_lamp_ctrl;
        public byte   front_fog_lamp_ctrl;
        public byte   rear_fog_lamp_ctrl;
        public byte   brake_lamp_ctrl;
        public byte   alarm_lamp_ctrl;
        public byte   lf_door_ctrl;
        public byte   rf_door_ctrl;
        public byte   lr_door_ctrl;
        public byte   rr_door_ctrl;
        /// <summary>
        /// Always four bytes on the wire; encoding reads indexes 0 to 3, so a shorter array throws.
        /// </summary>
        public byte[] reserved;
 
        public bcm_control_cmd()
        {
            // Allocated here so a freshly built message encodes without a null reserved array.
            reserved = new byte[4];
        }
 
        public static readonly ulong LCM_FINGERPRINT;
        public static readonly ulong LCM_FINGERPRINT_BASE = 433066429976022274UL;
 
        static bcm_control_cmd()
        {
            // Computed once per type and compared against the first eight bytes of every decoded
            // message.
            LCM_FINGERPRINT = _hashRecursive(new List<String>());
        }
 
        public static ulong _hashRecursive(List<String> classes)
        {
            // Returns 0 if this type is already on the path, stopping recursion through
            // self-referencing types.
            if (classes.Contains("obu_lcm.bcm_control_cmd"))
                return 0L;
 
            classes.Add("obu_lcm.bcm_control_cmd");
            ulong hash = LCM_FINGERPRINT_BASE
                ;
            classes.RemoveAt(classes.Count - 1);
            // Rotates the 64-bit base left by one: the top bit moves to bit 0 and every other bit
            // shifts up, so 0x8000000000000001 becomes 0x3.
            return (hash<<1) + ((hash>>63)&1);
        }
 
        public void Encode(LCMDataOutputStream outs)
        {
            // The cast to long keeps the bit pattern, matching the ReadInt64 comparison on decode.
            outs.Write((long) LCM_FINGERPRINT);
            _encodeRecursive(outs);
        }
 
        public void _encodeRecursive(LCMDataOutputStream outs)
        {
            // Field order here is the wire layout; it must stay identical to _decodeRecursive or
            // decoders will misread every later field.
            outs.Write(this.gps_time);
 
            outs.Write(this.speaker_control); 
 
            outs.Write(this.high_beam_ctrl); 
 
            outs.Write(this.low_beam_ctrl); 
 
            outs.Write(this.left_turn_ctrl); 
 
            outs.Write(this.right_turn_ctrl); 
 
            outs.Write(this.front_wiper_ctrl); 
 
            outs.Write(this.rear_wiper_ctrl); 
 
            outs.Write(this.position_lamp_ctrl); 
 
            outs.Write(this.front_fog_lamp_ctrl); 
 
            outs.Write(this.rear_fog_lamp_ctrl); 
 
            outs.Write(this.brake_lamp_ctrl); 
 
            outs.Write(this.alarm_lamp_ctrl); 
 
            outs.Write(this.lf_door_ctrl); 
 
            outs.Write(this.rf_door_ctrl); 
 
            outs.Write(this.lr_door_ctrl); 
 
            outs.Write(this.rr_door_ctrl); 
 
            for (int a = 0; a < 4; a++) {
                outs.Write(this.reserved[a]); 
            }
 
        }
 
        public bcm_control_cmd(byte[] data) : this(new LCMDataInputStream(data))
        {
        }
 
        public bcm_control_cmd(LCMDataInputStream ins)
        {
            // Rejects data from a different message type or layout before any field is read,
            // throwing IOException.
            if (ins.ReadInt64() != (long) LCM_FINGERPRINT)
                throw new IOException("LCM Decode error: bad fingerprint");
 
            _decodeRecursive(ins);
        }
 
        /// <summary>
        /// Skips the fingerprint check, so the stream must already be positioned at gps_time.
        /// </summary>
        public static obu_lcm.bcm_control_cmd _decodeRecursiveFactory(LCMDataInputStream ins)
        {
            obu_lcm.bcm_control_cmd o = new obu_lcm.bcm_control_cmd();
            o._decodeRecursive(ins);
            return o;
        }
 
        public void _decodeRecursive(LCMDataInputStream ins)
        {
            this.gps_time = ins.ReadDouble();
 
            this.speaker_control = ins.ReadByte();
 
            this.high_beam_ctrl = ins.ReadByte();
 
            this.low_beam_ctrl = ins.ReadByte();
 
            this.left_turn_ctrl = ins.ReadByte();
 
            this.right_turn_ctrl = ins.ReadByte();
 
            this.front_wiper_ctrl = ins.ReadByte();
 
            this.rear_wiper_ctrl = ins.ReadByte();
 
            this.position_lamp_ctrl = ins.ReadByte();
 
            this.front_fog_lamp_ctrl = ins.ReadByte();
 
            this.rear_fog_lamp_ctrl = ins.ReadByte();
 
            this.brake_lamp_ctrl = ins.ReadByte();
 
            this.alarm_lamp_ctrl = ins.ReadByte();
 
            this.lf_door_ctrl = ins.ReadByte();
 
            this.rf_door_ctrl = ins.ReadByte();
 
            this.lr_door_ctrl = ins.ReadByte();
 
            this.rr_door_ctrl = ins.ReadByte();
 
            // Replaces the reserved array rather than filling the old one, so arrays handed out
            // earlier are not changed.
            this.reserved = new byte[(int) 4];
            for (int a = 0; a < 4; a++) {
                this.reserved[a] = ins.ReadByte();
            }
 
        }
 
        /// <summary>
        /// Copies every field and allocates a new reserved array, so changes to the copy's bytes do
        /// not reach this instance.
        /// </summary>
        public obu_lcm.bcm_control_cmd Copy()
        {
            obu_lcm.bcm_control_cmd outobj = new obu_lcm.bcm_control_cmd();
            outobj.gps_time = this.gps_time;
 
            outobj.speaker_control = this.speaker_control;
 
            outobj.high_beam_ctrl = this.high_beam_ctrl;
 
            outobj.low_beam_ctrl = this.low_beam_ctrl;
 
            outobj.left_turn_ctrl = this.left_turn_ctrl;
 
            outobj.right_turn_ctrl = this.right_turn_ctrl;
 
            outobj.front_wiper_ctrl = this.front_wiper_ctrl;
 
            outobj.rear_wiper_ctrl = this.rear_wiper_ctrl;
 
            outobj.position_lamp_ctrl = this.position_lamp_ctrl;
 
            outobj.front_fog_lamp_ctrl = this.front_fog_lamp_ctrl;
 
            outobj.rear_fog_lamp_ctrl = this.rear_fog_lamp_ctrl;
 
            outobj.brake_lamp_ctrl = this.brake_lamp_ctrl;
 
            outobj.alarm_lamp_ctrl = this.alarm_lamp_ctrl;
 
            outobj.lf_door_ctrl = this.lf_door_ctrl;
 
            outobj.rf_door_ctrl = this.rf_door_ctrl;
 
            outobj.lr_door_ctrl = this.lr_door_ctrl;
 
            outobj.rr_door_ctrl = this.rr_door_ctrl;
 
            outobj.reserved = new byte[(int) 4];
            for (int a = 0; a < 4; a++) {
                outobj.reserved[a] = this.reserved[a];
            }
 
            return outobj;
        }
 
    }
}
