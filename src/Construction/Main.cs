using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DrawingLib;
using StairLib;
using MT = DrawingLib.MouseObject.mouseType;

namespace Construction
{
    /// <summary>
    /// The construction view's drawing: the plan of the project's stairs as StairLib computed them,
    /// the current stair in full with the handles the window switches (MainWindow.UpdateViewLayout),
    /// highlights (MainWindow.TreeAndHover) and acts on (MainWindow.MouseDown). Each handle is the
    /// mouseObject of its figure and is listed in d.mouseObjects; DrawIF gives it the Id of the
    /// figure it draws.
    /// </summary>
    public class Main
    {
        public Drawing d = new Drawing();

        // the settings' defaults (GeneralSettings) until UpdateColors
        private Color colLandings = Color.LightBlue, colCeilings = Color.LightGray, colCeilingsLikeLandings = Color.Plum;
        private Color colRectangleSteps = Color.LightYellow, colBalancedSteps = Color.LightSalmon, colCornerSteps = Color.FromArgb(255, 255, 128, 128);
        private Color colArrowsBalancing = Color.Red, colArrowsLandings = Color.Blue, colBackground = Color.White;
        private Color colColumns = Color.LightSteelBlue, colConnectionBeams = Color.LightSteelBlue;

        private const string layShape = "floorplan_shape", layDim = "floorplan_dimensions", layWalk = "floorplan_walkingline";
        private const double dimOffset = 400, arrowSize = 200;

        public void UpdateColors(Color landings, Color ceilings, Color ceilingsLikeLandings, Color rectangleSteps, Color balancedSteps, Color cornerSteps, Color arrowsBalancing, Color arrowsLandings, Color background, Color columns, Color connectionBeams)
        {
            colLandings = landings;
            colCeilings = ceilings;
            colCeilingsLikeLandings = ceilingsLikeLandings;
            colRectangleSteps = rectangleSteps;
            colBalancedSteps = balancedSteps;
            colCornerSteps = cornerSteps;
            colArrowsBalancing = arrowsBalancing;
            colArrowsLandings = arrowsLandings;
            colBackground = background;
            colColumns = columns;
            colConnectionBeams = connectionBeams;
        }

        /// <summary>
        /// Rebuilds d from the stairs as tcs holds them: the other stairs as outlines, the current one
        /// with its steps, walking line, dimension chains and handles.
        /// </summary>
        public void Redraw(StairLib.Main tcs)
        {
            d.ClearAll();
            if (tcs.project == null) return;
            Stair s = tcs.project.stair;
            foreach (Stair o in tcs.project.stairs.Where(o => o != s))
                foreach (Segment g in o.shape.segments) Poly(g.outline, true, layShape, null, Color.Empty);
            if (s == null) return;
            List<Segment> segs = s.shape.segments;
            Sections sc = s.sections;
            double w = s.dimensions.width;

            foreach (Segment g in segs) Poly(g.outline, true, layShape, null, Color.Empty);
            // the steps; corner steps are the corner tools' handles, the other treads the
            // equal-steps/single-step handles (label: the step's index in its flight), landings the
            // landing supports'
            for (int j = 0; j < sc.steps.Count; j++)
            {
                Step st = sc.steps[j];
                Color c = FillColor(st.kind);
                MouseObject m = null;
                if (st.kind == Step.kinds.corner) m = Handle(MT.mmcChangeColumnMaterialAndProfile, st.seg, st.flight, "", 0, c);
                else if (st.flight >= 0) m = Handle(MT.mmcMountRotationValue, st.seg, st.flight, (j - sc.flights[st.flight].firstStep).ToString(), 0, c);
                else if (st.kind == Step.kinds.landing) m = Handle(MT.mmcChangeLandingConnectionMaterialAndProfile, st.seg, -1, "", 0, c);
                Poly(st.outline, true, layShape, m, c);
            }
            // the stair supports: a strip at the top of each flight
            for (int f = 0; f < sc.flights.Count; f++)
            {
                Step top = TopStep(sc, f);
                if (top != null) Strip(top.backLeft, top.backRight, -100, Handle(MT.mmcChangeStairConnectionMaterialAndProfile, top.seg, f, "", 0, colConnectionBeams), colConnectionBeams, layShape);
            }
            if (sc.walkingLine.Count > 1)
            {
                Poly(sc.walkingLine, false, layWalk, null, Color.Empty);
                d.AddCircle(sc.walkingLine[0], 40, Color.Black, 1, layWalk, null);
            }

            for (int i = 0; i < segs.Count; i++)
            {
                Segment g = segs[i];
                double a = tcs.GetDimensionValue(g.flight, i, "l1"), b = tcs.GetDimensionValue(g.flight, i, "l2");
                Dimensions(tcs, g, i, w, a, b);
                Corners(g, i);
                // the segment handle for the corner and step-profile tools, beside the walking line's middle
                double u = StairLib.Main.Len(g.walk) / 2;
                d.AddCircle(Shift(StairLib.Main.PointAt(g.walk, u), StairLib.Main.PointAt(g.walk, u + 1), -w / 4), 80, colBackground, 1, layShape, Handle(MT.mmcDimension, i, g.flight, "", 0, colBackground));
                if (g.type == 1 && g.landingType == 0 && !g.arrow && g.balancingMode != (int)Stair.balancingTypes.firstLast && g.balancingMode != (int)Stair.balancingTypes.equal)
                    BalancedArrows(sc, g, i);
                if (g.landingType > 0) Landing(segs, g, i, w, a, b);
            }
            if (segs.Count > 0)
                Dim(segs[0].left[0], segs[0].right[0], 0, -1, StairLib.Main.labelWidth, tcs.GetDimensionValue(-1, 0, StairLib.Main.labelWidth));

            foreach (ConnectionBeam cb in s.connectionBeams) ConnectionBeamHandle(s, cb);
            foreach (Column col in s.columns) ColumnHandle(s, col);
        }

