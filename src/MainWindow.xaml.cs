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
using Detailing;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VectorDraw.TrueTypeFont;
using VectorDraw.Tools;
using VolumeLib;
using VectorDraw.Professional.Actions.Camera;
using lorlarel.Helper;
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

        public VectorDrawBaseControl vd;
        /// <summary>
        /// VectorDrawBaseControl is a Windows Forms control, so each of these needs a
        /// WindowsFormsHost to appear in this WPF window. Each field is null until a control is
        /// assigned to it.
        /// </summary>
        public VectorDrawBaseControl vdRight;
        public VectorDrawBaseControl vd3D;
        public VectorDrawBaseControl vdPrint;
        public VectorDrawBaseControl vdExport;
        public vdFramedControl vdCAD;

        /// <summary>
        /// The members take the numbers 0 to 6 in the order declared. Inserting or reordering one
        /// changes the number of every later member, which matters for anything that casts these
        /// values to integers or stores them.
        /// </summary>
        public enum subViews
        {
            /// <summary>
            /// This member has the same name as the vd3D field. Inside MainWindow a bare vd3D means
            /// the field, so this member must be written as subViews.vd3D.
            /// </summary>
            front, left, right, back, top, bottom, vd3D
        }

        public enum modifyModes
        {
            columns, roof, beams, steps, rotate
        }
        /// <summary>
        /// Until assigned this holds modifyModes.columns, the zero value. The members are numbered
        /// 0 to 4 in the order declared.
        /// </summary>
        private modifyModes modifyMode;

        /// <summary>
        /// The members are declared in the same order as the six drawing tabs and the six view
        /// radio buttons below: Construction, Print, Export, 3D, CAD, Debug. Keep all three lists
        /// in the same order when a view is added or moved.
        /// </summary>
        public enum Views
        {
            Construction,
            Print,
            Export,
            /// <summary>
            /// The underscore is needed because a C# identifier cannot start with a digit.
            /// </summary>
            _3D,
            CAD,
            Debug
        }
        /// <summary>
        /// This is not initialized here, so until it is assigned it holds Views.Construction, the
        /// zero value.
        /// </summary>
        private Views actualView;

        vdFigure last;

        /// <summary>
        /// This is null until assigned.
        /// </summary>
        public string actualFileName;

        /// <summary>
        /// Until assigned this holds subViews.front, the zero value. By value alone, a stored front
        /// cannot be told apart from a field that was never set.
        /// </summary>
        public subViews workflowStep_done;

        private int stepToRotate;
        string profileNameDSTV;

        /// <summary>
        /// This is null until assigned, so code reading it has to allow for no project data being
        /// present yet.
        /// </summary>
        public StairLib.ProjectData localProjectData;

        /// <summary>
        /// This is the only public flag of these five, and all five start false.
        /// </summary>
        public bool adminMode = false;
        private bool protectionReadOnly = false;
        private bool protectionDemo = false;
        private bool megacadFound = false;
        private bool tenadoFound = false;

        /// <summary>
        /// Because this is static, every MainWindow instance shares this one reference.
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
        /// This event is null while nothing is subscribed, so raising it needs a null check or the
        /// ?. operator.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The internal fields from here on are filled from the elements with the same x:Name in
        /// MainWindow.xaml when the XAML content is loaded, and they are null before that. A field
        /// renamed here without renaming its XAML element is no longer connected to it.
        /// </summary>
        internal Ribbon cRibbon;
        internal RibbonButton New;
        internal RibbonButton Open;
        internal RibbonButton Save;
        internal RibbonButton Undo;
        internal RibbonButton Redo;
        internal Grid grid1;
        internal RowDefinition rowdefinition0;
        internal RowDefinition rowdefinition1;
        internal RowDefinition rowdefinition2;
        /// <summary>
        /// Its tab items are declared in the same order as the Views members. If a tab is ever
        /// chosen by converting a Views value to an index, that order must be kept.
        /// </summary>
        internal TabControl tabcontrolDrawings;
        internal TabItem tabitemConstruction;
        internal Grid gridConstructionView;
        /// <summary>
        /// A WindowsFormsHost places a Windows Forms control inside the WPF tree. The hosted
        /// control is always drawn above WPF elements in the same area, so WPF overlays, adorners
        /// or popups placed over it stay hidden.
        /// </summary>
        internal WindowsFormsHost host;
        internal WindowsFormsHost host3;
        internal Grid gridConstructionViewLeft;
        /// <summary>
        /// Through the using aliases, Label here is the WPF System.Windows.Controls.Label, not the
        /// Windows Forms class of the same name, which is also imported. The same applies to every
        /// Button, TextBox, CheckBox, RadioButton, ComboBox, TabControl, TreeView, DataGrid, Menu
        /// and MenuItem field in this list. Their text is set through Content or Text, not a
        /// Forms-style Text property on every type.
        /// </summary>
        internal Label labelCoordinatesX;
        internal Label labelCoordinatesY;
        internal DockPanel dockpanelConstructionViewDimension;
        internal Primitives.ToggleButton togglebuttonConstructionViewOrtho;
        internal Primitives.ToggleButton togglebuttonConstructionViewSnapEnds;
        internal Primitives.ToggleButton togglebuttonConstructionViewSnapIntersection;
        internal Button buttonConstructionViewAddDimension;
        internal Button buttonConstructionViewRemoveDimension;
        internal DockPanel dockpanelConstructionViewZoom;
        internal Button buttonConstructionViewPan;
        internal Button buttonConstructionViewZoomPlus;
        internal Button buttonConstructionViewZoomMinus;
        internal Button buttonConstructionViewZoomWindow;
        internal Primitives.ToggleButton togglebuttonConstructionViewZoomAll;
        internal TabItem tabitemPrint;
        internal Grid gridPrintView;
        internal WindowsFormsHost hostPrint;
        internal DockPanel dockpanelPrintViewDimension;
        internal Primitives.ToggleButton togglebuttonPrintViewOrtho;
        internal Primitives.ToggleButton togglebuttonPrintViewSnapEnds;
        internal Primitives.ToggleButton togglebuttonPrintViewSnapIntersection;
        internal Button buttonPrintViewAddDimension;
        internal Button buttonPrintViewRemoveDimension;
        internal Button buttonPrintViewMove;
        internal Button buttonPrintViewRotate;
        internal DockPanel dockpanelPrintViewZoom;
        internal Button buttonPrintViewPan;
        internal Button buttonPrintViewZoomPlus;
        internal Button buttonPrintViewZoomMinus;
        internal Button buttonPrintViewZoomWindow;
        internal Primitives.ToggleButton togglebuttonPrintViewZoomAll;
        internal Label labelPrintCoordinatesX;
        internal Label labelPrintCoordinatesY;
        internal TabItem tabitemExport;
        internal Grid gridExportView;
        internal WindowsFormsHost hostExport;
        internal DockPanel dockpanelExportViewDimension;
        internal Primitives.ToggleButton togglebuttonExportViewOrtho;
        internal Primitives.ToggleButton togglebuttonExportViewSnapEnds;
        internal Primitives.ToggleButton togglebuttonExportViewSnapIntersection;
        internal Button buttonExportViewAddDimension;
        internal Button buttonExportViewRemoveDimension;
        internal Button buttonExportViewMove;
        internal Button buttonExportViewRotate;
        internal Label labelExportCoordinatesX;
        internal Label labelExportCoordinatesY;
        internal DockPanel dockpanelExportViewZoom_Copy;
        internal Button buttonPan2;
        internal Button buttonExportViewZoomPlus;
        internal Button buttonExportViewZoomMinus;
        internal Button buttonExportViewZoomWindow;
        internal Primitives.ToggleButton togglebuttonExportViewZoomAll;
        internal TabItem tabitem3D;
        internal Grid grid3D;
        internal WindowsFormsHost host3D;
        internal DockPanel dockpanel3DViewZoom;
        internal Button button3DViewPan;
        internal Button button3DViewZoomPlus;
        internal Button button3DViewZoomMinus;
        internal Button button3DViewZoomWindow;
        internal Primitives.ToggleButton togglebutton3DViewZoomAll;
        internal DockPanel dockpanelConstructionViewDimension_Copy;
        internal Button button3DViewDecreaseWindow;
        internal TabItem tabitemCAD;
        internal WindowsFormsHost host2;
        internal Button buttonTake2D;
        internal Button buttonTake3D;
        internal Button buttonTake2D_Copy;
        internal Button buttonTake2D_Copy1;
        internal TabItem tabitemDebug;
        internal Button buttonDebug;
        internal FlowDocumentReader flowreaderOptions;
        internal TreeView treeviewProject;
        internal TabControl tabcontrolWorkflow;
        internal TabItem TabItem0;
        internal Grid gridProject;
        internal Label labelProject;
        internal Label labelStreet;
        internal Label labelZIPCity;
        internal Label labelProjectnumber;
        internal Label labelEditor;
        internal Label labelDate;
        internal TextBox textboxProject;
        internal TextBox textboxZIP;
        internal TextBox textboxStreet;
        internal TextBox textboxCity;
        internal TextBox textboxDate;
        internal TextBox textboxEditor;
        internal TextBox textboxProjektnumber;
        internal Label labelProjectData;
        internal DataGrid datagridProject;
        internal DataGridTextColumn datagridtextcolumnStairname;
        internal DataGridTextColumn datagridtextcolumnFrom;
        internal DataGridTextColumn datagridtextcolumnTo;
        internal DataGridTextColumn datagridtextcolumnHeight;
        internal DataGridTextColumn datagridtextcolumnDeltaX;
        internal DataGridTextColumn datagridtextcolumnDeltaY;
        internal Button buttonAddStair;
        internal Button buttonRemoveStair;
        internal Button buttonCopyStair;
        internal Label labelFloorStairs;
        internal Label lastEditingTimeLabel;
        internal Label totalEditingTimeLabel;
        internal Label lastEditingTimeText;
        internal Label totalEditingTimeText;
        internal TabItem TabItem1;
        internal Grid gridFloorPlan;
        internal TabItem tabitemModuls;
        internal Button buttonLeftBalanced;
        internal Button buttonStraight;
        internal Button buttonRightBalanced;
        internal Button buttonLeftArrow;
        internal Button buttonRightArrow;
        internal Label labelStairSegments;
        internal Button buttonLeftLanding;
        internal Button buttonStraightLanding;
        internal Button buttonRightLanding;
        internal CheckBox checkboxLandingWithRise;
        internal Label labeIntermediateLandings;
        internal TabItem tabitemPrototypes;
        internal Button buttonTypeStraight;
        internal Grid gridTypeStraight;
        internal Button buttonTypeOneTurnBalanced;
        internal Grid gridTypeOneTurnBalanced;
        internal Button buttonTypeTwoTurnsBalanced;
        internal Grid gridTypeTwoTurnsBalanced;
        internal Button buttonTypeArrow;
        internal Grid gridTypeArrow;
        internal Button buttonTypeStraightLanding;
        internal Grid gridTypeStraightLanding;
        internal Button buttonTypeOneTurnLanding;
        internal Grid gridTypeOneTurnLanding;
        internal Button buttonTypeTwoTurnsTwoLandings;
        internal Grid gridTypeTwoTurnsTwoLandings;
        internal Button buttonTypeTwoTurnsOneLanding;
        internal Grid gridTypeTwoTurnsOneLanding;
        internal Label labelTypeOfStair;
        internal RadioButton radiobuttonLeftTurn;
        internal RadioButton radiobuttonRightTurn;
        internal Label labelWalkingDirection;
        internal Button buttonLeftCeiling;
        internal Grid gridCeilingLeft;
        internal Button buttonStraightCeiling;
        internal Grid gridCeilingStraight;
        internal Button buttonRightCeiling;
        internal Grid gridCeilingRight;
        internal RadioButton radiobuttonCeilingType0;
        internal RadioButton radiobuttonCeilingType1;
        internal Label labelStoreyCeilings;
        internal Primitives.ToggleButton togglebuttonCornerTriangle;
        internal Primitives.ToggleButton togglebuttonCornerArc;
        internal Primitives.ToggleButton togglebuttonCornerRectangle;
        internal Label labelCornerEditing;
        internal Label labelStartDirection;
        internal TextBox textboxStartDirection;
        internal Slider sliderStartDirection;
        internal Label labelMiscellaneous;
        internal TabItem TabItem2;
        internal Grid gridStepsLayout;
        internal Label labelOverlap;
        internal TextBox textboxOverlap;
        internal Label labelRises;
        internal TextBox textboxNumberOfRises;
        internal ButtonSpinner buttonspinnerRises;
        internal CheckBox checkboxStepsAuto;
        internal RadioButton radiobuttonStrideCriteria0;
        internal RadioButton radiobuttonStrideCriteria1;
        internal Label labelStepLayoutGeneral;
        internal Label labelBT_FFL_r;
        internal Label labelBT_FFL;
        /// <summary>
        /// Despite the label prefix, this is a TextBlock, so its text goes in Text, not Content.
        /// </summary>
        internal TextBlock labelBTFFL;
        internal RadioButton radiobuttonFirstStep1;
        internal RadioButton radiobuttonFirstStep0;
        internal Label labelStepLayoutBottomTread;
        internal Label labelTT_FFL;
        internal Label labelTT_FFL_r;
        internal RadioButton radiobuttonLastStep1;
        internal RadioButton radiobuttonLastStep0;
        internal Label labelStepLayoutTopTread;
        internal DataGrid datagridFlights;
        internal DataGridTextColumn datagridtextcolumnFlight;
        /// <summary>
        /// Despite its name, this is a DataGridTemplateColumn, not a text column. Its cells come
        /// from templates, and it has no Binding property like the DataGridTextColumn entries
        /// above.
        /// </summary>
        internal DataGridTemplateColumn datagridtextcolumnSteps;
        internal DataGridTemplateColumn datagridtemplatecolumnAuto;
        internal Label labelStepLayoutStepsInFlight;
        internal Primitives.ToggleButton toggleButtonCornerToCorner;
        internal Primitives.ToggleButton toggleButtonCornerToHalfTurn;
        internal Primitives.ToggleButton toggleButtonEqualStepWidths;
        internal Primitives.ToggleButton toggleButtonCornerToFirstLast;
        internal Primitives.ToggleButton toggleButtonRotateCornerStep;
        internal Primitives.ToggleButton toggleButtonRotateSingleStep;
        internal Label labelStepLayoutEditing;
        internal TabItem TabItem3;
        internal TabItem TabItem4;
        internal Grid gridConstruction;
        internal Grid gridOpen;
        internal RadioButton radiobuttonConstructionType0;
        internal RadioButton radiobuttonConstructionType2;
        internal Label labelOpen;
        /// <summary>
        /// Through the alias, this Rectangle is System.Windows.Shapes.Rectangle, not
        /// System.Drawing.Rectangle. It is a WPF shape with Fill and Stroke, not a value holding a
        /// position and size.
        /// </summary>
        internal Rectangle rectOpen;
        internal Grid gridClose;
        internal RadioButton radiobuttonConstructionType1;
        internal RadioButton radiobuttonConstructionType3;
        internal Label labelClosed;
        internal Rectangle rectClose;
        internal Grid gridProfile;
        internal Button buttonProfileBeam;
        internal Grid buttonProfileBeam_grid;
        internal Label labelProfileBeam;
        internal RadioButton radiobuttonStringerCriteria0;
        internal RadioButton radiobuttonStringerCriteria1;
        internal Label labelProfile;
        internal Rectangle rectProfile;
        internal Grid gridCornerFirst;
        internal Primitives.ToggleButton togglebuttonCornerFirst;
        internal Primitives.ToggleButton togglebuttonCornerSecond;
        internal Primitives.ToggleButton togglebuttonCornerMitter;
        internal Label labelCornerConnections;
        internal Rectangle rectCornerFirst;
        internal Grid gridBottomTread;
        internal StackPanel stackBottomTread;
        internal RadioButton radiobuttonBottom0;
        internal Grid gridBottom0;
        internal RadioButton radiobuttonBottom1;
        internal Grid gridBottom1;
        internal RadioButton radiobuttonBottom2;
        internal Grid gridBottom2;
        internal Label labelBottomTread;
        internal Rectangle rectBottomTread;
        internal Grid gridTopTread;
        internal RadioButton radiobuttonTop0;
        internal Grid gridTop0;
        internal RadioButton radiobuttonTop1;
        internal Grid gridTop1;
        internal Label labelTopTread;
        internal Rectangle rectTopTread;
        internal Grid gridConnectionBeams;
        internal CheckBox connectionStairSupport;
        internal CheckBox connectionLandingSupport;
        internal CheckBox deleteConnectionSupport;
        internal CheckBox editConnectionSupport;
        internal Label labelConnections;
        internal Rectangle rectConnectionBeams;
        internal Grid gridColumns;
        internal CheckBox activateColumns;
        internal CheckBox modifyColumns;
        internal CheckBox switchColumnPosition;
        /// <summary>
        /// This is a brush, not an image element, so its picture is set through ImageSource and it
        /// only shows where it is used as a fill or background.
        /// </summary>
        internal ImageBrush switchPositionIcon;
        internal Label labelColumnFoundation;
        internal TextBox columnFoundation;
        internal Label labelColumns;
        internal Rectangle rectColumns;
        internal Grid gridDebugConstruction;
        internal Primitives.ToggleButton toggleButtonEditStringersL;
        internal Grid gridTop2;
        internal Primitives.ToggleButton toggleButtonEditStringersR;
        internal Grid gridTop3;
        internal Label labelConstructionEditing;
        internal TabItem TabItem5;
        internal TabItem TabItem6;
        internal Grid gridStepMounts;
        internal Primitives.ToggleButton togglebuttonStep0;
        internal Label labelProfileStep;
        internal Primitives.ToggleButton togglebuttonStep3;
        internal Grid buttonProfileStep_grid;
        internal Label labelAutoStep;
        internal Label labelStepThickness;
        internal TextBox textboxStepThickness;
        internal CheckBox checkBoxLastThickness;
        internal Label labelLastStepThickness;
        internal TextBox textBoxLastStepThickness;
        internal Label labelSteptype;
        internal CheckBox checkBoxStepMountsUse;
        internal CheckBox checkBoxStepMountsEdgesParallel;
        internal CheckBox checkBoxStepMountsPerpendicular;
        internal CheckBox checkBoxStepMountsUseDrillings;
        internal Button buttonProfileStepmount;
        internal Grid buttonProfileStepmount_grid;
        internal Label labelProfileStepmount;
        internal CheckBox checkBoxStepMountsFittedToBeam;
        internal Label labelStepmounts;
        internal TabItem TabItem7;
        internal Grid gridPrintViewFloorplan_Copy;
        internal CheckBox checkboxPrintviewProjectdataShowProjectdata;
        internal CheckBox checkboxPrintviewProjectdataShowStairdata;
        internal CheckBox checkboxPrintviewProjectdataShowNormcheck;
        internal Button buttonPrintProjectdataSaveSettings;
        internal Grid gridPrintProjectdataSaveSettings;
        internal Label labelPrintviewProjectdataLayout;
        internal Label labelPrintviewProjectdataNormDetail18065;
        internal RadioButton radiobuttonPrintviewProjectdataNorm1;
        internal RadioButton radiobuttonPrintviewProjectdataNorm2;
        internal RadioButton radiobuttonPrintviewProjectdataNorm3;
        internal RadioButton radiobuttonPrintviewProjectdataNorm4;
        /// <summary>
        /// This is also a TextBlock despite the label prefix, so it uses Text rather than Content.
        /// </summary>
        internal TextBlock labelTextblockPrintviewProjectdataNorm18065_1;
        internal Label labelPrintviewProjectdataNorm18065_2;
        internal RadioButton radiobuttonPrintviewProjectdataNorm5;
        internal Label labelPrintviewProjectdataNormDetail14122;
        internal Label labelPrintviewProjectdataNormcheck;
        internal TextBlock labelTextblockPrintviewProjectdataNorm14122;
        internal TabItem TabItem8;
        internal Grid gridPrintViewFloorplan;
        internal CheckBox checkboxPrintviewFloorplanShowSteps;
        internal CheckBox checkboxPrintviewFloorplanShowBeams;
        internal CheckBox checkboxPrintviewFloorplanShowStepmounts;
        internal CheckBox checkboxPrintviewFloorplanUserdimension;
        internal CheckBox checkboxPrintviewFloorplanShowPositionnumbers;
        internal CheckBox checkboxPrintviewFloorplanStandarddimension;
        internal ComboBox comboboxPrintViewFloorplanScale;
        internal CheckBox checkboxPrintviewFloorplanBeamlengths;
        internal CheckBox checkboxPrintviewFloorplanSteplengths;
        internal Button buttonPrintFloorplanSaveSettings;
        internal Grid gridPrintFloorplanSaveSettings;
        internal Label labelPrintviewFloorplanLayout;
        internal Label labelPrintviewFloorplanDimensions;
        internal TextBox textboxFloorplanScale;
        internal TabItem TabItem9;
        internal Grid gridPrintViewSteps;
        internal CheckBox checkboxPrintviewStepsUserdimensions;
        internal CheckBox checkboxPrintviewStepsPositionnumbers;
        internal CheckBox checkboxPrintviewStepsStandarddimension;
        internal CheckBox checkboxPrintViewStepsSingle;
        internal ComboBox comboboxPrintViewStepsScale;
        internal Button buttonPrintStepsSaveSettings;
        internal Grid gridPrintStepsSaveSettings;
        internal Label labelprintviewStepsLayout;
        internal TextBox textboxStepsScale;
        internal Label labelPrintviewStepsDimensions;
        internal TabItem TabItem10;
        internal Grid gridPrintViewBeams;
        internal Grid gridBeamsPresentation;
        internal RadioButton radiobuttonPrintviewBeamsOrientation_1;
        internal RadioButton radiobuttonPrintviewBeamsOrientation_2;
        internal CheckBox checkboxPrintViewBeamsSingle;
        internal CheckBox checkboxPrintviewBeamsPositionnumbers;
        internal Label labelPrintviewBeamsDimension;
        internal Grid gridBeamsDimensioning;
        internal CheckBox checkboxPrintviewBeamsStandarddimension;
        internal CheckBox checkboxPrintviewBeamsStepdimension;
        internal CheckBox checkBoxUnfoldedStringersPrint;
        internal CheckBox checkBoxSingleStringersPrint;
        internal Label labelPrintviewBeamsLayout;
        internal CheckBox checkboxPrintviewBeamsUserdimensions;
        internal ComboBox comboboxPrintViewBeamsScale;
        internal Button buttonPrintBeamsSaveSettings;
        internal Grid gridPrintBeamsSaveSettings;
        internal TextBox textboxBeamsScale;
        internal TabItem TabItem11;
        internal Grid gridPrintViewStepmounts;
        internal CheckBox checkboxPrintviewStepmountsUserdimensions;
        internal CheckBox checkboxPrintviewStepmountsPositionnumbers;
        internal CheckBox checkboxPrintviewStepmountsStandarddimension;
        internal ComboBox comboboxPrintViewStepmountsScale;
        internal Button buttonPrintStepmountsSaveSettings;
        internal Grid gridPrintStepmountsSaveSettings;
        internal Label labelPrintviewStepmountsLayout;
        internal TextBox textboxStepmountsScale;
        internal TabItem TabItem12;
        internal Button buttonPrintview3DViewVRight;
        internal Button buttonPrintview3DViewVBACK;
        internal Button buttonPrintview3DViewVLeft;
        internal Button buttonPrintview3DViewVBOTTOM;
        internal Button buttonPrintview3DViewVTOP;
        internal Button buttonPrintview3DViewVFRONT;
        internal Button buttonPrintview3DViewVINW;
        internal Button buttonPrintview3DViewVISW;
        internal Button buttonPrintview3DViewVISE;
        internal Button buttonPrintview3DViewVINE;
        internal Label labelPrintview3DViews;
        internal Label labelPrintview3DLayout;
        internal RadioButton radiobuttonPrintview3DRenderMode0;
        internal RadioButton radiobuttonPrintview3DRenderMode1;
        internal RadioButton radiobuttonPrintview3DRenderMode2;
        internal RadioButton radiobuttonPrintview3DRenderMode3;
        internal CheckBox checkboxPrintview3DSteps;
        internal CheckBox checkboxPrintview3DBeams;
        internal Label labelPrintview3DBackground;
        internal Label labelPrintview3DMaterial;
        internal CheckBox checkboxPrintview3DSimplified;
        internal Primitives.ToggleButton toggleButtonPrintview3DOrbit;
        internal Slider sliderPrintview3DHorizontal;
        internal Button buttonPrintview3DSaveSettings;
        internal Grid gridPrintview3DSaveSettings;
        internal ComboBox comboboxPrintview3DTextureSteps;
        internal ComboBox comboboxPrintview3DTextureBeams;
        internal CheckBox checkboxPrintview3DStepMounts;
        internal ComboBox comboboxPrintview3DTextureStepMounts;
        internal Rectangle rectanglePrintview3DTextureSteps;
        internal Rectangle rectanglePrintview3DTextureBeams;
        internal Rectangle rectanglePrintview3DTextureStepMounts;
        internal Rectangle rectanglePrintview3DTextureBackground;
        internal ComboBox comboboxPrintview3DTextureBackground;
        internal TabItem TabItem13;
        internal Grid gridPrintViewBeams_Copy1;
        internal Label labelPrintviewPartslistSort;
        internal Label labelPrintviewPartslistPrecision;
        internal RadioButton radiobuttonPrintviewSort0;
        internal RadioButton radiobuttonPrintviewSort1;
        internal RadioButton radiobuttonPrintviewSort2;
        internal RadioButton radiobuttonPrintviewPrecision0;
        internal RadioButton radiobuttonPrintviewPrecision1;
        internal RadioButton radiobuttonPrintviewLength0;
        internal RadioButton radiobuttonPrintviewLength1;
        internal RadioButton radiobuttonPrintviewCut0;
        internal RadioButton radiobuttonPrintviewCut1;
        internal Label labelPrintviewPartslistLengths;
        internal Label labelPrintviewPartslistCutangle;
        internal Button buttonPrintPartslistSaveSettings;
        internal Grid gridPrintPartslistSaveSettings;
        internal TabItem TabItem14;
        internal Grid gridPrintViewBeams_Copy;
        internal CheckBox checkboxExportviewCAD2DSinglefiles;
        internal CheckBox checkboxExportviewCAD2DNoblocks;
        internal Grid DXF_2D;
        internal RadioButton radiobuttonExportviewFormat_0;
        internal CheckBox checkboxExportviewCAD2DFloorplan;
        internal CheckBox checkboxExportviewCAD2DSteps;
        internal CheckBox checkboxExportviewCAD2DBeams;
        internal CheckBox checkboxExportviewCAD2DStepmounts;
        internal CheckBox checkBoxUnfoldedStringersExport;
        internal CheckBox checkBoxSingleStringersExport;
        internal CheckBox checkboxExportviewCAD2DDimension;
        internal Label labelExport2D;
        internal Grid DXF_3D;
        internal RadioButton radiobuttonExportviewFormat_3;
        internal CheckBox checkboxExportviewCAD3DSimplified;
        internal Label labelExport3D;
        internal Grid DSTV_3D;
        internal RadioButton radiobuttonExportviewFormat_6;
        internal RadioButton radiobuttonExportviewFormat_7;
        internal Label labelExport3DDSTV;
        internal Grid partListExport;
        internal RadioButton radiobuttonExportviewFormat_9;
        internal RadioButton radiobuttonExportviewFormat_10;
        internal RadioButton radiobuttonExportviewFormat_11;
        internal Label labelExportPartslist;
        internal Grid exportSaveSettings;
        internal Button buttonExportSaveSettings;
        internal Grid gridExportSaveSettings;
        internal TabItem TabItem15;
        internal Grid grid3DView;
        internal Button buttonRotateRight;
        internal Button buttonRotateStop;
        internal Button buttonRotateLeft;
        internal Button button3DViewVRight_Copy1;
        internal Button button3DViewVBACK_Copy1;
        internal Button button3DViewVLeft_Copy1;
        internal Button button3DViewVBOTTOM_Copy1;
        internal Button button3DViewVTOP_Copy1;
        internal Button button3DViewVFRONT_Copy1;
        internal Button button3DViewVINW_Copy1;
        internal Button button3DViewVISW_Copy1;
        internal Button button3DViewVISE_Copy1;
        internal Button button3DViewVINE_Copy1;
        internal Label label3DViews;
        internal Label label3DLayout;
        internal RadioButton radiobutton3DRenderMode0;
        internal RadioButton radiobutton3DRenderMode1;
        internal RadioButton radiobutton3DRenderMode2;
        internal RadioButton radiobutton3DRenderMode3;
        internal CheckBox checkbox3DSteps;
        internal CheckBox checkbox3DBeams;
        internal Label label3DBackground;
        internal Label labe3DMaterial;
        internal CheckBox checkbox3DSimplified;
        internal Button button3DOrbit_Copy1;
        internal Slider sliderHorizontal_Copy1;
        internal Button button3DSaveSettings;
        internal Grid grid3DSaveSettings;
        internal ComboBox combobox3DTextureSteps;
        internal Rectangle rectangle3DTextureSteps;
        internal ComboBox combobox3DTextureBeams;
        internal Rectangle rectangle3DTextureBeams;
        internal CheckBox checkbox3DStepMounts;
        internal ComboBox combobox3DTextureStepMounts;
        internal Rectangle rectangle3DTextureStepMounts;
        internal ComboBox combobox3DTextureBackground;
        internal Rectangle rectangle3DTextureBackground;
        internal Menu menuMain;
        internal MenuItem menuitemFile;
        internal MenuItem menuitemNew;
        internal MenuItem menuitemOpen;
        internal MenuItem menuitemSave;
        internal MenuItem menuitemSaveAs;
        internal MenuItem menuitemRecent;
        internal MenuItem menuitemClose;
        internal MenuItem menuitemSettings;
        internal MenuItem menuitemOptions;
        internal MenuItem menuitem3D;
        internal MenuItem menuitemHelp1;
        internal MenuItem menuitemHelp;
        internal MenuItem menuitemTeamViewer;
        internal MenuItem menuitemSendFileToSupport;
        internal MenuItem menuitemUpdateCheck;
        internal MenuItem menuitemLicenceTool;
        internal MenuItem menuitemInstallationManual;
        internal MenuItem menuitemAbout;
        internal Button buttonUndo;
        internal Button buttonRedo;
        /// <summary>
        /// These six buttons follow the same order as the Views members and the drawing tabs.
        /// </summary>
        internal RadioButton radiobuttonConstruction;
        internal RadioButton radiobuttonPrint;
        internal RadioButton radiobuttonExport;
        internal RadioButton radiobutton3D;
        internal RadioButton radiobuttonCAD;
        internal RadioButton radiobuttonDebug;
        internal ScrollViewer scrollviewerInfo;
        internal TextBlock textblockInfo;
        internal Grid gridSmall3D;
        internal WindowsFormsHost host1;
        internal Primitives.ToggleButton togglebuttonZoomAll3D;
        internal Button button3DIncrease;
        internal ComboBox combobox3DView;
        internal ComboBox combobox3DRenderMode;
        internal ComboBox combobox3DPartsToShow;
        internal CheckBox checkbox3DSteps2;
        internal CheckBox checkbox3DBeams2;
        internal CheckBox checkbox3DAllOrNothing;
        internal GridSplitter gridsplitterTree3D;
        internal WindowsFormsHost host_temp;
        internal Grid gridPrint;
        internal ComboBox comboboxPrintSet;
        internal Button buttonPrintSet;
        internal Button buttonPrint;
        internal Button buttonPDF;
        internal Button buttonPrintViewBack;
        internal Button buttonPrintViewForward;
        internal Label labelPageNumber;
        internal Button buttonGraphic;
        internal Grid gridExport;
        internal Button buttonExport;
        internal Button buttonExportMail;
        internal Button buttonExportTenado;
        internal Button buttonExportMegacad;
        /// <summary>
        /// In the WPF pattern, this flag is set once the XAML content has been loaded, so the load
        /// is not repeated over the existing element tree.
        /// </summary>
        private bool _contentLoaded;

        #endregion
    }
}
