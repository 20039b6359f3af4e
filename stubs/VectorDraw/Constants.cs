// Stands in for the VectorDraw CAD component: its constants, render settings and palette.
using System;
using System.Linq;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.Constants
{
    public enum VdConstFill { VdFillModeNone, VdFillModeSolid }

    /// <summary>
    /// Model space (where the print view's 3D view is turned) and paper space (the page).
    /// </summary>
    public enum VdConstSpaceMode { MODEL = 0, PAPER = 1 }

    public enum VdConstDimType { dim_Aligned, dim_Rotated }

    [Flags]
    public enum OsnapMode { NONE = 0, END = 1, INTERS = 2 }
}

namespace VectorDraw.Render
{
    public class vdRender
    {
        public enum Mode { Wire3d, Hide, Shade, Render }
        public enum RenderingQualityMode { Default, HighQuality }

        public vdRenderGlobalProperties GlobalProperties { get; } = new vdRenderGlobalProperties();
    }

    public class vdRenderGlobalProperties
    {
        /// <summary>Pick distance in screen pixels.</summary>
        public int PickSize { get; set; } = 5;
        public double SceneRotationSpeed { get; set; } = 1;
    }
}

namespace VectorDraw.Professional.vdPalettes
{
    /// <summary>256 numbered colours; each can carry a material image and its matrix.</summary>
    public class vdPalette
    {
        readonly vdColor[] colors = Enumerable.Range(0, 256).Select(i => new vdColor { ColorIndex = i }).ToArray();

        public vdColor this[int index] => colors[index];
    }
}

namespace VectorDraw.Professional.ConstantData
{
    public static class ConstantVariables { }
}