        private Color FillColor(Step.kinds k)
        {
            switch (k)
            {
                case Step.kinds.balanced: return colBalancedSteps;
                case Step.kinds.corner: return colCornerSteps;
                case Step.kinds.landing: return colLandings;
                case Step.kinds.ceiling: return colCeilings;
                case Step.kinds.ceilingLanding: return colCeilingsLikeLandings;
                default: return colRectangleSteps;
            }
        }

        // outer legs "l1"/"l2", the inner side "dim_l…"/"dim_r…" (a straight segment: right "l1", left
        // "dim_l1"); laid out for a left turn, mirrored for a right one
        private void Dimensions(StairLib.Main tcs, Segment g, int i, double w, double a, double b)
        {
            double h = w / 2;
            string inner = "dim_" + (g.turn < 0 ? "r" : "l");
            SideDim(tcs, g, i, 0, -h, a, -h, "l1", false);
            if (g.type == 0)
            {
                SideDim(tcs, g, i, 0, h, a, h, inner + "1", true);
                return;
            }
            SideDim(tcs, g, i, a, -h, a, b - h, "l2", false);
            if (g.landingType > 0)
            {
                SideDim(tcs, g, i, 0, h, 0, b - h, inner + "2", true);
                SideDim(tcs, g, i, 0, b - h, a - w, b - h, inner + "1", true);
            }
            else
            {
                SideDim(tcs, g, i, 0, h, a - w, h, inner + "1", true);
                SideDim(tcs, g, i, a - w, h, a - w, b - h, inner + "2", true);
            }
        }

        // a side piece from (x1,y1) to (x2,y2) in walking order; the dimension lies outside the stair
        private void SideDim(StairLib.Main tcs, Segment g, int i, double x1, double y1, double x2, double y2, string label, bool left)
        {
            tcPoint p1 = Local(g, x1, y1), p2 = Local(g, x2, y2);
            if (p1.Distance2D(p2) < 1) return;
            if (left != g.turn < 0) { tcPoint t = p1; p1 = p2; p2 = t; }
            Dim(p1, p2, i, g.flight, label, tcs.GetDimensionValue(g.flight, i, label));
        }

        private void Dim(tcPoint p1, tcPoint p2, int seg, int fli, string label, double value)
        {
            tcDimension dim = d.AddDimension(p1, p2, dimOffset, 1, seg, fli, layDim, label, Color.Black);
            dim.appearance = tcDimension.dimappearances.interactiveappearance;
            dim.mouseObject = Handle(MT.mmcDoubleDimension, seg, fli, label, value, Color.Black);
        }

