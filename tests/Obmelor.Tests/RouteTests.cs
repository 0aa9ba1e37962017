/*
 * Unit tests of the route and control arithmetic, run without the bus. They cover route-file
 * reading and matching, aim and back indices on open and circular routes, path matching, posture
 * error, smoothing and offset of lines, path recording, throttle and brake, reverse aiming and the
 * OSM reader. Most tests build routes in memory with Line. The first test writes and deletes the
 * shared route file, hence the "route file" collection.
 */
using System.IO;
using obu_lcm;
using Obmelor.Control;
using Obmelor.Map;
using Obmelor.System;
using Xunit;

namespace Obmelor.Tests
{
    [Collection("route file")]
    public class RouteTests
    {
        /// <summary>
        /// Builds a straight route of count points along x = 0, with y equal to the index and gear
        /// 3; speed stays 0.
        /// </summary>
        private static mt_info_report Line(int count)
        {
            mt_info_report report = new mt_info_report { num_of_points = count, points = new nav_points[count] };
            for (int i = 0; i < count; i++)
            {
                report.points[i] = new nav_points { p_x = 0, p_y = i, p_g = 3 };
            }
            return report;
        }

        [Fact]
        public void ReadMapReadsTheRouteFileAndAMissingFileLeavesTheRouteEmpty()
        {
            // Writes 30 points; the last one reads back at (5, 29) with speed and gear 3.
            TestRoute.Write(5, 30, 3);
            MapMatcher matcher = new MapMatcher();
            matcher.ReadMap();
            nav_points p = matcher.GetPath().point[29];
            Assert.Equal((30, 3.0, 3), (matcher.GetLength(), p.p_v, p.p_g));
            Assert.True(MathTool.CalcDistance(p.p_x, p.p_y, 5, 29) < 1e-6);
            File.Delete(MapMatcher.TextMapFile);
            // Once the file is deleted, ReadMap empties the route, and a match on it leaves index
            // -1 with nothing available or aimable.
            matcher.ReadMap();
            matcher.CalcMatch(0, 0);
            Assert.Equal((0, -1, false, false), (matcher.GetLength(), matcher.GetIndex(), matcher.Available, matcher.Aimable));
        }


        [Fact]
        public void AimIndicesWrapRoundACircleLineAndAreHeldInsideAnOpenOne()
        {
            MapMatcher matcher = new MapMatcher();
            matcher.FreshMap(Line(50));
            // At y = 45 on an open 50-point line the index is 45 and back is 45 − 10 = 35. Aim,
            // aim1 and aim2 would be 55, 65 and 75, so they are held at the last index, 49.
            matcher.CalcMatch(0, 45);
            Assert.Equal((45, 49, 35, 49, 49), (matcher.GetIndex(), matcher.GetAimIndex(), matcher.GetBackIndex(), matcher.GetAim1Index(), matcher.GetAim2Index()));
            // Setting circleLine alone, with no new match, wraps the same index: (45 + 10) mod 50
            // = 5, (45 + 20) mod 50 = 15 and (45 + 30) mod 50 = 25. Back from index 3 wraps to 3 −
            // 10 + 50 = 43.
            matcher.circleLine = true;
            Assert.Equal((5, 15, 25), (matcher.GetAimIndex(), matcher.GetAim1Index(), matcher.GetAim2Index()));
            matcher.CalcMatch(0, 3);
            Assert.Equal(43, matcher.GetBackIndex());
        }

        [Fact]
        public void ACarOnTheLastPointOfALongRouteIsMatchedToItAndAPathFilledAfterNoMatchIsSearched()
        {
            MapMatcher matcher = new MapMatcher();
            matcher.FreshMap(Line(300));
            matcher.CalcMatch(0, 299);
            Assert.Equal(299, matcher.GetIndex());
            MatchingPath path = new MatchingPath();
            PathMatcher pathMatcher = new PathMatcher { path = path };
            // Matching an empty path must not throw. After ten points are added, a second match at
            // y = 3 finds index 3.
            pathMatcher.CalcMatch(0, 3);
            path.point.AddRange(Line(10).points);
            pathMatcher.CalcMatch(0, 3);
            Assert.Equal(3, path.index);
        }

        [Fact]
        public void PostureErrorWrapsTheYawErrorSignsTheLateralErrorAndFlipsTheYawTermInReverse()
        {
            PostureError error = new PostureError();
            // Trace: 350 − 10 = 340, which wraps into the half turn as −20; the other order gives
            // −340 + 360 = 20.
            Assert.Equal(-20, error.CalcYawError(10, 350), 6);
            Assert.Equal(20, error.CalcYawError(350, 10), 6);
            Assert.Equal(2, error.CalcLatError(2, 5, 0, 0, 0, 0), 6);
            Assert.Equal(-2, error.CalcLatError(-2, 5, 0, 0, 0, 0), 6);
            error.SetForward(0.0005);
            error.YawErr = 3;
            error.LatErr = 1;
            Assert.Equal((20.0, -40.0), (error.OutputSteer(true), error.OutputSteer(false)));
        }

