using System;
using DrawingLib;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace lorlarel
{
    // The figures of a drawing: each becomes a VectorDraw figure on its layer, with its line type
    // and colour (Color.Empty: the layer's).
    public partial class DrawIF
    {
        public
            void DrawPolylines(ref Drawing d, ref vdDocument ad, ref vdEntities en)
        {
            foreach (tcPolyline pl in d.polylines)
            {
                vdPolyline p0 = new vdPolyline();
                foreach (tcVertex v in pl.vertexlist)
                {
                    p0.VertexList.Add(v.x, v.y, 0, v.bulge);
                }
                // A closed outline that does not end where it starts gets its first vertex again.
                if (pl.closed && pl.vertexlist.Count > 2 && (pl.vertexlist[0].x != pl.vertexlist[pl.vertexlist.Count - 1].x || pl.vertexlist[0].y != pl.vertexlist[pl.vertexlist.Count - 1].y))
                {
                    p0.VertexList.Add(pl.vertexlist[0].x, pl.vertexlist[0].y, 0, 0);
                }
                Fill(p0.HatchProperties, pl.fill, pl.fillColor);
                AddFigure(d, ad, en, p0, pl);
            }
        }

        public
            void DrawLines(ref Drawing d, ref vdDocument ad, ref vdEntities en)
        {
            foreach (tcLine line in d.lines)
            {
                vdLine l0 = new vdLine();
                l0.StartPoint = new gPoint(line.p1.x, line.p1.y, line.p1.z);
                l0.EndPoint = new gPoint(line.p2.x, line.p2.y, line.p2.z);
                AddFigure(d, ad, en, l0, line);
            }
        }

        public
            void DrawCircles(ref Drawing d, ref vdDocument ad, ref vdEntities en)
        {
            foreach (tcCircle circle in d.circles)
            {
                vdCircle c0 = new vdCircle();
                c0.Center = new gPoint(circle.center.x, circle.center.y, circle.center.z);
                c0.Radius = circle.radius;
                Fill(c0.HatchProperties, circle.fill, circle.fillColor);
                AddFigure(d, ad, en, c0, circle);
            }
        }

        /// <summary>
        /// Text heights are paper sizes: they are multiplied by the drawing's scale.
        /// </summary>
        public
            void DrawTexts(ref Drawing d, ref vdDocument ad, ref vdEntities en)
        {
            foreach (tcText text in d.texts)
            {
                vdText t0 = new vdText();
                t0.TextString = text.text;
                t0.InsertionPoint = new gPoint(text.insertPoint.x, text.insertPoint.y, text.insertPoint.z);
                t0.Height = text.height * d.scale;
                t0.Rotation = text.rotation;
                AddFigure(d, ad, en, t0, text);
            }
        }

        /// <summary>
        /// Aligned dimensions in the document's dimension style, their line offset * factor to the
        /// right of p1->p2. In the trial (protectionDemo) a fixed text stands in place of the
        /// measure. An interactive dimension without a mouse object gets one of type dimension
        /// holding its label, segment, flight and measure.
        /// </summary>
        public
            void DrawDimensions(ref Drawing d, ref vdDocument ad, ref vdEntities en, bool protectionDemo)
        {
            foreach (tcDimension dim in d.dimensions)
            {
                double dx = dim.p2.x - dim.p1.x, dy = dim.p2.y - dim.p1.y, len = Math.Sqrt(dx * dx + dy * dy);
                double off = Lib.IsZero(len) ? 0 : dim.offset * dim.factor / len;
                vdDimension d0 = new vdDimension();
                d0.DimType = VdConstDimType.dim_Aligned;
                d0.DefPoint1 = new gPoint(dim.p1.x, dim.p1.y, dim.p1.z);
                d0.DefPoint2 = new gPoint(dim.p2.x, dim.p2.y, dim.p2.z);
                d0.LinePosition = new gPoint((dim.p1.x + dim.p2.x) / 2 + dy * off, (dim.p1.y + dim.p2.y) / 2 - dx * off, dim.p1.z);
                d0.Style = ad.ActiveDimStyle;
                if (protectionDemo)
                {
                    d0.TextString = "DEMO";
                }
                if (dim.mouseObject == null && dim.appearance == tcDimension.dimappearances.interactiveappearance)
                {
                    dim.mouseObject = new MouseObject { type = MouseObject.mouseType.dimension, label = dim.label, seg = dim.seg, fli = dim.fli, dimValue = len, normalColor = dim.color };
                }
                AddFigure(d, ad, en, d0, dim);
            }
        }

        void Fill(vdHatchProperties hatch, bool fill, System.Drawing.Color fillColor)
        {
            if (fill)
            {
                hatch.FillMode = VdConstFill.VdFillModeSolid;
                if (!fillColor.IsEmpty)
                {
                    hatch.FillColor.SystemColor = fillColor;
                }
            }
        }

        // Registers the figure in the document, gives it the item's layer, line type and colour,
        // and hands its Id to the item's mouse object, which joins the drawing's mouse objects.
        void AddFigure(Drawing d, vdDocument ad, vdEntities en, vdFigure fig, tcFigure item)
        {
            fig.SetUnRegisterDocument(ad);
            fig.setDocumentDefaults();
            fig.Layer = ad.Layers.FindName(item.layer);
            fig.LineType = GetLineType(ad, item.lineType);
            if (!item.color.IsEmpty)
            {
                fig.PenColor.SystemColor = item.color;
            }
            en.AddItem(fig);
            if (item.mouseObject != null)
            {
                item.mouseObject.ID = fig.Id;
                if (!d.mouseObjects.Contains(item.mouseObject))
                {
                    d.mouseObjects.Add(item.mouseObject);
                }
            }
        }
    }
}
