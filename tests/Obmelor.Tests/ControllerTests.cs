/*
 * Checks the control loop end to end over the bus: a route file is written, a position is
 * published as INS data, and the control's map match and command are read both from the control
 * and from a vehicle subscriber. The class is in the "route file" collection, so xUnit does not
 * run it alongside the other classes there, which rewrite or delete that file. Each test takes its
 * own vehicle index, and LcmTests shows that different indices give different bus urls.
 */
using System.IO;
using obu_lcm;
using Obmelor.Control;
using Obmelor.Map;
using Obmelor.Obu;
using Obmelor.Sensor;
using Obmelor.Sim;
using Xunit;

namespace Obmelor.Tests
{
    [Collection("route file")]
    public class ControllerTests
    {
        [Fact]
        public void ControlTurnsTheLatestPositionIntoACommandOnTheBus()
        {
            TestRoute.Write(0, 60, 3);
            Control.Control control = new Control.Control(31);
            InsTransfer ins = new InsTransfer(InsFunc.Output, 31);
            // The position is half a unit off the 60-point line along x = 0, beside point 20, so
            // the match index must come out as 20.
            SimpleLocation at = new SimpleLocation { X = 0.5, Y = 20 };
            at.CalcLatLon();
            ins.data.lat = at.lat;
            ins.data.lon = at.lon;
            VehicleSubscriber vehicle = new VehicleSubscriber(31);
            vehicle.StartSubscribe();
            // The position reaches the control only over the bus, so the test polls the receive
            // count before it computes outputs.
            Assert.True(TestRoute.WaitFor(() => control.insTransfer.recvCount > 0));
            for (int i = 0; i < 11; i++)
            {
                control.CalcOutput();
            }
            Assert.Equal((60, 20), (control.mapMatcher.GetLength(), control.mapMatcher.GetIndex()));
            Assert.Equal(3, control.cmdTransfer.data.gear_level);
            Assert.True(control.cmdTransfer.data.steer_angle < 0 && control.cmdTransfer.data.accel_value > 0);
            Assert.True(TestRoute.WaitFor(() => vehicle.data.gear_level == 3));
            Assert.Equal(control.cmdTransfer.data.steer_angle, vehicle.data.steer_angle);
            TestRoute.Write(0, 5, 3);
            // ReadLocalMap reloads the route file, so the 5-point route replaces the 60-point one.
            control.ReadLocalMap();
            Assert.Equal(5, control.mapMatcher.GetLength());
            ins.Close();
            vehicle.Close();
        }

        [Fact]
        public void ControlWithoutARouteHoldsTheCarInPark()
        {
            // With no route file the route is empty, giving length 0 and index -1, and the command
            // is gear 0 with no throttle and a brake of 30000.
            File.Delete(MapMatcher.TextMapFile);
            Control.Control control = new Control.Control(32);
            control.CalcOutput();
            Assert.Equal((0, -1), (control.mapMatcher.GetLength(), control.mapMatcher.GetIndex()));
            Assert.Equal((0, 0.0, 30000.0), (control.cmdTransfer.data.gear_level, control.cmdTransfer.data.accel_value, control.cmdTransfer.data.brake_value));
        }

        [Fact]
        public void InsListenerMatchesEachPositionOnTheRouteThatMotionListenerReceives()
        {
            InsListener listener = new InsListener();
            listener.motionListener.mapMatcher = new MapMatcher();
            LCM.LCM.LCM lcm = new LCM.LCM.LCM(new string[] { Platoon.LcmUrl(33) });
            lcm.Subscribe("mt_info_report", listener.motionListener);
            lcm.Subscribe("ins_info", listener);
            // The route has 30 points at x = 100 and y = 200..229, so the later position at y =
            // 212 must match point 12.
            mt_info_report route = new mt_info_report { num_of_points = 30, points = new nav_points[30] };
            for (int i = 0; i < 30; i++)
            {
                route.points[i] = new nav_points { p_x = 100, p_y = 200 + i };
            }
            lcm.Publish("mt_info_report", route);
            Assert.True(TestRoute.WaitFor(() => listener.motionListener.count > 0));
            SimpleLocation at = new SimpleLocation { X = 100, Y = 212 };
            at.CalcLatLon();
            lcm.Publish("ins_info", new ins_info { lat = at.lat, lon = at.lon });
            Assert.True(TestRoute.WaitFor(() => listener.count > 0));
            Assert.Equal(12, listener.motionListener.mapMatcher.GetIndex());
            lcm.Close();
        }
    }
}
