using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DrawingLib;
using VolumeLib;

namespace StairLib
{
    /// <summary>
    /// The parts of a stair, from its geometry: beams (construction types 0, 1) or stringers (2, 3),
    /// step mounts, columns (types 1, 3) and connection beams. Every part is a member of the stair's
    /// VolumeData; the beams or stringers are drawn developed along their flight side (x the plan
    /// length along the side, y the height) in beams.d or stringers.d, the step mounts in
    /// stepmounts.d, each with its dimensions and mouse objects.
    /// </summary>
    public partial class Main
    {
        // the parts drawings' scale: paper sizes (texts, dimension offsets) are multiplied by it
        private const double partsScale = 20;

        partial void CalcParts(Stair s)
        {
            new PartsCalc(s).Run();
        }

        // the part dimensions the drawings' handles edit, kept in the flight's first segment:
        // "be_l<fli>"/"be_r<fli>" the distance of a beam's outer face from its side, labelString
        // the stringer's height, labelStringSurface1 the closed stringer's top edge above the nosings
        private static double PartDefault(Stair s, string label)
        {
            profile p = s.profileBeams[s.dimensions.con_ix];
            if (label.StartsWith("be_")) return s.dimensions.con_ix == 0 ? Math.Round(s.dimensions.width / 6) : 0;
            if (label == labelString) return p != null && p.height > 0 ? p.height : 250;
            return label == labelStringSurface1 ? 50 : 0;
        }

        private static double PartValue(Stair s, int fli, string label)
        {
            Segment g = s.shape.segments[s.sections.flights[fli].firstSeg];
            return g.values.TryGetValue(label, out double v) ? v : PartDefault(s, label);
        }

        // where a column at position p stands in plan (its member and its marker): Initial/FinalLanding
        // the middle of the first/last landing (without landings: tread), CornerAndreaBottom/Top the
        // outer corner of the first/last turn, landings' turns included (without turns: the last
        // landing's place), ColumnAndreaAndFinalLanding the first turn's corner and the last landing
        public static List<tcPoint> ColumnPlaces(Stair s, PositionType p)
        {
            List<Segment> turns = s.shape.segments.Where(g => g.type == 1 && g.landingType != 3).ToList();
            List<Step> landings = s.sections.steps.Where(t => t.kind == Step.kinds.landing || t.kind == Step.kinds.ceilingLanding).ToList(), treads = s.sections.steps.Where(t => t.flight >= 0).ToList();
            Func<Step, tcPoint> centre = t => t == null ? null : new tcPoint(t.outline.Average(q => q.x), t.outline.Average(q => q.y));
            Func<Segment, tcPoint> corner = g => { List<tcPoint> o = g.turn > 0 ? g.right : g.left; return new tcPoint((o[1].x + o[o.Count - 2].x) / 2, (o[1].y + o[o.Count - 2].y) / 2); };
            tcPoint last = centre(landings.LastOrDefault() ?? treads.LastOrDefault());
            List<tcPoint> at = new List<tcPoint>();
            if (p == PositionType.InitialLanding) at.Add(centre(landings.FirstOrDefault() ?? treads.FirstOrDefault()));
            if (p == PositionType.CornerAndreaBottom || (p == PositionType.ColumnAndreaAndFinalLanding && turns.Count > 0)) at.Add(turns.Count > 0 ? corner(turns[0]) : last);
            if (p == PositionType.CornerAndreaTop) at.Add(turns.Count > 0 ? corner(turns.Last()) : last);
            if (p == PositionType.FinalLanding || p == PositionType.ColumnAndreaAndFinalLanding) at.Add(last);
            return at.Where(q => q != null).ToList();
        }

        private class PartsCalc
        {
            readonly Stair s;
            readonly Dimensions d;
            readonly VolumeData v = new VolumeData();
            readonly Drawing dr = new Drawing { scale = partsScale }, dm = new Drawing { scale = partsScale };
            readonly Dictionary<profile, int> sections = new Dictionary<profile, int>();
            readonly List<Step> treads;
            readonly profile bp, mp;
            readonly int con;
            readonly bool stringers;
            // the step mounts' height, and how far they lower the beams (mounts on top of them)
            readonly double mh, ml;
            double rowY, rowM;

            public PartsCalc(Stair s)
            {
                this.s = s;
                d = s.dimensions;
                con = d.con_ix;
                stringers = con >= 2;
                bp = s.profileBeams[con] ?? new profile();
                mp = s.profileStepmounts ?? new profile();
                treads = s.sections.steps.Where(t => t.flight >= 0).ToList();
                mh = d.stepmounts_use ? v.crosssections[Section(mp)].doubles[0] : 0;
                ml = d.stepmounts_use && !d.stepmounts_fitted ? mh : 0;
            }

            public void Run()
            {
                Steps();
                for (int fi = 0; fi < s.sections.flights.Count; fi++)
                {
                    if (s.sections.flights[fi].steps <= 0) continue;
                    double top = rowY;
                    foreach (bool left in new[] { true, false })
                        if (stringers) Stringer(fi, left); else Beam(fi, left);
                    if (!stringers) BeamsSection(fi, top);
                }
                if (d.stepmounts_use) Mounts();
                ConnectionBeams();
                if (con == 1 || con == 3) Columns();
                s.volumeData = v;
                s.beams.d = stringers ? new Drawing { scale = partsScale } : dr;
                s.stringers.d = stringers ? dr : new Drawing { scale = partsScale };
                s.stepmounts.d = dm;
            }

