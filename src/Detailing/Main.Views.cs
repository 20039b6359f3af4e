using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DrawingLib;
using StairLib;
using VolumeLib;

namespace lorlarel.Detailing
{
    // the contents of the pages: project data, floor plan, steps, the parts' drawings, the export drawing
    public partial class Main
    {
        // normType 1..5: the limits each norm sets, mm: rise min, max; going min, max; stride min, max
        private static readonly double[][] norms =
        {
            new double[] { 140, 200, 230, 370, 590, 650 },
            new double[] { 140, 190, 260, 370, 590, 650 },
            new double[] { 140, 210, 210, 370, 590, 650 },
            new double[] { 150, 180, 270, 320, 600, 640 },
            new double[] { 170, 210, 210, 290, 590, 670 }
        };

        private static string F(double v, int decimals = 0) { return v.ToString("F" + decimals, CultureInfo.InvariantCulture); }

        /// <summary>
        /// The project data, the stair data with its flights, and the norm check of each flight's
        /// rise, going and stride against the limits of the chosen norm, as ds.projectdata says.
        /// </summary>
        private List<Drawing> ProjectDataPages(int constructionType, Stair s, double sc)
        {
            PrintViewSettings.PrintViewProjectdata o = ds.projectdata;
            List<string[]> rows = new List<string[]>();
            if (o.projectData)
            {
                rows.Add(new[] { null, Tx(T.projectData) });
                rows.Add(new[] { Tx(T.project), pd.projectname });
                rows.Add(new[] { Tx(T.number), pd.number });
                rows.Add(new[] { Tx(T.street), pd.street });
                rows.Add(new[] { Tx(T.city), pd.zip + " " + pd.city });
                rows.Add(new[] { Tx(T.person), pd.person });
                rows.Add(new[] { Tx(T.date), pd.date.ToShortDateString() });
            }
            List<Flight> flights = s == null ? new List<Flight>() : s.sections.flights;
            if (o.stairData && s != null)
            {
                rows.Add(new[] { null, Tx(T.stairData) });
                rows.Add(new[] { Tx(T.stair), stairName });
                rows.Add(new[] { Tx(T.construction), Tx(T.con0 + Math.Max(0, Math.Min(3, constructionType))) });
                rows.Add(new[] { Tx(T.gh), F(s.dimensions.gh) });
                rows.Add(new[] { Tx(T.width), F(s.dimensions.width) });
                rows.Add(new[] { Tx(T.rises), s.sections.rises.ToString() });
                rows.Add(new[] { Tx(T.rise), F(s.sections.rise, 1) });
                rows.Add(new[] { Tx(T.flight), Tx(T.stepCount), Tx(T.rise), Tx(T.going), Tx(T.stride), Tx(T.pitch) });
                for (int i = 0; i < flights.Count; i++)
                {
                    Flight f = flights[i];
                    rows.Add(new[] { (i + 1).ToString(), f.steps.ToString(), F(f.rise, 1), F(f.going, 1), F(f.stride, 1), F(f.pitch, 1) });
                }
            }
            if (o.normCheck && s != null)
            {
                int n = Math.Max(1, Math.Min(5, o.normType));
                double[] l = norms[n - 1];
                rows.Add(new[] { null, Tx(T.normCheck) + " " + Tx(T.norm1 + n - 1) });
                rows.Add(new[] { "", Tx(T.rise), Tx(T.going), Tx(T.stride) });
                rows.Add(new[] { "", F(l[0]) + " - " + F(l[1]), F(l[2]) + " - " + F(l[3]), F(l[4]) + " - " + F(l[5]) });
                for (int i = 0; i < flights.Count; i++)
                {
                    Flight f = flights[i];
                    Func<double, int, string> check = (v, k) => F(v, 1) + " " + Tx(v >= l[k] - Lib.eps && v <= l[k + 1] + Lib.eps ? T.ok : T.notOk);
                    rows.Add(new[] { Tx(T.flight) + " " + (i + 1), check(f.rise, 0), check(f.going, 2), check(f.stride, 4) });
                }
            }
            return Table(rows, new double[] { 45, 35 }, sc, "projectdata");
        }

        private static List<tcVertex> V(IEnumerable<tcPoint> pts) { return pts.Select(p => new tcVertex(p, 0)).ToList(); }

        private static tcPoint Mid(List<tcPoint> pts) { return new tcPoint(pts.Average(p => p.x), pts.Average(p => p.y)); }

        // the edges of a polyline dimensioned, their lines off to the right (negative: the left)
        private static void Dims(Drawing d, List<tcPoint> pts, bool closed, double offset, double sc, string layer)
        {
            for (int i = 0; i + (closed ? 0 : 1) < pts.Count; i++)
            {
                tcPoint a = pts[i], b = pts[(i + 1) % pts.Count];
                if (a.Distance2D(b) > 1) d.AddDimension(a, b, offset, sc, 0, 0, layer, "", Color.Empty);
            }
        }

