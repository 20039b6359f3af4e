using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DrawingLib;
using StairLib;
using VolumeLib;

namespace lorlarel.Detailing
{
    /// <summary>
    /// The print pages of a stair (project data, floor plan, steps, beams, step mounts, the 3D
    /// frame, parts list), the export drawing and the exports (parts list table, DSTV PSS file).
    /// A page is a drawing printed at 1:scale: the stair in mm, the paper, frame and title block
    /// in paper mm times the scale; text heights are paper mm (DrawIF multiplies them by scale).
    /// </summary>
    public partial class Main
    {
        public PrintViewSettings ds = new PrintViewSettings();
        // the pages of the last DrawPrintView, counted from 1 (drawings[0] is unused)
        public List<Drawing> drawings = new List<Drawing> { new Drawing() };
        // the names of the export drawing's groups, in the order of its single files
        public List<string> groupNames = new List<string>();

        // the texts SetLabels passes, by position (T)
        private List<string> texts = new List<string>();
        private Bitmap logo;
        private double logoScale = 1;
        private List<tcLayer> layers = new List<tcLayer>();
        private double[] textHeights = { 1.3, 1.8, 2.0, 2.5, 3.5, 5.0, 7.0 };
        private double[] dimOffsets = { 5, 7, 12, 17, 22 };
        // name1, name2, street, zip, city, prefixPhone, prefixFax, phone, fax, mail, web
        private string[] company = Enumerable.Repeat("", 11).ToArray();
        // the export drawing: floor plan, steps, step mounts, beams, no blocks, single files, dimensions, simplified 3D
        private bool[] exportView = { true, true, true, true, false, false, true, false };
        // the page being drawn: its title block data
        private ProjectData pd = new ProjectData();
        private string stairName = "", licenceType = "";

        // the height of the title block at the foot of the frame, paper mm (the 3D print keeps it free too)
        private const double titleHeight = 24;

        // the positions of SetLabels' texts, used as labels: loc00013-18 (the view names), 00144-156,
        // the program line, 00158-162, 00188-211, 01401-01403
        private enum T
        {
            floorplan, steps, beams, stepmounts, partslist, threeD,
            project, stair, scale, date, page, person, number, street, city, projectData, stairData, normCheck, licence,
            program,
            gh, width, rises, rise, going,
            stride, pitch, flight, stepCount, construction, con0, con1, con2, con3, ok, notOk, norm1, norm2, norm3, norm4, norm5,
            pos, count, name, profile, material, length, total, cut,
            phone, fax, mail,
            end
        }

        public Main()
        {
        }

        // the pages take the stair and data each DrawPrintView is given
        public Main(StairLib.Main tcs)
        {
        }

        // SetLabels passes its texts in a fixed order; one more than it passes starts them anew
        public void SetDetailingResources(string text)
        {
            if (texts.Count == (int)T.end) texts.Clear();
            texts.Add(text);
        }

        private string Tx(T t) { return (int)t < texts.Count ? texts[(int)t] : ""; }

        #region settings
        public void UpateLogo(bool use, double scale, string path, Bitmap bmp)
        {
            logo = !use ? null : bmp ?? (File.Exists(path) ? new Bitmap(path) : null);
            logoScale = scale;
        }

        public void UpdateDimensionOffsets(double D0, double D1, double D2, double D3, double D4) { dimOffsets = new[] { D0, D1, D2, D3, D4 }; }

        public void UpdateExportView(bool floorplan, bool steps, bool stepmounts, bool beams, bool noBlocks, bool singleFiles, bool dimension, bool simplified3D)
        {
            exportView = new[] { floorplan, steps, stepmounts, beams, noBlocks, singleFiles, dimension, simplified3D };
        }

        public void UpdateLayerDefinitions(List<tcLayer> l) { layers = new List<tcLayer>(l); }

        // the drawings carry no line widths (DrawIF gives the figures none)
        public void UpdatePenWidths(double w0, double w1, double w2, double w3, double w4) { }

        public void UpdateTextHeights(double h0, double h1, double h2, double h3, double h4, double h5, double h6) { textHeights = new[] { h0, h1, h2, h3, h4, h5, h6 }; }

