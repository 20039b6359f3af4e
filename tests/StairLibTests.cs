/*
 * Exercises Main through its public calls: saving and reopening projects, the undo/redo stack,
 * input validation and limits, and the geometry of straight, winding and landing stairs. Every
 * test starts from NewMain, a Main with a fresh project, then adds segments and dimensions before
 * reading results. The private helpers at the end compute polyline length, signed polygon area,
 * point-in-polygon and where a step edge crosses the walking line. This lets the geometry tests
 * check the steps independently of the library's own code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrawingLib;
using StairLib;
using Xunit;

namespace lorlarel.Tests
{
    public class StairLibTests
    {
        private static Main NewMain()
        {
            Main tcs = new Main();
            tcs.NewProject("1.0");
            return tcs;
        }

        [Fact]
        public void SavedProjectOpensWithItsStairsAndData()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            // This adds a second stair, index 1, which the setters below address by index.
            tcs.NewStair();
            tcs.SetStairData_stairName(1, "Keller");
            tcs.SetStairData_startPoint(1, 100, 200, -2600);
            tcs.SetStairDimensions_gh(1, 2600);
            ProjectData pd = tcs.GetProjectData();
            pd.projectname = "Haus";
            pd.street = "Weg 1";
            pd.date = new DateTime(2020, 5, 4);
            tcs.SetProjectData(pd);
            // GetTempFileName creates an empty file that FileSave writes into; the file is deleted
            // at the end of the test.
            string path = Path.GetTempFileName();
            tcs.FileSave(path);

            Main read = new Main();
            read.FileOpen(path);
            // Both stairs come back, and for each stair the name, start point, gh and segment
            // count match the saved Main.
            Assert.Equal(2, read.GetStairsCount());
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(tcs.GetStairData(i).stairName, read.GetStairData(i).stairName);
                Assert.Equal(tcs.GetStairData(i).startPoint.z, read.GetStairData(i).startPoint.z);
                Assert.Equal(tcs.GetStairData(i).startPoint.x, read.GetStairData(i).startPoint.x);
                Assert.Equal(tcs.GetStairDimensions(i).gh, read.GetStairDimensions(i).gh);
                Assert.Equal(tcs.GetSegmentsCount(i), read.GetSegmentsCount(i));
            }
            Assert.Equal("Keller", read.GetStairData(1).stairName);
            Assert.Equal("Haus", read.GetProjectData().projectname);
            Assert.Equal("Weg 1", read.GetProjectData().street);
            Assert.Equal(new DateTime(2020, 5, 4), read.GetProjectData().date);
            // After opening, project_clone holds exactly one state, so the edits made on tcs
            // before saving do not come back as undo states.
            Assert.Single(read.project_clone);

            File.WriteAllText(path, "no project");
            // Once the file is overwritten with plain text, FileOpen must fail with some
            // exception; the test does not pin its type.
            Assert.ThrowsAny<Exception>(() => read.FileOpen(path));
            File.Delete(path);
        }

        [Fact]
        public void UndoAndRedoAnEdit()
        {
            Main tcs = NewMain();
            // the profiles a new project receives belong to its first state: nothing to save yet
            tcs.SetProfileBeams(new Main.profile { nameDSTV = "X" }, -1, 0);
            Assert.Single(tcs.project_clone);
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 3000);
            // After the segment is added and l1 is set, the stack count is 2.
            Assert.Equal(2, tcs.GetUndoRedoStackCount());

            tcs.UndoRedo(-1);
            // One undo restores l1 to 2000, the value a fresh straight segment has, and leaves the
            // actual index below the count so a redo is possible.
            Assert.Equal(2000, tcs.GetDimensionValue(0, 0, "l1"));
            Assert.True(tcs.GetUndoRedoStackActual_ix() < tcs.GetUndoRedoStackCount());
            tcs.UndoRedo(1);
            Assert.Equal(3000, tcs.GetDimensionValue(0, 0, "l1"));
            // After redo the recalculated flight is 3000 long too, and the profile set at the
            // start is still there in the restored state.
            Assert.Equal(3000, tcs.project.stair.sections.flights[0].length, 6);
            Assert.Equal("X", tcs.GetProfileBeams(-1, 0).nameDSTV);
        }

        [Fact]
        public void UndoAfterRemovingTheOnlyStairGivesItBack()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.AddSegmentStraight();
            // as buttonRemoveStair_Click: the last stair is replaced by a new one
            tcs.RemoveActualStair();
            tcs.NewStair();
            tcs.SetProfileBeams(new Main.profile { nameDSTV = "X" }, -1, 0);

            // A single undo brings back the removed stair with its two segments; redo returns the
            // empty new stair with profile "X".
            tcs.UndoRedo(-1);
            Assert.Equal(1, tcs.GetStairsCount());
            Assert.Equal(2, tcs.GetSegmentsCount(-1));
            tcs.UndoRedo(1);
            Assert.Equal(0, tcs.GetSegmentsCount(-1));
            Assert.Equal("X", tcs.GetProfileBeams(-1, 0).nameDSTV);
        }

        [Fact]
        public void UnchangedDataStoresNoStateAndKeepsTheRedo()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 3000);
            // Only TotalEditingTime changes here, and writing back the unchanged project data must
            // not record a state.
            tcs.project.TotalEditingTime = TimeSpan.FromMinutes(5);
            tcs.SetProjectData(tcs.GetProjectData());
            // The undo goes back to l1 = 2000. The unchanged SetProjectData after it must not push
            // a state, because that would drop the redo entry and make the redo below fail.
            tcs.UndoRedo(-1);
            Assert.Equal(2000, tcs.GetDimensionValue(0, 0, "l1"));
            tcs.SetProjectData(tcs.GetProjectData());
            tcs.UndoRedo(1);
            Assert.Equal(3000, tcs.GetDimensionValue(0, 0, "l1"));
        }

        [Fact]
        public void EditsTheWindowMakesOnTheStairAreUndoSteps()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.SetStairConstructionType(1);
            tcs.SetDimensionValue(0, "l1", 3000);
            // as vdMouseDown adds a stair support, then UpdateViewLayout recalculates
            tcs.GetStair().connectionBeams.Add(new ConnectionBeam(tcs.GetProfileBeams(), 3, -1));
            tcs.RecalcStair(false);
            // top is the actual index after the support edit; after undo and redo it must equal
            // the stack count, so the redo reached the newest state without adding another.
            int top = tcs.GetUndoRedoStackActual_ix();

            tcs.UndoRedo(-1);
            // RecalcStair after each undo or redo must not record new states.
            tcs.RecalcStair(false);
            Assert.Equal(3000, tcs.GetDimensionValue(0, 0, "l1"));
            Assert.Empty(tcs.GetStair().connectionBeams);
            tcs.UndoRedo(1);
            tcs.RecalcStair(false);
            Assert.Single(tcs.GetStair().connectionBeams);
            Assert.Equal(top, tcs.GetUndoRedoStackCount());

            string path = Path.GetTempFileName();
            tcs.FileSave(path);
            Main read = new Main();
            read.FileOpen(path);
            read.RecalcStair(false);
            // A reopened project starts with an empty undo stack, even after RecalcStair.
            Assert.Equal(0, read.GetUndoRedoStackCount());
            File.Delete(path);
        }

        [Fact]
        public void ValidateAnswersForOverlap()
        {
            Main tcs = NewMain();
            double limit = 0;
            // For "ol", Validate answers 1 for non-numeric text and 2 for a negative value,
            // leaving limit at 0. It answers 3 for a value above the maximum and writes that
            // maximum, 100, to limit. It answers 0 for an accepted value and writes the value
            // itself.
            Assert.Equal(1, tcs.Validate("abc", "ol", ref limit));
            Assert.Equal(2, tcs.Validate("-5", "ol", ref limit));
            Assert.Equal(0, limit);
            Assert.Equal(3, tcs.Validate("500", "ol", ref limit));
            Assert.Equal(100, limit);
            Assert.Equal(0, tcs.Validate("25", "ol", ref limit));
            Assert.Equal(25, limit);
        }

        [Fact]
        public void StraightStairFollowsTheStrideRule()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 3000);
            // the last step lies at the upper floor: n rises, n treads of 3000 / n; 2 r + g nearest 630 at n = 14
            int best = Enumerable.Range(12, 12).OrderBy(n => Math.Abs(2 * 2800.0 / n + 3000.0 / n - 630)).First();
            Assert.Equal(14, best);
            Assert.Equal(best, tcs.project.stair.dimensions.rises_count);
            List<Step> steps = tcs.project.stair.sections.steps;
            Assert.Equal(best, steps.Count);
            for (int i = 0; i < steps.Count; i++)
            {
                // Step i's back edge lies (i + 1) goings from the start and its top (i + 1) rises
                // up, so the last step reaches x = 3000 and z = 2800.
                Assert.Equal(3000.0 / best * (i + 1), steps[i].backLeft.x, 6);
                Assert.Equal(2800.0 / best * (i + 1), steps[i].z, 6);
            }
        }

        [Fact]
        public void WindersLieInTheTurnWithEqualGoingsOnTheWalkingLine()
        {
            Main tcs = NewMain();
            tcs.AddSegmentBalancedLeft();
            tcs.SetDimensionValue(0, "l1", 1600);
            tcs.SetDimensionValue(0, "l2", 3000);
            // With the overlap ol set to 0, adjoining steps share edges, which the area comparison
            // below relies on.
            tcs.SetStairDimensions_ol(0);
            Segment seg = tcs.project.stair.shape.segments[0];
            List<Step> steps = tcs.project.stair.sections.steps;
            List<tcPoint> walk = tcs.project.stair.sections.walkingLine;
            // The equal going is the walking line length divided by the number of steps.
            double going = Length(walk) / steps.Count;
            for (int i = 0; i < steps.Count; i++)
            {
                Assert.All(steps[i].outline, p => Assert.True(Inside(seg.outline, p)));
                // The front edge of step i must cross the walking line exactly i goings from its
                // start.
                Assert.Equal(going * i, WalkParam(walk, steps[i].frontLeft, steps[i].frontRight), 6);
            }
            // Each step lies inside the outline and the step areas sum to the segment area within
            // 0.001, so the steps neither overlap nor leave gaps.
            Assert.Equal(Area(seg.outline), steps.Sum(t => Area(t.outline)), 3);
            Assert.Contains(steps, t => t.kind == Step.kinds.corner);
            Assert.Contains(steps, t => t.kind == Step.kinds.balanced);
        }

        [Fact]
        public void LandingSplitsTheStairIntoTwoFlights()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.AddSegmentLandingLeft(1);
            tcs.AddSegmentStraight();
            Assert.Equal(2, tcs.GetStairSectionsCount());
            int rises = tcs.project.stair.dimensions.rises_count;
            // The two flights together hold one step fewer than the rise count.
            Assert.Equal(rises - 1, tcs.GetStairSectionstepsCount(0) + tcs.GetStairSectionstepsCount(1));
            Step landing = tcs.project.stair.sections.steps.Single(t => t.kind == Step.kinds.landing);
            // The landing's level is one above the step count of the first flight.
            Assert.Equal(tcs.GetStairSectionstepsCount(0) + 1, landing.level);
            // After the left landing, the third segment ends pointing at π/2, a quarter turn.
            Assert.Equal(Math.PI / 2, tcs.project.stair.shape.segments[2].endDir, 6);
        }

        [Fact]
        public void RiseCountsOutsideTheRiseLimitsAreRefused()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            // Rise counts of 5 and 40 are refused for this stair, while 16 is accepted.
            Assert.False(tcs.CheckMinAndMaxRises(5));
            Assert.False(tcs.CheckMinAndMaxRises(40));
            Assert.True(tcs.CheckMinAndMaxRises(16));
        }

        [Fact]
        public void RotatingASingleStepTurnsItsRiser()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.AddSegmentLandingLeft(1);
            tcs.AddSegmentStraight();
            // MainWindow.MouseDown: a click on step 2 of flight 1, the dialog answers 10°
            double memory = 0;
            // A 10 degree rotation is given for step "2" of flight 1 under Main.reservedSegSteps,
            // and the call returns true before the value is read back.
            Assert.True(tcs.ReceiveDimensions(1, Main.reservedSegSteps, "2", 0, 10, ref memory, false, false, true));
            Assert.Equal(10, tcs.GetDimensionValue(1, Main.reservedSegSteps, "2"));
            Sections sc = tcs.project.stair.sections;
            // the front edge against the back edge, right to left
            Func<int, double> turn = i =>
            {
                Step t = sc.steps[i];
                double fx = t.frontLeft.x - t.frontRight.x, fy = t.frontLeft.y - t.frontRight.y, bx = t.backLeft.x - t.backRight.x, by = t.backLeft.y - t.backRight.y;
                // atan2 of the cross and dot products of the back and front edge vectors gives the
                // signed angle between them; parallel edges give 0.
                return Math.Atan2(bx * fy - by * fx, bx * fx + by * fy);
            };
            // Only the edited step turns by 10° (about 0.1745 rad), while step 2 of flight 0 keeps
            // its parallel edges.
            Assert.Equal(10 * Math.PI / 180, turn(sc.flights[1].firstStep + 2), 6);
            Assert.Equal(0, turn(sc.flights[0].firstStep + 2), 6);
        }

        [Fact]
        public void SideDimensionsAreRefusedBelowTheirLegsMinimum()
        {
            Main tcs = NewMain();
            tcs.AddSegmentStraight();
            tcs.AddSegmentBalancedLeft();
            // the input dialog's minimum for the sides of a flight and of a left turn (inner: left)
            Assert.Equal(100, tcs.GetMinimumInputValue(0, 0, "dim_l1"));
            Assert.Equal(1000, tcs.GetMinimumInputValue(1, 0, "dim_r2"));
            Assert.Equal(0, tcs.GetMinimumInputValue(1, 0, "dim_l2"));
        }

        /// <summary>
        /// Sums the 2D distances between consecutive points, giving 0 for fewer than two points.
        /// </summary>
        private static double Length(List<tcPoint> l)
        {
            double s = 0;
            for (int i = 1; i < l.Count; i++) s += l[i - 1].Distance2D(l[i]);
            return s;
        }

        /// <summary>
        /// Uses the shoelace formula, wrapping from the last point back to the first; the result is
        /// positive for counterclockwise order.
        /// </summary>
        private static double Area(List<tcPoint> l)
        {
            double a = 0;
            for (int i = 0; i < l.Count; i++) a += l[i].x * l[(i + 1) % l.Count].y - l[(i + 1) % l.Count].x * l[i].y;
            return a / 2;
        }

        // inside the polygon or on its edge
        private static bool Inside(List<tcPoint> poly, tcPoint p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                tcPoint a = poly[j], b = poly[i];
                // A point on an edge, where a-p plus p-b equals a-b within 1e-6, counts as inside
                // at once. Otherwise each edge that straddles p's y with its crossing right of p
                // toggles inside, as in ray casting.
                if (Math.Abs(a.Distance2D(p) + p.Distance2D(b) - a.Distance2D(b)) < 1e-6) return true;
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (b.x - a.x) * (p.y - a.y) / (b.y - a.y)) inside = !inside;
            }
            return inside;
        }

        // arc length along the walking line where the edge a-b crosses it
        private static double WalkParam(List<tcPoint> walk, tcPoint a, tcPoint b)
        {
            double s = 0;
            for (int i = 1; i < walk.Count; i++)
            {
                tcPoint c = walk[i - 1], d = walk[i];
                double den = (b.x - a.x) * (d.y - c.y) - (b.y - a.y) * (d.x - c.x);
                double u = ((c.x - a.x) * (b.y - a.y) - (c.y - a.y) * (b.x - a.x)) / den;
                double v = ((c.x - a.x) * (d.y - c.y) - (c.y - a.y) * (d.x - c.x)) / den;
                if (Math.Abs(den) > 1e-9 && u >= -1e-9 && u <= 1 + 1e-9 && v >= -1e-9 && v <= 1 + 1e-9) return s + u * c.Distance2D(d);
                s += c.Distance2D(d);
            }
            return double.NaN;
        }
    }
}
