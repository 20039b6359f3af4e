using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DrawingLib;
using StairLib;
using VolumeLib;
using Xunit;

namespace lorlarel.Tests
{
    public class DetailingTests
    {
        private static Detailing.Main NewDetailing(StairLib.Main tcs)
        {
            Detailing.Main det = new Detailing.Main(tcs);
            // A3 landscape, margins 10, frame and title block
            det.UpdatePrintViewGeneral(0, 1, 0, 1, 10, 10, 10, 10, 297, 420);
            return det;
        }

        // two stringers and five treads (two members of one kind), placed by hand
        private static VolumeData Volume()
        {
            VolumeData vd = new VolumeData();
            vd.crosssections.Add(new CrossSection { type = profileTypes.pltSheet, doubles = new List<double> { 40, 900 } });
            vd.members.Add(new Member { name = "st1", memType = Member.memTypes.stair, length = 900.2 });
            vd.crosssections.Add(new CrossSection { type = profileTypes.FLAT, doubles = new List<double> { 15, 250 } });
            vd.members.Add(new Member { name = "stringer1", memType = Member.memTypes.beam, length = 3500, crossSection_ix = 1 });
            vd.members.Add(new Member { name = "st2", memType = Member.memTypes.stair, length = 899.9 });
            foreach (int m in new[] { 0, 0, 0, 1, 1, 2, 2 }) vd.memberLocations.Add(new MemerLocation { member_ix = m, kj = new tcPoint(100, 0, 0) });
            return vd;
        }

        [Fact]
        public void FloorPlanPageHoldsTheStepsAtItsScaleInsideTheFrame()
        {
            StairLib.Main tcs = new StairLib.Main();
            tcs.NewProject("1.0");
            tcs.AddSegmentBalancedLeft();
            Stair stair = tcs.GetStair(-1);
            Detailing.Main det = NewDetailing(tcs);
            det.UpdatePrintViewFloorplan(50, true, false, false, false, true, true, false, true);
            det.DrawPrintView(0, tcs.GetProjectData(), "Treppe 1", stair.volumeData, 8, stair, "eCommercial", false);

            Assert.Equal(1, det.GetNumberOfDrawings());
            Drawing page = det.drawings[1];
            Assert.Equal(50, page.scale);
            tcPolyline frame = page.polylines.Single(p => p.layer == "frame");
            Assert.Equal(new[] { 500.0, 500.0, 20500.0, 14350.0 }, new[] { frame.vertexlist.Min(v => v.x), frame.vertexlist.Min(v => v.y), frame.vertexlist.Max(v => v.x), frame.vertexlist.Max(v => v.y) });
            List<tcPolyline> outlines = page.polylines.Where(p => p.layer == "floorplan_shape").ToList();
            List<Step> steps = stair.sections.steps;
            Assert.True(steps.Count > 5);
            Assert.Equal(steps.Count, outlines.Count);
            double dx = outlines[0].vertexlist[0].x - steps[0].outline[0].x, dy = outlines[0].vertexlist[0].y - steps[0].outline[0].y;
            for (int i = 0; i < steps.Count; i++)
            {
                for (int k = 0; k < steps[i].outline.Count; k++)
                {
                    tcVertex v = outlines[i].vertexlist[k];
                    Assert.Equal(steps[i].outline[k].x + dx, v.x, 6);
                    Assert.Equal(steps[i].outline[k].y + dy, v.y, 6);
                    Assert.InRange(v.x, 500, 20500);
                    Assert.InRange(v.y, (10 + 24) * 50, 14350);
                }
            }
        }

        [Fact]
        public void PartsListHasOneRowPerKindAndGoesToExcel()
        {
            Detailing.Main det = NewDetailing(null);
            foreach (string set in new[] { "a", "b" })
                for (int i = 0; i < 52; i++) det.SetDetailingResources(set + i);
            det.UpdatePrintViewPartslist(1, 0, 1, 0);
            string path = Path.Combine(Path.GetTempPath(), "parts.xlsx");

            DataTable t = det.WritePartslistExcel(Volume(), path);
            Assert.Equal(new[] { "b41", "b42", "b43", "b44", "b45", "b46", "b47" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal(new object[] { 1, 2, "stringer", "FLAT 15.0x250.0", "", 3500.0, 7000.0 }, t.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2, 5, "st", "pltSheet 40.0x900.0", "", 900.0, 4500.0 }, t.Rows[1].ItemArray);

            ExportToExcel.CreateExcelFile.CreateExcelDocument(t, path);
            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
            {
                string sheet = r.ReadToEnd();
                foreach (string s in new[] { "b41", "stringer", "<x:v>4500</x:v>", "<x:v>7000</x:v>" }) Assert.Contains(s, sheet);
            }

            det.DrawPrintView(0, new ProjectData(), "", Volume(), 13, null, "", false);
            Assert.Contains(det.drawings[1].texts, x => x.text == "4500" && x.layer == "partslist");
        }

        [Fact]
        public void PssFileNamesEveryMemberInItsDataSection()
        {
            string path = Path.GetTempFileName();
            NewDetailing(null).WritePSSData(Volume(), path);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(new[] { "ISO-10303-21;", "HEADER;" }, lines.Take(2));
            Assert.Equal(new[] { "ENDSEC;", "END-ISO-10303-21;" }, lines.Skip(lines.Length - 2));
            List<string> data = lines.SkipWhile(l => l != "DATA;").Skip(1).TakeWhile(l => l != "ENDSEC;").ToList();
            Assert.Equal(7, data.Count);
            foreach (string name in new[] { "st1", "stringer1", "st2" }) Assert.Contains(data, l => l.Contains("'" + name + "'"));
            Assert.StartsWith("#4=PART('2','stringer1','FLAT 15.0x250.0','',3500.000,(0.000,0.000,0.000),(100.000,0.000,0.000)", data[3]);
        }
    }
}