            #region members
            // sn, en: the outward normals of the end planes in the stair; null: square to the member
            private void Add(string name, Member.memTypes type, int cs, double length, tcPoint ki, tcPoint kj, tcPoint kr, double[] sn = null, double[] en = null, bool mirrored = false)
            {
                sn = sn ?? Neg(Dir(ki, kj));
                en = en ?? Dir(ki, kj);
                v.members.Add(new Member { name = name, memType = type, crossSection_ix = cs, length = length, startVector = Local(sn, ki, kj), endVector = Local(en, ki, kj) });
                v.memberLocations.Add(new MemerLocation { member_ix = v.members.Count - 1, title = name, ki = ki, kj = kj, kr = kr, mirrored = mirrored });
            }

            // the catalogue shape as the cross section DrawIF3D extrudes: d0 the height, d1 the width
            private int Section(profile p)
            {
                if (sections.TryGetValue(p, out int ix)) return ix;
                List<double> x = p.doubles ?? new List<double>();
                Func<int, double, double> D = (i, def) => i < x.Count && x[i] > 0 ? x[i] : def;
                double h = p.height > 0 ? p.height : D(0, 40), w = p.width > 0 ? p.width : D(1, h);
                CrossSection c = new CrossSection { type = profileTypes.rect, doubles = new List<double> { h, w, 0 }, name = p.nameDSTV ?? p.name ?? "", material = p.material ?? "" };
                if (p.type == profileTypes.T || p.type == profileTypes.LL_IPB || p.type == profileTypes.LL_IPE)
                {
                    c.type = profileTypes.rect_double;
                    c.doubles[2] = D(p.type == profileTypes.LL_IPE ? 1 : 2, 3);
                }
                else if (p.type == profileTypes.FLAT || p.type == profileTypes.CIRCLE)
                    c = Round(c, profileTypes.circle, D(0, w));
                else if (p.type == profileTypes.BOX)
                    c = Round(c, profileTypes.rhs, D(0, w));
                else if (p.type == profileTypes.GIROSTUD)
                {
                    c.type = profileTypes.rect_one_cut_big;
                    c.doubles = new List<double> { h, w, D(2, 2), 0, D(3, 15), D(4, 15) };
                }
                else if (p.type > profileTypes.polyline && p.type <= profileTypes.circle2)
                {
                    c.type = p.type;
                    c.doubles = x.ToList();
                }
                while (c.doubles.Count < 8) c.doubles.Add(0);
                v.crosssections.Add(c);
                return sections[p] = v.crosssections.Count - 1;
            }

            private static CrossSection Round(CrossSection c, profileTypes t, double size)
            {
                c.type = t;
                c.doubles = new List<double> { size, size };
                return c;
            }

            // the section's width across the member
            private double Width(int cs)
            {
                CrossSection c = v.crosssections[cs];
                return c.type == profileTypes.circle || c.type == profileTypes.rhs ? c.doubles[0] : c.doubles[1];
            }

            // a plate: its outline (x along the member, y up or, for treads, to the left) extruded over width
            private int Plate(List<tcPoint> outline, double width, string name, string material)
            {
                tcPolyline pl = new tcPolyline { closed = true };
                outline.ForEach(p => pl.AddVertex(new tcVertex(p, 0)));
                v.crosssections.Add(new CrossSection { type = profileTypes.polyline, width = width, pl = pl, name = name, material = material, doubles = new List<double>(new double[8]) });
                return v.crosssections.Count - 1;
            }
            #endregion

            #region steps and landings
            // treads "st<n>", landings "ln<n>", ceilings "ce<n>", ceilings like landings "cl<n>": plates in plan
            private void Steps()
            {
                int[] n = new int[6];
                string[] prefix = { "st", "st", "st", "ln", "ce", "cl" };
                foreach (Step t in s.sections.steps)
                {
                    int k = (int)t.kind;
                    string name = prefix[k] + ++n[k < 3 ? 0 : k];
                    profile p = t.flight >= 0 && t.flight < s.profileSteps.Count ? s.profileSteps[t.flight] : null;
                    tcPoint a = t.frontRight, b = t.frontLeft;
                    string material = p?.material ?? bp.material ?? "";
                    if (p != null && p.type == profileTypes.step_auxPlate && p.doubles.Count >= 8)
                    {
                        // a grating step: its side plates hs high, ki the middle of the front edge, x to the right
                        double hs = p.doubles[4];
                        tcPoint ki = new tcPoint((a.x + b.x) / 2, (a.y + b.y) / 2, t.z - hs / 2), kj = new tcPoint(ki.x + a.x - b.x, ki.y + a.y - b.y, ki.z);
                        v.crosssections.Add(new CrossSection { type = profileTypes.ThickStepBackLarge, doubles = p.doubles.ToList(), name = p.nameDSTV ?? "", material = material });
                        Add(name, Member.memTypes.support, v.crosssections.Count - 1, a.Distance2D(b), ki, kj, kj.Clone());
                        continue;
                    }
                    double th = p != null && p.type == profileTypes.step_auxPlate && p.doubles.Count >= 3 ? p.doubles[2] : t.thickness;
                    tcPoint k0 = new tcPoint(a.x, a.y, t.z - th / 2), k1 = new tcPoint(b.x, b.y, k0.z);
                    double len = a.Distance2D(b), ux = (b.x - a.x) / len, uy = (b.y - a.y) / len;
                    List<tcPoint> o = t.outline.Select(q => new tcPoint((q.x - a.x) * ux + (q.y - a.y) * uy, (q.y - a.y) * ux - (q.x - a.x) * uy)).ToList();
                    string pname = p != null && !string.IsNullOrEmpty(p.nameDSTV) ? p.nameDSTV : "BL" + th;
                    Add(name, Member.memTypes.support, Plate(o, th, pname, material), len, k0, k1, k0.Clone());
                }
            }
            #endregion

