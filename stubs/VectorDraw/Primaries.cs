// Stands in for the VectorDraw CAD component: the objects a document owns (figures, layers,
// blocks, layouts, styles, image definitions, colours).
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdPrimaries
{
    public class vdPrimary
    {
        internal vdDocument doc;

        public virtual void SetUnRegisterDocument(vdDocument document) { doc = document; }

        /// <summary>The stand-in's objects start with their defaults already; nothing to copy.</summary>
        public void setDocumentDefaults() { }
    }

    /// <summary>An object kept under its name in one of the document's tables.</summary>
    public class vdTableItem : vdPrimary
    {
        public string Name { get; set; }
    }

    public class vdFigure : vdPrimary
    {
        public enum VisibilityEnum { Visible, Invisible }

        /// <summary>Unique in the document; given when the figure meets its document.</summary>
        public int Id { get; internal set; }
        public string Label { get; set; }
        public vdLayer Layer { get; set; }
        public vdLineType LineType { get; set; }
        public vdColor PenColor { get; set; } = new vdColor();
        public VisibilityEnum visibility { get; set; }
        public string _TypeName => GetType().Name;

        public override void SetUnRegisterDocument(vdDocument document)
        {
            base.SetUnRegisterDocument(document);
            if (Id == 0 && document != null) Id = document.nextId();
        }

        // Nothing is drawn on screen, so there is nothing to repaint or regenerate.
        public void Invalidate() { }
        public void Update() { }

        public virtual void Transformby(Matrix m)
        {
            foreach (gPoint p in points()) m.Apply(p);
        }

        internal virtual IEnumerable<gPoint> points() { yield break; }
        internal virtual string details() { return ""; }

        public override string ToString()
        {
            string s = _TypeName + " " + Id + " layer=" + Layer?.Name;
            if (!string.IsNullOrEmpty(Label)) s += " label=" + Label;
            if (visibility == VisibilityEnum.Invisible) s += " invisible";
            string d = details().Trim();
            if (d != "") s += " " + d;
            return s + " " + string.Join(" ", points());
        }
    }

    public class vdColor
    {
        Color color = Color.Black;
        int index;

        public bool ByLayer { get; set; } = true;
        public Color SystemColor { get => color; set { color = value; ByLayer = false; } }
        /// <summary>A palette index; 256 stands for "by layer".</summary>
        public int ColorIndex { get => ByLayer ? 256 : index; set { index = value; ByLayer = false; } }
        public int AlphaBlending { get; set; } = 255;
        public vdImageDef MaterialImage { get; set; }
        public Matrix MaterialMatrix { get; set; }

        internal vdColor copy() { return (vdColor)MemberwiseClone(); }

        public override string ToString()
        {
            return ByLayer ? "bylayer" : ColorIndex > 0 ? "index" + ColorIndex : color.Name;
        }
    }

    public class vdHatchProperties
    {
        public VdConstFill FillMode { get; set; }
        public vdColor FillColor { get; set; } = new vdColor();
    }

    public class vdLayer : vdTableItem
    {
        public vdColor PenColor { get; set; } = new vdColor { ByLayer = false };
        public bool Frozen { get; set; }
    }

    public class vdLineType : vdTableItem { }

    public class vdDimstyle : vdTableItem
    {
        public double ArrowSize { get; set; } = 2.5;
        public double TextHeight { get; set; } = 2.5;
        public double ScaleFactor { get; set; } = 1;
        public int DecimalPrecision { get; set; } = 2;
        public vdColor DimLineColor { get; set; } = new vdColor();
        public vdColor ExtLineColor { get; set; } = new vdColor();
        public vdColor TextColor { get; set; } = new vdColor();
    }

    public class vdImageDef : vdTableItem
    {
        internal ByteArray bytes;
        /// <summary>The image file it was made from, if any.</summary>
        public string FileName { get; set; }

        public vdImageDef() { }
        public vdImageDef(vdDocument document, string name) { SetUnRegisterDocument(document); Name = name; }

        public void InternalSetBytes(ByteArray data) { bytes = data; }
        public void Update() { }
    }

    public class vdBlock : vdTableItem
    {
        public gPoint Origin { get; set; } = new gPoint();
        public vdEntities Entities { get; } = new vdEntities();

        public override void SetUnRegisterDocument(vdDocument document)
        {
            base.SetUnRegisterDocument(document);
            Entities.bind(document);
        }
    }

    /// <summary>
    /// A layout (the model or a paper layout) with its figures. View and print settings are only
    /// kept; nothing is drawn or zoomed.
    /// </summary>
    public class vdLayout : vdTableItem
    {
        public vdEntities Entities { get; } = new vdEntities();
        public Color BkColorEx { get; set; } = Color.White;
        public VdConstSpaceMode SpaceMode { get; set; }
        public bool DisableShowPrinterPaper { get; set; }
        public vdRender Render { get; } = new vdRender();
        public vdPrinter Printer { get; } = new vdPrinter();
        public Matrix World2ViewMatrix { get; set; } = new Matrix();

        public override void SetUnRegisterDocument(vdDocument document)
        {
            base.SetUnRegisterDocument(document);
            Entities.bind(document);
        }

        public void ZoomExtents() { }
        public void ZoomScale(double factor) { }

        /// <summary>Nothing is drawn on screen, so no figure lies under a screen point.</summary>
        public vdFigure GetEntityFromPoint(Point screenPoint, int pickSize, bool inBlocks) { return null; }

        public void Invalidate() { }
        public void Refresh() { }
    }
}