        public void UpdateSettingsCompanyData(string name1, string name2, string street, string zip, string city, string prefixPhone, string prefixFax, string phone, string fax, string mail, string web)
        {
            company = new[] { name1, name2, street, zip, city, prefixPhone, prefixFax, phone, fax, mail, web }.Select(s => s ?? "").ToArray();
        }

        public void UpdatePrintViewGeneral(int orientation, int color, int shade, int frame, double left, double right, double bottom, double top, double paperWidth, double paperHeight)
        {
            ds.general.orientation = orientation;
            ds.general.color = color;
            ds.general.shade = shade;
            ds.general.frame = frame;
            ds.general.leftMargin = left;
            ds.general.rightMargin = right;
            ds.general.bottomMargin = bottom;
            ds.general.topMargin = top;
            ds.general.paperWidth = paperWidth;
            ds.general.paperHeight = paperHeight;
        }

        public void UpdatePrintViewProjectdata(bool projectData, bool stairData, bool normCheck, int normType)
        {
            ds.projectdata = new PrintViewSettings.PrintViewProjectdata { projectData = projectData, stairData = stairData, normCheck = normCheck, normType = normType };
        }

        public void UpdatePrintViewFloorplan(int scale, bool std, bool user, bool stepLengths, bool beamLengths, bool showSteps, bool showBeams, bool showStepmounts, bool showPositionNumbers)
        {
            ds.floorplan = new PrintViewSettings.PrintViewFloorplan { scale = scale, standardDimension = std, userDimension = user, stepLengths = stepLengths, beamLengths = beamLengths, showSteps = showSteps, showBeams = showBeams, showStepmounts = showStepmounts, positionNumbers = showPositionNumbers, layout = ds.floorplan.layout };
        }

        public void UpdatePrintViewSteps(bool single, int scale, bool std, bool user, bool positionNumbers)
        {
            ds.steps = new PrintViewSettings.PrintViewSteps { single = single, scale = scale, standardDimension = std, userDimension = user, positionNumbers = positionNumbers };
        }

        public void UpdatePrintViewBeams(int orientation, bool single, int scale, bool standardDim, bool stepDim, bool userDim, bool positionNumbers)
        {
            ds.beams = new PrintViewSettings.PrintViewBeams { orientation = orientation, single = single, scale = scale, standardDimension = standardDim, stepDimension = stepDim, userDimension = userDim, positionNumbers = positionNumbers };
        }

        public void UpdatePrintViewStepmounts(int scale, bool std, bool user, bool positionNumbers)
        {
            ds.stepmounts = new PrintViewSettings.PrintViewStepmounts { scale = scale, standardDimension = std, userDimension = user, positionNumbers = positionNumbers };
        }

        public void UpdatePrintViewPartslist(int sort, int precision, int length, int cut)
        {
            ds.partslist = new PrintViewSettings.PrintViewPartslist { sort = sort, precision = precision, length = length, cut = cut };
        }
        #endregion

        #region pages
        public int GetNumberOfDrawings() { return drawings.Count - 1; }