            #region beams and stringers
            // a flight side in plan without its straight joints, with the heights of its treads' back corners
            private class Side
            {
                public List<tcPoint> S = new List<tcPoint>();
                public double[] u;
                // (length along the side, top of the tread): Z the line through them, Z + rise the nosings
                public List<double[]> nose = new List<double[]>();
                public double def, g0, floor, top;
                public double Z(double x) { return Interp(x, false); }
                public double Slope(double x) { return Interp(x, true); }

                private double Interp(double x, bool slope)
                {
                    if (nose.Count == 1) return slope ? def : nose[0][1] + (x - nose[0][0]) * def;
                    int j = 0;
                    while (j < nose.Count - 2 && x > nose[j + 1][0]) j++;
                    double k = (nose[j + 1][1] - nose[j][1]) / (nose[j + 1][0] - nose[j][0]);
                    return slope ? k : nose[j][1] + (x - nose[j][0]) * k;
                }
            }

            private Side GetSide(Flight f, bool left)
            {
                List<tcPoint> l = left ? f.left : f.right;
                Side sd = new Side { def = f.rise / f.going };
                sd.S.Add(l[0]);
                for (int i = 1; i < l.Count - 1; i++)
                {
                    double ax = l[i].x - sd.S.Last().x, ay = l[i].y - sd.S.Last().y, bx = l[i + 1].x - l[i].x, by = l[i + 1].y - l[i].y;
                    if (Math.Abs(ax * by - ay * bx) > 1e-6 * Math.Sqrt((ax * ax + ay * ay) * (bx * bx + by * by))) sd.S.Add(l[i]);
                }
                sd.S.Add(l.Last());
                sd.u = new double[sd.S.Count];
                for (int i = 1; i < sd.S.Count; i++) sd.u[i] = sd.u[i - 1] + sd.S[i - 1].Distance2D(sd.S[i]);
                List<Step> st = s.sections.steps.GetRange(f.firstStep, f.steps);
                foreach (Step t in st)
                {
                    double p = Proj(sd.S, sd.u, left ? t.backLeft : t.backRight);
                    // winders meeting at an inner corner: the highest one holds the side
                    if (sd.nose.Count > 0 && p < sd.nose.Last()[0] + 1) sd.nose.RemoveAt(sd.nose.Count - 1);
                    sd.nose.Add(new[] { p, t.z });
                }
                sd.g0 = sd.nose.Count > 1 ? sd.nose[1][0] - sd.nose[0][0] : f.going;
                sd.floor = Math.Max(s.data.startPoint.z, st[0].z - s.sections.rise);
                sd.top = Math.Min(s.data.startPoint.z + d.gh, st.Last().z + s.sections.rise);
                return sd;
            }

            // the corner connection the user chose where the side turns inside a segment (Segment.left/right[k], k 1..6)
            private int Connection(Flight f, tcPoint p, bool left)
            {
                for (int i = f.firstSeg; i <= f.lastSeg; i++)
                {
                    Segment g = s.shape.segments[i];
                    List<tcPoint> l = left ? g.left : g.right;
                    for (int k = 1; k < l.Count - 1 && k < 7; k++)
                        if (l[k].Distance2D(p) < 1e-6) return (int)(left ? g.leftConnections[k] : g.rightConnections[k]);
                }
                return 0;
            }

