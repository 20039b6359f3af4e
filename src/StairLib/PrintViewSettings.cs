/*
 * Holds print and view options for a stair drawing, grouped into one nested struct per output
 * section: general page setup, project data, floor plan, steps, beams, step mounts, parts list and
 * 3D view. Each section is a public struct field, so it lives inside the settings object and is
 * edited in place. The constructor seeds defaults for five sections; the others keep zero, false
 * or null. The 3D section is exposed twice: once as the writable field and once as a read-only
 * property that returns a copy.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace StairLib
{
    [Serializable]
    public class PrintViewSettings
    {
        public int actualPrintSet_ix = 0;

        /// <summary>
        /// Plain public fields, unlike the auto-properties of the other sections. Until something
        /// assigns them, the strings are null and the margins and paper sizes are 0.
        /// </summary>
        [Serializable()]
        public struct PrintViewGeneral
        {
            public int orientation;
            public int color;
            public int shade;
            public string name;
            public int frame;
            public int scale;
            public string printerName;
            public double leftMargin;
            public double rightMargin;
            public double bottomMargin;
            public double topMargin;
            public string paperName;
            public double paperWidth;
            public double paperHeight;
        }

        /// <summary>
        /// The auto-properties can still be assigned through the projectdata field. This works
        /// because a field access gives the struct variable itself, not a copy.
        /// </summary>
        [Serializable()]
        public struct PrintViewProjectdata
        {
            public bool projectData { get; set; }
            public bool stairData { get; set; }
            public bool normCheck { get; set; }
            public int normType { get; set; }
        }

        [Serializable()]
        public struct PrintViewFloorplan
        {
            public int scale { get; set; }
            public bool standardDimension { get; set; }
            public bool userDimension { get; set; }
            public bool positionNumbers { get; set; }
            public bool beamLengths { get; set; }
            public int layout { get; set; }
            public bool stepLengths { get; set; }
            public bool showSteps { get; set; }
            public bool showBeams { get; set; }
            public bool showStepmounts { get; set; }
        }

        [Serializable()]
        public struct PrintViewSteps
        {
            public bool single { get; set; }
            public int scale { get; set; }
            public bool standardDimension { get; set; }
            public bool userDimension { get; set; }
            public bool positionNumbers { get; set; }
        }

        [Serializable()]
        public struct PrintViewBeams
        {
            public int orientation { get; set; }
            public bool single { get; set; }
            public int scale { get; set; }
            public bool standardDimension { get; set; }
            public bool userDimension { get; set; }
            public bool positionNumbers { get; set; }
            public bool stepDimension { get; set; }
        }

        [Serializable()]
        public struct PrintViewStepmounts
        {
            public int scale { get; set; }
            public bool standardDimension { get; set; }
            public bool userDimension { get; set; }
            public bool positionNumbers { get; set; }
        }

        [Serializable()]
        public struct PrintViewPartslist
        {
            public int sort { get; set; }
            public int precision { get; set; }
            public int length { get; set; }
            public int cut { get; set; }
        }

        [Serializable()]
        public struct PrintView3D
        {
            public int scale { get; set; }
            public int renderMode { get; set; }
            public int colorMode { get; set; }
            public bool showSimplified { get; set; }
            public Color colorSteps { get; set; }
            public Color colorBeams { get; set; }
            public Color colorStepMounts { get; set; }
            public Color colorBackground { get; set; }
            public int materialSteps { get; set; }
            public int materialBeams { get; set; }
            public int materialStepMounts { get; set; }
            public int materialBackground { get; set; }
            public bool showSteps { get; set; }
            public bool showBeams { get; set; }
            public bool showStepMounts { get; set; }
        }

        /// <summary>
        /// These struct fields are zero-initialized before the constructor body runs. A section the
        /// constructor never touches therefore reads as all false and 0.
        /// </summary>
        public PrintViewGeneral general;
        public PrintViewProjectdata projectdata;
        public PrintViewFloorplan floorplan;
        public PrintViewSteps steps;
        public PrintViewBeams beams;
        public PrintView3D ThreeD;
        public PrintViewStepmounts stepmounts;
        public PrintViewPartslist partslist;
        // the print view reads the 3D settings as threeD
        public PrintView3D threeD { get { return ThreeD; } }

        /// <summary>
        /// The constructor sets defaults for projectdata, beams, floorplan, steps and ThreeD only.
        /// General, stepmounts and partslist stay at their zeroed values.
        /// </summary>
        public PrintViewSettings()
        {
            projectdata.projectData = true;
            projectdata.stairData = true;

            projectdata.normCheck = true;
            projectdata.normType = 1;

            beams.orientation = 1;
            beams.positionNumbers = true;
            // The beam scale default differs from the 20 used by the other sections. This is kept
            // as given.
            beams.scale = 19;
            beams.single = false;
            beams.standardDimension = true;
            beams.userDimension = true;

            floorplan.scale = 20;
            floorplan.standardDimension = true;
            floorplan.userDimension = true;
            // The floor plan's stepLengths, positionNumbers and show flags are not set here, so
            // the floor plan starts with them all false. The 3D show flags below are set to true
            // instead.
            floorplan.beamLengths = false;
            floorplan.layout = 0;

            steps.positionNumbers = true;
            steps.scale = 20;
            steps.single = false;
            steps.standardDimension = true;
            steps.userDimension = true;

            ThreeD.scale = 20;
            ThreeD.renderMode = 0;
            ThreeD.colorMode = 0;
            ThreeD.showSimplified = false;
            // Each part starts with its own color for the 3D view: steps salmon, beams steel blue,
            // mounts green, and a gray background.
            ThreeD.colorSteps = Color.LightSalmon;
            ThreeD.colorBeams = Color.LightSteelBlue;
            ThreeD.colorStepMounts = Color.LightGreen;
            ThreeD.colorBackground = Color.Gray;
            // Steps get material 0, while beams, step mounts and background get -1. Code that
            // reads these must accept a negative value.
            ThreeD.materialSteps = 0;
            ThreeD.materialBeams = -1;
            ThreeD.materialStepMounts = -1;
            ThreeD.materialBackground = -1;
            ThreeD.showSteps = true;
            ThreeD.showBeams = true;
            ThreeD.showStepMounts = true;
        }
    }
}