        [Fact]
        public void LineSmoothAveragesFivePointsAndCopiesShortInputs()
        {
            Assert.Equal(new double[] { 1, 9, 2 }, PathLine.LineSmooth(new double[] { 1, 9, 2 }));
            // The inner values are five-point averages: (0 + 1 + 2 + 3 + 14) / 5 = 4, (1 + 2 + 3 +
            // 14 + 5) / 5 = 5 and (2 + 3 + 14 + 5 + 6) / 5 = 6. The first two values, −2 and 1,
            // come from the edge handling.
            double[] smooth = PathLine.LineSmooth(new double[] { 0, 1, 2, 3, 14, 5, 6 });
            Assert.Equal(new double[] { -2, 1, 4, 5, 6 }, smooth[0..5]);
        }

        [Fact]
        public void LineTranslationOffsetsSidewaysFromTheHeading()
        {
            MatchingPath path = new MatchingPath();
            path.point.Add(new nav_points { p_x = 3, p_y = 4, p_h = 0 });
            path.point.Add(new nav_points { p_x = 3, p_y = 4, p_h = 90 });
            // Heading 0 at (3, 4) offsets one unit, to (2, 4) on the left and (4, 4) on the right;
            // heading 90 puts the left point at (3, 5).
            MatchingPath left = PathLine.LineTranslation(path, true);
            MatchingPath right = PathLine.LineTranslation(path, false);
            Assert.True(MathTool.CalcDistance(left.point[0].p_x, left.point[0].p_y, 2, 4) < 1e-9);
            Assert.True(MathTool.CalcDistance(right.point[0].p_x, right.point[0].p_y, 4, 4) < 1e-9);
            Assert.True(MathTool.CalcDistance(left.point[1].p_x, left.point[1].p_y, 3, 5) < 1e-9);
        }


        [Fact]
        public void RecordingPathKeepsPointsOverTheDistanceFromTheLastKeptAndSmoothsLatLon()
        {
            RecordingPath path = new RecordingPath();
            foreach (double y in new double[] { 0, 0.6, 1.2, 1.8, 2.1, 3.5 })
            {
                path.Add(new ins_info { Y = y, lat = y });
            }
            // Spacing is measured from the last kept point. 0.6 lies within 1.0 of 0, and 1.8 and
            // 2.1 lie within 1.0 of 1.2, so those three are dropped.
            path.CalcRearrange(1.0);
            Assert.Equal(new double[] { 0, 1.2, 3.5 }, path.ConvertAll(p => p.Y));
            path.Add(new ins_info { lat = 9 });
            path.Add(new ins_info { lat = 0 });
            path.CalcSmooth();
            // The third point's lat is the five-point average (0 + 1.2 + 3.5 + 9 + 0) / 5 = 2.74.
            Assert.Equal(2.74, path[2].lat, 6);
        }

        [Fact]
        public void MotionControlTurnsTheSpeedErrorIntoThrottleOrBrake()
        {
            MotionControl motion = new MotionControl { targetSpeed = 8 };
            // The figures fit ten times the speed error with throttle held at 100: 8 − 5 = 3 gives
            // 30, 8 − 20 = −12 gives a brake of 120, and 8 + 20 = 28 would give 280.
            motion.CalcOutput(5);
            Assert.Equal((30.0, 0.0), (motion.AccelValue, motion.BrakeValue));
            motion.CalcOutput(20);
            Assert.Equal((0.0, 120.0), (motion.AccelValue, motion.BrakeValue));
            motion.CalcOutput(-20);
            Assert.Equal(100, motion.AccelValue);
        }

        [Fact]
        public void PostureControlTakesTheGearFromThePathAndAimsBehindInReverse()
        {
            PostureControl posture = new PostureControl { mapMatcher = new MapMatcher() };
            mt_info_report route = Line(50);
            foreach (nav_points p in route.points)
            {
                p.p_g = 1;
            }
            posture.mapMatcher.FreshMap(route);
            // Every point has gear 1, which is read as R, so the aim is taken 10 behind the match:
            // from y = 25 to y = 15.
            posture.FreshMatch(new SimpleLocation { X = 0.2, Y = 25 });
            Assert.Equal((GearType.R, 15.0), (posture.currentGear, posture.aimLocation.Y));
            posture.CalcSteer(15);
            Assert.True(posture.WheelAngle > 0);
        }

        [Fact]
        public void OsmReaderFillsNodesWaysAndRelationsInFileOrder()
        {
            File.WriteAllText("map_trajectory_center.osm", "<osm><node id='1' lat='30.5' lon='120.25'/><node id='2' lat='30.6' lon='120.3'/>"
                + "<way id='7'><nd ref='1'/><nd ref='2'/></way><relation id='9'><member type='way' ref='7' role='left'/>"
                + "<member type='way' ref='8' role='right'/><tag k='type' v='lane'/><tag k='speed' v='12.5'/>"
                + "<tag k='road_level' v='2'/><tag k='lanes' v='3'/></relation></osm>");
            // The constructor itself reads map_trajectory_center.osm, which is why the test writes
            // that file first.
            OsmReader osm = new OsmReader();
            Assert.Equal((30.5, 120.3), (osm.nodes[0].lat, osm.nodes[1].lon));
            Assert.Equal((7L, 2L), (osm.ways[0].id, osm.ways[0].nds[1].refid));
            Relation relation = osm.relations[0];
            Assert.Equal((7, 8, "lane", 12.5f, 2, "3"), (relation.way_left, relation.way_right, relation.type, relation.speed, relation.road_level, relation.lanes));
            Assert.Throws<FileNotFoundException>(() => osm.OsmRead("missing.osm"));
        }
    }
}