            // a beam under the treads, its outer face be_l/be_r from the side; one member per straight piece:
            // "beamL<flight>" ("_<piece>" when the side turns)
            private void Beam(int fi, bool left)
            {
                Flight f = s.sections.flights[fi];
                Side sd = GetSide(f, left);
                int cs = Section(bp), btm = d.construction[con].btmTread_ix;
                double bh = v.crosssections[cs].doubles[0], bw = Width(cs), th = s.sections.steps[f.firstStep].thickness;
                double e = PartValue(s, fi, (left ? "be_l" : "be_r") + fi) + bw / 2 - s.profileBeamsShift[con];
                List<tcPoint> B = Offset(sd.S, e, left ? 1 : -1);
                Func<double, double> hv = x => bh * Math.Sqrt(1 + sd.Slope(x) * sd.Slope(x));
                Func<double, double> axis = x => sd.Z(x) - th - ml - hv(x) / 2;
                // the foot on the floor: 0 cut level, 1 cut plumb, 2 cut square, each standing on the floor
                double n0 = sd.nose[0][0], uE = sd.u.Last(), s0 = sd.Slope(n0);
                double uS = n0 + (sd.floor + (btm == 1 ? hv(n0) / 2 : btm == 2 ? bh / 2 / Math.Sqrt(1 + s0 * s0) : 0) - axis(n0)) / s0;
                List<double> us = new List<double> { uS };
                List<int> conn = new List<int> { 0 };
                for (int j = 1; j < sd.S.Count - 1; j++)
                    if (sd.u[j] > uS + 1 && sd.u[j] < uE - 1)
                    {
                        us.Add(sd.u[j]);
                        conn.Add(Connection(f, sd.S[j], left));
                    }
                us.Add(uE);
                List<tcPoint> A = us.Select(x => At(B, sd.u, x, axis(x))).ToList();
                string name = "beam" + (left ? "L" : "R") + (fi + 1);
                int m = A.Count - 1;
                for (int k = 0; k < m; k++)
                {
                    tcPoint ki = A[k].Clone(), kj = A[k + 1].Clone();
                    double[] da = Dir(A[k], A[k + 1]), sn, en;
                    if (k == 0) sn = btm == 0 ? new[] { 0, 0, -1.0 } : btm == 1 ? Neg(Hor(da)) : Neg(da);
                    else if (conn[k] == 1 || conn[k] == 2)
                    {
                        // type 1: the piece before runs through, type 2: this one; the other butts against it
                        ki = Move(ki, da, (conn[k] == 1 ? 1 : -1) * bw / 2);
                        sn = Neg(da);
                    }
                    else sn = Neg(Mitre(Dir(A[k - 1], A[k]), da));
                    if (k == m - 1) en = Hor(da);
                    else if (conn[k + 1] == 1 || conn[k + 1] == 2)
                    {
                        kj = Move(kj, da, (conn[k + 1] == 1 ? 1 : -1) * bw / 2);
                        en = da;
                    }
                    else en = Mitre(da, Dir(A[k + 1], A[k + 2]));
                    Add(name + (m > 1 ? "_" + (k + 1) : ""), Member.memTypes.beam, cs, Dist(ki, kj), ki, kj, new tcPoint(ki.x, ki.y, ki.z + 1000), sn, en, bp.mirrored);
                }
                // the developed beam, cut as its ends are
                List<double> xs = Samples(sd, uS - 3 * bh - sd.g0, uE);
                List<tcPoint> band = xs.Select(x => new tcPoint(x, axis(x) + hv(x) / 2)).ToList();
                band.AddRange(Enumerable.Reverse(xs).Select(x => new tcPoint(x, axis(x) - hv(x) / 2)));
                band = Clip(Clip(band, 0, -1, -sd.floor), 1, 0, uE);
                if (btm > 0) band = btm == 1 ? Clip(band, -1, 0, -uS) : Clip(band, -1, -s0, -uS - s0 * axis(uS));
                Place(band, name, sd, f, fi, th);
            }

            // the cross section of the flight's beams under a tread, with the be_l/be_r handles
            private void BeamsSection(int fi, double top)
            {
                Flight f = s.sections.flights[fi];
                int cs = Section(bp);
                double w = d.width, th = s.sections.steps[f.firstStep].thickness, bh = v.crosssections[cs].doubles[0], bw = Width(cs);
                double x0 = Math.Max(Len(f.left), Len(f.right)) + 60 * partsScale, y0 = top - 20 * partsScale;
                dr.AddPolyline(Rect(x0, y0 - th, x0 + w, y0), 1, 1, "beams_steps", null, Color.LightGreen);
                foreach (bool left in new[] { true, false })
                {
                    string label = (left ? "be_l" : "be_r") + fi;
                    double e = PartValue(s, fi, label), xa = left ? x0 + e : x0 + w - e, xb = left ? xa + bw : xa - bw;
                    dr.AddPolyline(Rect(Math.Min(xa, xb), y0 - th - ml - bh, Math.Max(xa, xb), y0 - th - ml), 1, 1, "beams_contur", null, Color.LightBlue);
                    tcPoint side = new tcPoint(left ? x0 : x0 + w, y0), face = new tcPoint(xa, y0);
                    Dim(dr, left ? face : side, left ? side : face, "beams_dimensions", label, f.firstSeg, fi, e);
                }
            }

