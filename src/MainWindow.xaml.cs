/*
 * Holds the state of the main ribbon window rather than its behavior: numbered enums naming the
 * workflow and view tabs, a flag set for the current editing mode, a small record of the view
 * being shown, and fields for the open file name, read-only and found-program switches, the splash
 * screen and property-change notification. Each field without an inline initializer starts at its
 * type's default, so enum fields start at their zero member and reference fields at null.
 */
using DrawingLib;
using System.IO.Compression;
using System.Diagnostics;
using System.ComponentModel;
using System.Media;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using VectorDraw.Serialize;
using VectorDraw.Geometry;
using VectorDraw.Professional.Actions;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.ActionCollection;
using VectorDraw.Professional.Utilities;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Themes;
using VectorDraw.Professional.MenuCollection;
using VectorDraw.Professional.ToolbarCollection;
using VectorDraw.Professional.GridCollection;
using VectorDraw.Professional.dEventArgs;
using VectorDraw.Render;
using VectorDraw.Professional.Control;
using System.Windows.Forms;
using VectorDraw.Professional.Dialogs.FontDialog;
using VectorDraw.Professional.Dialogs.AboutDialog;
using vdControls;
using VectorDraw.Professional.Utilities.Internal;
using VectorDraw.Professional.ActionCollection.Camera;
using VectorDraw.Professional.Dialogs.PlotDialog;
using VectorDraw.Professional.Dialogs.Externaldrivers;
using VectorDraw.Professional.Dialogs.Renderizationdriver;
using VectorDraw.Professional.Dialogs.Viewports;
using VectorDraw.Professional.Dialogs.ext_Refs;
using VectorDraw.Professional.Dialogs.Stats;
using VectorDraw.Professional.Dialogs.Routesetup;
using VectorDraw.Professional.Dialogs.Preferences;
using VectorDraw.Professional.Dialogs.LayerManager;
using VectorDraw.Extruder;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;
using System.Windows.Xps.Packaging;
using VectorDraw.Professional;
using VectorDraw.Professional.Commands;
using VectorDraw.Professional.CmdCollection;
using System.Security.Cryptography;
using SuppliesDatabase;
using Microsoft.Win32.SafeHandles;
using StairLib;