        /// <summary>
        /// The plan of the stair in mm: the steps and landings (or the segments' outlines), the
        /// walking line, step numbers, beams and step mounts from the volume data with their
        /// lengths, the step lengths and the sides of each segment dimensioned, as ds.floorplan says.
        /// </summary>
        private Drawing FloorPlan(Stair s, VolumeData vd, double sc)
        {
            Drawing d = new Drawing();
            PrintViewSettings.PrintViewFloorplan o = ds.floorplan;
            if (s == null) return d;
            List<Step> steps = s.sections.steps;
            if (o.showSteps) foreach (Step st in steps) d.AddPolyline(V(st.outline), 1, 1, "floorplan_shape", null, Color.Empty);
            else foreach (Segment g in s.shape.segments) d.AddPolyline(V(g.outline), 1, 1, "floorplan_shape", null, Color.Empty);
            if (s.sections.walkingLine.Count > 1) d.AddPolyline(V(s.sections.walkingLine), 0, 0, "floorplan_walkingline", null, Color.Empty).lineType = tcFigure.lineTypes.dashdot;
            List<Step> treads = steps.Where(t => t.flight >= 0).ToList();
            for (int i = 0; i < treads.Count; i++)
            {
                if (o.positionNumbers) d.AddText(Mid(treads[i].outline), (i + 1).ToString(), textHeights[3], 0, "floorplan_positionnumbers");
                if (o.stepLengths) d.AddDimension(treads[i].frontRight, treads[i].frontLeft, dimOffsets[0], sc, 0, treads[i].flight, "floorplan_dimensions", "", Color.Empty);
            }
            if (vd != null)
            {
                foreach (MemerLocation l in vd.memberLocations)
                {
                    Member m = vd.members[l.member_ix];
                    string layer = m.memType.HasFlag(Member.memTypes.beam) && o.showBeams ? "floorplan_beams" : m.memType.HasFlag(Member.memTypes.stepmount) && o.showStepmounts ? "floorplan_stepmounts" : null;
                    if (layer == null) continue;
                    d.AddPolyline(new List<tcVertex> { new tcVertex(l.ki, m.bulge), new tcVertex(l.kj, 0) }, 0, 0, layer, null, Color.Empty);
                    if (o.beamLengths && layer == "floorplan_beams") d.AddText(new tcPoint((l.ki.x + l.kj.x) / 2, (l.ki.y + l.kj.y) / 2), F(m.length), textHeights[2], Math.Atan2(l.kj.y - l.ki.y, l.kj.x - l.ki.x), layer);
                }
            }
            if (o.standardDimension)
            {
                foreach (Segment g in s.shape.segments)
                {
                    Dims(d, g.left, false, -dimOffsets[1], sc, "floorplan_dimensions");
                    Dims(d, g.right, false, dimOffsets[1], sc, "floorplan_dimensions");
                }
            }
            return d;
        }

        /// <summary>
        /// One drawing per tread: its outline turned so that its front edge runs along x, the
        /// edges dimensioned and its number in the middle, as ds.steps says.
        /// </summary>
        private List<Drawing> StepParts(Stair s, double sc)
        {
            List<Drawing> parts = new List<Drawing>();
            if (s == null) return parts;
            List<Step> treads = s.sections.steps.Where(t => t.flight >= 0).ToList();
            for (int i = 0; i < treads.Count; i++)
            {
                Step st = treads[i];
                double a = -Math.Atan2(st.frontLeft.y - st.frontRight.y, st.frontLeft.x - st.frontRight.x), c = Math.Cos(a), n = Math.Sin(a);
                List<tcPoint> pts = st.outline.Select(p => new tcPoint(p.x * c - p.y * n, p.x * n + p.y * c)).ToList();
                Drawing d = new Drawing();
                d.AddPolyline(V(pts), 1, 1, "steps_contur", null, Color.Empty);
                if (ds.steps.standardDimension) Dims(d, pts, true, dimOffsets[0], sc, "steps_dimensions");
                if (ds.steps.positionNumbers) d.AddText(Mid(pts), (i + 1).ToString(), textHeights[4], 0, "steps_positionnumbers");
                parts.Add(d);
            }
            return parts;
        }

