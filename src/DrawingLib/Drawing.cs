using System;
using System.Collections.Generic;
using System.Drawing;

namespace DrawingLib
{
    /// <summary>
    /// The program's own 2D drawing in mm; DrawIF turns it into VectorDraw figures.
    /// </summary>
    [Serializable]
    public class Drawing
    {
        public List<tcPolyline> polylines = new List<tcPolyline>();
        public List<tcLine> lines = new List<tcLine>();
        public List<tcCircle> circles = new List<tcCircle>();
        public List<tcText> texts = new List<tcText>();
        public List<tcDimension> dimensions = new List<tcDimension>();
        public List<tcBlock> blocks = new List<tcBlock>();
        public List<tcInsert> inserts = new List<tcInsert>();
        public List<tcImage> images = new List<tcImage>();
        public List<MouseObject> mouseObjects = new List<MouseObject>();
        // print-scale factor: paper sizes (text heights, frames) are multiplied by it
        public double scale = 1.0;

        public void ClearAll()
        {
            polylines.Clear();
            lines.Clear();
            circles.Clear();
            texts.Clear();
            dimensions.Clear();
            blocks.Clear();
            inserts.Clear();
            images.Clear();
            mouseObjects.Clear();
        }

        public void AddBlock(tcBlock block)
        {
            blocks.Add(block);
        }

        public tcInsert AddInsert(tcPoint insertPoint, double rotation, tcBlock block)
        {
            tcInsert ins = new tcInsert { insertPoint = insertPoint, rotation = rotation, block = block };
            inserts.Add(ins);
            return ins;
        }

        // color null: the layer's colour
        public tcPolyline AddPolyline(List<tcVertex> vertexlist, int closed, int fill, string layer, MouseObject mouseObject, Color fillColor, Color? color = null)
        {
            tcPolyline pl = new tcPolyline { vertexlist = new List<tcVertex>(vertexlist), closed = closed != 0, fill = fill != 0, layer = layer, mouseObject = mouseObject, fillColor = fillColor, color = color ?? Color.Empty };
            polylines.Add(pl);
            return pl;
        }

        public tcCircle AddCircle(tcPoint center, double radius, Color fillColor, int fill, string layer, MouseObject mouseObject, Color? color = null)
        {
            tcCircle c = new tcCircle { center = center, radius = radius, fillColor = fillColor, fill = fill != 0, layer = layer, mouseObject = mouseObject, color = color ?? Color.Empty };
            circles.Add(c);
            return c;
        }

        public tcLine AddLine(tcPoint p1, tcPoint p2, string layer = "", Color? color = null, tcFigure.lineTypes lineType = tcFigure.lineTypes.solid)
        {
            tcLine l = new tcLine { p1 = p1, p2 = p2, layer = layer, color = color ?? Color.Empty, lineType = lineType };
            lines.Add(l);
            return l;
        }

        public tcText AddText(tcPoint insertPoint, string text, double height, double rotation = 0, string layer = "", Color? color = null, MouseObject mouseObject = null)
        {
            tcText t = new tcText { insertPoint = insertPoint, text = text, height = height, rotation = rotation, layer = layer, color = color ?? Color.Empty, mouseObject = mouseObject };
            texts.Add(t);
            return t;
        }

        public tcDimension AddDimension(tcPoint p1, tcPoint p2, double offset, double factor, int seg, int fli, string layer, string label, Color color)
        {
            tcDimension dim = new tcDimension(p1, p2, offset, factor, seg, fli, layer, label, color);
            dimensions.Add(dim);
            return dim;
        }
    }

    [Serializable]
    public class tcBlock
    {
        public string name = "";
        public tcPoint originPoint = new tcPoint(0, 0, 0);
        public Drawing entities = new Drawing();
    }

    [Serializable]
    public class tcInsert
    {
        public tcPoint insertPoint;
        // radians
        public double rotation;
        public tcBlock block;
    }

    [Serializable]
    public class tcImage
    {
        public Bitmap bmp;
        public double scale = 1.0;
        public tcPoint insertPoint;
        public string layer = "";
    }
}
