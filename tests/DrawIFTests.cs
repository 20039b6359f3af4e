/*
 * DrawIF turns a Drawing into VectorDraw figures on named layers and writes the new figure ids
 * into its mouse objects. DrawIF3D turns the members of a VolumeData into blocks of polyface
 * solids, one insert for each member location. The tests check: layers, geometry and ids of a 2D
 * drawing and of its redraw; the extents of a straight member; boxes in the simplified view; the
 * segment count of a curved sweep; and a 3D export of two stairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DrawingLib;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VolumeLib;
using Xunit;

namespace lorlarel.Tests
{
    public class DrawIFTests
    {
        /// <summary>
        /// Coordinates are compared to six decimal places.
        /// </summary>
        static void AssertPoint(double x, double y, gPoint p)
        {
            Assert.Equal(x, p.x, 6);
            Assert.Equal(y, p.y, 6);
        }

        [Fact]
        public void DrawAllPutsEachItemOnItsLayerAndGivesMouseObjectsTheirIds()
        {
            DrawIF dif = new DrawIF();
            dif.InitializeLayers(new GeneralSettings().layers);
            Drawing d = new Drawing();
            MouseObject plMouse = new MouseObject { type = MouseObject.mouseType.ObjectPolyline };
            // The third vertex's bulge of 0.5 makes the closing edge back to (0,0) an arc.
            d.AddPolyline(new List<tcVertex> { new tcVertex(new tcPoint(0, 0), 0), new tcVertex(new tcPoint(100, 0), 0), new tcVertex(new tcPoint(100, 50), 0.5) }, 1, 1, "floorplan_shape", plMouse, Color.LightYellow);
            d.AddLine(new tcPoint(0, 0), new tcPoint(0, 300), "floorplan_walkingline", Color.Red, tcFigure.lineTypes.axis);
            d.AddCircle(new tcPoint(10, 20), 5, Color.LightBlue, 1, "floorplan_beams", null);
            d.AddText(new tcPoint(5, 6), "1", 2.5, 0.5, "floorplan_positionnumbers");
            // Going by the checks below, 7 is the offset, 2 its factor, and 3 the segment the
            // handle reports.
            d.AddDimension(new tcPoint(0, 0), new tcPoint(100, 0), 7, 2, 3, 1, "floorplan_dimensions", "dim_l", Color.Black).appearance = tcDimension.dimappearances.interactiveappearance;
            tcBlock block = new tcBlock { name = "column" };
            block.entities.AddCircle(new tcPoint(0, 0), 10, Color.Gray, 1, "columns_contur", new MouseObject { type = MouseObject.mouseType.Column });
            d.AddBlock(block);
            d.AddInsert(new tcPoint(200, 100), Math.PI / 2, block);
            vdDocument doc = new vdDocument();

            dif.DrawAll(ref d, doc, doc.ActiveLayOut.Entities, true);

            List<vdFigure> en = doc.ActiveLayOut.Entities.ToList();
            vdPolyline pl = en.OfType<vdPolyline>().Single();
            Assert.Equal("floorplan_shape", pl.Layer.Name);
            // the block's nested drawing keeps the layers the figures before it are on
            Assert.Same(doc.Layers.FindName("floorplan_shape"), pl.Layer);
            // closed: back to the first vertex, the arc kept
            Assert.Equal(new[] { "(0 0 0)", "(100 0 0)", "(100 50 0)b0.5", "(0 0 0)" }, pl.VertexList.Select(v => v.ToString()));
            Assert.Equal(VdConstFill.VdFillModeSolid, pl.HatchProperties.FillMode);
            Assert.Equal(Color.LightYellow, pl.HatchProperties.FillColor.SystemColor);
            vdLine line = en.OfType<vdLine>().Single();
            Assert.Equal("floorplan_walkingline", line.Layer.Name);
            Assert.Equal("CENTER", line.LineType.Name);
            Assert.Equal(Color.Red, line.PenColor.SystemColor);
            AssertPoint(0, 300, line.EndPoint);
            vdCircle circle = en.OfType<vdCircle>().Single();
            Assert.Equal("floorplan_beams", circle.Layer.Name);
            // The LightBlue passed in is not used as the pen; the circle takes its layer's colour.
            Assert.True(circle.PenColor.ByLayer);
            AssertPoint(10, 20, circle.Center);
            Assert.Equal(5, circle.Radius);
            vdText text = en.OfType<vdText>().Single();
            Assert.Equal("floorplan_positionnumbers", text.Layer.Name);
            Assert.Equal("1", text.TextString);
            AssertPoint(5, 6, text.InsertionPoint);
            Assert.Equal(2.5, text.Height);
            Assert.Equal(0.5, text.Rotation);
            vdDimension dim = en.OfType<vdDimension>().Single();
            Assert.Equal("floorplan_dimensions", dim.Layer.Name);
            AssertPoint(0, 0, dim.DefPoint1);
            AssertPoint(100, 0, dim.DefPoint2);
            // offset 7 times factor 2 to the right of p1->p2
            AssertPoint(50, -14, dim.LinePosition);
            Assert.Same(doc.ActiveDimStyle, dim.Style);
            // No fixed text, so the measured value is shown.
            Assert.Null(dim.TextString);
            vdInsert insert = en.OfType<vdInsert>().Single();
            vdCircle inBlock = (vdCircle)doc.Blocks.FindName("column").Entities.Single();
            Assert.Equal("columns_contur", inBlock.Layer.Name);
            // A quarter turn maps the block's (10,0) to (0,10), and adding the insertion point
            // (200,100) gives (200,110).
            AssertPoint(200, 110, insert.WorldPoint(new gPoint(10, 0)));

            // The id is written into the very mouse object passed with the polyline.
            Assert.Equal(pl.Id, plMouse.ID);
            MouseObject dimMouse = d.mouseObjects.Single(m => m.ID == dim.Id);
            Assert.Equal(MouseObject.mouseType.dimension, dimMouse.type);
            Assert.Equal("dim_l", dimMouse.label);
            Assert.Equal(3, dimMouse.seg);
            Assert.Equal(100, dimMouse.dimValue);
            Assert.Equal(MouseObject.mouseType.Column, d.mouseObjects.Single(m => m.ID == insert.Id).type);
            // One each for the polyline, the dimension (with its label, segment and measured
            // length 100) and the insert (typed like its block's circle). The line, the circle and
            // the text add none.
            Assert.Equal(3, d.mouseObjects.Count);

            // the trial shows no measures; a redraw replaces the figures and their ids
            dif.DrawAll(ref d, doc, doc.ActiveLayOut.Entities, true, true);
            Assert.Equal("DEMO", doc.ActiveLayOut.Entities.OfType<vdDimension>().Single().TextString);
            // Still six figures and three mouse objects: the redraw replaces what was there and
            // does not add to it.
            Assert.Equal(6, doc.ActiveLayOut.Entities.Count);
            Assert.Equal(doc.ActiveLayOut.Entities.OfType<vdPolyline>().Single().Id, plMouse.ID);
            Assert.Equal(3, d.mouseObjects.Count);
        }

        [Fact]
        public void DrawAll3DBuildsAStraightMemberAlongItsAxis()
        {
            VolumeData v = new VolumeData();
            v.crosssections.Add(new CrossSection { type = profileTypes.rect, doubles = { 60, 40, 3 } });
            v.members.Add(new Member { memType = Member.memTypes.beam, name = "stringer", length = 1000, startVector = new Vec3D(-1, 0, 0), endVector = new Vec3D(1, 0, 0) });
            // ki to kj runs 1000 along +y, and kr lies to the side of ki.
            v.memberLocations.Add(new MemerLocation { title = "b", ki = new tcPoint(100, 200, 0), kj = new tcPoint(100, 1200, 0), kr = new tcPoint(0, 200, 0) });
            vdDocument doc = new vdDocument();
            doc.Layers.Add("beams_3D");

            new DrawIF3D().DrawAll(ref v, doc, doc.ActiveLayOut.Entities, 0);

            vdBlock block = doc.Blocks.Single();
            vdInsert insert = (vdInsert)doc.ActiveLayOut.Entities.Single();
            Assert.Same(block, insert.Block);
            vdPolyface solid = (vdPolyface)block.Entities.Single();
            Assert.Equal("beams_3D", solid.Layer.Name);
            List<gPoint> pts = solid.VertexList.Select(p => insert.WorldPoint(p)).ToList();
            // 1000 along +y from ki, 40 across in plan, 60 high
            Assert.Equal(200, pts.Min(p => p.y), 6);
            Assert.Equal(1200, pts.Max(p => p.y), 6);
            // 40 wide centred on ki's x of 100 gives 80 to 120, and 60 high centred on z 0 gives
            // -30 to 30.
            Assert.Equal(80, pts.Min(p => p.x), 6);
            Assert.Equal(120, pts.Max(p => p.x), 6);
            Assert.Equal(-30, pts.Min(p => p.z), 6);
            Assert.Equal(30, pts.Max(p => p.z), 6);

            // a step mount is left out when asked
            v.members.Add(new Member { memType = Member.memTypes.stepmount, name = "mount", length = 100, startVector = new Vec3D(-1, 0, 0), endVector = new Vec3D(1, 0, 0) });
            v.memberLocations.Add(new MemerLocation { member_ix = 1, title = "m", kj = new tcPoint(0, 100, 0) });
            new DrawIF3D().DrawAll(ref v, doc, doc.ActiveLayOut.Entities, 0, true, true, true, false);
            // Only the beam's insert is left, and its block is named by the stair index 0 followed
            // by the title b.
            Assert.Equal("0b", ((vdInsert)doc.ActiveLayOut.Entities.Single()).Block.Name);
        }

        [Fact]
        public void SimplifiedViewDrawsEachSectionAsABoxOfItsOwnSize()
        {
            VolumeData v = new VolumeData();
            // square and round sections give their size in the first value alone
            v.crosssections.Add(new CrossSection { type = profileTypes.rhs, doubles = { 50 } });
            v.crosssections.Add(new CrossSection { type = profileTypes.circle, doubles = { 40 } });
            // This section's size, 60, is its first value; the 5 does not count.
            v.crosssections.Add(new CrossSection { type = profileTypes.rhsMake_short, doubles = { 60, 5 } });
            for (int i = 0; i < 3; i++)
            {
                v.members.Add(new Member { memType = Member.memTypes.beam, crossSection_ix = i, length = 1000, startVector = new Vec3D(-1, 0, 0), endVector = new Vec3D(1, 0, 0) });
                v.memberLocations.Add(new MemerLocation { member_ix = i, title = "b" + i, kj = new tcPoint(0, 1000, 0), kr = new tcPoint(-100, 0, 0) });
            }
            vdDocument doc = new vdDocument();

            // The last argument asks for the simplified view.
            new DrawIF3D().DrawAll(ref v, doc, doc.ActiveLayOut.Entities, 0, true, true, true, true, true);

            double[] sizes = { 50, 40, 60 };
            List<vdInsert> inserts = doc.ActiveLayOut.Entities.Cast<vdInsert>().ToList();
            for (int i = 0; i < 3; i++)
            {
                List<gPoint> pts = ((vdPolyface)inserts[i].Block.Entities.Single()).VertexList.Select(p => inserts[i].WorldPoint(p)).ToList();
                // Each box must be as wide and as high as its section's size.
                Assert.Equal(sizes[i], pts.Max(p => p.x) - pts.Min(p => p.x), 6);
                Assert.Equal(sizes[i], pts.Max(p => p.z) - pts.Min(p => p.z), 6);
            }
        }

        [Fact]
        public void DrawAll3DSweepsACurvedMemberOverItsWholeProfile()
        {
            VolumeData v = new VolumeData();
            // 100 left of the origin, 300 right of it, 50 high
            tcPolyline pl = new tcPolyline { closed = true };
            foreach (tcPoint p in new[] { new tcPoint(-100, 0), new tcPoint(300, 0), new tcPoint(300, 50), new tcPoint(-100, 50) })
                pl.AddVertex(new tcVertex(p, 0));
            v.crosssections.Add(new CrossSection { type = profileTypes.polyline, width = 40, pl = pl });
            // a quarter turn over the 300 right of the origin
            v.members.Add(new Member { memType = Member.memTypes.beam, bulge = Math.Tan(Math.PI / 8), length = 400 });
            v.memberLocations.Add(new MemerLocation { title = "c", kj = new tcPoint(0, 1000, 0) });
            vdDocument doc = new vdDocument();

            new DrawIF3D().DrawAll(ref v, doc, doc.ActiveLayOut.Entities, 0);

            List<vdPolyface> segments = ((vdInsert)doc.ActiveLayOut.Entities.Single()).Block.Entities.Cast<vdPolyface>().ToList();
            // 1 degree a segment: 90 for the right part and 30 for the 100 left of the origin
            Assert.Equal(120, segments.Count);
            // both ends closed, the joints between segments open
            Assert.Equal(new[] { 5, 4, 5 }, new[] { segments.First(), segments[1], segments.Last() }.Select(s => s.FaceList.Count / 5));
        }

        [Fact]
        public void Export3DHoldsEveryStairsPartsSimplifiedAsAsked()
        {
            StairLib.Main tcs = new StairLib.Main();
            tcs.NewProject("1.0");
            tcs.AddSegmentStraight();
            // Two stairs with one straight segment each.
            tcs.NewStair();
            tcs.AddSegmentStraight();
            DrawIF dif = new DrawIF();
            dif.InitializeLayers(new GeneralSettings().layers);
            foreach (bool simplified in new[] { false, true })
            {
                // as UpdateDrawing does with 3D DXF checked: an empty page sets the layers, then every stair's parts
                vdDocument doc = new vdDocument();
                Drawing page = new Drawing();
                // The empty page is drawn only so that the layers get set up.
                dif.DrawAll(ref page, doc, doc.Model.Entities, true);
                for (int i = 0; i < tcs.project.stairs.Count; i++)
                    new DrawIF3D().DrawAll(ref tcs.project.stairs[i].volumeData, doc, doc.Model.Entities, i, false, true, true, true, simplified);

                // One insert per member location of each stair, in order, each block named by the
                // stair's index followed by the title.
                Assert.Equal(tcs.project.stairs.SelectMany((s, i) => s.volumeData.memberLocations.Select(l => i + l.title)), doc.Model.Entities.Cast<vdInsert>().Select(x => x.Block.Name));
                List<vdPolyface> beams = doc.Blocks.Where(b => b.Name.Contains("beam")).Select(b => (vdPolyface)b.Entities.Single()).ToList();
                // Blocks with beam in their names, across both stairs.
                Assert.Equal(4, beams.Count);
                // simplified: the beams' profile a plain box
                Assert.All(beams, b => Assert.Equal("beams_3D", b.Layer.Name));
                // In the simplified view the profile's (y, z) points reduce to the four corners of
                // a box; otherwise there must be more or fewer.
                Assert.All(beams, b => Assert.Equal(simplified, b.VertexList.Select(p => Math.Round(p.y, 3) + " " + Math.Round(p.z, 3)).Distinct().Count() == 4));
            }
        }
    }
}
