using System.Collections.Generic;

namespace ModelLibrary.PocoModels
{
    /// <summary>
    /// Least-squares fit of a straight line y = n * x + m through a set of points.
    /// </summary>
    public static class SimpleLinearRegression
    {
        /// <summary>
        /// One point of the fit.
        /// </summary>
        public class XY
        {
            public double X { get; set; }
            public double Y { get; set; }

            public XY(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// m is the value at x = 0 and n the slope. With no points both are 0. When the slope is
        /// undetermined (one point, or all points at the same x) the line is flat through the
        /// mean of the y values.
        /// </summary>
        public static void Line(List<XY> points, out double m, out double n)
        {
            m = 0;
            n = 0;
            if (points == null || points.Count == 0)
                return;

            double count = points.Count;
            double meanX = 0, meanY = 0;
            foreach (var p in points)
            {
                meanX += p.X;
                meanY += p.Y;
            }
            meanX /= count;
            meanY /= count;

            // Centred sums keep the precision when x is large (x is often a tick count).
            double sxy = 0, sxx = 0;
            foreach (var p in points)
            {
                double dx = p.X - meanX;
                sxy += dx * (p.Y - meanY);
                sxx += dx * dx;
            }

            n = (sxx == 0) ? 0 : sxy / sxx;
            m = meanY - n * meanX;
        }
    }
}
