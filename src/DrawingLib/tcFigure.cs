using System;
using System.Collections.Generic;
using System.Drawing;

namespace DrawingLib
{
    [Serializable]
    public class tcFigure
    {
        public enum lineTypes { solid, hidden, dashdot, axis, permanent, extension }

        public string layer = "";
        // pen colour; Color.Empty draws in the layer's colour
        public Color color = Color.Empty;
        public lineTypes lineType = lineTypes.solid;
        // set for a figure the user can point at or click; null otherwise
        public MouseObject mouseObject;
    }

    [Serializable]
    public class tcPolyline : tcFigure
    {
        public List<tcVertex> vertexlist = new List<tcVertex>();
        public string label = "";
        public bool closed;
        public bool fill;
        public Color fillColor = Color.Empty;

        public void AddVertex(tcVertex v)
        {
            vertexlist.Add(v);
        }

        /// <summary>
        /// The points where the outline (closed from the last vertex back to the first) crosses the
        /// vertical line at x; both ends of a segment lying on that line.
        /// </summary>
        public List<tcPoint> GetPointOnXCoord(double x)
        {
            List<tcPoint> pts = new List<tcPoint>();
            for (int i = 0; i < vertexlist.Count; i++)
            {
                tcVertex v1 = vertexlist[i];
                tcVertex v2 = vertexlist[(i + 1) % vertexlist.Count];
                if (Lib.IsZero(v1.bulge))
                {
                    if (Lib.IsSmaller(x, Math.Min(v1.x, v2.x)) || Lib.IsGreater(x, Math.Max(v1.x, v2.x))) continue;
                    if (Lib.IsZero(v2.x - v1.x))
                    {
                        pts.Add(new tcPoint(x, v1.y));
                        pts.Add(new tcPoint(x, v2.y));
                    }
                    else
                    {
                        pts.Add(new tcPoint(x, v1.y + (v2.y - v1.y) * (x - v1.x) / (v2.x - v1.x)));
                    }
                    continue;
                }
                // arc: centre on the left of the chord for a counter-clockwise (positive) bulge
                double dx = v2.x - v1.x, dy = v2.y - v1.y, c = Math.Sqrt(dx * dx + dy * dy);
                if (Lib.IsZero(c)) continue;
                double b = v1.bulge, h = (1 - b * b) / (4 * b);
                double cx = (v1.x + v2.x) / 2 - dy * h, cy = (v1.y + v2.y) / 2 + dx * h;
                double r = c * (1 + b * b) / (4 * Math.Abs(b));
                double sweep = Math.Abs(4 * Math.Atan(b)), a1 = Math.Atan2(v1.y - cy, v1.x - cx);
                double d2 = r * r - (x - cx) * (x - cx);
                if (d2 < -Lib.eps) continue;
                double yd = Math.Sqrt(Math.Max(0, d2));
                foreach (double y in new double[] { cy + yd, cy - yd })
                {
                    double delta = (Math.Atan2(y - cy, x - cx) - a1) * Math.Sign(b);
                    delta = ((delta % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
                    if (delta <= sweep + Lib.eps || delta >= 2 * Math.PI - Lib.eps) pts.Add(new tcPoint(x, y));
                }
            }
            return pts;
        }
    }

    [Serializable]
    public class tcLine : tcFigure
    {
        public tcPoint p1;
        public tcPoint p2;
    }

    [Serializable]
    public class tcCircle : tcFigure
    {
        public tcPoint center;
        public double radius;
        public bool fill;
        public Color fillColor = Color.Empty;
    }

    [Serializable]
    public class tcText : tcFigure
    {
        public tcPoint insertPoint;
        public string text = "";
        public double height;
        // radians
        public double rotation;
    }

    /// <summary>
    /// Aligned dimension from p1 to p2; the dimension line lies offset * factor to the right of p1->p2
    /// (CatalogWindow's dimensions then sit outside the profile); factor also scales
    /// text and arrows. seg, fli and label tell which value it shows.
    /// </summary>
    [Serializable]
    public class tcDimension : tcFigure
    {
        public enum dimappearances { notappearance, interactiveappearance }

        public tcPoint p1;
        public tcPoint p2;
        public double offset;
        public double factor;
        public int seg;
        public int fli;
        public string label;
        public dimappearances appearance = dimappearances.notappearance;

        public tcDimension(tcPoint p1, tcPoint p2, double offset, double factor, int seg, int fli, string layer, string label, Color color)
        {
            this.p1 = p1;
            this.p2 = p2;
            this.offset = offset;
            this.factor = factor;
            this.seg = seg;
            this.fli = fli;
            this.layer = layer;
            this.label = label;
            this.color = color;
        }
    }
}
