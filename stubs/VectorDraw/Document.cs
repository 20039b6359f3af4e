// Stands in for the VectorDraw CAD component: the document, its printer settings and its
// commands. The document keeps what it is given; views, zoom, print and render calls only keep
// their settings, and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPalettes;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdObjects
{
    public class vdDocument
    {
        int lastId;
        // What CmdClipCopy took, for LoadFromClipboard in any document of the program.
        static List<vdFigure> clipFigures = new List<vdFigure>();
        static List<vdBlock> clipBlocks = new List<vdBlock>();

        public vdDocument() { New(); }

        public vdLayout Model { get; private set; }
        public vdTable<vdLayout> LayOuts { get; private set; }
        public vdLayout ActiveLayOut { get; set; }
        public vdLayout ActionLayout => ActiveLayOut;
        public vdLayers Layers { get; private set; }
        public vdTable<vdBlock> Blocks { get; private set; }
        public vdImages Images { get; private set; }
        public vdTable<vdLineType> LineTypes { get; private set; }
        public vdDimstyles DimStyles { get; private set; }
        public vdDimstyle ActiveDimStyle { get; set; }
        public vdPalette Palette { get; private set; }
        public vdCommandAction CommandAction { get; private set; }
        public bool EnableAutoGripOn { get; set; } = true;
        public bool ShowUCSAxis { get; set; } = true;
        public bool OrthoMode { get; set; }
        public OsnapMode osnapMode { get; set; }
        public vdRender.RenderingQualityMode RenderingQuality { get; set; }
        public vdRender.Mode RenderMode { get; set; }
        public Matrix World2ViewMatrix { get => ActiveLayOut.World2ViewMatrix; set => ActiveLayOut.World2ViewMatrix = value; }

        internal int nextId() { return ++lastId; }

        /// <summary>Empties the document: the model alone, layer "0", the line types and the Standard dimension style.</summary>
        public void New()
        {
            Model = new vdLayout { Name = "Model" };
            Model.SetUnRegisterDocument(this);
            ActiveLayOut = Model;
            LayOuts = new vdTable<vdLayout> { doc = this };
            Layers = new vdLayers { doc = this };
            Layers.Add("0");
            Blocks = new vdTable<vdBlock> { doc = this };
            Images = new vdImages { doc = this };
            LineTypes = new vdTable<vdLineType> { doc = this };
            foreach (string name in new[] { "SOLID", "DASHED", "DASHDOT", "CENTER", "HIDDEN", "DOT" })
                LineTypes.AddItem(new vdLineType { Name = name });
            DimStyles = new vdDimstyles { doc = this };
            DimStyles.AddItem(new vdDimstyle { Name = "Standard" });
            ActiveDimStyle = DimStyles.Standard;
            Palette = new vdPalette();
            CommandAction = new vdCommandAction(this);
        }

        // Nothing is drawn on screen.
        public void Redraw(bool regen) { }
        public void Invalidate() { }

        /// <summary>The drawing point under a screen point; with no view drawn, the same numbers.</summary>
        public gPoint CursorPosCCS(Point screenPoint) { return new gPoint(screenPoint.X, screenPoint.Y); }

        public bool IsvalidSaveFormat(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").ToLowerInvariant();
            return ext == ".dxf" || ext == ".pdf" || ext == ".jpg";
        }

        /// <summary>Writes a plain text listing of the document's figures, layout by layout, and its blocks.</summary>
        public bool SaveAs(string fileName, object options = null, string format = "")
        {
            List<string> lines = new List<string> { "VectorDraw stand-in listing " + format };
            foreach (vdLayout layout in new[] { Model }.Concat(LayOuts))
            {
                lines.Add("layout " + layout.Name);
                lines.AddRange(layout.Entities.Select(f => "  " + f));
            }
            foreach (vdBlock block in Blocks)
            {
                lines.Add("block " + block.Name + " " + block.Origin);
                lines.AddRange(block.Entities.Select(f => "  " + f));
            }
            File.WriteAllLines(fileName, lines);
            return true;
        }

        internal void copyToClipboard()
        {
            clipFigures = ActiveLayOut.Entities.ToList();
            clipBlocks = Blocks.ToList();
        }

        /// <summary>Adds what the last CmdClipCopy took (the figures and the blocks they place).</summary>
        public void LoadFromClipboard()
        {
            foreach (vdBlock block in clipBlocks) Blocks.AddItem(block);
            foreach (vdFigure figure in clipFigures) ActiveLayOut.Entities.AddItem(figure);
        }
    }

    /// <summary>The layout's printer settings. No printer is driven: printing, preview and set-up do nothing more.</summary>
    public class vdPrinter
    {
        string paper;

        public string PrinterName { get; set; } = "";
        public Margins margins { get; } = new Margins(0, 0, 0, 0);
        public bool LandScape { get; set; }
        public PrinterScale PrintScale { get; set; }
        public bool IgnoreGradientBG { get; set; }
        public bool PrintAsAPIWhenPossible { get; set; }

        public string GetPaper() { return paper; }
        public void SelectPaper(string name) { paper = name; }
        public void PrintExtents() { }
        public void Update() { }
        public void DialogPreview() { }
        public void PrintOut() { }
        public void PrinterSetup() { }
    }

    public class PrinterScale
    {
        public double PaperUnits, DrawingUnits;

        public PrinterScale(double paperUnits, double drawingUnits) { PaperUnits = paperUnits; DrawingUnits = drawingUnits; }
    }
}

namespace VectorDraw.Professional.ActionUtilities
{
    /// <summary>The document's commands. Views, zoom, dimensions and erasing act on no screen and do nothing; CmdClipCopy copies the figures.</summary>
    public class vdCommandAction
    {
        readonly vdDocument document;

        internal vdCommandAction(vdDocument document) { this.document = document; }

        public void View3D(string view) { }
        public void Cancel() { }
        public void Pan() { }
        public void Zoom(string mode, object first, object second) { }
        public void CmdDim(VdConstDimType type, string layer, string label) { }
        public void CmdErase(string what) { }

        public void CmdClipCopy(string what) { document.copyToClipboard(); }

        public static void RegenEx(vdDocument document) { }
    }
}
