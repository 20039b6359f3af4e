/*
 * Builds a straight stair or a left balanced turn with step mounts, sets up Detailing.Main with an
 * A3 page, and checks what its print views and exports produce. The checks cover: the floor plan
 * page's frame and step outlines; the beams page's chain of tread dimensions; one DXF file per
 * export group; the parts list table with its Excel file and page text; and the layout of the PSS
 * file. NewStair and NewDetailing give every test the same starting point.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DrawingLib;
using StairLib;
using VectorDraw.Professional.vdObjects;
using VolumeLib;
using Xunit;

namespace lorlarel.Tests
{
    public class DetailingTests
    {
        private static StairLib.Main NewStair(bool turn)
        {
            StairLib.Main tcs = new StairLib.Main();
            tcs.NewProject("1.0");
            if (turn) tcs.AddSegmentBalancedLeft();
            else tcs.AddSegmentStraight();
            tcs.SetStairDimensions_stepmounts_use(true);
            return tcs;
        }

        private static Detailing.Main NewDetailing(StairLib.Main tcs)
        {
            Detailing.Main det = new Detailing.Main(tcs);
            // A3 landscape, margins 10, frame and title block
            det.UpdatePrintViewGeneral(0, 1, 0, 1, 10, 10, 10, 10, 297, 420);
            return det;
        }

        [Fact]
        public void FloorPlanPageHoldsTheStepsAtItsScaleInsideTheFrame()
        {
            StairLib.Main tcs = NewStair(true);
            Stair stair = tcs.GetStair(-1);
            Detailing.Main det = NewDetailing(tcs);
            det.UpdatePrintViewFloorplan(50, true, false, false, false, true, true, false, true);
            det.DrawPrintView(0, tcs.GetProjectData(), "Treppe 1", stair.volumeData, 8, stair, "eCommercial", false);

            // Pages are read from drawings[1] up to this count.
            Assert.Equal(1, det.GetNumberOfDrawings());
            Drawing page = det.drawings[1];
            Assert.Equal(50, page.scale);
            tcPolyline frame = page.polylines.Single(p => p.layer == "frame");
            // The page is in model units at scale 50. Margins of 10 give 500, 420 - 10 gives 410 *
            // 50 = 20500, and 297 - 10 gives 287 * 50 = 14350. The order is min x, min y, max x,
            // max y.
            Assert.Equal(new[] { 500.0, 500.0, 20500.0, 14350.0 }, new[] { frame.vertexlist.Min(v => v.x), frame.vertexlist.Min(v => v.y), frame.vertexlist.Max(v => v.x), frame.vertexlist.Max(v => v.y) });
            List<tcPolyline> outlines = page.polylines.Where(p => p.layer == "floorplan_shape").ToList();
            List<Step> steps = stair.sections.steps;
            Assert.True(steps.Count > 5);
            Assert.Equal(steps.Count, outlines.Count);
            // The shift is taken from the first vertex. Every vertex must then move by the same dx
            // and dy, so the outlines are only translated, never scaled.
            double dx = outlines[0].vertexlist[0].x - steps[0].outline[0].x, dy = outlines[0].vertexlist[0].y - steps[0].outline[0].y;
            for (int i = 0; i < steps.Count; i++)
            {
                for (int k = 0; k < steps[i].outline.Count; k++)
                {
                    tcVertex v = outlines[i].vertexlist[k];
                    Assert.Equal(steps[i].outline[k].x + dx, v.x, 6);
                    Assert.Equal(steps[i].outline[k].y + dy, v.y, 6);
                    Assert.InRange(v.x, 500, 20500);
                    // y must also stay at or above (10 + 24) * 50 = 1700.
                    Assert.InRange(v.y, (10 + 24) * 50, 14350);
                }
            }
        }

        [Fact]
        public void BeamsPageChainsTheTreadsAlongEachBeamOnlyWhenTicked()
        {
            StairLib.Main tcs = NewStair(false);
            Stair stair = tcs.GetStair(-1);
            Detailing.Main det = NewDetailing(tcs);
            // Only steps with a flight index of 0 or more count as treads.
            int treads = stair.sections.steps.Count(t => t.flight >= 0);
            foreach (bool stepDim in new[] { false, true })
            {
                // The fifth argument, stepDim, switches the tread chain on and off.
                det.UpdatePrintViewBeams(1, false, 20, true, stepDim, true, true);
                det.DrawPrintView(0, tcs.GetProjectData(), "", stair.volumeData, 10, stair, "", false);
                List<tcDimension> dims = det.drawings.SelectMany(d => d.dimensions).ToList();
                // Chain links are told by offset 12, and beam lengths by offset 7 with an empty
                // label. With two beams the chain holds 2 * treads links.
                List<tcDimension> chain = dims.Where(m => m.offset == 12).ToList();
                Assert.Equal(stepDim ? 2 * treads : 0, chain.Count);
                // each beam's chain: from its start over the treads' edges to its end, below its length
                foreach (tcDimension beam in dims.Where(m => m.offset == 7 && m.label == ""))
                {
                    // A link belongs to a beam if it lies on the beam dimension's y and within its
                    // x range.
                    List<tcDimension> links = chain.Where(m => m.p1.y == beam.p1.y && m.p1.x >= beam.p1.x && m.p2.x <= beam.p2.x).ToList();
                    Assert.Equal(stepDim ? treads : 0, links.Count);
                    // The links' lengths must add up to the beam's length.
                    Assert.Equal(stepDim ? beam.p1.Distance2D(beam.p2) : 0, links.Sum(m => m.p1.Distance2D(m.p2)), 6);
                    // Every link but the first is one going long; the first runs from the beam's
                    // start to the first tread edge.
                    Assert.All(links.Skip(1), m => Assert.Equal(stair.sections.flights[0].going, m.p1.Distance2D(m.p2), 6));
                }
            }
        }

        [Fact]
        public void SingleFilesWriteEachExportGroupToAFileWithItsName()
        {
            StairLib.Main tcs = NewStair(false);
            Stair stair = tcs.GetStair(-1);
            Detailing.Main det = NewDetailing(tcs);
            det.UpdateExportView(true, true, true, true, false, true, true, false);
            det.DrawPrintView(0, tcs.GetProjectData(), "", stair.volumeData, 14, stair, "", true);
            DrawIF dif = new DrawIF();
            dif.InitializeLayers(new GeneralSettings().layers);
            vdDocument doc = new vdDocument();
            // A new random folder, so the files of different runs never meet.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, file = Path.Combine(dir, "stair.dxf");
            // as the Export button does with single files
            for (int i = 1; i <= det.GetNumberOfDrawings(); i++)
            {
                Drawing group = det.drawings[i];
                // The same document is reused for each group. The checks below expect each file to
                // hold just its own group's block.
                dif.DrawAll(ref group, doc, doc.ActiveLayOut.Entities, true);
                // groupNames is zero-based while pages start at 1. The files come out as
                // stair_floorplan.dxf, stair_steps.dxf and so on.
                doc.SaveAs(Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + "_" + det.groupNames[i - 1] + Path.GetExtension(file)), null, "DXF2013");
            }
            Assert.Equal(4, det.GetNumberOfDrawings());
            foreach (string[] g in new[] { new[] { "floorplan", "floorplan_shape" }, new[] { "steps", "steps_contur" }, new[] { "stepmounts", "stepmounts_contur" }, new[] { "beams", "beams_contur" } })
            {
                string[] lines = File.ReadAllLines(Path.Combine(dir, "stair_" + g[0] + ".dxf"));
                // Exactly one line of the file may open a block, and it must name the group.
                Assert.StartsWith("block " + g[0] + " ", lines.Single(l => l.StartsWith("block ")));
                Assert.Contains(lines, l => l.Contains("layer=" + g[1]));
            }
        }

        [Fact]
        public void PartsListHasOneRowPerKindAndGoesToExcel()
        {
            StairLib.Main tcs = NewStair(false);
            Stair stair = tcs.GetStair(-1);
            VolumeData vd = tcs.GetVolumeData(-1);
            Detailing.Main det = NewDetailing(tcs);
            // SetLabels run twice: the second run replaces the texts
            foreach (string set in new[] { "a", "b" })
                for (int i = 0; i < 52; i++) det.SetDetailingResources(set + i);
            det.UpdatePrintViewPartslist(0, 0, 1, 0);
            string path = Path.Combine(Path.GetTempPath(), "parts.xlsx");

            DataTable t = det.WritePartslistExcel(vd, path);
            Assert.Equal(new[] { "b41", "b42", "b43", "b44", "b45", "b46", "b47" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            int n = stair.sections.steps.Count;
            // Rounded, as the table holds beam lengths.
            double beam = System.Math.Round(vd.members.Single(m => m.name == "beamL1").length);
            // Row layout: position, count, name, profile, material, length, total. The total is
            // the count times the length, as in n * 1000.
            Assert.Equal(new object[] { 1, n, "st", "BL40", "S235JR", 1000.0, n * 1000.0 }, t.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2, 1, "beamL", "RRO60X40X3", "S235JR", beam, beam }, t.Rows[1].ItemArray);
            Assert.Equal(new object[] { 3, 1, "beamR", "RRO60X40X3", "S235JR", beam, beam }, t.Rows[2].ItemArray);
            Assert.Equal(new object[] { 4, n, "sm", "FL40X6", "S235JR", 980.0, n * 980.0 }, t.Rows[3].ItemArray);
            Assert.Equal(4, t.Rows.Count);

            ExportToExcel.CreateExcelFile.CreateExcelDocument(t, path);
            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
            {
                string sheet = r.ReadToEnd();
                // Wrapping the numbers in > and < makes them match whole cell texts only.
                foreach (string s in new[] { "b41", "beamR", "FL40X6", ">" + beam + "<", ">" + n * 980 + "<" }) Assert.Contains(s, sheet);
            }

            det.DrawPrintView(0, tcs.GetProjectData(), "", vd, 13, stair, "", false);
            // The parts list page must show the step mounts' total length as text.
            Assert.Contains(det.drawings[1].texts, x => x.text == (n * 980).ToString() && x.layer == "partslist");
        }

        [Fact]
        public void PssFileNamesEveryMemberInItsDataSection()
        {
            StairLib.Main tcs = NewStair(true);
            VolumeData vd = tcs.GetVolumeData(-1);
            string path = Path.GetTempFileName();
            NewDetailing(tcs).WritePSSData(vd, path);
            string[] lines = File.ReadAllLines(path);
            // The file must open and close with the ISO 10303-21 header and trailer lines.
            Assert.Equal(new[] { "ISO-10303-21;", "HEADER;" }, lines.Take(2));
            Assert.Equal(new[] { "ENDSEC;", "END-ISO-10303-21;" }, lines.Skip(lines.Length - 2));
            List<string> data = lines.SkipWhile(l => l != "DATA;").Skip(1).TakeWhile(l => l != "ENDSEC;").ToList();
            // One data line per member location, each naming its member between quotes and commas.
            Assert.Equal(vd.memberLocations.Count, data.Count);
            foreach (Member m in vd.members) Assert.Contains(data, l => l.Contains("','" + m.name + "','"));
            Assert.StartsWith("#1=PART('1','st1','BL40','S235JR',", data[0]);
        }
    }
}