            // stringers beside the treads, H high: closed (type 3) a plate s1 above the nosings, open
            // (type 2) cut to the treads that rest on it; one plate member per straight piece: "stringerL<flight>"
            private void Stringer(int fi, bool left)
            {
                Flight f = s.sections.flights[fi];
                Side sd = GetSide(f, left);
                int btm = d.construction[con].btmTread_ix, top = d.construction[con].topTread_ix;
                double t = bp.width > 0 ? bp.width : bp.doubles != null && bp.doubles.Count > 0 ? bp.doubles[0] : 15;
                double H = PartValue(s, fi, labelString), s1 = con == 3 ? PartValue(s, fi, labelStringSurface1) : 0;
                double th = s.sections.steps[f.firstStep].thickness, lo = th + ml, L = sd.u.Last(), rise = s.sections.rise;
                // stringer criteria 0: the height H square to the slope, 1: plumb
                Func<double, double> k = x => d.stringerCriteria == 0 ? Math.Sqrt(1 + sd.Slope(x) * sd.Slope(x)) : 1;
                double uMin = sd.nose[0][0] - 3 * sd.g0 - 2 * H, uMax = L + 3 * sd.g0 + 2 * (H + s1 + rise) / Math.Max(sd.Slope(L), 0.1);
                List<double> xs = Samples(sd, uMin, uMax);
                List<tcPoint> band;
                Func<double, double> bottom;
                if (con == 3)
                {
                    band = xs.Select(x => new tcPoint(x, sd.Z(x) + rise + s1)).ToList();
                    bottom = x => sd.Z(x) + rise + s1 - H * k(x);
                }
                else
                {
                    // under each tread from the riser before it to its back, then up the next riser
                    band = new List<tcPoint> { new tcPoint(uMin, sd.Z(uMin) + rise - lo) };
                    for (int i = 0; i < sd.nose.Count; i++)
                    {
                        band.Add(new tcPoint(i > 0 ? sd.nose[i - 1][0] : sd.nose[0][0] - sd.g0, sd.nose[i][1] - lo));
                        band.Add(new tcPoint(sd.nose[i][0], sd.nose[i][1] - lo));
                    }
                    band.Add(new tcPoint(uMax, sd.nose.Last()[1] - lo));
                    bottom = x => sd.Z(x) - lo - H * k(x);
                }
                band.AddRange(Enumerable.Reverse(xs).Select(x => new tcPoint(x, bottom(x))));
                // the foot on the floor: cut level, or plumb where the bottom edge meets the floor
                band = Clip(band, 0, -1, -sd.floor);
                if (btm > 0) band = Clip(band, -1, 0, -(sd.nose[0][0] + (sd.floor - bottom(sd.nose[0][0])) / sd.Slope(sd.nose[0][0])));
                band = top == 1 ? Clip(band, 0, 1, sd.top) : Clip(band, 1, 0, L);
                string name = "stringer" + (left ? "L" : "R") + (fi + 1);
                double z0 = s.data.startPoint.z;
                List<tcPoint> B = Offset(sd.S, t / 2, left ? -1 : 1);
                int n = sd.S.Count - 1;
                for (int j = 0; j < n; j++)
                {
                    List<tcPoint> pc = band;
                    if (j > 0) pc = Clip(pc, -1, 0, -sd.u[j]);
                    if (j < n - 1) pc = Clip(pc, 1, 0, sd.u[j + 1]);
                    if (pc.Count < 3) continue;
                    tcPoint ki = new tcPoint(B[j].x, B[j].y, z0), kj = new tcPoint(B[j + 1].x, B[j + 1].y, z0);
                    int cs = Plate(pc.Select(p => new tcPoint(p.x - sd.u[j], p.y - z0)).ToList(), t, bp.nameDSTV ?? "", bp.material ?? "");
                    Add(name + (n > 1 ? "_" + (j + 1) : ""), Member.memTypes.beam, cs, pc.Max(p => p.x) - pc.Min(p => p.x), ki, kj, new tcPoint(ki.x, ki.y, z0 - 1000));
                }
                double dy = Place(band, name, sd, f, fi, th);
                for (int j = 1; j < n; j++)
                    dr.AddLine(new tcPoint(sd.u[j], band.Min(p => p.y) + dy), new tcPoint(sd.u[j], band.Max(p => p.y) + dy), "beams_contur", null, tcFigure.lineTypes.dashdot);
                // the handles: the height across the stringer and the top edge above the nosing
                int mid = sd.nose.Count / 2;
                double xm = sd.nose[mid][0], sl = sd.Slope(xm), kk = k(xm), zn = sd.Z(xm) + rise + dy;
                tcPoint p1 = new tcPoint(xm, con == 3 ? zn + s1 : zn - rise - lo);
                Dim(dr, p1, d.stringerCriteria == 0 ? new tcPoint(p1.x + H * sl / kk, p1.y - H / kk) : new tcPoint(p1.x, p1.y - H), "beams_dimensions", labelString, f.firstSeg, fi, H);
                if (con == 3) Dim(dr, new tcPoint(xm, zn), new tcPoint(xm, zn + s1), "beams_dimensions", labelStringSurface1, f.firstSeg, fi, s1);
            }

            // the sample lengths of a developed part: its ends, the nosings and the side's corners
            private static List<double> Samples(Side sd, double from, double to)
            {
                return new[] { from, to }.Concat(sd.nose.Select(p => p[0])).Concat(sd.u).Where(x => x >= from && x <= to).Distinct().OrderBy(x => x).ToList();
            }

            // a developed part in the next row of beams.d/stringers.d with its treads, length and name; returns its shift up
            private double Place(List<tcPoint> poly, string name, Side sd, Flight f, int fi, double th)
            {
                if (poly.Count < 3) return 0;
                double dy = rowY - poly.Max(p => p.y), x0 = poly.Min(p => p.x), x1 = poly.Max(p => p.x), y0 = poly.Min(p => p.y) + dy;
                MouseObject mo = new MouseObject { type = MouseObject.mouseType.SupportingBg, label = name, seg = f.firstSeg, fli = fi, normalColor = Color.LightBlue };
                dr.AddPolyline(poly.Select(p => new tcVertex(new tcPoint(p.x, p.y + dy), 0)).ToList(), 1, 1, "beams_contur", mo, Color.LightBlue);
                dr.mouseObjects.Add(mo);
                for (int i = 0; i < sd.nose.Count; i++)
                {
                    double b = sd.nose[i][0], a = i > 0 ? sd.nose[i - 1][0] : b - sd.g0, z = sd.nose[i][1] + dy;
                    dr.AddPolyline(Rect(a, z - th, b, z), 1, 0, "beams_steps", null, Color.Empty);
                }
                dr.AddDimension(new tcPoint(x0, y0), new tcPoint(x1, y0), 7, partsScale, f.firstSeg, fi, "beams_dimensions", "", Color.Black);
                dr.AddText(new tcPoint((x0 + x1) / 2, (y0 + rowY) / 2), name, 3.5, 0, "beams_positionnumbers");
                rowY = y0 - 30 * partsScale;
                return dy;
            }
            #endregion

