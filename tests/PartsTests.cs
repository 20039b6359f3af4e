/*
 * Builds straight stairs of each construction type and checks the structural members that
 * GetVolumeData produces. Types 0 and 1 give treads plus left and right beams, types 2 and 3
 * treads plus stringers. The tests also check the beam profile and its placement on the floor
 * under the treads, and the extra members that step mounts and connection beams add. Straight is
 * the shared setup, and Named filters the members by name prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawingLib;
using StairLib;
using VolumeLib;
using Xunit;

namespace lorlarel.Tests
{
    public class PartsTests
    {
        /// <summary>
        /// Returns a new project with one straight segment; l1 is set before the construction type,
        /// and the result is read through GetVolumeData.
        /// </summary>
        private static Main Straight(int type, double l1)
        {
            Main tcs = new Main();
            tcs.NewProject("1.0");
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", l1);
            tcs.SetStairConstructionType(type);
            return tcs;
        }

        private static List<Member> Named(Main tcs, string prefix)
        {
            // The prefix "st" would also match the stringers, so for that prefix names starting
            // with "stringer" are excluded and only treads remain; with type 2 the list holds the
            // treads but not stringerL1 or stringerR1.
            return tcs.GetVolumeData().members.Where(m => m.name.StartsWith(prefix) && (prefix != "st" || !m.name.StartsWith("stringer"))).ToList();
        }

        [Fact]
        public void EachConstructionTypeHasTreadsAndBeamsOrStringersAlongTheFlight()
        {
            for (int type = 0; type < 4; type++)
            {
                Main tcs = Straight(type, 3000);
                // Types 0 and 1 use beams, types 2 and 3 use stringers, and both kinds are
                // expected with memType beam.
                string part = type < 2 ? "beam" : "stringer";
                Assert.Equal(tcs.project.stair.sections.steps.Count, Named(tcs, "st").Count);
                List<Member> sides = Named(tcs, part);
                Assert.Equal(new[] { part + "L1", part + "R1" }, sides.Select(m => m.name));
                Assert.All(sides, m => Assert.Equal(Member.memTypes.beam, m.memType));
                Drawing d = type < 2 ? tcs.project.stair.beams.d : tcs.project.stair.stringers.d;
                // The beam or stringer drawing holds one SupportingBg mouse object per side
                // member, labelled with the same names in the same order.
                Assert.Equal(sides.Select(m => m.name), d.mouseObjects.Where(o => o.type == MouseObject.mouseType.SupportingBg).Select(o => o.label));
                // Lengthening the flight by 600 must lengthen the left member by more than 400, so
                // the member follows the flight length.
                Assert.True(Straight(type, 3600).GetVolumeData().members.Single(m => m.name == part + "L1").length - sides[0].length > 400);
            }
        }

        [Fact]
        public void BeamCarriesTheTreadsAndStandsOnTheFloor()
        {
            Main tcs = Straight(0, 3000);
            VolumeData v = tcs.GetVolumeData();
            int ix = v.members.FindIndex(m => m.name == "beamL1");
            MemerLocation at = v.memberLocations.Single(l => l.member_ix == ix);
            CrossSection cs = v.crosssections[v.members[ix].crossSection_ix];
            Assert.Equal(profileTypes.rect_double, cs.type);
            Assert.Equal("RRO60X40X3", cs.name);
            // the foot cut level on the floor; the top edge under every tread's back edge
            Assert.Equal(0, at.ki.z, 6);
            // The member's startVector points downward and has no Y component.
            Assert.True(v.members[ix].startVector.Z < 0 && Math.Abs(v.members[ix].startVector.Y) < 1e-9);
            // slope is rise over run of the member axis, and top is half the profile height
            // measured vertically, h / 2 * sqrt(1 + slope²). With slope 0.75 and height 60, top =
            // 30 * 1.25 = 37.5, so the axis height plus top gives the top edge at any x.
            double slope = (at.kj.z - at.ki.z) / (at.kj.x - at.ki.x), top = cs.doubles[0] / 2 * Math.Sqrt(1 + slope * slope);
            foreach (Step t in tcs.project.stair.sections.steps)
                Assert.Equal(t.z - t.thickness, at.ki.z + (t.backLeft.x - at.ki.x) * slope + top, 6);
        }

        [Fact]
        public void StepMountsAndConnectionBeamsBecomeMembers()
        {
            Main tcs = Straight(2, 3000);
            int treads = tcs.project.stair.sections.steps.Count;
            tcs.SetStairDimensions_stepmounts_use(true);
            // With step mounts switched on, each tread gets exactly one stepmount member and one
            // mouse object in the step mount drawing.
            Assert.Equal(treads, tcs.GetVolumeData().members.Count(m => m.memType == Member.memTypes.stepmount));
            Assert.Equal(treads, tcs.project.stair.stepmounts.d.mouseObjects.Count);

            Main.profile p = new Main.profile { nameDSTV = "RRO80X40X3", material = "S235JR", type = profileTypes.T, width = 40, height = 80, doubles = new List<double> { 80, 40, 3 } };
            ConnectionBeam cb = new ConnectionBeam(p, 2, -1) { Segment = 0 };
            tcs.GetStair().connectionBeams.Add(cb);
            tcs.RecalcStair(false);
            VolumeData v = tcs.GetVolumeData();
            int ix = v.members.FindIndex(m => m.name == "connectionbeam" + cb.ID);
            CrossSection cs = v.crosssections[v.members[ix].crossSection_ix];
            // A profile given as type T is still expected as a rect_double cross section, with its
            // name and three dimensions taken over from the profile.
            Assert.Equal(new object[] { profileTypes.rect_double, "RRO80X40X3", 80.0, 40.0, 3.0 }, new object[] { cs.type, cs.name, cs.doubles[0], cs.doubles[1], cs.doubles[2] });
            Step step = tcs.project.stair.sections.steps[2];
            // The connection beam spans the stair width, and its start lies below the underside of
            // steps[2], matching the 2 passed to its constructor.
            Assert.Equal(tcs.GetStairDimensions().width, v.members[ix].length, 6);
            Assert.True(v.memberLocations.Single(l => l.member_ix == ix).ki.z < step.z - step.thickness);
            // Its mouse object in the stringer drawing is labelled with the beam's ID followed by
            // an underscore.
            Assert.Contains(tcs.project.stair.stringers.d.mouseObjects, o => o.type == MouseObject.mouseType.ConnectionBeam && o.label.StartsWith(cb.ID + "_"));
        }
    }
}