        /// <summary>
        /// Draws the pages of a view into drawings: 7 project data, 8 floor plan, 9 steps, 10 beams
        /// or stringers, 11 step mounts, 12 the 3D frame (MainWindow puts the 3D viewport in it), 13
        /// parts list, 14 the export drawing (the stair in mm, the parts UpdateExportView chose).
        /// export: the pages without paper, frame and title block.
        /// </summary>
        public void DrawPrintView(int constructionType, ProjectData projectData, string stairName, VolumeData volumeData, int view, Stair stair, string licenceType, bool export)
        {
            drawings = new List<Drawing> { new Drawing() };
            pd = projectData ?? new ProjectData();
            this.stairName = stairName ?? "";
            this.licenceType = licenceType ?? "";
            if (view == 14)
            {
                drawings.AddRange(ExportDrawings(stair, volumeData, constructionType));
                return;
            }
            double sc = new double[] { 20, ds.floorplan.scale, ds.steps.scale, ds.beams.scale, ds.stepmounts.scale, ds.threeD.scale, 20 }[Math.Max(0, Math.Min(6, view - 7))];
            if (sc <= 0) sc = 1;
            List<Drawing> pages;
            switch (view)
            {
                case 7: pages = ProjectDataPages(constructionType, stair, sc); break;
                case 8: pages = Flow(new List<Drawing> { FloorPlan(stair, volumeData, sc) }, sc, true); break;
                case 9: pages = Flow(StepParts(stair, sc), sc, ds.steps.single); break;
                case 10: pages = Flow(Parts(stair == null ? null : constructionType < 2 ? stair.beams.d : stair.stringers.d, sc, ds.beams.standardDimension, ds.beams.positionNumbers, ds.beams.orientation == 0, ds.beams.stepDimension), sc, ds.beams.single || stair != null && stair.singleStringersPrint); break;
                case 11: pages = Flow(Parts(stair?.stepmounts.d, sc, ds.stepmounts.standardDimension, ds.stepmounts.positionNumbers, false), sc, false); break;
                case 12: pages = new List<Drawing> { new Drawing() }; break;
                case 13: pages = PartsListPages(volumeData, sc); break;
                default: return;
            }
            T name = view == 7 ? T.projectData : view == 13 ? T.partslist : view == 12 ? T.threeD : (T)(view - 8);
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].scale = sc;
                if (!export) Frame(pages[i], Tx(name), sc, i + 1, pages.Count);
                Style(pages[i]);
            }
            drawings.AddRange(pages);
        }

        // the paper as it lies (orientation 1 upright), paper mm
        private double PaperW { get { return ds.general.orientation == 1 ? ds.general.paperWidth : ds.general.paperHeight; } }
        private double PaperH { get { return ds.general.orientation == 1 ? ds.general.paperHeight : ds.general.paperWidth; } }

        // left, bottom, right, top of the space for the drawing: inside the margins above the title block, paper mm
        private double[] Area()
        {
            PrintViewSettings.PrintViewGeneral g = ds.general;
            return new[] { g.leftMargin, g.bottomMargin + titleHeight, PaperW - g.rightMargin, PaperH - g.topMargin };
        }

        private static tcPoint P(double x, double y, double sc) { return new tcPoint(x * sc, y * sc); }

        private static List<tcVertex> Rect(double x0, double y0, double x1, double y1, double sc)
        {
            return new List<tcVertex> { new tcVertex(P(x0, y0, sc), 0), new tcVertex(P(x1, y0, sc), 0), new tcVertex(P(x1, y1, sc), 0), new tcVertex(P(x0, y1, sc), 0) };
        }

        /// <summary>
        /// The paper, the frame inside the margins and the title block at its foot: company data,
        /// project and stair, the view, scale, date, page, licence type and program; the logo in
        /// the 40 x 24 mm field at its right. Without a frame (general.frame 0) a dashed outline
        /// of the margins only.
        /// </summary>
        private void Frame(Drawing d, string view, double sc, int page, int pages)
        {
            PrintViewSettings.PrintViewGeneral g = ds.general;
            double x0 = g.leftMargin, y0 = g.bottomMargin, x1 = PaperW - g.rightMargin, y1 = PaperH - g.topMargin, yt = y0 + titleHeight;
            d.AddPolyline(Rect(0, 0, PaperW, PaperH, sc), 1, 0, "paper", null, Color.Empty);
            tcPolyline frame = d.AddPolyline(Rect(x0, y0, x1, y1, sc), 1, 0, "frame", null, Color.Empty);
            if (g.frame == 0)
            {
                frame.lineType = tcFigure.lineTypes.hidden;
                return;
            }
            double c1 = x0 + 70, c2 = c1 + 70, c3 = x1 - 40;
            d.AddLine(P(x0, yt, sc), P(x1, yt, sc), "frame");
            foreach (double x in new[] { c1, c2, c3 }) d.AddLine(P(x, y0, sc), P(x, yt, sc), "frame");
            Lines(d, x0, yt, sc, company[0], company[1], company[2], (company[3] + " " + company[4]).Trim(),
                Tx(T.phone) + " " + company[5] + " " + company[7], Tx(T.fax) + " " + company[6] + " " + company[8], Tx(T.mail) + " " + company[9], company[10]);
            Lines(d, c1, yt, sc, Tx(T.project) + " " + pd.projectname, Tx(T.number) + " " + pd.number, Tx(T.street) + " " + pd.street,
                Tx(T.city) + " " + pd.zip + " " + pd.city, Tx(T.person) + " " + pd.person, Tx(T.stair) + " " + stairName);
            Lines(d, c2, yt, sc, view, Tx(T.scale) + " 1:" + sc, Tx(T.date) + " " + pd.date.ToShortDateString(),
                Tx(T.page) + " " + page + "/" + pages, Tx(T.licence) + " " + licenceType, Tx(T.program));
            if (logo != null) d.images.Add(new tcImage { bmp = logo, scale = logoScale, insertPoint = P(x1 - 20, y0 + titleHeight / 2, sc), layer = "frame" });
        }

        // lines of small text down a field of the title block from its top
        private void Lines(Drawing d, double x, double y, double sc, params string[] lines)
        {
            foreach (string s in lines)
            {
                y -= 2.9;
                d.AddText(P(x + 1.5, y, sc), s, textHeights[1], 0, "frame");
            }
        }

        // black print (general.color 0): every figure black, fills grey; shade 0: no fills
        private void Style(Drawing d)
        {
            foreach (tcPolyline p in d.polylines)
            {
                if (p.fill && p.fillColor.IsEmpty) p.fillColor = layers.Find(l => l.name == p.layer)?.fillColor ?? Color.Empty;
                p.fill &= ds.general.shade != 0;
                if (ds.general.color == 0) p.fillColor = Color.LightGray;
            }
            if (ds.general.color != 0) return;
            foreach (tcFigure f in d.polylines.Cast<tcFigure>().Concat(d.lines).Concat(d.circles).Concat(d.texts).Concat(d.dimensions)) f.color = Color.Black;
        }

        // rows of cells down the drawing area from its top left onto as many pages as they need;
        // a row whose first cell is null is a heading (its second cell); widths in paper mm
        private List<Drawing> Table(List<string[]> rows, double[] widths, double sc, string layer)
        {
            List<Drawing> pages = new List<Drawing>();
            double[] a = Area();
            Drawing d = null;
            double y = 0;
            foreach (string[] r in rows)
            {
                bool head = r[0] == null;
                double h = textHeights[head ? 4 : 3];
                if (d == null || y - 2 * h < a[1]) { d = new Drawing(); pages.Add(d); y = a[3] - 3; }
                y -= 2 * h;
                double x = a[0] + 5;
                if (head) d.AddText(P(x, y, sc), r[1], h, 0, layer);
                else for (int i = 0; i < r.Length; x += widths[Math.Min(i, widths.Length - 1)], i++) d.AddText(P(x, y, sc), r[i] ?? "", h, 0, layer);
            }
            if (pages.Count == 0) pages.Add(new Drawing());
            return pages;
        }

        /// <summary>
        /// Lays parts (mm) out on pages at 1:sc: in rows from the top left of the drawing area, a
        /// new page when the next one does not fit; single: each on a page of its own, in the middle.
        /// </summary>
        private List<Drawing> Flow(List<Drawing> parts, double sc, bool single)
        {
            List<Drawing> pages = new List<Drawing>();
            double[] a = Area().Select(v => v * sc).ToArray();
            double gap = 10 * sc, x = 0, y = 0, rowH = 0;
            Drawing page = null;
            foreach (Drawing p in parts)
            {
                double[] b = Box(p);
                if (b == null) continue;
                double w = b[2] - b[0], h = b[3] - b[1];
                if (single)
                {
                    page = new Drawing();
                    pages.Add(page);
                    Copy(p, page, 0, (a[0] + a[2] - w) / 2 - b[0], (a[1] + a[3] - h) / 2 - b[1]);
                    continue;
                }
                if (page != null && x > a[0] + gap && x + w > a[2] - gap) { x = a[0] + gap; y -= rowH + gap; rowH = 0; }
                if (page == null || (y - h < a[1] && y < a[3] - gap)) { page = new Drawing(); pages.Add(page); x = a[0] + gap; y = a[3] - gap; rowH = 0; }
                Copy(p, page, 0, x - b[0], y - h - b[1]);
                x += w + gap;
                rowH = Math.Max(rowH, h);
            }
            if (pages.Count == 0) pages.Add(new Drawing());
            return pages;
        }

        // parts side by side along x, gap apart, into one drawing
        private static Drawing Row(List<Drawing> parts, double gap)
        {
            Drawing d = new Drawing();
            double x = 0;
            foreach (Drawing p in parts)
            {
                double[] b = Box(p);
                if (b == null) continue;
                Copy(p, d, 0, x - b[0], -b[1]);
                x += b[2] - b[0] + gap;
            }
            return d;
        }

        // left, bottom, right, top of what a drawing holds; null when empty
        private static double[] Box(Drawing d)
        {
            List<tcPoint> pts = d.polylines.SelectMany(p => p.vertexlist.Select(v => new tcPoint(v.x, v.y)))
                .Concat(d.lines.SelectMany(l => new[] { l.p1, l.p2 })).Concat(d.texts.Select(t => t.insertPoint))
                .Concat(d.dimensions.SelectMany(m => new[] { m.p1, m.p2 }))
                .Concat(d.circles.SelectMany(c => new[] { new tcPoint(c.center.x - c.radius, c.center.y - c.radius), new tcPoint(c.center.x + c.radius, c.center.y + c.radius) })).ToList();
            foreach (tcInsert i in d.inserts)
            {
                double[] b = Box(i.block.entities);
                if (b == null) continue;
                double c = Math.Cos(i.rotation), s = Math.Sin(i.rotation);
                foreach (double[] q in new[] { new[] { b[0], b[1] }, new[] { b[2], b[1] }, new[] { b[2], b[3] }, new[] { b[0], b[3] } })
                {
                    double x = q[0] - i.block.originPoint.x, y = q[1] - i.block.originPoint.y;
                    pts.Add(new tcPoint(i.insertPoint.x + x * c - y * s, i.insertPoint.y + x * s + y * c));
                }
            }
            if (pts.Count == 0) return null;
            return new[] { pts.Min(p => p.x), pts.Min(p => p.y), pts.Max(p => p.x), pts.Max(p => p.y) };
        }

        // copies the figures of s into d, turned by a (radians) about the origin, then moved by dx, dy
        private static void Copy(Drawing s, Drawing d, double a, double dx, double dy)
        {
            double c = Math.Cos(a), n = Math.Sin(a);
            Func<tcPoint, tcPoint> f = p => new tcPoint(p.x * c - p.y * n + dx, p.x * n + p.y * c + dy, p.z);
            foreach (tcPolyline p in s.polylines)
            {
                tcPolyline q = d.AddPolyline(p.vertexlist.Select(v => new tcVertex(f(new tcPoint(v.x, v.y)), v.bulge)).ToList(), p.closed ? 1 : 0, p.fill ? 1 : 0, p.layer, null, p.fillColor, p.color);
                q.lineType = p.lineType;
                q.label = p.label;
            }
            foreach (tcLine l in s.lines) d.AddLine(f(l.p1), f(l.p2), l.layer, l.color, l.lineType);
            foreach (tcCircle o in s.circles) d.AddCircle(f(o.center), o.radius, o.fillColor, o.fill ? 1 : 0, o.layer, null, o.color);
            foreach (tcText t in s.texts) d.AddText(f(t.insertPoint), t.text, t.height, t.rotation + a, t.layer, t.color);
            foreach (tcDimension m in s.dimensions) d.AddDimension(f(m.p1), f(m.p2), m.offset, m.factor, m.seg, m.fli, m.layer, m.label, m.color);
            foreach (tcInsert i in s.inserts)
            {
                d.AddInsert(f(i.insertPoint), i.rotation + a, i.block);
                if (!d.blocks.Contains(i.block)) d.AddBlock(i.block);
            }
            d.images.AddRange(s.images.Select(i => new tcImage { bmp = i.bmp, scale = i.scale, insertPoint = f(i.insertPoint), layer = i.layer }));
        }
        #endregion
    }
}