            #region step mounts, connection beams, columns
            // one step mount "sm<n>" under each tread, across the stair: parallel to the front edge or
            // through the middle of the tread; ends fitted between the beams, over open stringers, or 10
            // mm inside the sides; cut square (perpendicular) or along the sides; drilled for the tread
            private void Mounts()
            {
                int cs = Section(mp), bcs = stringers ? -1 : Section(bp), n = 0;
                double mw = Width(cs), t = bp.width > 0 ? bp.width : 15;
                foreach (Step st in treads)
                {
                    n++;
                    Flight f = s.sections.flights[st.flight];
                    tcPoint ml0 = Mid(st.frontLeft, st.backLeft), mr0 = Mid(st.frontRight, st.backRight), c = Mid(ml0, mr0);
                    tcPoint a = d.stepmounts_parallel ? st.frontRight : mr0, b = d.stepmounts_parallel ? st.frontLeft : ml0;
                    double l = a.Distance2D(b), dx = (b.x - a.x) / l, dy = (b.y - a.y) / l;
                    tcPoint pl = Ray(f.left, c, dx, dy, out tcPoint hl, out double ul) ? hl : ml0, pr = Ray(f.right, c, -dx, -dy, out tcPoint hr, out double ur) ? hr : mr0;
                    Func<bool, double> inset = left => !stringers && d.stepmounts_fitted ? PartValue(s, st.flight, (left ? "be_l" : "be_r") + st.flight) + Width(bcs) : con == 2 && !d.stepmounts_fitted ? -t : 10;
                    double z = st.z - st.thickness - mh / 2;
                    tcPoint ki = new tcPoint(pr.x + dx * inset(false), pr.y + dy * inset(false), z), kj = new tcPoint(pl.x - dx * inset(true), pl.y - dy * inset(true), z);
                    // the end planes along the sides: their outward normals
                    double[] sl = DirAt(f.left, ul), sr = DirAt(f.right, ur), sn = null, en = null;
                    if (!d.stepmounts_perpendicular)
                    {
                        sn = new[] { sr[1], -sr[0], 0 };
                        en = new[] { -sl[1], sl[0], 0 };
                    }
                    double len = ki.Distance2D(kj);
                    string name = "sm" + n;
                    Add(name, Member.memTypes.stepmount, cs, len, ki, kj, new tcPoint(ki.x, ki.y, z + 1000), sn, en, mp.mirrored);
                    double y = rowM - mw;
                    MouseObject mo = new MouseObject { type = MouseObject.mouseType.StepMountingBg, label = n.ToString(), seg = st.seg, fli = st.flight, normalColor = Color.LightGreen };
                    dm.AddPolyline(Rect(0, y, len, y + mw), 1, 1, "stepmounts_contur", mo, Color.LightGreen);
                    dm.mouseObjects.Add(mo);
                    if (d.stepmounts_drillings)
                        foreach (double x in new[] { len / 4, len * 3 / 4 })
                        {
                            tcPolyline hole = new tcPolyline { closed = true };
                            hole.AddVertex(new tcVertex(new tcPoint(-4.5, 0), 1));
                            hole.AddVertex(new tcVertex(new tcPoint(4.5, 0), 1));
                            v.cutOuts.Add(new CutOut { pl = hole, ki = new tcPoint(x, 0, 0) });
                            v.members.Last().cutout_ixs.Add(v.cutOuts.Count - 1);
                            dm.AddCircle(new tcPoint(x, y + mw / 2), 4.5, Color.Empty, 0, "stepmounts_contur", null);
                        }
                    dm.AddDimension(new tcPoint(0, y), new tcPoint(len, y), 7, partsScale, st.seg, st.flight, "stepmounts_dimensions", "", Color.Black);
                    dm.AddText(new tcPoint(len + 10 * partsScale, y), name, 3.5, 0, "stepmounts_positionnumbers");
                    rowM = y - 25 * partsScale;
                }
            }

            // how deep the beams (and the mounts on them) reach below a tread of the flight
            private double BeamDepth(int fi)
            {
                if (stringers || fi < 0) return 0;
                Flight f = s.sections.flights[fi];
                return ml + v.crosssections[Section(bp)].doubles[0] * Math.Sqrt(1 + f.rise * f.rise / (f.going * f.going));
            }

