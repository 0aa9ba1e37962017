/*
 * Checks the message layer over the bus. Each message type is published on its own channel and
 * decoded back with its values. A route copy must copy its points, transfers must reach only their
 * own vehicle index's url, and the url scheme is pinned. Incoming messages are kept as raw input
 * streams per channel, so the test can decode each one afterwards with the type it chooses,
 * including a wrong one.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using LCM.LCM;
using obu_lcm;
using Obmelor.Message;
using Obmelor.Obu;
using Xunit;

namespace Obmelor.Tests
{
    public class LcmTests
    {
        /// <summary>
        /// Keeps the last input stream for each channel. Messages arrive while the test thread is
        /// polling, so the dictionary is a concurrent one.
        /// </summary>
        private class Capture : LCMSubscriber
        {
            public ConcurrentDictionary<string, LCMDataInputStream> got = new ConcurrentDictionary<string, LCMDataInputStream>();

            public void MessageReceived(LCM.LCM.LCM lcm, string channel, LCMDataInputStream ins)
            {
                got[channel] = ins;
            }
        }

        [Fact]
        public void EveryMessageTypeCrossesTheBusWithItsValuesAndChecksItsFingerprint()
        {
            LCM.LCM.LCM lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(21) });
            Capture capture = new Capture();
            // The "wrong" channel carries a control_cmd that the test later decodes as ins_info.
            string[] channels = { "ins", "vehicle", "nav", "mt", "cmd", "report", "bcm", "emergency", "wrong" };
            foreach (string channel in channels)
            {
                lcm.Subscribe(channel, capture);
            }
            lcm.Publish("ins", new ins_info { lat = 1.5, heading = 90, Y = -3 });
            lcm.Publish("vehicle", new vehicle_info { vehicle_speed = 4, gear_level = 3, chassis_error = 1 });
            lcm.Publish("nav", new nav_points { p_x = 2, p_v = 5, p_g = 1 });
            lcm.Publish("mt", new mt_info_report { num_of_points = 2, points = new[] { new nav_points { p_x = 7 }, new nav_points { p_y = 8, p_g = 3 } } });
            lcm.Publish("cmd", new control_cmd { steer_angle = -150, gear_level = 3, gear_driving_mode = 1 });
            lcm.Publish("report", new control_info_report { lat = 30, epb_status = 2, num_of_reserved = 2, reserved = new double[] { 1, 2 } });
            lcm.Publish("bcm", new bcm_control_cmd { rr_door_ctrl = 1, reserved = new byte[] { 0, 0, 0, 9 } });
            lcm.Publish("emergency", new emergency { emergency_level = 2, emergency_value = 0.5 });
            lcm.Publish("wrong", new control_cmd());
            // Delivery is asynchronous, so the test polls until all nine channels have a stream.
            Assert.True(TestRoute.WaitFor(() => capture.got.Count == channels.Length));

            ins_info ins = new ins_info(capture.got["ins"]);
            Assert.Equal((1.5, 90.0, -3.0), (ins.lat, ins.heading, ins.Y));
            vehicle_info vehicle = new vehicle_info(capture.got["vehicle"]);
            Assert.Equal((4.0, 3, 1), (vehicle.vehicle_speed, vehicle.gear_level, vehicle.chassis_error));
            nav_points nav = new nav_points(capture.got["nav"]);
            Assert.Equal((2.0, 5.0, 1), (nav.p_x, nav.p_v, nav.p_g));
            mt_info_report mt = new mt_info_report(capture.got["mt"]);
            Assert.Equal((2, 7.0, 8.0, 3), (mt.num_of_points, mt.points[0].p_x, mt.points[1].p_y, mt.points[1].p_g));
            control_cmd cmd = new control_cmd(capture.got["cmd"]);
            Assert.Equal((-150.0, 3, 1), (cmd.steer_angle, cmd.gear_level, cmd.gear_driving_mode));
            control_info_report report = new control_info_report(capture.got["report"]);
            Assert.Equal(new double[] { 1, 2 }, report.reserved);
            Assert.Equal((30.0, 2), (report.lat, report.epb_status));
            Assert.Equal(9, new bcm_control_cmd(capture.got["bcm"]).reserved[3]);
            Assert.Equal(0.5, new emergency(capture.got["emergency"]).emergency_value);
            // Decoding a stream as the wrong type must throw IOException instead of giving a
            // message with wrong values.
            Assert.Throws<IOException>(() => new ins_info(capture.got["wrong"]));
            lcm.Close();
        }

        [Fact]
        public void CopyOfARouteCopiesItsPoints()
        {
            mt_info_report report = new mt_info_report { num_of_points = 1, points = new[] { new nav_points { p_x = 4 } } };
            // The copy must not share its points with the original: changing the original's point
            // afterwards leaves the copy's p_x at 4.
            mt_info_report copy = report.Copy();
            report.points[0].p_x = 5;
            Assert.Equal(4, copy.points[0].p_x);
        }

        [Fact]
        public void AMessageStaysOnItsVehicleIndexUrl()
        {
            // Only same is on the sender's index 22, so only same should receive. The sender keeps
            // publishing until StopSend, which is what lets same count more than three messages.
            LcmTransfer<ins_info> sender = new LcmTransfer<ins_info>("ins_info", 22, 20) { data = new ins_info { lat = 2 } };
            LcmTransfer<ins_info> same = new LcmTransfer<ins_info>("ins_info", 22) { data = new ins_info() };
            LcmTransfer<ins_info> other = new LcmTransfer<ins_info>("ins_info", 23) { data = new ins_info() };
            same.StartRecieve();
            other.StartRecieve();
            sender.StartSend();
            Assert.True(TestRoute.WaitFor(() => same.recvCount > 3));
            sender.StopSend();
            Assert.Equal(2, same.data.lat);
            Assert.Equal(0, other.recvCount);
        }

        [Fact]
        public void ControlTransferReceivesCommandsAndRepublishesItsData()
        {
            // Both transfers use index 24. The sender publishes its own data, and the receiver
            // ends up with the sender's accel_value of 12.
            ControlTransfer receiver = new ControlTransfer(24);
            ControlTransfer sender = new ControlTransfer(24);
            sender.data.accel_value = 12;
            receiver.StartRecieve();
            sender.StartSend();
            Assert.True(TestRoute.WaitFor(() => receiver.count > 0));
            sender.StopSend();
            Assert.Equal(12, receiver.data.accel_value);
        }

        [Fact]
        public void EachVehicleIndexHasItsOwnUrlAndTheHostHasAnAddress()
        {
            // Both urls are pinned as literal strings, so any change to how Platoon builds urls
            // breaks this test.
            Assert.Equal("udpm://239.255.76.21:7621?ttl=3", Platoon.LcmUrl(1));
            Assert.Equal("udpm://239.255.255.99:25599?ttl=3", Platoon.LcmUrl(30000));
            string ip = Obmelor.System.Net.GetLocalIP();
            // The test accepts either an empty string or a string that parses as an IP address.
            Assert.True(ip == "" || IPAddress.TryParse(ip, out _));
        }
    }
}