        // the beam corners: the bends of the segment's sides (index k of Segment.left/right)
        private void Corners(Segment g, int i)
        {
            foreach (bool left in new[] { true, false })
            {
                List<tcPoint> side = left ? g.left : g.right;
                StairLib.Main.cornerConnectionTypes[] con = left ? g.leftConnections : g.rightConnections;
                for (int k = 1; k < side.Count - 1 && k < con.Length; k++)
                {
                    Color c = con[k] == 0 ? colBackground : new[] { Color.SteelBlue, Color.Orange, Color.MediumPurple }[(int)con[k] - 1];
                    d.AddCircle(side[k], 60, c, 1, layShape, Handle(MT.mmcCornerConnection, i, g.flight, (left ? "conL" : "conR") + k, 0, c));
                }
            }
        }

        // first-/first+ at the front of the first winder, last-/last+ at the back of the last one
        private void BalancedArrows(Sections sc, Segment g, int i)
        {
            List<Step> zone = sc.steps.Where(t => t.seg == i && (t.kind == Step.kinds.balanced || t.kind == Step.kinds.corner)).ToList();
            if (zone.Count == 0) return;
            Step f = zone.First(), l = zone.Last();
            tcPoint pf = Mid(f.frontLeft, f.frontRight), pl = Mid(l.backLeft, l.backRight);
            double df = Forward(f.frontRight, f.frontLeft), dl = Forward(l.backRight, l.backLeft);
            Arrow(pf, df + Math.PI, colArrowsBalancing, Handle(MT.mmcChangeSteps, i, g.flight, "first+", 0, colArrowsBalancing));
            Arrow(pf, df, colArrowsBalancing, Handle(MT.mmcChangeSteps, i, g.flight, "first-", 0, colArrowsBalancing));
            Arrow(pl, dl, colArrowsBalancing, Handle(MT.mmcChangeSteps, i, g.flight, "last+", 0, colArrowsBalancing));
            Arrow(pl, dl + Math.PI, colArrowsBalancing, Handle(MT.mmcChangeSteps, i, g.flight, "last-", 0, colArrowsBalancing));
        }

        // the moves of a landing between two flights, and its extensions (filled: can be extended,
        // background: click to take the extension back)
        private void Landing(List<Segment> segs, Segment g, int i, double w, double a, double b)
        {
            if (g.landingType <= 2 && i > 0 && i + 1 < segs.Count && segs[i - 1].landingType == 0 && segs[i + 1].landingType == 0)
            {
                Arrow(g.start, g.startDir + Math.PI, colArrowsLandings, Handle(MT.mmcChangeLandingPosition, i, -1, "landing-", 0, colArrowsLandings));
                Arrow(g.end, g.endDir, colArrowsLandings, Handle(MT.mmcChangeLandingPosition, i, -1, "landing+", 0, colArrowsLandings));
            }
            double h = w / 2;
            Extension(g, i, 1, g.extension1, Local(g, a - 200, g.type == 0 ? h / 2 : (b - w) / 2));
            if (g.type == 1) Extension(g, i, 2, g.extension2, Local(g, 200, b - h - 200));
        }

        private void Extension(Segment g, int i, int n, bool on, tcPoint p)
        {
            Color c = on ? colBackground : colArrowsLandings;
            string label = (n == 1 ? StairLib.Main.labelExtension1 : StairLib.Main.labelExtension2) + (on ? StairLib.Main.labelNegative : StairLib.Main.labelPositive);
            d.AddCircle(p, 80, c, 1, layShape, Handle(MT.mmcExtensionLanding, i, -1, label, 0, c), colArrowsLandings);
        }