            // "connectionbeam<ID>": across the stair under the step it holds (stepNo in the flight of
            // its segment), or under the end edge of its segment (fixed to the stair or a landing)
            private void ConnectionBeams()
            {
                List<Segment> segs = s.shape.segments;
                foreach (ConnectionBeam cb in s.connectionBeams)
                {
                    Segment g = cb.Segment >= 0 && cb.Segment < segs.Count ? segs[cb.Segment] : null;
                    Step t;
                    tcPoint a, b;
                    if (cb.stepNo >= 0)
                    {
                        Flight f = g != null && g.flight >= 0 ? s.sections.flights[g.flight] : null;
                        t = f != null && cb.stepNo < f.steps ? s.sections.steps[f.firstStep + cb.stepNo] : treads.ElementAtOrDefault(cb.stepNo);
                        if (t == null) continue;
                        a = Mid(t.frontRight, t.backRight);
                        b = Mid(t.frontLeft, t.backLeft);
                    }
                    else
                    {
                        t = g == null ? null : s.sections.steps.Where(x => x.seg == cb.Segment).OrderBy(x => x.level).LastOrDefault();
                        if (t == null) continue;
                        a = g.right.Last();
                        b = g.left.Last();
                    }
                    if (cb.Profile == null) continue;
                    int cs = Section(cb.Profile);
                    double h = v.crosssections[cs].doubles[0], z = t.z - t.thickness - BeamDepth(t.flight) - h / 2;
                    tcPoint ki = new tcPoint(a.x, a.y, z), kj = new tcPoint(b.x, b.y, z);
                    string name = "connectionbeam" + cb.ID;
                    Add(name, Member.memTypes.beam, cs, ki.Distance2D(kj), ki, kj, new tcPoint(a.x, a.y, z + 1000), null, null, cb.Profile.mirrored);
                    Handle(Rect(0, rowY - h, ki.Distance2D(kj), rowY), MouseObject.mouseType.ConnectionBeam, cb.ID + "_" + name, cb.Segment, name, "connectionbeam");
                }
            }

            // "column<ID>" ("a", "b" for the two of ColumnAndreaAndFinalLanding): from its foundation up
            // under the step or landing at its places (ColumnPlaces)
            private void Columns()
            {
                Func<Step, tcPoint> centre = t => new tcPoint(t.outline.Average(p => p.x), t.outline.Average(p => p.y));
                foreach (Column col in s.columns)
                {
                    if (col.Profile == null) continue;
                    List<tcPoint> at = ColumnPlaces(s, col.Position);
                    int cs = Section(col.Profile);
                    // from the foundation below the lower floor
                    double z0 = s.data.startPoint.z - s.columnFoundation, dir = s.shape.initialDirection;
                    for (int i = 0; i < at.Count; i++)
                    {
                        tcPoint q = at[i];
                        Step t = s.sections.steps.Where(x => Inside(x.outline, q)).OrderBy(x => x.z).FirstOrDefault() ?? s.sections.steps.OrderBy(x => centre(x).Distance2D(q)).First();
                        double z1 = t.z - t.thickness - BeamDepth(t.flight);
                        if (z1 <= z0 + 1) continue;
                        string name = "column" + col.ID + (at.Count > 1 ? ((char)('a' + i)).ToString() : "");
                        tcPoint ki = new tcPoint(q.x, q.y, z0);
                        Add(name, Member.memTypes.beam, cs, z1 - z0, ki, new tcPoint(q.x, q.y, z1), new tcPoint(q.x - Math.Cos(dir) * 1000, q.y - Math.Sin(dir) * 1000, z0), null, null, col.Profile.mirrored);
                        Handle(Rect(0, rowY - Width(cs), z1 - z0, rowY), MouseObject.mouseType.Column, col.ID + "_" + name, -1, name, "columns");
                    }
                }
            }

            // a part with a handle in the next row of beams.d/stringers.d: label "<ID>_<name>"
            private void Handle(List<tcVertex> rect, MouseObject.mouseType type, string label, int seg, string name, string layer)
            {
                MouseObject mo = new MouseObject { type = type, label = label, seg = seg, normalColor = Color.LightBlue };
                dr.AddPolyline(rect, 1, 1, layer + "_contur", mo, Color.LightBlue);
                dr.mouseObjects.Add(mo);
                double x1 = rect.Max(p => p.x), y0 = rect.Min(p => p.y);
                dr.AddDimension(new tcPoint(0, y0), new tcPoint(x1, y0), 7, partsScale, seg, 0, layer + "_dimensions", "", Color.Black);
                dr.AddText(new tcPoint(x1 + 10 * partsScale, y0), name, 3.5, 0, layer + "_positionnumbers");
                rowY = y0 - 30 * partsScale;
            }
            #endregion

            #region helpers
            // an interactive dimension: the input dialog edits label of the flight's segment
            private static void Dim(Drawing dw, tcPoint a, tcPoint b, string layer, string label, int seg, int fli, double value)
            {
                tcDimension dim = dw.AddDimension(a, b, 7, partsScale, seg, fli, layer, label, Color.Black);
                dim.appearance = tcDimension.dimappearances.interactiveappearance;
                dim.mouseObject = new MouseObject { type = MouseObject.mouseType.mmcDoubleDimension, label = label, seg = seg, fli = fli, dimValue = value, normalColor = Color.Black };
                dw.mouseObjects.Add(dim.mouseObject);
            }

            private static List<tcVertex> Rect(double x0, double y0, double x1, double y1)
            {
                return new List<tcVertex> { V(x0, y0), V(x1, y0), V(x1, y1), V(x0, y1) };
            }

            private static tcVertex V(double x, double y) { return new tcVertex(new tcPoint(x, y), 0); }

            private static tcPoint Mid(tcPoint a, tcPoint b) { return new tcPoint((a.x + b.x) / 2, (a.y + b.y) / 2, (a.z + b.z) / 2); }

            private static double[] Neg(double[] a) { return new[] { -a[0], -a[1], -a[2] }; }

            private static double[] Unit(double x, double y, double z)
            {
                double l = Math.Sqrt(x * x + y * y + z * z);
                return new[] { x / l, y / l, z / l };
            }

