/*
 * Keeps a recorded run as a list of ins_info samples and cleans it in place. CalcSmooth runs
 * PathLine.LineSmooth over the latitudes and longitudes separately and writes them back.
 * CalcRearrange thins the samples by planar distance. Both change this list itself rather than
 * returning a new one.
 */
using System;
using System.Collections.Generic;
using Obmelor.System;
using obu_lcm;

namespace Obmelor.Map
{
    public class RecordingPath : List<ins_info>
    {
        public RecordingPath()
        {
        }

        public void CalcSmooth()
        {
            double[] tlat = PathLine.LineSmooth(GetLat());
            double[] tlon = PathLine.LineSmooth(GetLon());
            SetLat(tlat);
            SetLon(tlon);
        }

        private double[] GetLat()
        {
            double[] temp = new double[base.Count];
            for (int i = 0; i < base.Count; i++)
            {
                temp[i] = base[i].lat;
            }
            return temp;
        }

        private double[] GetLon()
        {
            double[] temp = new double[base.Count];
            for (int i = 0; i < base.Count; i++)
            {
                temp[i] = base[i].lon;
            }
            return temp;
        }

        private void SetLat(double[] temp)
        {
            // LineSmooth returns an array of the same length, so arrays built from this list pass
            // this check. An array of another length is ignored without any error.
            if (temp.Length == base.Count)
            {
                for (int i = 0; i < base.Count; i++)
                {
                    base[i].lat = temp[i];
                }
            }
        }

        private void SetLon(double[] temp)
        {
            if (temp.Length == base.Count)
            {
                for (int i = 0; i < base.Count; i++)
                {
                    base[i].lon = temp[i];
                }
            }
        }

        public void CalcRearrange(double d)
        {
            SimpleLocation pt = new SimpleLocation();
            RecordingPath list = new RecordingPath();
            for (int i = 0; i < base.Count; i++)
            {
                if (i == 0)
                {
                    pt.X = base[i].X;
                    pt.Y = base[i].Y;
                    list.Add(base[i]);
                }
                else
                {
                    // A sample is kept only when it is strictly more than d from the last kept
                    // one. Example with d = 1 along a straight line: positions 0, 0.6, 1.2, 1.5
                    // and 2.5 keep 0, 1.2 and 2.5.
                    if (MathTool.CalcDistance(pt.X, pt.Y, base[i].X, base[i].Y) > d)
                    {
                        pt.X = base[i].X;
                        pt.Y = base[i].Y;
                        list.Add(base[i]);
                    }
                }
            }
            // The kept samples are copied back into this list. An empty list stays empty;
            // otherwise the first sample is always kept.
            base.Clear();
            for (int j = 0; j < list.Count; j++)
            {
                base.Add(list[j]);
            }
        }
    }
}
