// Stands in for the VectorDraw CAD component: its figures. Each keeps the geometry it is given;
// Transformby moves its points.
using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    public class vdPolyline : vdFigure
    {
        public Vertexes VertexList { get; set; } = new Vertexes();
        /// <summary>Height of the extrusion along Z that ToMesh gives the outline.</summary>
        public double Thickness { get; set; }
        public vdHatchProperties HatchProperties { get; set; } = new vdHatchProperties();

        public void AppendVertex(Vertex v) { VertexList.Add(v); }

        /// <summary>The outline extruded by Thickness along Z, each arc in the given number of pieces.</summary>
        public vdPolyface ToMesh(int arcSegments)
        {
            vdPolyface pf = new vdPolyface();
            pf.SetUnRegisterDocument(doc);
            pf.Layer = Layer;
            double z = VertexList.Count > 0 ? VertexList[0].z : 0;
            vdPolyline path = new vdPolyline();
            path.VertexList.Add(0, 0, z, 0);
            path.VertexList.Add(0, 0, z + Thickness, 0);
            pf.sweep(path, vdPolyface.outline(this, arcSegments), new gPoint(), 0, 1);
            return pf;
        }

        internal override IEnumerable<gPoint> points() { return VertexList; }
        internal override string details()
        {
            return (Thickness != 0 ? "thickness=" + Thickness + " " : "") + (HatchProperties?.FillMode == VdConstFill.VdFillModeSolid ? "filled" : "");
        }
    }

    /// <summary>A solid or surface made of vertices and four-cornered faces.</summary>
    public class vdPolyface : vdFigure
    {
        public List<gPoint> VertexList { get; set; } = new List<gPoint>();
        /// <summary>Five numbers a face: four 1-based vertex numbers (a triangle repeats its last) and a colour.</summary>
        public List<int> FaceList { get; set; } = new List<int>();

        public void AddFaceItem(int v1, int v2, int v3, int v4, int color) { FaceList.AddRange(new[] { v1, v2, v3, v4, color }); }

        public vdFigure Clone(vdDocument document)
        {
            vdPolyface pf = (vdPolyface)MemberwiseClone();
            pf.VertexList = VertexList.Select(p => new gPoint(p.x, p.y, p.z)).ToList();
            pf.FaceList = new List<int>(FaceList);
            pf.PenColor = PenColor.copy();
            pf.Id = 0;
            pf.doc = null;
            pf.SetUnRegisterDocument(document);
            return pf;
        }

        /// <summary>
        /// Sweeps the section (a polyline, circle or rectangle drawn in its own XY plane) along the
        /// straight pieces of the path: the section's Z axis follows the path and its Y axis points
        /// up (for a vertical path the section keeps its X and Y). The section point basePoint goes
        /// onto the path, after the section is turned by rotation and scaled. The ends are closed.
        /// </summary>
        public void Generate3dPathSection(vdPolyline path, vdFigure section, gPoint basePoint, double rotation, double scale)
        {
            sweep(path, outline(section, 4), basePoint, rotation, scale);
        }

        /// <summary>
        /// Cuts the solid with the plane through origin normal to the vector, and drops the part
        /// the normal points to (the normal is the outward normal of the new end face). Each vertex
        /// there slides along its edge to the kept side (the edge most along the normal) onto the
        /// plane, or straight onto the plane if it has no such edge. This is exact for the prisms
        /// that Generate3dPathSection builds; the two switches are not looked at.
        /// </summary>
        public void Slice(gPoint origin, Vector normal, bool a, bool b)
        {
            double nl = Math.Sqrt(normal.x * normal.x + normal.y * normal.y + normal.z * normal.z);
            if (nl == 0) return;
            double nx = normal.x / nl, ny = normal.y / nl, nz = normal.z / nl;
            int n = VertexList.Count;
            double[] d = VertexList.Select(p => (p.x - origin.x) * nx + (p.y - origin.y) * ny + (p.z - origin.z) * nz).ToArray();
            List<int>[] next = Enumerable.Range(0, n).Select(i => new List<int>()).ToArray();
            for (int f = 0; f + 4 < FaceList.Count; f += 5)
                for (int k = 0; k < 4; k++)
                {
                    int v = Math.Abs(FaceList[f + k]) - 1, w = Math.Abs(FaceList[f + (k + 1) % 4]) - 1;
                    if (v == w || v < 0 || w < 0 || v >= n || w >= n) continue;
                    next[v].Add(w);
                    next[w].Add(v);
                }
            const double eps = 1e-9;
            gPoint[] moved = new gPoint[n];
            for (int i = 0; i < n; i++)
            {
                if (d[i] <= eps) continue;
                gPoint p = VertexList[i];
                int best = -1;
                double bestCos = -1;
                foreach (int j in next[i].Where(j => d[j] <= eps))
                {
                    gPoint q = VertexList[j];
                    double len = Math.Sqrt((q.x - p.x) * (q.x - p.x) + (q.y - p.y) * (q.y - p.y) + (q.z - p.z) * (q.z - p.z));
                    double cos = (d[i] - d[j]) / len;
                    if (cos > bestCos) { bestCos = cos; best = j; }
                }
                if (best >= 0)
                {
                    gPoint q = VertexList[best];
                    double t = d[i] / (d[i] - d[best]);
                    moved[i] = new gPoint(p.x + (q.x - p.x) * t, p.y + (q.y - p.y) * t, p.z + (q.z - p.z) * t);
                }
                else moved[i] = new gPoint(p.x - nx * d[i], p.y - ny * d[i], p.z - nz * d[i]);
            }
            for (int i = 0; i < n; i++)
                if (moved[i] != null) VertexList[i] = moved[i];
        }

        /// <summary>Cutting an outline out of the solid is not rebuilt: the solid stays as it is.</summary>
        public void Cut(vdPolyline outline, gPoint side, bool a, bool b, bool c) { }

        internal void sweep(vdPolyline path, List<gPoint> section, gPoint basePoint, double rotation, double scale)
        {
            VertexList.Clear();
            FaceList.Clear();
            List<Vertex> pts = path.VertexList;
            int m = section.Count;
            if (m < 2 || pts.Count < 2) return;
            double c = Math.Cos(rotation) * scale, s = Math.Sin(rotation) * scale;
            for (int i = 0; i < pts.Count; i++)
            {
                gPoint p = pts[i], a = i + 1 < pts.Count ? p : pts[i - 1], b = i + 1 < pts.Count ? pts[i + 1] : p;
                double tx = b.x - a.x, ty = b.y - a.y, tz = b.z - a.z, tl = Math.Sqrt(tx * tx + ty * ty + tz * tz);
                if (tl < 1e-12) { tx = 0; ty = 0; tz = 1; } else { tx /= tl; ty /= tl; tz /= tl; }
                // Frame across the path: Y up, X = Y x path.
                double xx = 1, xy = 0, xz = 0, yx = 0, yy = 1, yz = 0;
                if (Math.Abs(tz) < 1 - 1e-9)
                {
                    yx = -tx * tz; yy = -ty * tz; yz = 1 - tz * tz;
                    double yl = Math.Sqrt(yx * yx + yy * yy + yz * yz);
                    yx /= yl; yy /= yl; yz /= yl;
                    xx = yy * tz - yz * ty; xy = yz * tx - yx * tz; xz = yx * ty - yy * tx;
                }
                foreach (gPoint o in section)
                {
                    double u = (o.x - basePoint.x) * c - (o.y - basePoint.y) * s, v = (o.x - basePoint.x) * s + (o.y - basePoint.y) * c;
                    VertexList.Add(new gPoint(p.x + xx * u + yx * v, p.y + xy * u + yy * v, p.z + xz * u + yz * v));
                }
            }
            int color = PenColor.ColorIndex;
            for (int i = 0; i + 1 < pts.Count; i++)
                for (int j = 0; j < m; j++)
                    AddFaceItem(i * m + j + 1, i * m + (j + 1) % m + 1, (i + 1) * m + (j + 1) % m + 1, (i + 1) * m + j + 1, color);
            int last = (pts.Count - 1) * m;
            for (int j = 1; j + 1 < m; j++)
            {
                AddFaceItem(1, j + 1, j + 2, j + 2, color);
                AddFaceItem(last + 1, last + j + 1, last + j + 2, last + j + 2, color);
            }
        }

        /// <summary>The closed outline of a section figure in its XY plane, arcs cut in pieces.</summary>
        internal static List<gPoint> outline(vdFigure section, int arcSegments)
        {
            List<gPoint> o = new List<gPoint>();
            if (section is vdPolyline pl)
            {
                for (int i = 0; i < pl.VertexList.Count; i++)
                {
                    Vertex v = pl.VertexList[i];
                    o.Add(new gPoint(v.x, v.y));
                    if (v.bulge != 0 && i + 1 < pl.VertexList.Count) arc(o, v, pl.VertexList[i + 1], v.bulge, arcSegments);
                }
                if (o.Count > 2 && Math.Abs(o[0].x - o[o.Count - 1].x) < 1e-9 && Math.Abs(o[0].y - o[o.Count - 1].y) < 1e-9) o.RemoveAt(o.Count - 1);
            }
            else if (section is vdCircle ci)
            {
                for (int i = 0; i < 4 * arcSegments; i++)
                {
                    double a = 2 * Math.PI * i / (4 * arcSegments);
                    o.Add(new gPoint(ci.Center.x + ci.Radius * Math.Cos(a), ci.Center.y + ci.Radius * Math.Sin(a)));
                }
            }
            else if (section is vdRect r)
            {
                gPoint p = r.InsertionPoint;
                o.Add(new gPoint(p.x, p.y));
                o.Add(new gPoint(p.x + r.Width, p.y));
                o.Add(new gPoint(p.x + r.Width, p.y + r.Height));
                o.Add(new gPoint(p.x, p.y + r.Height));
            }
            return o;
        }

        // Points inside the arc from a to b with the given bulge (tan of a quarter of the included angle).
        static void arc(List<gPoint> o, gPoint a, gPoint b, double bulge, int pieces)
        {
            double theta = 4 * Math.Atan(bulge), d = Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
            if (d == 0) return;
            double ux = (b.x - a.x) / d, uy = (b.y - a.y) / d, h = d / 2 / Math.Tan(theta / 2);
            double cx = (a.x + b.x) / 2 - uy * h, cy = (a.y + b.y) / 2 + ux * h;
            double r = Math.Sqrt((a.x - cx) * (a.x - cx) + (a.y - cy) * (a.y - cy)), a0 = Math.Atan2(a.y - cy, a.x - cx);
            for (int k = 1; k < pieces; k++)
                o.Add(new gPoint(cx + r * Math.Cos(a0 + theta * k / pieces), cy + r * Math.Sin(a0 + theta * k / pieces)));
        }

        internal override IEnumerable<gPoint> points() { return VertexList; }
        internal override string details() { return "faces=" + FaceList.Count / 5; }
    }

    public class vdCircle : vdFigure
    {
        public gPoint Center { get; set; } = new gPoint();
        public double Radius { get; set; }
        public vdHatchProperties HatchProperties { get; set; } = new vdHatchProperties();

        public vdCircle() { }
        public vdCircle(vdDocument document, gPoint center, double radius) { SetUnRegisterDocument(document); Center = center; Radius = radius; }

        internal override IEnumerable<gPoint> points() { yield return Center; }
        internal override string details() { return "r=" + Radius + (HatchProperties?.FillMode == VdConstFill.VdFillModeSolid ? " filled" : ""); }
    }

    public class vdRect : vdFigure
    {
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Width { get; set; }
        public double Height { get; set; }
        public vdHatchProperties HatchProperties { get; set; } = new vdHatchProperties();

        internal override IEnumerable<gPoint> points() { yield return InsertionPoint; }
        internal override string details() { return "w=" + Width + " h=" + Height; }
    }

    public class vdLine : vdFigure
    {
        public gPoint StartPoint { get; set; } = new gPoint();
        public gPoint EndPoint { get; set; } = new gPoint();

        internal override IEnumerable<gPoint> points() { yield return StartPoint; yield return EndPoint; }
    }

    public class vdText : vdFigure
    {
        public string TextString { get; set; } = "";
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Height { get; set; } = 1;
        /// <summary>Radians, counter-clockwise from X.</summary>
        public double Rotation { get; set; }

        internal override IEnumerable<gPoint> points() { yield return InsertionPoint; }
        internal override string details() { return "\"" + TextString + "\" h=" + Height + " rot=" + Rotation; }
    }

    public class vdMText : vdText { }

    /// <summary>
    /// A dimension measuring from DefPoint1 to DefPoint2, its line through LinePosition: aligned
    /// with the two points, or turned by Rotation. TextString, when set, is shown in place of the
    /// measure.
    /// </summary>
    public class vdDimension : vdFigure
    {
        public VdConstDimType DimType { get; set; }
        public gPoint DefPoint1 { get; set; } = new gPoint();
        public gPoint DefPoint2 { get; set; } = new gPoint();
        public gPoint LinePosition { get; set; } = new gPoint();
        public double Rotation { get; set; }
        public string TextString { get; set; }
        public vdDimstyle Style { get; set; }

        internal override IEnumerable<gPoint> points() { yield return DefPoint1; yield return DefPoint2; yield return LinePosition; }
        internal override string details() { return DimType + (TextString != null ? " \"" + TextString + "\"" : "") + " style=" + Style?.Name; }
    }

    public class vdLeader : vdFigure
    {
        public List<gPoint> VertexList { get; set; } = new List<gPoint>();
        public vdMText LeaderMText { get; set; } = new vdMText();

        internal override IEnumerable<gPoint> points() { return VertexList.Concat(LeaderMText.points()); }
        internal override string details() { return LeaderMText.details(); }
    }

    /// <summary>
    /// A block placed at InsertionPoint, turned by Rotation (radians about Z) and by the turns that
    /// Transformby gives it.
    /// </summary>
    public class vdInsert : vdFigure
    {
        Matrix turn = new Matrix();

        public vdBlock Block { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Rotation { get; set; }

        public override void Transformby(Matrix m)
        {
            m.Apply(InsertionPoint);
            Matrix t = m.Clone();
            t.A03 = t.A13 = t.A23 = 0;
            turn = t * turn;
        }

        /// <summary>Where a point of the block lies in the drawing.</summary>
        public gPoint WorldPoint(gPoint blockPoint)
        {
            Matrix m = new Matrix();
            if (Block != null) m.TranslateMatrix(-Block.Origin.x, -Block.Origin.y, -Block.Origin.z);
            m.RotateZMatrix(Rotation);
            m = turn * m;
            m.TranslateMatrix(InsertionPoint);
            gPoint p = new gPoint(blockPoint.x, blockPoint.y, blockPoint.z);
            m.Apply(p);
            return p;
        }

        internal override IEnumerable<gPoint> points() { yield return InsertionPoint; }
        internal override string details() { return "block=" + Block?.Name + " rot=" + Rotation; }
    }

    public class vdImage : vdFigure
    {
        public vdImageDef ImageDefinition { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Width { get; set; }
        public double Rotation { get; set; }

        public vdImage(vdDocument document, vdImageDef definition, gPoint insertionPoint, double width, double rotation)
        {
            SetUnRegisterDocument(document);
            ImageDefinition = definition;
            InsertionPoint = insertionPoint;
            Width = width;
            Rotation = rotation;
        }

        internal override IEnumerable<gPoint> points() { yield return InsertionPoint; }
        internal override string details() { return "image=" + ImageDefinition?.Name + " w=" + Width; }
    }

    /// <summary>A window in a paper layout onto the model, with its own view.</summary>
    public class vdViewport : vdFigure
    {
        public gPoint Center { get; set; } = new gPoint();
        public double Width { get; set; }
        public double Height { get; set; }
        public bool ShowUCSAxis { get; set; }
        public bool IsOn { get; set; }
        public System.Drawing.Color BkColorEx { get; set; } = System.Drawing.Color.White;
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 1;
        public Matrix World2ViewMatrix { get; set; } = new Matrix();

        internal override IEnumerable<gPoint> points() { yield return Center; }
        internal override string details() { return "w=" + Width + " h=" + Height; }
    }
}
