/*
 * Builds stairs through StairLib.Main the way the menu buttons do, redraws them with
 * Construction.Main, and checks the plan drawing in con.d. The checks cover: one tread fill per
 * step in its kind's colour, inside its segment; the l1 handle following an edit; column markers
 * standing over the column members for each position; and a step-profile click on a landing not
 * changing the stair. OneTurnBalanced and OneTurnLanding build the two stairs, L1 finds the l1
 * dimension with its handle, and Inside tests points against the segment outline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DrawingLib;
using StairLib;
using Xunit;

namespace lorlarel.Tests
{
    public class ConstructionTests
    {
        // as MainWindow.Menu buttonTypeOneTurnBalanced_Click builds it
        private static StairLib.Main OneTurnBalanced()
        {
            StairLib.Main tcs = new StairLib.Main();
            tcs.NewProject("1.0");
            tcs.AddSegmentBalancedLeft();
            tcs.SetDimensionValue(0, "l1", 1600);
            tcs.SetDimensionValue(0, "l2", 3000);
            return tcs;
        }

        // as MainWindow.Menu buttonTypeOneTurnLanding_Click builds it (left turn)
        private static StairLib.Main OneTurnLanding()
        {
            StairLib.Main tcs = new StairLib.Main();
            tcs.NewProject("1.0");
            tcs.AddSegmentStraight();
            tcs.AddSegmentLandingLeft(1);
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 2000);
            return tcs;
        }

        [Fact]
        public void OneTurnBalancedPlanHasATreadPerStepInsideTheSegmentInItsKindsColour()
        {
            StairLib.Main tcs = OneTurnBalanced();
            Construction.Main con = new Construction.Main();
            // Odd, distinct colours, so tread fills can be told from every other fill.
            // UpdateColors takes them in the order rect, bal, corner.
            Color bal = Color.FromArgb(255, 1, 2, 3), rect = Color.FromArgb(255, 4, 5, 6), corner = Color.FromArgb(255, 7, 8, 9);
            con.UpdateColors(Color.LightBlue, Color.LightGray, Color.Plum, rect, bal, corner, Color.Red, Color.Blue, Color.White, Color.LightSteelBlue, Color.LightSteelBlue);
            con.Redraw(tcs);

            Stair s = tcs.GetStair();
            List<tcPoint> seg = s.shape.segments[0].outline;
            // Treads are picked by an opaque fill in one of the three tread colours.
            List<tcPolyline> treads = con.d.polylines.Where(p => p.fill && p.fillColor.A == 255 && (p.fillColor == bal || p.fillColor == rect || p.fillColor == corner)).ToList();
            Assert.Equal(s.sections.steps.Count, treads.Count);
            Assert.Equal(s.sections.flights[0].steps, treads.Count);
            foreach (Step st in s.sections.steps)
            {
                // Each step must match exactly one tread: the same vertex count, and every vertex
                // within 1e-6 (sum of the x and y gaps). Single fails on no match and on two.
                tcPolyline pl = treads.Single(p => p.vertexlist.Count == st.outline.Count && p.vertexlist.Zip(st.outline, (v, q) => Math.Abs(v.x - q.x) + Math.Abs(v.y - q.y)).Max() < 1e-6);
                Assert.Equal(st.kind == Step.kinds.balanced ? bal : st.kind == Step.kinds.corner ? corner : rect, pl.fillColor);
                Assert.All(pl.vertexlist, v => Assert.True(Inside(v.x, v.y, seg)));
            }
            // A balanced turn must give at least four balanced treads, not just the corner ones.
            Assert.True(treads.Count(p => p.fillColor == bal) >= 4);
        }

        [Fact]
        public void LegHandleShowsTheLengthAndFollowsAnEdit()
        {
            StairLib.Main tcs = OneTurnBalanced();
            Construction.Main con = new Construction.Main();
            con.Redraw(tcs);
            // Both the handle's value and the drawn length must equal l1, to six decimal places.
            Assert.Equal(1600, L1(con).mouseObject.dimValue, 6);
            Assert.Equal(1600, L1(con).p1.Distance2D(L1(con).p2), 6);

            tcs.SetDimensionValue(0, "l1", 2000);
            con.Redraw(tcs);
            Assert.Equal(2000, L1(con).mouseObject.dimValue, 6);
            Assert.Equal(2000, L1(con).p1.Distance2D(L1(con).p2), 6);
            // A second redraw must not leave a duplicate l1 handle behind.
            Assert.Single(con.d.mouseObjects, m => m.label == "l1");
        }

        [Fact]
        public void ColumnsStandUnderTheirMarkersWhereTheirPositionsSay()
        {
            StairLib.Main tcs = OneTurnLanding();
            tcs.SetStairConstructionType(1);
            // MainWindow.DrawingAndTools activateColumns_Click, then switchColumnPosition's cycle (MainWindow.MouseDown)
            Column col = new Column(tcs.GetProfileBeams(-1, -1), PositionType.ColumnAndreaAndFinalLanding);
            tcs.GetStair().columns.Add(col);
            Segment landing = tcs.GetStair().shape.segments[1];
            // corner is the second point of the landing's right side. middle is the average of the
            // outline's vertices; for a square outline that is its centre.
            tcPoint corner = landing.right[1], middle = new tcPoint(landing.outline.Average(p => p.x), landing.outline.Average(p => p.y));
            PositionType[] cycle = { PositionType.ColumnAndreaAndFinalLanding, PositionType.FinalLanding, PositionType.CornerAndreaTop, PositionType.CornerAndreaBottom, PositionType.InitialLanding };
            // expected[i] lists where columns stand for cycle[i], in the order the members and
            // markers must come.
            tcPoint[][] expected = { new[] { corner, middle }, new[] { middle }, new[] { corner }, new[] { corner }, new[] { middle } };
            for (int i = 0; i < cycle.Length; i++)
            {
                col.Position = cycle[i];
                // Recalculated and redrawn from a new Construction.Main for each position, so the
                // members and markers come from that position alone.
                tcs.RecalcStair(false);
                Construction.Main con = new Construction.Main();
                con.Redraw(tcs);
                // Column members are told by their title prefix, and ki is taken as the column's
                // foot point.
                List<tcPoint> members = tcs.GetVolumeData().memberLocations.Where(l => l.title.StartsWith("column")).Select(l => l.ki).ToList();
                List<tcPolyline> markers = con.d.polylines.Where(pl => pl.mouseObject != null && pl.mouseObject.type == MouseObject.mouseType.mmcColumn).ToList();
                Assert.Equal(expected[i].Length, members.Count);
                Assert.Equal(expected[i].Length, markers.Count);
                for (int k = 0; k < members.Count; k++)
                {
                    Assert.Equal(0, members[k].Distance2D(expected[i][k]), 6);
                    // A marker's centre is the average of its vertices, and it must lie over the
                    // k-th member.
                    Assert.Equal(0, members[k].Distance2D(new tcPoint(markers[k].vertexlist.Average(v => v.x), markers[k].vertexlist.Average(v => v.y))), 6);
                }
            }
        }

        [Fact]
        public void StepProfileClickOnALandingLeavesTheStair()
        {
            StairLib.Main tcs = OneTurnLanding();
            Construction.Main con = new Construction.Main();
            con.Redraw(tcs);
            // The undo count before the click; an unchanged count afterwards means nothing was
            // recorded.
            int states = tcs.GetUndoRedoStackCount();
            // MainWindow.MouseDown togglebuttonStep0: a click on the landing's segment handle
            MouseObject m = con.d.mouseObjects.Single(o => o.type == MouseObject.mouseType.mmcDimension && o.seg == 1);
            tcs.SetProfileSteps(m.fli, new StairLib.Main.profile { type = VolumeLib.profileTypes.step_aux });
            Assert.Equal(states, tcs.GetUndoRedoStackCount());
            Assert.Empty(tcs.GetStair().profileSteps);
        }

        private static tcDimension L1(Construction.Main con)
        {
            // Single also fails if l1 is drawn twice on segment 0.
            tcDimension dim = con.d.dimensions.Single(x => x.label == "l1" && x.seg == 0);
            Assert.Contains(dim.mouseObject, con.d.mouseObjects);
            Assert.Equal(MouseObject.mouseType.mmcDoubleDimension, dim.mouseObject.type);
            return dim;
        }

        // inside the polygon or on its border
        private static bool Inside(double x, double y, List<tcPoint> poly)
        {
            bool inside = false;
            // j trails i, starting at the last vertex, so the closing edge from the last point
            // back to the first is tested too.
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                tcPoint a = poly[j], b = poly[i];
                // t is the point's projection onto edge a-b, clamped to 0..1, so a + t(b - a) is
                // the nearest point of the edge. For a zero-length edge t is NaN and the border
                // test below fails.
                double dx = b.x - a.x, dy = b.y - a.y, t = Math.Max(0, Math.Min(1, ((x - a.x) * dx + (y - a.y) * dy) / (dx * dx + dy * dy)));
                if (Math.Abs(a.x + t * dx - x) + Math.Abs(a.y + t * dy - y) < 1e-3) return true;
                // Ray casting: each edge that crosses the horizontal through y to the right of x
                // flips the result. For the square (0,0),(10,0),(10,10),(0,10) and the point
                // (5,5), only the edge at x 10 counts, so the point is inside. Horizontal edges
                // never pass the first test, so dy is never zero here.
                if ((a.y > y) != (b.y > y) && x < a.x + (y - a.y) * dx / dy) inside = !inside;
            }
            return inside;
        }
    }
}