            private static double[] Dir(tcPoint a, tcPoint b) { return Unit(b.x - a.x, b.y - a.y, b.z - a.z); }

            private static double[] Hor(double[] a) { return Unit(a[0], a[1], 0); }

            private static double[] Mitre(double[] a, double[] b) { return Unit(a[0] + b[0], a[1] + b[1], a[2] + b[2]); }

            private static tcPoint Move(tcPoint p, double[] a, double l) { return new tcPoint(p.x + a[0] * l, p.y + a[1] * l, p.z + a[2] * l); }

            private static double Dist(tcPoint a, tcPoint b) { return Math.Sqrt(Math.Pow(b.x - a.x, 2) + Math.Pow(b.y - a.y, 2) + Math.Pow(b.z - a.z, 2)); }

            // a direction in the stair as DrawIF3D's member frame sees it: x ki->kj, y level to its left
            private static Vec3D Local(double[] w, tcPoint ki, tcPoint kj)
            {
                double dx = kj.x - ki.x, dy = kj.y - ki.y, az = Math.Atan2(dy, dx), el = Math.Atan2(kj.z - ki.z, Math.Sqrt(dx * dx + dy * dy));
                double x = w[0] * Math.Cos(az) + w[1] * Math.Sin(az), y = w[1] * Math.Cos(az) - w[0] * Math.Sin(az);
                return new Vec3D(Math.Cos(el) * x + Math.Sin(el) * w[2], y, Math.Cos(el) * w[2] - Math.Sin(el) * x);
            }

            // the polyline moved by e to the right (sgn 1) or left (-1) of its direction, mitred at its corners
            private static List<tcPoint> Offset(List<tcPoint> S, double e, int sgn)
            {
                List<tcPoint> r = new List<tcPoint>();
                Func<int, double[]> n = i => { double l = S[i].Distance2D(S[i + 1]); return new[] { sgn * (S[i + 1].y - S[i].y) / l, -sgn * (S[i + 1].x - S[i].x) / l }; };
                for (int i = 0; i < S.Count; i++)
                {
                    double[] a = n(Math.Max(i - 1, 0)), b = n(Math.Min(i, S.Count - 2));
                    double f = e / (1 + a[0] * b[0] + a[1] * b[1]);
                    r.Add(new tcPoint(S[i].x + (a[0] + b[0]) * f, S[i].y + (a[1] + b[1]) * f, S[i].z));
                }
                return r;
            }

            // the point of B at length x along S (B runs beside S), beyond the ends on their pieces
            private static tcPoint At(List<tcPoint> B, double[] u, double x, double z)
            {
                int j = 0;
                while (j < u.Length - 2 && x > u[j + 1]) j++;
                double t = (x - u[j]) / (u[j + 1] - u[j]);
                return new tcPoint(B[j].x + (B[j + 1].x - B[j].x) * t, B[j].y + (B[j + 1].y - B[j].y) * t, z);
            }

            // the length along S of the point of S nearest to p
            private static double Proj(List<tcPoint> S, double[] u, tcPoint p)
            {
                double best = double.MaxValue, r = 0;
                for (int j = 0; j + 1 < S.Count; j++)
                {
                    double ex = S[j + 1].x - S[j].x, ey = S[j + 1].y - S[j].y, l2 = ex * ex + ey * ey;
                    double t = Math.Max(0, Math.Min(1, ((p.x - S[j].x) * ex + (p.y - S[j].y) * ey) / l2));
                    double dd = Math.Pow(S[j].x + ex * t - p.x, 2) + Math.Pow(S[j].y + ey * t - p.y, 2);
                    if (dd < best - 1e-9) { best = dd; r = u[j] + t * Math.Sqrt(l2); }
                }
                return r;
            }

            // the plan direction of the polyline at length x
            private static double[] DirAt(List<tcPoint> l, double x)
            {
                int i = 1;
                for (double s0 = 0; i < l.Count - 1 && s0 + l[i - 1].Distance2D(l[i]) < x; i++) s0 += l[i - 1].Distance2D(l[i]);
                return Hor(Dir(l[i - 1], l[i]));
            }

            // the part of the polygon where a x + b y <= c
            private static List<tcPoint> Clip(List<tcPoint> P, double a, double b, double c)
            {
                List<tcPoint> r = new List<tcPoint>();
                for (int i = 0; i < P.Count; i++)
                {
                    tcPoint p = P[i], q = P[(i + 1) % P.Count];
                    double dp = a * p.x + b * p.y - c, dq = a * q.x + b * q.y - c;
                    if (dp <= 0) r.Add(p);
                    if (dp * dq < 0) r.Add(new tcPoint(p.x + (q.x - p.x) * dp / (dp - dq), p.y + (q.y - p.y) * dp / (dp - dq)));
                }
                return r;
            }

            // inside the polygon or on its edge
            private static bool Inside(List<tcPoint> poly, tcPoint p)
            {
                bool inside = false;
                for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                {
                    tcPoint a = poly[j], b = poly[i];
                    if (Math.Abs(a.Distance2D(p) + p.Distance2D(b) - a.Distance2D(b)) < 1e-6) return true;
                    if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (b.x - a.x) * (p.y - a.y) / (b.y - a.y)) inside = !inside;
                }
                return inside;
            }
            #endregion
        }
    }
}
