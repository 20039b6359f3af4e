using System;

namespace DrawingLib
{
    [Serializable]
    public class tcPoint
    {
        public double x;
        public double y;
        public double z;

        public tcPoint()
        {
        }

        public tcPoint(double x, double y, double z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // the origin; a new point on every call, so it cannot be moved by mistake
        public static tcPoint O
        {
            get { return new tcPoint(0, 0, 0); }
        }

        // the point at the given distance in the plan direction angle (radians, from +x counter-clockwise)
        public tcPoint Polar(double angle, double distance)
        {
            return new tcPoint(x + distance * Math.Cos(angle), y + distance * Math.Sin(angle), z);
        }

        public tcPoint Clone()
        {
            return new tcPoint(x, y, z);
        }

        public double Distance2D(tcPoint p)
        {
            return Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y));
        }
    }

    [Serializable]
    public class tcVertex
    {
        public double x;
        public double y;
        // tan of a quarter of the included angle of the arc to the next vertex; 0 = straight, positive = counter-clockwise
        public double bulge;

        public tcVertex(tcPoint p, double bulge)
        {
            x = p.x;
            y = p.y;
            this.bulge = bulge;
        }
    }

    [Serializable]
    public class tcMatrix
    {
        public double a00 = 1, a01, a02, a03;
        public double a10, a11 = 1, a12, a13;
        public double a20, a21, a22 = 1, a23;
        public double a30, a31, a32, a33 = 1;
    }
}
