/*
 * Turns a stair's list of segments into plan polylines, flights, a rise count and the individual
 * steps, and writes the results into the segments and the stair's sections. CalcSegments lays the
 * segments out one after another. Items groups consecutive segments into flights and landing
 * groups. Each rise count allowed by minRise and maxRise is then solved by spreading treads over
 * the flights in proportion to walking length; the candidates are ranked, and FlightSteps cuts
 * each flight into treads along its walking line. The editing methods change project.stair and
 * call Changed, while ReceiveDimensions recalculates at once in order to compare before and after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawingLib;

namespace StairLib
{
    /// <summary>
    /// The stair's geometry: segments and their dimensions, rises, flights, steps, winders, landings.
    /// The result is stored in the stair (Segment's computed fields, Stair.sections) for every view.
    /// </summary>
    public partial class Main
    {
        // the stride rule: 2 rises + 1 going
        public const double stride = 630;

        // the parts (beams or stringers, step mounts, columns, connection beams) from the geometry
        partial void CalcParts(Stair s);

        public void RecalcStair(bool allStairs)
        {
            // With allStairs set, every stair in the project is recalculated; otherwise only the
            // current one, and nothing when there is none.
            if (allStairs) project.stairs.ForEach(Calc);
            else if (project.stair != null) Calc(project.stair);
            // the window's own edits on the stair become an undo step here; an unchanged state is not stored
            StoreOnStack(false);
        }

        private void Calc(Stair s)
        {
            // CalcGeometry rebuilds the sections before CalcParts runs on the same stair, so the
            // parts step sees this pass's flights and steps.
            CalcGeometry(s);
            CalcParts(s);
        }

        #region segments
        /// <summary>
        /// Always reads the current stair, with no range check: an index outside the list throws
        /// from List.
        /// </summary>
        private Segment Seg(int seg) { return project.stair.shape.segments[seg]; }

        /// <summary>
        /// type 0 is straight and 1 is turning, with turn +1 to the left and -1 to the right; a
        /// landingType above 0 makes the segment part of a landing group in Items. Arrow winders
        /// default to firstLast balancing.
        /// </summary>
        private void AddSegment(int type, int turn, int landingType, bool arrow, double l1, double l2)
        {
            Segment g = new Segment { type = type, turn = turn, landingType = landingType, arrow = arrow, l1 = l1, l2 = l2 };
            if (arrow) g.balancingMode = (int)Stair.balancingTypes.firstLast;
            project.stair.shape.segments.Add(g);
            Changed();
        }

        /// <summary>
        /// l2 does not matter for a straight segment, because Leg2 returns 0 for type 0.
        /// </summary>
        public void AddSegmentStraight() { AddSegment(0, 0, 0, false, 2000, 0); }
        public void AddSegmentBalancedLeft() { AddSegment(1, 1, 0, false, 2000, 2000); }
        public void AddSegmentBalancedRight() { AddSegment(1, -1, 0, false, 2000, 2000); }
        /// <summary>
        /// An arrow's second leg is left at 0 because Leg2 always returns the width for arrows.
        /// </summary>
        public void AddSegmentArrowLeft() { AddSegment(1, 1, 0, true, 2000, 0); }
        public void AddSegmentArrowRight() { AddSegment(1, -1, 0, true, 2000, 0); }
        // n 1: flat landing, 2: one rise above the landing before it
        public void AddSegmentLandingLeft(int n) { AddSegment(1, 1, n, false, 0, 0); }
        /// <summary>
        /// Legs of 0 are raised to the stair width by Leg1 and Leg2 for landings.
        /// </summary>
        public void AddSegmentLandingStraight(int n) { AddSegment(0, 0, n, false, 0, 0); }
        public void AddSegmentLandingRight(int n) { AddSegment(1, -1, n, false, 0, 0); }
        // type 0: ceiling, 1: ceiling like a landing
        public void AddSegmentCeilingLeft(int type) { AddSegment(1, 1, 3 + type, false, 0, 0); }
        public void AddSegmentCeilingStraight(int type) { AddSegment(0, 0, 3 + type, false, 0, 0); }
        public void AddSegmentCeilingRight(int type) { AddSegment(1, -1, 3 + type, false, 0, 0); }

        public void DeleteAllSegments()
        {
            project.stair.shape.segments.Clear();
            // The per-flight step counts are cleared as well, since they are indexed by flight and
            // no flights remain.
            project.stair.dimensions.flightSteps.Clear();
            Changed();
        }

        public void DeleteLastSegment()
        {
            List<Segment> l = project.stair.shape.segments;
            // No-op on an empty list; flightSteps is kept.
            if (l.Count == 0) return;
            l.RemoveAt(l.Count - 1);
            Changed();
        }

        public int GetSegmentsCount(int stairIx = -1) { return GetStair(stairIx).shape.segments.Count; }
        public int GetSegmentType(int seg) { return Seg(seg).type; }
        public int GetSegmentLandingType(int seg) { return Seg(seg).landingType; }

        public void SetStairInitialDirection(double rad)
        {
            project.stair.shape.initialDirection = rad;
            Changed();
        }

        /// <summary>
        /// Calls Changed after every edit, so each setter below counts as a change even when it
        /// writes the same value.
        /// </summary>
        private void EditSeg(int seg, Action<Segment> a)
        {
            a(Seg(seg));
            Changed();
        }

        public void SetSegmentOuterCorner(int seg, cornerTypes t) { EditSeg(seg, g => g.outerCorner = t); }
        public void SetSegmentInnerCorner(int seg, cornerTypes t) { EditSeg(seg, g => g.innerCorner = t); }
        public void SetSegmentLeftCornerConnection(int seg, int k, cornerConnectionTypes t) { EditSeg(seg, g => g.leftConnections[k] = t); }
        public void SetSegmentRightCornerConnection(int seg, int k, cornerConnectionTypes t) { EditSeg(seg, g => g.rightConnections[k] = t); }
        /// <summary>
        /// n == 1 sets extension1 and any other n sets extension2. An extension adds half the width
        /// to that leg of a landing in Leg1 and Leg2.
        /// </summary>
        public void SetLandingExtension(int seg, int n) { EditSeg(seg, g => { if (n == 1) g.extension1 = true; else g.extension2 = true; }); }
        public void ResetLandingExtension(int seg, int n) { EditSeg(seg, g => { if (n == 1) g.extension1 = false; else g.extension2 = false; }); }
        public int GetBalancedStepsBeforeCorner(int seg) { return Seg(seg).stepsBeforeCorner; }
        public int GetBalancedStepsAfterCorner(int seg) { return Seg(seg).stepsAfterCorner; }
        /// <summary>
        /// Negative counts are stored as 0.
        /// </summary>
        public void SetBalancedStepsBeforeCorner(int seg, int n) { EditSeg(seg, g => g.stepsBeforeCorner = Math.Max(0, n)); }
        public void SetBalancedStepsAfterCorner(int seg, int n) { EditSeg(seg, g => g.stepsAfterCorner = Math.Max(0, n)); }

        // step (equal): the step of the flight up to which the winders are spread evenly on both sides
        public void SetSegmentBalancingMode(int fli, int seg, int mode, int step = -1)
        {
            EditSeg(seg, g =>
            {
                g.balancingMode = mode;
                g.equalStep = step;
                // backToCorner also resets the corner rotation and puts three steps on each side
                // of the corner. A step of -1 leaves equalStep unused, because FlightSteps only
                // reads it when it is 0 or more.
                if (mode == (int)Stair.balancingTypes.backToCorner)
                {
                    g.rotation = 0;
                    g.stepsBeforeCorner = g.stepsAfterCorner = 3;
                }
            });
        }

        // moves a landing one going up (more steps before it) or down, between its neighbours
        public void MoveLandingUp(int seg) { MoveLanding(seg, 1); }
        public void MoveLandingDown(int seg) { MoveLanding(seg, -1); }

        private void MoveLanding(int seg, int dir)
        {
            List<Segment> l = project.stair.shape.segments;
            // Works only between two neighbours, neither of which is a landing; a landing at
            // either end of the list is not moved.
            if (seg < 1 || seg + 1 >= l.Count || l[seg - 1].landingType > 0 || l[seg + 1].landingType > 0) return;
            Segment prev = l[seg - 1], next = l[seg + 1];
            // The shift is one going of the previous segment's flight from the last calculation,
            // signed by dir.
            double w = project.stair.dimensions.width, g = project.stair.sections.flights[prev.flight].going * dir;
            double p = (prev.type == 0 ? Leg1(prev, w) : Leg2(prev, w)) + g, n = Leg1(next, w) - g;
            // Refused when either leg would drop below 100 when both neighbours are straight, and
            // below the width otherwise. Example: w 900, going 250, straight prev leg 2000, next
            // l1 1500, dir 1 gives p 2250 and n 1250, which is accepted.
            if (Math.Min(p, n) < (next.type == 0 && prev.type == 0 ? 100 : w)) return;
            // A straight segment ends on l1 and a turning one on l2, so the leg that touches the
            // landing grows.
            if (prev.type == 0) prev.l1 = p; else prev.l2 = p;
            next.l1 = n;
            Changed();
        }
        #endregion

        #region dimensions by label
        // labels: "l1", "l2" (the legs), labelWidth(2) (the stair's width), labelRotation (corner
        // step, degrees), labelLastStepGoing, "dim_l1" … "dim_r2" (left/right side of leg 1/2),
        // any other label is kept per segment; seg reservedSegSteps keeps values per step (label: its
        // number in flight fli; the value turns its riser, degrees)
        public double GetDimensionValue(int fli, int seg, string label)
        {
            Stair s = project.stair;
            double w = s.dimensions.width;
            // The width and lastStepGoing labels are checked before seg is used, so they work with
            // any segment index.
            if (label == labelWidth || label == labelWidth2) return w;
            if (label == labelLastStepGoing) return s.dimensions.lastStepGoing;
            // Per-step values are keyed as flight and label joined by an underscore; for example,
            // fli 1 and label 4 read key 1_4. A missing key reads 0.
            if (seg == reservedSegSteps) return s.stepValues.TryGetValue(fli + "_" + label, out double v) ? v : 0;
            Segment g = Seg(seg);
            if (label == "l1") return Leg1(g, w);
            if (label == "l2") return Leg2(g, w);
            if (label == labelRotation) return g.rotation;
            if (label.StartsWith("dim_")) return SideLength(g, label, w);
            // A label this segment has never stored falls back to PartDefault.
            return g.values.TryGetValue(label, out double x) ? x : PartDefault(s, label);
        }

        public void SetDimensionValue(int seg, string label, double value)
        {
            SetValue(seg, label, value);
            Changed();
        }

        /// <summary>
        /// For the steps row, the label must already be the composed flight_label key:
        /// ReceiveDimensions builds it, but SetDimensionValue passes the label through unchanged. A
        /// dim_ label is turned into a leg change by the difference from the current side length.
        /// Example: inner side of leg 1 at 1100 with w 900, set to 1300, adds 200 to the leg.
        /// </summary>
        private void SetValue(int seg, string label, double value)
        {
            Stair s = project.stair;
            if (label == labelWidth || label == labelWidth2) s.dimensions.width = value;
            else if (label == labelLastStepGoing) s.dimensions.lastStepGoing = value;
            else if (seg == reservedSegSteps) s.stepValues[label] = value;
            else if (label == "l1" || label == "l2") SetLeg(Seg(seg), label == "l2", value, s.dimensions.width);
            else if (label == labelRotation) Seg(seg).rotation = value;
            else if (label.StartsWith("dim_")) AddToLeg(Seg(seg), label, value - SideLength(Seg(seg), label, s.dimensions.width), s.dimensions.width);
            else Seg(seg).values[label] = value;
        }

        /// <summary>
        /// A label without an entry counts as automatic.
        /// </summary>
        public bool GetDimensionAuto(int seg, string label) { return !Seg(seg).autos.TryGetValue(label, out bool b) || b; }

        /// <summary>
        /// For a leg, the minimum is 100 on a plain straight segment and the width otherwise. For a
        /// side, the leg's minimum is reduced by how much longer the leg is than that side.
        /// Example: turning segment, w 900, inner side gives 900 − 900 = 0; an outer side keeps
        /// 900.
        /// </summary>
        public double GetMinimumInputValue(int seg, int fli, string label)
        {
            if (label == labelWidth || label == labelWidth2) return 400;
            if (label == labelRotation) return -45;
            // a side "dim_…": the minimum of its leg ("l1"/"l2"), less what the leg is longer (the width on an inner side)
            if (seg >= 0 && seg < project.stair.shape.segments.Count && (label == "l1" || label == "l2" || label.StartsWith("dim_")))
                return (Seg(seg).type == 0 && Seg(seg).landingType == 0 ? 100 : project.stair.dimensions.width) - (label.StartsWith("dim_") ? GetDimensionValue(fli, seg, "l" + label.Last()) - GetDimensionValue(fli, seg, label) : 0);
            return 0;
        }

        public double GetMaximumInputValue(int seg, int fli, string label)
        {
            if (label == labelWidth || label == labelWidth2) return 3000;
            if (label == labelRotation) return 45;
            if (label == "l1" || label == "l2" || label.StartsWith("dim_")) return 50000;
            return 10000;
        }

        /// <summary>
        /// The input dialog's answer: input replaces the value (for dim_… labels the change from
        /// dimension, the value the dialog showed, goes to the leg); memory gets the value before.
        /// The check boxes: labelCuvette(2) box 2 automatic; labelLastStepGoing the going type 1 or 2;
        /// labelDistanceConcrete0 box 1 automatic. True when the stair changed.
        /// </summary>
        public bool ReceiveDimensions(int fli, int seg, string label, double dimension, double input, ref double memory, bool checkbox1IsChecked, bool checkbox2IsChecked, bool storeOnStack)
        {
            // memory receives the value before the edit, so the caller can restore or display it.
            Stair s = project.stair;
            memory = GetDimensionValue(fli, seg, label);
            // Produces a text snapshot of the check box states, so that toggling a box alone also
            // counts as a change.
            Func<string> boxes = () => (seg >= 0 && (label == labelCuvette || label == labelCuvette2) ? GetDimensionAuto(seg, label) + " " : "") + s.dimensions.lastStepGoingType + s.dimensions.construction[s.dimensions.con_ix].auto[0];
            string before = boxes();
            // A side label takes the change from the value the dialog showed, not from the
            // recomputed side, and adds it to the leg.
            if (label.StartsWith("dim_")) AddToLeg(Seg(seg), label, input - dimension, s.dimensions.width);
            else SetValue(seg, seg == reservedSegSteps ? fli + "_" + label : label, input);
            if (label == labelCuvette || label == labelCuvette2) Seg(seg).autos[label] = checkbox2IsChecked;
            else if (label == labelLastStepGoing) s.dimensions.lastStepGoingType = checkbox1IsChecked ? 1 : checkbox2IsChecked ? 2 : 0;
            else if (label == labelDistanceConcrete0 && seg == firstSeg) s.dimensions.construction[s.dimensions.con_ix].auto[0] = checkbox1IsChecked;
            // The comparison happens after recalculation and reads through Leg1 and Leg2. Example:
            // a turning leg with w 900 changed from 800 to 700 still reads 900, so it does not
            // count as changed.
            Calc(s);
            bool changed = GetDimensionValue(fli, seg, label) != memory || boxes() != before;
            // Only a real change, and only when asked, becomes an undo step.
            if (storeOnStack && changed) StoreOnStack(false);
            return changed;
        }

        // "dim_l2": the left side of leg 2
        private static double SideLength(Segment g, string label, double w)
        {
            // label[4] is the l or r after dim_. A side is outer on a straight segment, or when it
            // lies away from the turn, so the right side is outer on a left turn. Example: left
            // turn, leg 1 at 2000, w 900: dim_l1 is 1100 and dim_r1 is 2000.
            bool leg2 = label.EndsWith("2"), outer = g.turn == 0 || (label[4] == 'r') == (g.turn > 0);
            return (leg2 ? Leg2(g, w) : Leg1(g, w)) - (outer ? 0 : w);
        }

        private static void AddToLeg(Segment g, string label, double delta, double w)
        {
            bool leg2 = label.EndsWith("2");
            SetLeg(g, leg2, (leg2 ? Leg2(g, w) : Leg1(g, w)) + delta, w);
        }

        // value: the leg as Leg1/Leg2 give it (a landing's extension included)
        private static void SetLeg(Segment g, bool leg2, double value, double w)
        {
            // The extension is taken off again so that Leg1 or Leg2 reads back exactly value; the
            // minimum clamping in those methods is not undone.
            if (leg2) g.l2 = value - (g.landingType > 0 && g.extension2 ? w / 2 : 0);
            else g.l1 = value - (g.landingType > 0 && g.extension1 ? w / 2 : 0);
        }
        #endregion

        #region rises and flights
        // a rise count is allowed when its rise lies within minRise … maxRise and every flight keeps a step
        public bool CheckMinAndMaxRises(int n)
        {
            Stair s = project.stair;
            // Guards the division below against zero and negative counts.
            if (n < 1) return false;
            // Example: gh 2800 with n 16 gives a rise of 175.
            double r = s.dimensions.gh / n;
            // Requiring at least one tread per flight matches Distribute, which returns null when
            // fewer treads remain than automatic flights.
            return r >= minRise - Lib.eps && r <= maxRise + Lib.eps && Treads(s, n) >= s.sections.flights.Count;
        }

        public int GetStairSectionsCount(int stairIx = -1) { return GetStair(stairIx).sections.flights.Count; }
        public int GetStairSectionstepsCount(int flight) { return project.stair.sections.flights[flight].steps; }
        public bool GetStairSectionStepsAuto(int flight) { return project.stair.sections.flights[flight].auto; }
        public Flight GetStairFlightDimensions(int stairIx, int flight) { return GetStair(stairIx).sections.flights[flight]; }

        // n < 0: automatic
        public void SetStairSectionstepsCount(int n, int flight)
        {
            List<int> l = project.stair.dimensions.flightSteps;
            while (l.Count <= flight) l.Add(-1);
            // Missing flight entries are padded with -1, meaning automatic. A count of 0 is stored
            // as 1, and any negative number as -1.
            l[flight] = n < 0 ? -1 : Math.Max(1, n);
            Changed();
        }

        // the segment's own flight decides (fli is the handle's)
        public bool IsSegementFirstOfFlight(int fli, int seg, int stairIx)
        {
            // Uses the segment's own flight from the last calculation. Landing segments keep -1
            // from CalcSegments and answer false.
            Segment g = GetStair(stairIx).shape.segments[seg];
            return g.flight >= 0 && GetStair(stairIx).sections.flights[g.flight].firstSeg == seg;
        }

        public bool IsSegementLastOfFlight(int fli, int seg, int stairIx)
        {
            Segment g = GetStair(stairIx).shape.segments[seg];
            return g.flight >= 0 && GetStair(stairIx).sections.flights[g.flight].lastSeg == seg;
        }

        public bool IsSegementsCornerStepFirstOrLast(int fli, int seg, int stairIx)
        {
            Sections sc = GetStair(stairIx).sections;
            Step c = sc.steps.Find(t => t.seg == seg && t.kind == Step.kinds.corner);
            // A segment without a corner step answers true.
            if (c == null) return true;
            Flight f = sc.flights[c.flight];
            int i = sc.steps.IndexOf(c);
            // True when the corner step is the first or the last tread of its flight.
            return i == f.firstStep || i == f.firstStep + f.steps - 1;
        }

        public bool IsSegementCandidateForHalfTurned(int fli, int seg, int stairIx)
        {
            Segment g = GetStair(stairIx).shape.segments[seg];
            return g.type == 1 && g.landingType == 0 && !g.arrow && g.balancingMode != (int)Stair.balancingTypes.halfTurn;
        }

        public bool IsSegementsCornerStepModified(int fli, int seg, int stairIx)
        {
            Segment g = GetStair(stairIx).shape.segments[seg];
            // A turn counts as modified when its balancing is anything other than backToCorner, or
            // when it has a corner rotation.
            return g.type == 1 && g.landingType == 0 && (g.balancingMode != (int)Stair.balancingTypes.backToCorner || g.rotation != 0);
        }

        // open beams cannot carry arrow winders; closed beams only rectangular steps and landings
        public bool CheckBeamsOpenPossibility(int stairIx) { return !GetStair(stairIx).shape.segments.Any(g => g.arrow); }
        /// <summary>
        /// Closed beams need every segment to be straight or a landing; open beams, above, need no
        /// arrow winders.
        /// </summary>
        public bool CheckBeamsClosedPossibility(int stairIx) { return GetStair(stairIx).shape.segments.All(g => g.type == 0 || g.landingType > 0); }
        #endregion

        #region calculation
        // the legs as the geometry uses them: turns and landings at least the width, an arrow's exit the width
        private static double Leg1(Segment g, double w)
        {
            // A landing is at least the width plus its optional extension of half the width; a
            // straight segment is at least 1, so its polylines never collapse; a turn is at least
            // the width.
            if (g.landingType > 0) return Math.Max(g.l1, w) + (g.extension1 ? w / 2 : 0);
            return g.type == 0 ? Math.Max(g.l1, 1) : Math.Max(g.l1, w);
        }

        private static double Leg2(Segment g, double w)
        {
            // A straight segment has no second leg. An arrow's exit is fixed at the width whatever
            // l2 holds.
            if (g.type == 0) return 0;
            if (g.landingType > 0) return Math.Max(g.l2, w) + (g.extension2 ? w / 2 : 0);
            return g.arrow ? w : Math.Max(g.l2, w);
        }

        // the flights and landing groups in walking order: a flight is a run of segments without landings
        private class Item
        {
            /// <summary>
            /// Indices into the stair's segment list, in walking order.
            /// </summary>
            public List<int> segs = new List<int>();
            public bool landing;
        }

        /// <summary>
        /// Groups runs of segments by landing or not. Example: flight, flight, landing, landing,
        /// flight gives three items: {0,1}, {2,3} and {4}.
        /// </summary>
        private static List<Item> Items(Stair s)
        {
            List<Item> items = new List<Item>();
            List<Segment> l = s.shape.segments;
            for (int i = 0; i < l.Count; i++)
            {
                bool landing = l[i].landingType > 0;
                if (items.Count == 0 || items.Last().landing != landing) items.Add(new Item { landing = landing });
                items.Last().segs.Add(i);
            }
            return items;
        }

        // rises inside a landing group: each landing with a rise after the group's first
        private static int GroupRises(Stair s, Item it)
        {
            // The group's first landing adds no rise; every later one of landingType 2 adds one.
            // Example: types 1, 2, 2 give 2.
            return it.segs.Skip(1).Count(i => s.shape.segments[i].landingType == 2);
        }

        // the treads of all flights for n rises: levels from the first to the last tread, less the landings'
        private static int Treads(Stair s, int n)
        {
            List<Item> items = Items(s);
            Item last = items.LastOrDefault();
            // A landing group at the very end is placed at the top level rather than where the
            // flights end.
            bool terminal = last != null && last.landing && items.Count > 1;
            // top is the highest tread level reached by flights. Example: 16 rises, no terminal
            // landing, last steps not on the finished floor: top is 15.
            int top = terminal ? n - GroupRises(s, last) - (s.dimensions.last_steps_on_FF ? 0 : 1) : (s.dimensions.last_steps_on_FF ? n : n - 1);
            // Counting from level 0 or 1 up to top; the example above, with the first steps not on
            // the floor, gives 15 treads.
            int t = top - (s.dimensions.first_steps_on_FF ? 0 : 1) + 1;
            foreach (Item it in items)
                if (it.landing && !(terminal && it == last)) t -= 1 + GroupRises(s, it);
            // Each inner landing group takes one level plus its own rises away from the treads.
            return t;
        }

        // steps per flight: the ones the user set, the rest spread by walking length; null if none fits
        private static int[] Distribute(List<double> len, List<int> set, int t)
        {
            int n = len.Count;
            int[] a = new int[n];
            // No flights means nothing to distribute.
            if (n == 0) return a;
            List<int> auto = new List<int>();
            for (int i = 0; i < n; i++)
            {
                // Only positive user counts are fixed; 0, -1 or a missing entry leaves the flight
                // automatic.
                a[i] = i < set.Count && set[i] > 0 ? set[i] : 0;
                if (a[i] == 0) auto.Add(i);
            }
            int rest = t - a.Sum();
            // With every flight fixed, the user's counts must add up to exactly t.
            if (auto.Count == 0) return rest == 0 ? a : null;
            // Each automatic flight needs at least one tread.
            if (rest < auto.Count) return null;
            double sum = auto.Sum(i => len[i]);
            double[] ex = new double[n];
            foreach (int i in auto)
            {
                // Each automatic flight gets its share by walking length. Example: lengths 3000
                // and 1000 with 15 treads give 11.25 and 3.75, floored to 11 and 3.
                ex[i] = rest * len[i] / sum;
                a[i] = Math.Max(1, (int)Math.Floor(ex[i]));
            }
            // The remainder is settled one tread at a time. A surplus goes to the largest
            // fractional remainder, so the example becomes 11 and 4. A deficit, caused by raising
            // small shares to 1, is taken from the flight furthest above its share that still has
            // more than one tread.
            for (int diff = rest - auto.Sum(i => a[i]); diff != 0; diff += diff > 0 ? -1 : 1)
            {
                int k = diff > 0 ? auto.OrderByDescending(i => ex[i] - a[i]).First() : auto.Where(i => a[i] > 1).OrderBy(i => ex[i] - a[i]).First();
                a[k] += diff > 0 ? 1 : -1;
            }
            return a;
        }

        private Solution Solve(Stair s, int n, List<double> len, bool useSet)
        {
            // Without useSet, the user's per-flight counts are ignored; this is the fallback when
            // they cannot be met.
            int[] a = Distribute(len, useSet ? s.dimensions.flightSteps : new List<int>(), Treads(s, n));
            if (a == null) return null;
            Solution so = new Solution { n_rises = n, rise = s.dimensions.gh / n, stepsInFlight = a.ToList() };
            for (int i = 0; i < a.Length; i++) so.goingsInFlight.Add(len[i] / a[i]);
            // The mean going over all flights. Example: 4000 of walking length over 16 treads
            // gives 250.
            so.going = a.Length > 0 ? len.Sum() / a.Sum() : 0;
            so.stride = 2 * so.rise + so.going;
            // The deviation from the stride rule. Example: rise 175 and going 280 give a stride of
            // 630 and a rest of 0.
            so.rest = so.stride - stride;
            return so;
        }

        private void CalcGeometry(Stair s)
        {
            Dimensions d = s.dimensions;
            Sections sc = s.sections;
            List<Segment> segs = s.shape.segments;
            // Segments are laid out first, because flights are built by joining their polylines.
            CalcSegments(s);
            // Fresh lists on each pass, so no Flight or Step object from an earlier calculation is
            // reused.
            sc.walkingLine = new List<tcPoint>();
            segs.ForEach(g => Append(sc.walkingLine, g.walk));
            sc.flights = new List<Flight>();
            sc.steps = new List<Step>();
            sc.allSolutions = new List<Solution>();

            List<Item> items = Items(s);
            foreach (Item it in items.Where(i => !i.landing))
            {
                Flight f = new Flight { firstSeg = it.segs.First(), lastSeg = it.segs.Last() };
                foreach (int i in it.segs)
                {
                    // Only flight segments get a flight index; landing segments keep the -1 that
                    // CalcSegments set.
                    segs[i].flight = sc.flights.Count;
                    Append(f.left, segs[i].left);
                    Append(f.right, segs[i].right);
                    Append(f.walk, segs[i].walk);
                }
                f.length = Len(f.walk);
                // A flight is automatic unless the user stored a positive count at its index.
                f.auto = !(sc.flights.Count < d.flightSteps.Count && d.flightSteps[sc.flights.Count] > 0);
                sc.flights.Add(f);
            }

            // the candidates of the stride rule, and the chosen rise count
            List<double> len = sc.flights.Select(f => f.length).ToList();
            // Every rise count whose rise lies within the bounds is tried; eps keeps exact
            // quotients from being lost to rounding. Example with gh 2800, maxRise 200 and minRise
            // 160: n runs from 14 to 17.
            for (int n = (int)Math.Ceiling(d.gh / maxRise - Lib.eps); n <= (int)Math.Floor(d.gh / minRise + Lib.eps); n++)
            {
                Solution so = Solve(s, n, len, true);
                if (so != null) sc.allSolutions.Add(so);
            }
            // With criteria 0, candidates are ranked only by how close the stride is to the rule.
            // Otherwise they are ranked first by the spread between the longest and shortest
            // flight going, then by closeness to the rule.
            Solution best = sc.allSolutions.OrderBy(so => d.criteria == 0 || so.goingsInFlight.Count == 0 ? 0 : so.goingsInFlight.Max() - so.goingsInFlight.Min()).ThenBy(so => Math.Abs(so.rest)).FirstOrDefault();
            // In manual mode, the user's rise count is used: taken from the candidates, or solved
            // again without the per-flight counts.
            Solution chosen = d.steps_auto ? best : sc.allSolutions.Find(so => so.n_rises == d.rises_count) ?? Solve(s, Math.Max(1, d.rises_count), len, false);
            // A manual choice that cannot be solved, or whose rise is out of bounds, falls back to
            // the best candidate.
            if (chosen == null || chosen.rise < minRise - Lib.eps || chosen.rise > maxRise + Lib.eps) chosen = best;
            // If nothing solves, gh / 180 rounded is used. If even that fails, an empty solution
            // gives every flight 0 steps through the check below.
            if (chosen == null) chosen = Solve(s, Math.Max(1, (int)Math.Round(d.gh / 180)), len, false) ?? new Solution { n_rises = Math.Max(1, (int)Math.Round(d.gh / 180)) };
            // Written back, so the stored rise count always matches what was built.
            d.rises_count = sc.rises = chosen.n_rises;
            sc.rise = d.gh / chosen.n_rises;

            // the steps in walking order, level by level
            Item lastItem = items.LastOrDefault();
            // level is the level of the next tread or landing; it starts at 0 when the first steps
            // sit on the finished floor, and at 1 otherwise.
            int level = d.first_steps_on_FF ? 0 : 1, fi = 0, groupLevel = 0;
            foreach (Item it in items)
            {
                if (it.landing)
                {
                    bool terminal = it == lastItem && items.Count > 1;
                    // A terminal group is placed below the top by its own rises; any other group
                    // sits at the level the stair has reached.
                    groupLevel = terminal ? chosen.n_rises - GroupRises(s, it) : level;
                    for (int k = 0; k < it.segs.Count; k++)
                    {
                        Segment g = segs[it.segs[k]];
                        // Inside a group, each landing of type 2 after the first lifts it by one
                        // level.
                        if (k > 0 && g.landingType == 2) groupLevel++;
                        Step st = new Step { kind = g.landingType == 3 ? Step.kinds.ceiling : g.landingType == 4 ? Step.kinds.ceilingLanding : Step.kinds.landing, seg = it.segs[k], level = groupLevel, thickness = d.st };
                        st.outline = g.outline;
                        // Front is the first point of each side and back the last, in walking
                        // direction.
                        st.frontRight = g.right.First(); st.frontLeft = g.left.First(); st.backRight = g.right.Last(); st.backLeft = g.left.Last();
                        st.walkFront = g.start;
                        AddStep(s, st);
                    }
                    // The next flight starts one level above the group's last landing.
                    level = groupLevel + 1;
                    continue;
                }
                Flight f = sc.flights[fi];
                // A flight has 0 steps when the chosen solution lists fewer flights.
                f.steps = fi < chosen.stepsInFlight.Count ? chosen.stepsInFlight[fi] : 0;
                f.level = level;
                f.firstStep = sc.steps.Count;
                f.rise = sc.rise;
                f.going = f.steps > 0 ? f.length / f.steps : 0;
                f.stride = 2 * f.rise + f.going;
                // The stride as a percentage of the rule; a stride of 630 gives 100.
                f.qote = f.stride / stride * 100;
                // The pitch in degrees; rise 175 and going 280 give about 32.
                f.pitch = Math.Atan2(f.rise, f.going) * 180 / Math.PI;
                f.secure = f.rise + f.going;
                f.comfort = f.going - f.rise;
                FlightSteps(s, f, fi, it);
                // The following item continues from the level after this flight's last tread.
                level += f.steps;
                fi++;
            }
            Step top = sc.steps.LastOrDefault(t => t.flight >= 0);
            // The last step with a flight index of 0 or more gets lastThickness, but only when
            // that value is positive.
            if (top != null && d.lastThickness > 0) top.thickness = d.lastThickness;
        }

        private void AddStep(Stair s, Step st)
        {
            // Height comes from level × rise, so sections.rise must be set before the first step
            // is added, which happens above.
            st.z = s.data.startPoint.z + st.level * s.sections.rise;
            // The outline is flattened onto the step's height.
            st.outline = st.outline.Select(p => new tcPoint(p.x, p.y, st.z)).ToList();
            s.sections.steps.Add(st);
        }

        // the plan of every segment, one after the other from the start point and direction
        private static void CalcSegments(Stair s)
        {
            // h is half the width: the sides lie at ±h from the walking line.
            double w = s.dimensions.width, h = w / 2;
            // A clone, so advancing pos never moves the stair's start point.
            tcPoint pos = s.data.startPoint.Clone();
            double dir = s.shape.initialDirection;
            foreach (Segment g in s.shape.segments)
            {
                // The legs as clamped by Leg1 and Leg2, not the raw l1 and l2.
                double a = Leg1(g, w), b = Leg2(g, w);
                List<tcPoint> l, r, wk;
                tcPoint exit;
                // Reset for every segment; flight segments are numbered again in CalcGeometry.
                g.flight = -1;
                if (g.type == 0)
                {
                    // Local frame: x along the walking direction, y to the left, origin at the
                    // segment's start.
                    l = P(0, h, a, h);
                    r = P(0, -h, a, -h);
                    wk = P(0, 0, a, 0);
                    // Example: a straight leg of 2000 ends at (2000, 0) in the local frame.
                    exit = new tcPoint(a, 0);
                }
                else
                {
                    // a left turn; a right turn is its mirror image
                    l = g.landingType > 0 ? P(0, h, 0, b - h, a - w, b - h) : P(0, h, a - w, h, a - w, b - h);
                    // The outer side of a left turn runs along x to a and then up to the exit.
                    r = P(0, -h, a, -h, a, b - h);
                    wk = P(0, 0, a - h, 0, a - h, b - h);
                    // The exit lies on the walking line after the turn. Example: a = b = 2000 with
                    // w 900 gives (1550, 1550).
                    exit = new tcPoint(a - h, b - h);
                    // The outer corner is cut by a chamfer of one third of the width along each
                    // side.
                    if (g.outerCorner == cornerTypes.cornerStepTriangle)
                        r = P(0, -h, a - w / 3, -h, a, -h + w / 3, a, b - h);
                    if (g.innerCorner == cornerTypes.cornerStepArc && g.landingType == 0)
                    {
                        // The radius is kept to a quarter of the width, and below both legs less
                        // the width, so the arc fits on either side of the corner.
                        double rr = Math.Min(w / 4, Math.Min(a - w, b - w));
                        List<tcPoint> arc = new List<tcPoint> { l[0] };
                        // Five points in steps of 22.5 degrees, from the end of the first inner
                        // edge to the start of the second; they replace the inner corner point.
                        for (int k = 0; k <= 4; k++)
                            arc.Add(new tcPoint(a - w - rr + rr * Math.Sin(k * Math.PI / 8), h + rr - rr * Math.Cos(k * Math.PI / 8)));
                        arc.Add(l[2]);
                        l = arc;
                    }
                    if (g.turn < 0)
                    {
                        // Mirroring swaps which list is on the left, so left and right are
                        // exchanged to keep left on the walker's left.
                        List<tcPoint> t = Mirror(r);
                        r = Mirror(l);
                        l = t;
                        wk = Mirror(wk);
                        // Only y changes sign; the exit's distance along the direction stays the
                        // same.
                        exit.y = -exit.y;
                    }
                }
                // Rotates each local point by dir, moves it to pos and drops repeated points, such
                // as those left by legs of zero length.
                Func<List<tcPoint>, List<tcPoint>> abs = pl => Dedupe(pl.Select(p => Abs(pos, dir, p)).ToList());
                g.left = abs(l);
                g.right = abs(r);
                g.walk = abs(wk);
                // The right side forward, then the left side backward, form a closed ring; Dedupe
                // drops a closing point that repeats the first.
                g.outline = Dedupe(g.right.Concat(Enumerable.Reverse(g.left)).ToList());
                g.start = pos;
                g.startDir = dir;
                // The exit is in this segment's incoming frame, so pos moves before dir turns.
                pos = Abs(pos, dir, exit);
                // Turns by ±90 degrees, or not at all for straight segments and for landings with
                // turn 0.
                dir += g.turn * Math.PI / 2;
                g.end = pos;
                g.endDir = dir;
            }
        }

        // the treads of a flight: riser lines at equal goings on the walking line; perpendicular on
        // straight parts, fanned toward the inner corner within the balanced zone of a turn
        private void FlightSteps(Stair s, Flight f, int fi, Item it)
        {
            // A flight with no steps produces no treads.
            if (f.steps <= 0) return;
            Dimensions d = s.dimensions;
            double w = d.width, h = w / 2, g = f.going;
            List<Segment> segs = s.shape.segments;
            // per segment: offsets on the flight's walking line, left and right side
            int n = it.segs.Count;
            // Running lengths per segment along the flight's walking line and sides, so that a
            // local param plus the offset gives a param on the flight's polylines.
            double[] wo = new double[n + 1], lo = new double[n + 1], ro = new double[n + 1];
            for (int k = 0; k < n; k++)
            {
                Segment sg = segs[it.segs[k]];
                wo[k + 1] = wo[k] + Len(sg.walk);
                lo[k + 1] = lo[k] + Len(sg.left);
                ro[k + 1] = ro[k] + Len(sg.right);
            }
            // the balanced zone of each turn: anchors (walking param, inner param), local to the segment
            List<double[]>[] anchors = new List<double[]>[n];
            int[] cornerRiser = new int[n];
            for (int k = 0; k < n; k++)
            {
                Segment sg = segs[it.segs[k]];
                cornerRiser[k] = -1;
                if (sg.type == 0) continue;
                List<tcPoint> inner = sg.turn > 0 ? sg.left : sg.right;
                // lw is the segment's walking length, li its inner side length, and a1 and a2 the
                // inner side's first and last edges.
                double lw = wo[k + 1] - wo[k], li = Len(inner), a1 = inner[0].Distance2D(inner[1]), a2 = inner[inner.Count - 2].Distance2D(inner.Last());
                double tc = sg.walk[0].Distance2D(sg.walk[1]);
                // c is the riser index nearest the point where the walking line turns. Example:
                // wo[k] 0, tc 1550, going 250 gives 6.
                int c = (int)Math.Round((wo[k] + tc) / g);
                int nb = sg.stepsBeforeCorner, na = sg.stepsAfterCorner;
                // In equal mode with a chosen step, both sides of the corner get the distance from
                // c to that step.
                if (sg.balancingMode == (int)Stair.balancingTypes.equal && sg.equalStep >= 0) nb = na = Math.Abs(c - sg.equalStep);
                double sa = 0, sb = lw;
                // With firstLast balancing, or on arrow winders, the zone spans the whole segment;
                // otherwise it is limited by the step counts and kept within the first and last
                // inner edges.
                if (sg.balancingMode != (int)Stair.balancingTypes.firstLast && !sg.arrow)
                {
                    sa = Math.Max(0, Math.Min(a1, (c - nb) * g - wo[k]));
                    sb = Math.Min(lw, Math.Max(lw - a2, (c + na) * g - wo[k]));
                }
                // Maps a walking param to the inner param on the straight parts: the same value on
                // the first leg, and measured back from the end on the second.
                Func<double, double> perp = t => t <= a1 + Lib.eps ? t : li - (lw - t);
                anchors[k] = new List<double[]> { new[] { sa, perp(sa) } };
                // Half-turn balancing pins the corner point of the walking line to the middle of
                // the inner side.
                if (sg.balancingMode == (int)Stair.balancingTypes.halfTurn && sa < tc && tc < sb) anchors[k].Add(new[] { tc, (a1 + li - a2) / 2 });
                anchors[k].Add(new[] { sb, perp(sb) });
                // Records the corner riser only when it falls inside this segment; the corner
                // rotation applies to that riser alone.
                if (c * g > wo[k] && c * g < wo[k + 1]) cornerRiser[k] = c;
            }

            // a riser line at walking param u: its left and right ends and their params on the flight's sides
            Func<double, int, double[]> riser = (u, idx) =>
            {
                int k = 0;
                while (k < n - 1 && u > wo[k + 1] - Lib.eps) k++;
                Segment sg = segs[it.segs[k]];
                // The rotation is the corner rotation, if this is the corner riser, plus any
                // per-step value stored under the flight and riser index.
                double t = u - wo[k], rot = (idx == cornerRiser[k] ? sg.rotation : 0) + (s.stepValues.TryGetValue(fi + "_" + idx, out double sv) ? sv : 0);
                // An unrotated riser on a straight segment runs square across, so both ends share
                // the local param.
                if (sg.type == 0 && rot == 0) return new[] { lo[k] + t, ro[k] + t };
                bool leftInner = sg.turn > 0;
                List<tcPoint> innerF = leftInner ? f.left : f.right, outerF = leftInner ? f.right : f.left;
                double io = leftInner ? lo[k] : ro[k];
                List<double[]> an = anchors[k];
                double ui;
                // Before the zone the inner side follows the walking param, after it the last
                // anchor's offset holds, and inside it the param is interpolated linearly between
                // anchors.
                if (an == null || t <= an[0][0]) ui = t;
                else if (t >= an.Last()[0]) ui = an.Last()[1] + t - an.Last()[0];
                else
                {
                    int j = 0;
                    while (an[j + 1][0] < t) j++;
                    ui = an[j][1] + (an[j + 1][1] - an[j][1]) * (t - an[j][0]) / (an[j + 1][0] - an[j][0]);
                }
                tcPoint p = PointAt(f.walk, u), q = PointAt(innerF, io + ui);
                // The riser's direction runs from its inner end to the walking line.
                double dx = p.x - q.x, dy = p.y - q.y;
                if (rot != 0)
                {
                    double ang = rot * Math.PI / 180, cs = Math.Cos(ang), sn = Math.Sin(ang);
                    double rx = dx * cs - dy * sn, ry = dx * sn + dy * cs;
                    dx = rx; dy = ry;
                    // A rotated riser is turned about its point on the walking line and meets the
                    // inner side again along the reversed direction.
                    if (Ray(innerF, p, -dx, -dy, out tcPoint q2, out double qi)) ui = qi - io;
                }
                // If the ray misses the outer side, the outer end falls back to the square-across
                // param.
                double oi = Ray(outerF, p, dx, dy, out tcPoint hit, out double op) ? op : (leftInner ? ro[k] : lo[k]) + t;
                // Ordered left, right whichever side is inner.
                return leftInner ? new[] { io + ui, oi } : new[] { oi, io + ui };
            };

            for (int i = 0; i < f.steps; i++)
            {
                // The front of every tread except the first moves back by d.ol, never below 0, and
                // the last back is capped at the flight length. Example: going 250 and ol 30 give
                // step 2 from 470 to 750.
                double uf = i == 0 ? 0 : Math.Max(0, i * g - d.ol), ub = Math.Min(f.length, (i + 1) * g);
                // The back of step i and the front of step i + 1 share riser index i + 1, so both
                // see the same rotation.
                double[] fr = riser(uf, i), bk = riser(ub, i + 1);
                Step st = new Step { flight = fi, level = f.level + i, going = g, thickness = d.st, kind = Step.kinds.rectangular };
                st.frontLeft = PointAt(f.left, fr[0]);
                st.frontRight = PointAt(f.right, fr[1]);
                st.backLeft = PointAt(f.left, bk[0]);
                st.backRight = PointAt(f.right, bk[1]);
                st.walkFront = PointAt(f.walk, uf);
                // The ring runs front right, along the right side, back right, back left, back
                // along the left side, and front left.
                List<tcPoint> o = new List<tcPoint> { st.frontRight };
                o.AddRange(Between(f.right, fr[1], bk[1]));
                o.Add(st.backRight);
                o.Add(st.backLeft);
                o.AddRange(Enumerable.Reverse(Between(f.left, fr[0], bk[0])));
                o.Add(st.frontLeft);
                st.outline = Dedupe(o);
                // the segment of the tread's middle; winders within a turn's zone, the one over the outer corner
                double um = (i + 0.5) * g;
                int k = 0;
                while (k < n - 1 && um > wo[k + 1]) k++;
                // The tread is attributed to the segment under its middle on the walking line.
                st.seg = it.segs[k];
                Segment sg = segs[st.seg];
                if (sg.type == 1)
                {
                    List<tcPoint> outer = sg.turn > 0 ? sg.right : sg.left;
                    // oc is the middle of the outer side's turning part: its first edge plus the
                    // length minus its last edge, halved and offset into the flight.
                    double oo = sg.turn > 0 ? ro[k] : lo[k], oc = oo + (outer[0].Distance2D(outer[1]) + Len(outer) - outer[outer.Count - 2].Distance2D(outer.Last())) / 2;
                    double of = sg.turn > 0 ? fr[1] : fr[0], ob = sg.turn > 0 ? bk[1] : bk[0];
                    // The tread over that outer middle becomes the corner step; others whose
                    // middle lies within the zone are balanced, and the rest stay rectangular.
                    if (of < oc && oc < ob) st.kind = Step.kinds.corner;
                    else if (um - wo[k] > anchors[k][0][0] && um - wo[k] < anchors[k].Last()[0]) st.kind = Step.kinds.balanced;
                }
                AddStep(s, st);
            }
        }
        #endregion

        #region plan helpers
        private static List<tcPoint> P(params double[] c)
        {
            List<tcPoint> l = new List<tcPoint>();
            // Reads coordinate pairs; an odd trailing value is ignored.
            for (int i = 0; i + 1 < c.Length; i += 2) l.Add(new tcPoint(c[i], c[i + 1]));
            return l;
        }

        /// <summary>
        /// Flips y, turning a left-turn layout into a right-turn one.
        /// </summary>
        private static List<tcPoint> Mirror(List<tcPoint> l) { return l.Select(p => new tcPoint(p.x, -p.y)).ToList(); }

        // local (x along dir, y to the left) to the stair's plan
        private static tcPoint Abs(tcPoint o, double dir, tcPoint p)
        {
            // Standard rotation by dir followed by translation to o; z is taken from the origin.
            double c = Math.Cos(dir), s = Math.Sin(dir);
            return new tcPoint(o.x + p.x * c - p.y * s, o.y + p.x * s + p.y * c, o.z);
        }

        private static List<tcPoint> Dedupe(List<tcPoint> l)
        {
            List<tcPoint> r = new List<tcPoint>();
            foreach (tcPoint p in l)
                if (r.Count == 0 || r.Last().Distance2D(p) > 1e-6) r.Add(p);
            // The last point is dropped when it closes the ring onto the first, but only for
            // inputs of more than two points, so a two-point line is kept.
            if (r.Count > 1 && r[0].Distance2D(r.Last()) < 1e-6 && l.Count > 2) r.RemoveAt(r.Count - 1);
            return r;
        }

        /// <summary>
        /// Joins polylines without repeating the shared end point.
        /// </summary>
        private static void Append(List<tcPoint> dst, List<tcPoint> src)
        {
            foreach (tcPoint p in src)
                if (dst.Count == 0 || dst.Last().Distance2D(p) > 1e-6) dst.Add(p);
        }

        internal static double Len(List<tcPoint> l)
        {
            double s = 0;
            for (int i = 1; i < l.Count; i++) s += l[i - 1].Distance2D(l[i]);
            return s;
        }

        // the point at arc length u along the polyline
        internal static tcPoint PointAt(List<tcPoint> l, double u)
        {
            for (int i = 1; i < l.Count; i++)
            {
                double d = l[i - 1].Distance2D(l[i]);
                // A u beyond the end stays on the last edge and is clamped to its end point; a
                // negative u clamps to the start.
                if (u <= d || i == l.Count - 1)
                {
                    // Zero-length edges give their start point instead of dividing by zero.
                    double f = d > 0 ? Math.Max(0, Math.Min(1, u / d)) : 0;
                    return new tcPoint(l[i - 1].x + (l[i].x - l[i - 1].x) * f, l[i - 1].y + (l[i].y - l[i - 1].y) * f, l[i - 1].z);
                }
                u -= d;
            }
            // Reached only when the list has fewer than two points.
            return l[0].Clone();
        }

        // the vertices strictly between two arc lengths
        private static List<tcPoint> Between(List<tcPoint> l, double u0, double u1)
        {
            List<tcPoint> r = new List<tcPoint>();
            double s = 0;
            for (int i = 0; i < l.Count; i++)
            {
                // s is the arc length at vertex i.
                if (i > 0) s += l[i - 1].Distance2D(l[i]);
                // Vertices within 1e-6 of either end are excluded, and the order of u0 and u1 does
                // not matter.
                if (s > Math.Min(u0, u1) + 1e-6 && s < Math.Max(u0, u1) - 1e-6) r.Add(l[i]);
            }
            return r;
        }

        // the first crossing of the ray p + t (dx, dy), t > 0, with the polyline, and its arc length there
        private static bool Ray(List<tcPoint> l, tcPoint p, double dx, double dy, out tcPoint hit, out double param)
        {
            hit = null;
            param = 0;
            double best = double.MaxValue, s = 0;
            for (int i = 1; i < l.Count; i++)
            {
                // den is the cross product of ray and edge; near 0 they are parallel and the edge
                // is skipped.
                double ex = l[i].x - l[i - 1].x, ey = l[i].y - l[i - 1].y, den = dx * ey - dy * ex;
                double len = Math.Sqrt(ex * ex + ey * ey);
                if (Math.Abs(den) > 1e-12)
                {
                    double ax = l[i - 1].x - p.x, ay = l[i - 1].y - p.y;
                    // t is the distance along the ray and u the fraction along the edge, both from
                    // Cramer's rule.
                    double t = (ax * ey - ay * ex) / den, u = (ax * dy - ay * dx) / den;
                    // t must be above 0, so a ray starting on the line does not hit its own start,
                    // and the nearest valid crossing wins.
                    if (t > 1e-9 && t < best && u >= -1e-9 && u <= 1 + 1e-9)
                    {
                        best = t;
                        hit = new tcPoint(p.x + t * dx, p.y + t * dy, p.z);
                        // The arc length to the crossing, with u clamped to the edge.
                        param = s + Math.Max(0, Math.Min(1, u)) * len;
                    }
                }
                s += len;
            }
            // hit stays null when nothing is crossed, and the caller then keeps its fallback.
            return hit != null;
        }
        #endregion
    }
}