using VectorDraw.Professional.Actions.Standard;
using VectorDraw.Professional.Actions.Selection;
using VectorDraw.Professional.Dialogs.BlockInsertion;
using Xceed.Wpf.Toolkit;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VectorDraw.TrueTypeFont;
using VectorDraw.Tools;
using VolumeLib;
using VectorDraw.Professional.Actions.Camera;
using Primitives = System.Windows.Controls.Primitives;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using RadioButton = System.Windows.Controls.RadioButton;
using ComboBox = System.Windows.Controls.ComboBox;
using TabControl = System.Windows.Controls.TabControl;
using TreeView = System.Windows.Controls.TreeView;
using DataGrid = System.Windows.Controls.DataGrid;
using Menu = System.Windows.Controls.Menu;
using MenuItem = System.Windows.Controls.MenuItem;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region "Program Constants"

        /// <summary>
        /// Public field, so any code holding the window can read or replace this control; it is
        /// null until assigned.
        /// </summary>
        public VectorDrawBaseControl vdRight;

        /// <summary>
        /// The members are numbered so that (int)subView is the index of its workflow tab
        /// (TabItem0 to TabItem15) and of its slot in printViewSettingsModified. subViewConFloor
        /// names the first tab again.
        /// </summary>
        public enum subViews
        {
            /// <summary>
            /// Implicit numbering runs from 0 upward in declaration order, so subViewConSteps is 6,
            /// subViewPrintFloorplan is 8 and subViewDebug is 17; inserting or reordering a member
            /// shifts every later value and any index taken from it.
            /// </summary>
            subViewConProjectData, subViewConFloorplan, subViewConStepslayout, subViewConBalancing,
            subViewConConstructionType, spiral_ts, subViewConSteps,
            subViewPrintProjectdata, subViewPrintFloorplan, subViewPrintSteps, subViewPrintBeams,
            subViewPrintStepmounts, subViewPrint3D, subViewPrintPartList,
            subViewExport, subView3D, subViewCAD, subViewDebug,
            /// <summary>
            /// The alias has value 0, so a switch cannot carry case labels for both subViewConFloor
            /// and subViewConProjectData, and converting 0 to text may yield either name.
            /// </summary>
            subViewConFloor = subViewConProjectData
        }

        /// <summary>
        /// Flags lets members be combined with bitwise OR and printed as a comma-separated list;
        /// for example mmCornerTriangle | mmKeepMode is 1 + 1024 = 1025.
        /// </summary>
        [System.Flags]
        public enum modifyModes
        {
            /// <summary>
            /// Each member after mmNone is one distinct bit, up to 1 &lt;&lt; 26 = 67108864, which
            /// still fits the int backing type; because mmNone is 0, HasFlag(mmNone) is true for
            /// every value, so test for it by equality instead.
            /// </summary>
            mmNone = 0, mmCornerTriangle = 1, mmCornerRectangle = 1 << 1, mmCornerArc = 1 << 2,
            mmBeamCorner = 1 << 3, mmCornerStepToFirstLast = 1 << 4, mmCornerStepBackToCorner = 1 << 5,
            mmCornerStepToHalfTurn = 1 << 6, mmEqualSteps = 1 << 7, mmRotateCornerStep = 1 << 8,
            mmRotateSingleStep = 1 << 9, mmKeepMode = 1 << 10, mmOnRise = 1 << 11, mmOnTread = 1 << 12,
            mmSteps = 1 << 13, mmStepsProfile = 1 << 14, mmModifyLanding = 1 << 15,
            mmEditConnectionBeam = 1 << 16, mmDeleteConnectionBeam = 1 << 17, mmSupportLanding = 1 << 18,
            mmSupportStep = 1 << 19, mmModifyColumn = 1 << 20, mmSwitchColumnPosition = 1 << 21,
            mmSelectStraightSegment = 1 << 22, mmSelectAnySegment = 1 << 23,
            mmRotateSingleStep_Select_Step_Multiple = 1 << 24, mmRotateCornerStep_Select_Step_Multiple = 1 << 25,
            mmChangeStepWidth_Start_Select_Step = 1 << 26
        }
        /// <summary>
        /// Starts as mmNone and may hold several modes at once, so test a single mode with a
        /// bitwise AND rather than equality.
        /// </summary>
        private modifyModes modifyMode;

        /// <summary>
        /// The members are declared in the same order as the six drawing tabs and the six view
        /// radio buttons below: Construction, Print, Export, 3D, CAD, Debug; views[(int)mainView]
        /// holds the last view of each.
        /// </summary>
        public enum mainViews
        {
            /// <summary>
            /// Values run from 0 to 5 in the listed order.
            /// </summary>
            ConstructionView, PrintView, ExportView, ThreeDView, CADView, DebugView
        }

        /// <summary>
        /// Value type: assigning actualView to a local copies all three fields, so changes made to
        /// the copy take effect only once it is assigned back.
        /// </summary>
        public struct Views
        {
            public mainViews mainView;
            public subViews subView;
            /// <summary>
            /// Starts at 0 when the struct is default-initialized.
            /// </summary>
            public int actualDrawing_ix;
        }
        private Views actualView;

        /// <summary>
        /// Null until a figure is assigned.
        /// </summary>
        vdFigure last;

        /// <summary>
        /// Null until a name is assigned, so string operations on it need a null check first.
        /// </summary>
        public string actualFileName;

        /// <summary>
        /// Until assigned this holds subViews.subViewConProjectData, the zero value. By value alone,
        /// a stored first tab cannot be told apart from a field that was never set.
        /// </summary>
        public subViews workflowStep_done;

        private int stepToRotate;

        /// <summary>
        /// The three switches start false; these inline initializers match the bool default.
        /// </summary>
        private bool protectionReadOnly = false;
        private bool megacadFound = false;
        private bool tenadoFound = false;

        /// <summary>
        /// Static, so one splash-screen reference is shared by every MainWindow instance in the
        /// process.
        /// </summary>
        private static ISplashScreen splashScreen;

        /// <summary>
        /// Holds a flag for when a splash screen has been created.
        /// </summary>
        private ManualResetEvent ResetSplashCreated;

        /// <summary>
        /// Holds the thread in which the splash screen is shown.
        /// </summary>
        private Thread SplashThread;

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Null until a handler subscribes, so raising it needs a null-conditional call such as
        /// PropertyChanged?.Invoke(this, args).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _contentLoaded;

        #endregion
    }
}