        /// <summary>
        /// A parts drawing (beams.d, stringers.d, stepmounts.d: its parts in rows) cut into its rows,
        /// the figures whose heights overlap or lie less than 5 paper mm apart; without dimensions
        /// or position numbers if the options say so; level: each row turned so that the longest
        /// edge of its outline runs along x; stepDims: the treads along a beam or stringer dimensioned
        /// as a chain from its start to its end, below its standard dimension.
        /// </summary>
        private List<Drawing> Parts(Drawing d, double sc, bool dims, bool numbers, bool level, bool stepDims = false)
        {
            Drawing all = new Drawing();
            if (d != null) Copy(d, all, 0, 0, 0);
            all.polylines.RemoveAll(p => p.vertexlist.Count == 0);
            if (!dims) all.dimensions.Clear();
            if (!numbers) all.texts.RemoveAll(t => t.layer.EndsWith("positionnumbers"));
            all.dimensions.ForEach(m => m.factor = sc);
            Func<IEnumerable<double>, double[]> R = ys => new[] { ys.Min(), ys.Max() };
            List<double[]> rows = new List<double[]>();
            foreach (double[] r in all.polylines.Select(p => R(p.vertexlist.Select(v => v.y))).Concat(all.lines.Select(l => R(new[] { l.p1.y, l.p2.y })))
                .Concat(all.circles.Select(c => R(new[] { c.center.y - c.radius, c.center.y + c.radius }))).Concat(all.texts.Select(t => R(new[] { t.insertPoint.y })))
                .Concat(all.dimensions.Select(m => R(new[] { m.p1.y, m.p2.y }))).OrderByDescending(r => r[1]))
            {
                if (rows.Count > 0 && r[1] >= rows.Last()[0] - 5 * d.scale) rows.Last()[0] = Math.Min(rows.Last()[0], r[0]);
                else rows.Add(r);
            }
            List<Drawing> parts = new List<Drawing>();
            foreach (double[] row in rows)
            {
                Func<double, bool> In = y => y >= row[0] - Lib.eps && y <= row[1] + Lib.eps;
                Drawing p = new Drawing();
                p.polylines.AddRange(all.polylines.Where(x => In(x.vertexlist[0].y)));
                p.lines.AddRange(all.lines.Where(x => In(x.p1.y)));
                p.circles.AddRange(all.circles.Where(x => In(x.center.y)));
                p.texts.AddRange(all.texts.Where(x => In(x.insertPoint.y)));
                p.dimensions.AddRange(all.dimensions.Where(x => In(x.p1.y)));
                tcPolyline o = p.polylines.Where(x => x.layer.EndsWith("_contur")).OrderByDescending(x => x.vertexlist.Count).FirstOrDefault();
                List<double> xs = p.polylines.Where(x => x.layer == "beams_steps").SelectMany(x => x.vertexlist).Select(v => v.x).ToList();
                if (stepDims && o != null && xs.Count > 0)
                {
                    double x0 = o.vertexlist.Min(v => v.x), x1 = o.vertexlist.Max(v => v.x), y0 = o.vertexlist.Min(v => v.y);
                    xs = xs.Where(x => x > x0 && x < x1).Concat(new[] { x0, x1 }).Distinct().OrderBy(x => x).ToList();
                    for (int i = 0; i + 1 < xs.Count; i++) p.AddDimension(new tcPoint(xs[i], y0), new tcPoint(xs[i + 1], y0), dimOffsets[2], sc, 0, 0, "beams_dimensions", "", Color.Empty);
                }
                if (level && o != null)
                {
                    List<tcVertex> v = o.vertexlist;
                    int k = Enumerable.Range(0, v.Count).OrderByDescending(i => Math.Pow(v[(i + 1) % v.Count].x - v[i].x, 2) + Math.Pow(v[(i + 1) % v.Count].y - v[i].y, 2)).First();
                    double a = Math.Atan2(v[(k + 1) % v.Count].y - v[k].y, v[(k + 1) % v.Count].x - v[k].x);
                    a += a > Math.PI / 2 ? -Math.PI : a <= -Math.PI / 2 ? Math.PI : 0;
                    Drawing q = new Drawing();
                    Copy(p, q, -a, 0, 0);
                    q.texts.ForEach(t => t.rotation = 0);
                    p = q;
                }
                parts.Add(p);
            }
            return parts;
        }

        /// <summary>
        /// The export drawing in mm: the floor plan, the steps, step mounts and beams (as
        /// UpdateExportView chose), each a block with its insert (unless noBlocks), side by side in
        /// one drawing or each in its own (singleFiles); dimensions only if asked for; the stair's
        /// singleStringersExport: each beam or stringer a group of its own.
        /// </summary>
        private List<Drawing> ExportDrawings(Stair s, VolumeData vd, int constructionType)
        {
            const double sc = 20, gap = 500;
            List<Drawing> groups = new List<Drawing>();
            string[] names = { "floorplan", "steps", "stepmounts", "beams" };
            groupNames.Clear();
            for (int k = 0; k < 4; k++)
            {
                if (!exportView[k] || s == null) continue;
                List<Drawing> parts = k == 0 ? new List<Drawing> { FloorPlan(s, vd, sc) } : k == 1 ? StepParts(s, sc) : Parts(k == 2 ? s.stepmounts.d : constructionType < 2 ? s.beams.d : s.stringers.d, sc, true, true, false);
                // single stringers: each beam or stringer a group of its own
                foreach (Drawing p in k == 3 && s.singleStringersExport ? parts : new List<Drawing> { Row(parts, gap) })
                {
                    Drawing g = p;
                    groupNames.Add(names[k] + (k == 3 && s.singleStringersExport ? groups.Count.ToString() : ""));
                    if (!exportView[6]) g.dimensions.Clear();
                    if (!exportView[4])
                    {
                        tcBlock b = new tcBlock { name = groupNames.Last(), entities = g };
                        g = new Drawing();
                        g.AddBlock(b);
                        g.AddInsert(new tcPoint(0, 0), 0, b);
                    }
                    groups.Add(g);
                }
            }
            List<Drawing> result = exportView[5] ? groups : new List<Drawing> { Row(groups, gap) };
            foreach (Drawing d in result) d.scale = sc;
            return result;
        }
    }
}
