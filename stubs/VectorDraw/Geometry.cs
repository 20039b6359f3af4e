// Stands in for the VectorDraw CAD component: its geometry (points, vectors, vertices, matrices).
using System;
using System.Collections.Generic;

namespace VectorDraw.Geometry
{
    public class gPoint
    {
        public double x, y, z;

        public gPoint() { }
        public gPoint(double x, double y, double z = 0) { this.x = x; this.y = y; this.z = z; }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.###} {y:0.###} {z:0.###})");
        }
    }

    public class Vector
    {
        public double x, y, z;

        public Vector() { }
        public Vector(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>
    /// A polyline vertex: a point and the bulge of the arc to the next vertex (tan of a quarter
    /// of the included angle; 0 is a straight segment).
    /// </summary>
    public class Vertex : gPoint
    {
        public double bulge;

        public Vertex(gPoint p, double bulge) : base(p.x, p.y, p.z) { this.bulge = bulge; }
        public Vertex(double x, double y, double z, double bulge) : base(x, y, z) { this.bulge = bulge; }

        public override string ToString()
        {
            return bulge == 0 ? base.ToString() : base.ToString() + FormattableString.Invariant($"b{bulge:0.###}");
        }
    }

    public class Vertexes : List<Vertex>
    {
        public void Add(double x, double y, double z, double bulge) { base.Add(new Vertex(x, y, z, bulge)); }
        public void Add(gPoint p) { base.Add(p as Vertex ?? new Vertex(p, 0)); }
    }

    public class ByteArray
    {
        internal readonly byte[] bytes;

        public ByteArray(byte[] bytes) { this.bytes = bytes; }
    }

    public static class Globals
    {
        public static double DegreesToRadians(double degrees) { return degrees * Math.PI / 180.0; }
    }

    /// <summary>
    /// A 4x4 matrix acting on column points (x, y, z, 1). Each Rotate/Translate/Scale call adds
    /// its step after the ones before, so a point is turned and moved in the order of the calls.
    /// </summary>
    public class Matrix
    {
        readonly double[,] a = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        public double A00 { get => a[0, 0]; set => a[0, 0] = value; }
        public double A01 { get => a[0, 1]; set => a[0, 1] = value; }
        public double A02 { get => a[0, 2]; set => a[0, 2] = value; }
        public double A03 { get => a[0, 3]; set => a[0, 3] = value; }
        public double A10 { get => a[1, 0]; set => a[1, 0] = value; }
        public double A11 { get => a[1, 1]; set => a[1, 1] = value; }
        public double A12 { get => a[1, 2]; set => a[1, 2] = value; }
        public double A13 { get => a[1, 3]; set => a[1, 3] = value; }
        public double A20 { get => a[2, 0]; set => a[2, 0] = value; }
        public double A21 { get => a[2, 1]; set => a[2, 1] = value; }
        public double A22 { get => a[2, 2]; set => a[2, 2] = value; }
        public double A23 { get => a[2, 3]; set => a[2, 3] = value; }
        public double A30 { get => a[3, 0]; set => a[3, 0] = value; }
        public double A31 { get => a[3, 1]; set => a[3, 1] = value; }
        public double A32 { get => a[3, 2]; set => a[3, 2] = value; }
        public double A33 { get => a[3, 3]; set => a[3, 3] = value; }

        public static Matrix operator *(Matrix l, Matrix r)
        {
            Matrix m = new Matrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += l.a[i, k] * r.a[k, j];
                    m.a[i, j] = s;
                }
            return m;
        }

        void then(Matrix step)
        {
            Matrix m = step * this;
            Array.Copy(m.a, a, 16);
        }

        public void RotateXMatrix(double rad)
        {
            double c = Math.Cos(rad), s = Math.Sin(rad);
            then(new Matrix { A11 = c, A12 = -s, A21 = s, A22 = c });
        }

        public void RotateYMatrix(double rad)
        {
            double c = Math.Cos(rad), s = Math.Sin(rad);
            then(new Matrix { A00 = c, A02 = s, A20 = -s, A22 = c });
        }

        public void RotateZMatrix(double rad)
        {
            double c = Math.Cos(rad), s = Math.Sin(rad);
            then(new Matrix { A00 = c, A01 = -s, A10 = s, A11 = c });
        }

        public void TranslateMatrix(double dx, double dy, double dz) { then(new Matrix { A03 = dx, A13 = dy, A23 = dz }); }
        public void TranslateMatrix(gPoint p) { TranslateMatrix(p.x, p.y, p.z); }
        public void ScaleMatrix(double sx, double sy, double sz) { then(new Matrix { A00 = sx, A11 = sy, A22 = sz }); }

        /// <summary>Sets the matrix to the turns about Y, X and Z by the three angles, in that order.</summary>
        public void SetToViewAngles(double aroundY, double aroundX, double aroundZ)
        {
            Array.Copy(new Matrix().a, a, 16);
            RotateYMatrix(aroundY);
            RotateXMatrix(aroundX);
            RotateZMatrix(aroundZ);
        }

        /// <summary>
        /// Reads a world-to-view matrix back: the world direction the view looks along (its Z
        /// axis), its elevation above the XY plane and azimuth in plan, and the twist of the view's
        /// X axis from the horizontal.
        /// </summary>
        public void GetWorldToViewProperties(out Vector viewDir, out double twist, out double elevation, out double azimuth)
        {
            viewDir = new Vector(a[2, 0], a[2, 1], a[2, 2]);
            elevation = Math.Asin(Math.Max(-1, Math.Min(1, a[2, 2])));
            azimuth = Math.Atan2(a[2, 1], a[2, 0]);
            // The horizontal direction across the view: Z x viewDir, or X when looking straight up or down.
            double hx = -a[2, 1], hy = a[2, 0], hl = Math.Sqrt(hx * hx + hy * hy);
            if (hl < 1e-12) { hx = 1; hy = 0; hl = 1; }
            hx /= hl; hy /= hl;
            // Signed angle from that horizontal to the view's X axis, about the view direction.
            double cx = hy * a[0, 2], cy = -hx * a[0, 2], cz = hx * a[0, 1] - hy * a[0, 0];
            twist = Math.Atan2(cx * a[2, 0] + cy * a[2, 1] + cz * a[2, 2], hx * a[0, 0] + hy * a[0, 1]);
        }

        internal void Apply(gPoint p)
        {
            double x = a[0, 0] * p.x + a[0, 1] * p.y + a[0, 2] * p.z + a[0, 3];
            double y = a[1, 0] * p.x + a[1, 1] * p.y + a[1, 2] * p.z + a[1, 3];
            double z = a[2, 0] * p.x + a[2, 1] * p.y + a[2, 2] * p.z + a[2, 3];
            p.x = x; p.y = y; p.z = z;
        }

        internal Matrix Clone()
        {
            Matrix m = new Matrix();
            Array.Copy(a, m.a, 16);
            return m;
        }
    }
}
