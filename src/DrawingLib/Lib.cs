using System;

namespace DrawingLib
{
    public static class Lib
    {
        // one tolerance for every comparison (mm and radians)
        public const double eps = 1e-6;

        public static bool IsZero(double a) { return Math.Abs(a) <= eps; }
        public static bool IsPositive(double a) { return a > eps; }
        public static bool IsSmaller(double a, double b) { return a < b - eps; }
        public static bool IsGreater(double a, double b) { return a > b + eps; }
        public static bool IsGreaterEqual(double a, double b) { return !IsSmaller(a, b); }

        public static double DegToRad(double deg) { return deg * Math.PI / 180.0; }

        // drawing angle (radians, from +x counter-clockwise) -> compass degrees (0 = north = +y, clockwise), 0 <= result < 360
        public static double Rad2DegRose(double rad)
        {
            double deg = (90.0 - rad * 180.0 / Math.PI) % 360.0;
            return deg < 0 ? deg + 360.0 : deg;
        }

        // compass degrees -> drawing angle in radians, 0 <= result < 2 pi
        public static double DegRose2RadVD(double deg)
        {
            double rad = DegToRad(90.0 - deg) % (2 * Math.PI);
            return rad < 0 ? rad + 2 * Math.PI : rad;
        }

        // elevation of b seen from a, above the XY plane
        public static double Get_TZ_AngleOfTwo3DPoints(tcPoint a, tcPoint b)
        {
            return Math.Atan2(b.z - a.z, a.Distance2D(b));
        }

        // plan direction of a->b, from +x counter-clockwise
        public static double Get_Z_AngleOfTwo3DPoints(tcPoint a, tcPoint b)
        {
            return Math.Atan2(b.y - a.y, b.x - a.x);
        }
    }
}
