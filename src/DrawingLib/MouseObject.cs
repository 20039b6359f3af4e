using System;
using System.Drawing;

namespace DrawingLib
{
    /// <summary>
    /// Hit-test record of a figure the user can point at or click: ID is the drawn figure's Id.
    /// </summary>
    [Serializable]
    public class MouseObject
    {
        // One set of bits for the hover (MainWindow.TreeAndHover), click (MainWindow.MouseDown) and
        // mode (MainWindow.UpdateViewLayout) code. Names that the files test on the same kind of
        // figure share a value: 1 the value dimensions (clicked into the input dialog, switched off
        // when read-only), 2 the segment handles of the corner tools, 16 the leaders, 32 the corner
        // steps, 64 the steps of the rotate/support/equal-steps tools, 128 the beam corners, 512 the
        // columns, 1024/2048 the stair/landing supports, 4096 the connection beams.
        [Flags]
        public enum mouseType
        {
            mmcDoubleDimension = 1,
            ObjectLinearDimension = 1,
            dimension = 1,
            mtClick = 1,
            mmcDimension = 2,
            mmcChangeSteps = 4,
            mmcChangeLandingPosition = 8,
            mmcLeader = 16,
            ObjectLeadorDimension = 16,
            mtText = 16,
            mmcChangeColumnMaterialAndProfile = 32,
            Step2 = 32,
            mmcMountRotationValue = 64,
            Step = 64,
            mmcCornerConnection = 128,
            mmcExtensionLanding = 256,
            mmcColumn = 512,
            Column = 512,
            mmcChangeStairConnectionMaterialAndProfile = 1024,
            mmcChangeLandingConnectionMaterialAndProfile = 2048,
            mmcChangeColumnConnectionMaterialAndProfile = 4096,
            ConnectionBeam = 4096,
            ObjectCircle = 8192,
            ObjectPolyline = 16384,
            ObjectTitle = 32768,
            LandingBg = 65536,
            SupportingBg = 131072,
            StepMountingBg = 262144,
            ObjectHatch = 524288,
            BeamDescriptionBg = 1048576,
            ConnectionBeamColumn = 2097152
        }

        public int ID = -1;
        public mouseType type;
        public string label = "";
        public int seg;
        public int fli;
        public bool active = true;
        public double dimValue;
        // fill colour and alpha the figure has when not highlighted
        public Color normalColor;
        public byte Solid2dTransparency = 255;

        public MouseObject()
        {
        }

        public MouseObject(MouseObject m)
        {
            ID = m.ID;
            type = m.type;
            label = m.label;
            seg = m.seg;
            fli = m.fli;
            active = m.active;
            dimValue = m.dimValue;
            normalColor = m.normalColor;
            Solid2dTransparency = m.Solid2dTransparency;
        }
    }
}