        // fixed to a step (stepNo in the flight of its segment), to the top of a flight, or to the end
        // edge of a landing, where StairLib builds it
        private void ConnectionBeamHandle(Stair s, ConnectionBeam cb)
        {
            if (cb.Segment < 0 || cb.Segment >= s.shape.segments.Count) return;
            Segment g = s.shape.segments[cb.Segment];
            tcPoint p, q;
            if (cb.fixTo == ConnectionBeam.fixTo_Landing)
            {
                p = g.left.Last();
                q = g.right.Last();
            }
            else
            {
                if (g.flight < 0) return;
                int j = s.sections.flights[g.flight].firstStep + cb.stepNo;
                Step st = cb.fixTo == ConnectionBeam.fixTo_Stair ? TopStep(s.sections, g.flight) : j >= 0 && j < s.sections.steps.Count ? s.sections.steps[j] : null;
                if (st == null) return;
                p = cb.fixTo == ConnectionBeam.fixTo_Stair ? st.backLeft : Mid(st.frontLeft, st.backLeft);
                q = cb.fixTo == ConnectionBeam.fixTo_Stair ? st.backRight : Mid(st.frontRight, st.backRight);
            }
            double t = cb.Profile != null && cb.Profile.width > 0 ? cb.Profile.width : 80;
            Strip(Shift(p, q, t / 2), Shift(q, p, -t / 2), -t, Handle(MT.ConnectionBeam, cb.Segment, g.flight, cb.ID + "_cb", 0, colConnectionBeams), colConnectionBeams, "connectionbeam_contur");
        }

        // a marker at each place of the column, where StairLib builds it
        private void ColumnHandle(Stair s, Column col)
        {
            double x = col.Profile != null && col.Profile.width > 0 ? col.Profile.width / 2 : 50, y = col.Profile != null && col.Profile.height > 0 ? col.Profile.height / 2 : 50;
            foreach (tcPoint p in StairLib.Main.ColumnPlaces(s, col.Position))
            {
                List<tcPoint> sq = new List<tcPoint> { new tcPoint(p.x - x, p.y - y), new tcPoint(p.x + x, p.y - y), new tcPoint(p.x + x, p.y + y), new tcPoint(p.x - x, p.y + y) };
                Poly(sq, true, "columns_contur", Handle(MT.mmcColumn, -1, -1, col.ID + "_col", 0, colColumns), colColumns);
            }
        }

        #region helpers
        private MouseObject Handle(MT type, int seg, int fli, string label, double value, Color normal)
        {
            MouseObject m = new MouseObject { type = type, seg = seg, fli = fli, label = label, dimValue = value, normalColor = normal, Solid2dTransparency = normal.A };
            d.mouseObjects.Add(m);
            return m;
        }

        private tcPolyline Poly(List<tcPoint> pts, bool closed, string layer, MouseObject m, Color fill)
        {
            return d.AddPolyline(pts.Select(p => new tcVertex(p, 0)).ToList(), closed ? 1 : 0, fill.IsEmpty ? 0 : 1, layer, m, fill);
        }

        // a filled triangle with its base at p, pointing in dir
        private void Arrow(tcPoint p, double dir, Color c, MouseObject m)
        {
            Poly(new List<tcPoint> { p.Polar(dir, arrowSize), p.Polar(dir + Math.PI / 2, arrowSize / 2), p.Polar(dir - Math.PI / 2, arrowSize / 2) }, true, layShape, m, c);
        }

        // the rectangle on p->q, depth to its left (negative: to its right)
        private void Strip(tcPoint p, tcPoint q, double depth, MouseObject m, Color c, string layer)
        {
            double dir = Math.Atan2(q.y - p.y, q.x - p.x) + Math.PI / 2;
            Poly(new List<tcPoint> { p, q, q.Polar(dir, depth), p.Polar(dir, depth) }, true, layer, m, c);
        }

        // p moved by dist to the left of p->q
        private static tcPoint Shift(tcPoint p, tcPoint q, double dist)
        {
            return p.Polar(Math.Atan2(q.y - p.y, q.x - p.x) + Math.PI / 2, dist);
        }

        private static Step TopStep(Sections sc, int f)
        {
            Flight fl = sc.flights[f];
            return fl.steps > 0 ? sc.steps[fl.firstStep + fl.steps - 1] : null;
        }

        // the segment's plan point at (x along its start direction, y to the left), mirrored for a right turn
        private static tcPoint Local(Segment g, double x, double y)
        {
            if (g.turn < 0) y = -y;
            double c = Math.Cos(g.startDir), s = Math.Sin(g.startDir);
            return new tcPoint(g.start.x + x * c - y * s, g.start.y + x * s + y * c);
        }

        private static tcPoint Mid(tcPoint a, tcPoint b) { return new tcPoint((a.x + b.x) / 2, (a.y + b.y) / 2, a.z); }

        // the walking direction across an edge from its right to its left end
        private static double Forward(tcPoint right, tcPoint left) { return Math.Atan2(left.y - right.y, left.x - right.x) - Math.PI / 2; }

        #endregion
    }
}
