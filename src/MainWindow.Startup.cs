/*
 * Builds and wires the main window at startup. The fields hold the state shared across its views:
 * the staircase model `tcs` and the objects built on it, the drawing interfaces, a view table
 * indexed by `mainViews`, timers, and the colour pickers for the texture combo boxes. The
 * constructor sets up the click timers, the UI culture and the view table. `Window_Loaded` then
 * runs the real start-up behind a splash screen while the window is hidden. It checks the licence,
 * loads settings, fills the texture lists, creates one VectorDraw control per view, starts a new
 * project or opens a file passed on the command line, and finally shows the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;

using System.Windows.Threading;
using VectorDraw.Geometry;
using VectorDraw.Professional.Control;
using vdControls;
using StairLib;
using lorlarel.Properties;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdObjects;
using CV = VectorDraw.Professional.ConstantData.ConstantVariables;
using lorlarel.Detailing;
using Construction;
using Microsoft.Win32;
using System.Globalization;
using VectorDraw.Render;
using System.Windows.Input;
using VectorDraw.Serialize;
using DrawingLib;
using System.Windows.Forms;
using VectorDraw.Professional.ModelObjects;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ColorDialog = System.Windows.Forms.ColorDialog;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using DialogResult = System.Windows.Forms.DialogResult;
using Font = System.Drawing.Font;
using Keyboard = System.Windows.Input.Keyboard;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using RadioButton = System.Windows.Controls.RadioButton;
using Timer = System.Timers.Timer;
using Window = System.Windows.Window;


using System.Windows.Media.Media3D;
using SuppliesDatabase;
using VectorDraw.Professional.ComponentModel;
using System.Windows.Forms.Integration;

using System.Threading;
using VectorDraw.Serialize;

namespace lorlarel {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : INotifyPropertyChanged {
        #region Variables 
        //Application
        List<string> _mru = new List<string>();
        /// <summary>
        /// Filled in `Window_Loaded` with one entry per `*.jpg` in the textures folder, in the
        /// order `Directory.GetFiles` returns them. Entry k matches item k+1 of each texture combo
        /// box, because item 0 holds a colour picker.
        /// </summary>
        public List<Material> materials = new List<Material>();
        /// <summary>
        /// Its profile list is read once during `Window_Loaded`, after the textures are loaded.
        /// </summary>
        Catalog catalog = new Catalog();
        DrawIF dif = new DrawIF();
        DrawIF3D dif3D = new DrawIF3D();
        /// <summary>
        /// The staircase model that the other model objects work on; `TotalEditingTime` and
        /// command-line file opening go through it.
        /// </summary>
        StairLib.Main tcs = new StairLib.Main();
        /// <summary>
        /// The constructor replaces this instance with one built around `tcs`, so detailing works
        /// on the same staircase model.
        /// </summary>
        Detailing.Main det = new  lorlarel.Detailing.Main();
        Construction.Main con = new Construction.Main();

        /// <summary>
        /// Gets its Tick handler and a 1 ms interval in the constructor; it is not started anywhere
        /// in this file.
        /// </summary>
        DispatcherTimer editingTimer = new DispatcherTimer();
        public GeneralSettings gs = new GeneralSettings();
        /// <summary>
        /// Set from `tcs.GetProjectData()` only when a file named on the command line opens without
        /// error.
        /// </summary>
        public ProjectData localProjectData;
        /// <summary>
        /// Read by `CheckLicense`, which runs early in `Window_Loaded`; licence details are shown
        /// only if this is already true by then.
        /// </summary>
        public bool adminMode = false;
        public bool onInit = true;
        /// <summary>
        /// Both flags start true and are not changed here. At the end of `Window_Loaded`, the add,
        /// copy and remove stair buttons are enabled when either flag is true.
        /// </summary>
        bool protectionPro = true;
        bool protectionRail = true;
        /// <summary>
        /// Placeholder texts; `CheckLicense` overwrites `protectionLicenceType` when the licence
        /// validates.
        /// </summary>
        public string protectionSerial = "serial";
        public string protectionLicenceType = "licence type";
        private int protectionDaysLeft = -1;

        /// <summary>
        /// Returns zero when either `tcs` or its current project is null, so callers never see a
        /// null-related exception from this getter.
        /// </summary>
        public TimeSpan TotalEditingTime {
            get {
                if (tcs != null) {
                    if (tcs.project != null) {
                        return tcs.project.TotalEditingTime;
                    }
                    else {
                        return TimeSpan.Zero;
                    }
                }
                else
                    return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// `System.Timers.Timer` raises `Elapsed` on a thread-pool thread rather than the UI
        /// thread. The handlers wired in `Window_Loaded` get a 100 ms interval, and neither timer
        /// is started in this file.
        /// </summary>
        Timer aTimerL = new Timer();
        Timer aTimerR = new Timer();

        //Construction variables
        public Views[] views = new Views[20];
        /// <summary>
        /// One flag per slot of `views`; all 20 are reset to false in `Window_Loaded`.
        /// </summary>
        public bool[] printViewSettingsModified = new bool[20];
        /// <summary>
        /// Pickers for the construction view's texture combo boxes. Index 0 goes to steps, 1 to
        /// beams, 2 to step mounts and 3 to background, as placed in `Window_Loaded`.
        /// </summary>
        public ColorPicker[] col = new ColorPicker[]{
                                        new ColorPicker(),
                                        new ColorPicker(),
                                        new ColorPicker(),
                                        new ColorPicker()
                                     };
        // the print view's own pickers, in the same order: an element has one parent
        public ColorPicker[] colPrint = { new ColorPicker(), new ColorPicker(), new ColorPicker(), new ColorPicker() };

        //Drawing tools
        public DispatcherTimer clickWaitTimerCornerStep = new DispatcherTimer();
        /// <summary>
        /// Like `clickWaitTimerCornerStep`, each of these timers gets a 200 ms interval and its own
        /// Tick handler in the constructor.
        /// </summary>
        public DispatcherTimer clickWaitTimerSingleStep = new DispatcherTimer();
        public DispatcherTimer clickWaitTimerEqualStepWidths = new DispatcherTimer();
        public DispatcherTimer clickWaitTimerCornerToFirstLast = new DispatcherTimer();
        public DispatcherTimer clickWaitTimerCornerToCorner = new DispatcherTimer();
        public DispatcherTimer clickWaitTimerCornerToHalfTurn = new DispatcherTimer();

        //Help variables and constants
        public bool[] helpDone = new bool[5];
        #endregion

        //**********MAIN WINDOW FUNCTIONS***************************************************

        #region  Main Window

        #region Constructor and Initializer
        //the constructor
        public MainWindow() {
            // XAML bindings resolve against the window itself, which implements
            // `INotifyPropertyChanged` to push changes to them.
            this.DataContext = this;

            //the staircase
            det = new Detailing.Main(tcs);

            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimer
            clickWaitTimerCornerStep.Tick += new EventHandler(mouseWaitTimerCornerStep_Tick);
            // 200 ms, the same interval used for all six click-wait timers below.
            clickWaitTimerCornerStep.Interval = new TimeSpan(0, 0, 0, 0, 200);
            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimerSingleStep
            clickWaitTimerSingleStep.Tick += new EventHandler(mouseWaitTimerSingleStep_Tick);
            clickWaitTimerSingleStep.Interval = new TimeSpan(0, 0, 0, 0, 200);
            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimerSingleStep
            clickWaitTimerEqualStepWidths.Tick += new EventHandler(mouseWaitTimerEqualStepWidths_Tick);
            clickWaitTimerEqualStepWidths.Interval = new TimeSpan(0, 0, 0, 0, 200);
            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimerCornerToFirstLast
            clickWaitTimerCornerToFirstLast.Tick += new EventHandler(mouseWaitTimerCornerToFirstLast_Tick);
            clickWaitTimerCornerToFirstLast.Interval = new TimeSpan(0, 0, 0, 0, 200);
            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimerCornerToCorner
            clickWaitTimerCornerToCorner.Tick += new EventHandler(mouseWaitTimerCornerToCorner_Tick);
            clickWaitTimerCornerToCorner.Interval = new TimeSpan(0, 0, 0, 0, 200);
            //initialize, even handlers and paramters of the DispatcherTimer mouseWaitTimerCornerToHalfTurn
            clickWaitTimerCornerToHalfTurn.Tick += new EventHandler(mouseWaitTimerCornerToHalfTurn_Tick);
            clickWaitTimerCornerToHalfTurn.Interval = new TimeSpan(0, 0, 0, 0, 200);

            // Set before `InitializeComponent` and before any `Properties.Resources` lookup, so
            // localized strings come out in the saved language. A setting that is not a valid
            // culture name makes the `CultureInfo` constructor throw here.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.Language);

            //Initialize the main window
            InitializeComponent();
            // Runs after `InitializeComponent` because the named XAML elements exist only from
            // then on.
            LayoutComponent();

            //Initialize array with views
            //Construction view
            views[(int)mainViews.ConstructionView].mainView = mainViews.ConstructionView;
            // Each view starts on its first sub view with drawing index 0; the same pattern
            // repeats for the print, export, 3D, CAD and debug entries.
            views[(int)mainViews.ConstructionView].subView = subViews.subViewConProjectData;
            views[(int)mainViews.ConstructionView].actualDrawing_ix = 0;

            //Print view
            views[(int)mainViews.PrintView].mainView = mainViews.PrintView;
            views[(int)mainViews.PrintView].subView = subViews.subViewPrintProjectdata;
            views[(int)mainViews.PrintView].actualDrawing_ix = 0;

            //Export view
            views[(int)mainViews.ExportView].mainView = mainViews.ExportView;
            views[(int)mainViews.ExportView].subView = subViews.subViewExport;
            views[(int)mainViews.ExportView].actualDrawing_ix = 0;

            //3d view
            views[(int)mainViews.ThreeDView].mainView = mainViews.ThreeDView;
            views[(int)mainViews.ThreeDView].subView = subViews.subView3D;
            views[(int)mainViews.ThreeDView].actualDrawing_ix = 0;

            //CAD view
            views[(int)mainViews.CADView].mainView = mainViews.CADView;
            views[(int)mainViews.CADView].subView = subViews.subViewCAD;
            views[(int)mainViews.CADView].actualDrawing_ix = 0; 

            // Debug view entry; its tab is hidden in `Window_Loaded` like the others.
            views[(int)mainViews.DebugView].mainView = mainViews.DebugView;
            views[(int)mainViews.DebugView].subView = subViews.subViewDebug;
            views[(int)mainViews.DebugView].actualDrawing_ix = 0;


            // The timer is only configured here, not started.
            editingTimer.Tick += editingTimer_Tick;
            // The 1 ms interval makes editingTimer tick about as often as the dispatcher allows, on
            // the UI thread.
            editingTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
        }

        /// <summary>
        /// The first step when window is loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // The window stays hidden during the whole load and is made visible again near the end
            // of this method.
            Visibility = Visibility.Hidden;

            // Resolver for unresolved assemblies
            AssemblyResolver resolver = new AssemblyResolver();

            //Version
            Title = AppInfos.FullAppName.ToUpper();

            // Runs before the splash screen starts, so a licence message box can appear on its
            // own.
            CheckLicense();

            //main splashScreen in windows
            StartSplash();

            //workaround for temporary window when having no project opened,
            //so this software can life overall
            System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            // `ShutdownMode.OnMainWindowClose` ends the application when this window closes, even
            // if the separate 3D window is still open.
            splashScreen.AddMessage("Loading general settings");

            //loading app settings
            LoadGeneralSettings(ref gs);

            // Passes the saved user mode to the staircase model before libraries and views are set
            // up.
            tcs.SetUserMode(Settings.Default.UserMode);

            //initialize DrawInterFace and layers
            splashScreen.AddMessage("Initialize layers");
            // Depends on `LoadGeneralSettings` having filled `gs` just above, since the layers
            // come from `gs.layers`.
            dif.InitializeLayers(gs.layers);

            int i = 0;

            // The bounds 19 and 4 cover exactly the 20 and 5 slots of the two arrays.
            for (i = 0; i <= 19; i++) {
                printViewSettingsModified[i] = false;
            }
            for (i = 0; i <= 4; i++) {
                helpDone[i] = false;
            }

            //update libraries
            splashScreen.AddMessage("Update libraries settings");
            UpdateLibrariesSettings();

            //app window position
            if (Settings.Default.AppWindowLocation != null) {
                // Restores the saved position. A coordinate outside ±5000 is reset to 0; for
                // example, a saved Left of -6000 puts the window back at the left screen edge.
                Left = Settings.Default.AppWindowLocation.X;
                Top = Settings.Default.AppWindowLocation.Y;
                //check monitor position if close (lostInspace workaround)
                if (Left < -5000 || Left > 5000) Left = 0;
                if (Top < -5000 || Top > 5000) Top = 0;
            }
            if (Settings.Default.AppWindowSize != null) {
                Width = Settings.Default.AppWindowSize.Width;
                Height = Settings.Default.AppWindowSize.Height;
            }
      
            // Applied after size and position so a restored window takes the saved bounds.
            WindowState = Settings.Default.AppWindowState;

            //rearrange tabs
            tabitemConstruction.Visibility = Visibility.Hidden;
            // All six view tabs are hidden here, and nothing in this file makes them visible
            // again.
            tabitemPrint.Visibility = Visibility.Hidden;
            tabitemExport.Visibility = Visibility.Hidden;
            tabitem3D.Visibility = Visibility.Hidden;
            tabitemCAD.Visibility = Visibility.Hidden;
            tabitemDebug.Visibility = Visibility.Hidden;

            //set the languages of all labels and buttons
            SetLabels();

            //create the panel with the last used files
            if (Settings.Default.MRU != null)
                _mru = Settings.Default.MRU.Cast<string>().ToList();
            // Builds the recent-files panel from `_mru`, which stays empty when no list was saved.
            FillMRUList();

            //check for updates
            if (Settings.Default.UpdateCheck) {
                // With checking enabled, the result is written into `textblockInfo`. Otherwise a
                // localized line and a line break go there instead.
                splashScreen.AddMessage("Check for updates");
                menuitemUpdateCheck.IsChecked = true;
                CheckForUpdate(textblockInfo);
            }
            else {
                menuitemUpdateCheck.IsChecked = false;
                textblockInfo.Inlines.Add(Properties.Resources.loc00100);
                textblockInfo.Inlines.Add(new LineBreak());
            }

            // Also set to collapsed again when the 3D view opens in its own window.
            radiobutton3D.Visibility = Visibility.Collapsed;

            #region Color Picker

            // The pickers of both texture combobox sets are set up once here.
            foreach (ColorPicker cp in col.Concat(colPrint)) {
                // Both picker sets share one look: 50 wide, black text, no drop-down button, with
                // localized headers and standard colours shown.
                cp.ShowDropDownButton = false;
                cp.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                cp.Width = 50;
                cp.AvailableColorsHeader = Properties.Resources.loc00006;
                cp.RecentColorsHeader = Properties.Resources.loc00007;
                cp.ShowStandardColors = true;
                cp.StandardColorsHeader = Properties.Resources.loc00008;
            }
            #endregion

            #region Background, Step, Columns, Connect
            // `Directory.GetFiles` throws if the textures folder does not exist, which aborts the
            // rest of the load.
            splashScreen.AddMessage("Loading textures");
            string path = AppInfos.PathToTexturesFolder;
            List<string> files = Directory.GetFiles(path, "*.jpg").ToList();
            // The first item of each combo box wraps a colour picker, so texture items start at
            // index 1.
            ComboBoxItem t1 = new ComboBoxItem();
            ComboBoxItem t2 = new ComboBoxItem();
            ComboBoxItem t3 = new ComboBoxItem();
            ComboBoxItem t4 = new ComboBoxItem();

            ComboBoxItem t1Print = new ComboBoxItem();
            ComboBoxItem t2Print = new ComboBoxItem();
            ComboBoxItem t3Print = new ComboBoxItem();
            ComboBoxItem t4Print = new ComboBoxItem();

            t1.Content = col[0];
            t2.Content = col[1];
            t3.Content = col[2];
            t4.Content = col[3];

            // The print view gets its own picker instances in the same slot order as `col`.
            t1Print.Content = colPrint[0];
            t2Print.Content = colPrint[1];
            t3Print.Content = colPrint[2];
            t4Print.Content = colPrint[3];

            combobox3DTextureSteps.Items.Add(t1);
            combobox3DTextureBeams.Items.Add(t2);
            combobox3DTextureStepMounts.Items.Add(t3);
            combobox3DTextureBackground.Items.Add(t4);

            comboboxPrintview3DTextureSteps.Items.Add(t1Print);
            comboboxPrintview3DTextureBeams.Items.Add(t2Print);
            comboboxPrintview3DTextureStepMounts.Items.Add(t3Print);
            comboboxPrintview3DTextureBackground.Items.Add(t4Print);

            // Each texture file yields a `Material` and one item in each of the eight texture
            // combo boxes.
            for (i = 0; i < files.Count; i++) {
                string textureNameWithExtension = System.IO.Path.GetFileName(files[i]);
                // Rebuilds the full path from the folder and file name, which points at the same
                // file as `files[i]`.
                BitmapImage image = new BitmapImage(new Uri(path + "\\" + textureNameWithExtension, UriKind.RelativeOrAbsolute));

                ImageBrush brush = new ImageBrush(image);
                // The image is drawn unscaled and anchored left and centre, so each 30-high item
                // shows a strip of the texture at its natural size.
                brush.Stretch = Stretch.None;
                brush.AlignmentX = AlignmentX.Left;
                brush.AlignmentY = AlignmentY.Center;

                // Only the text before the first dot is kept. "oak.jpg" becomes "oak", and
                // "oak.dark.jpg" also becomes "oak", so two files can end up with the same
                // displayed name.
                textureNameWithExtension = textureNameWithExtension.Split('.')[0];

                Material mat = new Material();
                mat.name = textureNameWithExtension;
                mat.image = image;
                mat.path = files[i];

                materials.Add(mat);

                ComboBoxItem it1 = new ComboBoxItem();
                ComboBoxItem it2 = new ComboBoxItem();
                ComboBoxItem it3 = new ComboBoxItem();
                ComboBoxItem it4 = new ComboBoxItem();

                ComboBoxItem it1Print = new ComboBoxItem();
                ComboBoxItem it2Print = new ComboBoxItem();
                ComboBoxItem it3Print = new ComboBoxItem();
                ComboBoxItem it4Print = new ComboBoxItem();

                // One brush is shared by all eight items of this texture.
                it1.Background = it1Print.Background = it2.Background = it2Print.Background 
                    = it3.Background = it3Print.Background = it4.Background = it4Print.Background = brush;

                it1.Content = it1Print.Content = it2.Content = it2Print.Content 
                    = it3.Content = it3Print.Content = it4.Content = it4Print.Content = textureNameWithExtension;

                it1.Height = it2.Height = it3.Height = it4.Height = it1Print.Height = it2Print.Height = it3Print.Height = it4Print.Height = 30;

                combobox3DTextureSteps.Items.Add(it1);
                combobox3DTextureBeams.Items.Add(it2);
                combobox3DTextureStepMounts.Items.Add(it3);
                combobox3DTextureBackground.Items.Add(it4);

                comboboxPrintview3DTextureSteps.Items.Add(it1Print);
                comboboxPrintview3DTextureBeams.Items.Add(it2Print);
                comboboxPrintview3DTextureStepMounts.Items.Add(it3Print);
                comboboxPrintview3DTextureBackground.Items.Add(it4Print);
            }

            #endregion

            //generate catalog
            splashScreen.AddMessage("Read profiles list");
            // Loaded after the textures and before the drawing controls are created.
            catalog.ReadProfileList();

            #region VectorDraw

            #region Construction View
            // The construction view's drawing control is created in code and hosted in the
            // WinForms host `host`. Its mouse events drive editing in that view.
            vd = new VectorDrawBaseControl();
            host.Child = vd;
            vd.ActiveDocument.New();
            vd.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            vd.ActiveDocument.EnableAutoGripOn = false;
            vd.SetCustomMousePointer(System.Windows.Forms.Cursors.Arrow);
            vd.vdMouseMove += vd_vdMouseMove;
            vd.vdMouseDown += vd_vdMouseDown;
            vd.vdMouseWheel += vd_vdMouseWheel;

            //init dimstyle
            vdDimstyle dimstyle = new vdDimstyle();
            // Ties the style to the document before its properties are set and it is added to
            // `DimStyles`.
            dimstyle.SetUnRegisterDocument(vd.ActiveDocument);
            dimstyle.ArrowSize = 2.5;
            dimstyle.TextHeight = 2.5;
            dimstyle.ScaleFactor = 20;
            dimstyle.DecimalPrecision = 0;
            System.Drawing.Color dimColor = System.Drawing.Color.Magenta;
            dimstyle.DimLineColor.SystemColor = dimstyle.ExtLineColor.SystemColor = dimstyle.TextColor.SystemColor = dimColor;
            dimstyle.Name = "user";
            vd.ActiveDocument.DimStyles.AddItem(dimstyle);
            #endregion

            #region 3D View
            // The 3D control first lives in the small host inside this window; in separate-window
            // mode it is moved further down.
            vd3D = new VectorDrawBaseControl();
            hostSmall3D.Child = vd3D;
            vd3D.ActiveDocument.New();
            vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.Silver;
            vd3D.ActiveDocument.EnableAutoGripOn = false;
            vd3D.ActiveDocument.ShowUCSAxis = false;
            vd3D.SetCustomMousePointer(System.Windows.Forms.Cursors.Arrow);
            vd3D.ActiveDocument.RenderingQuality = VectorDraw.Render.vdRender.RenderingQualityMode.HighQuality;
            vd3D.ActiveDocument.RenderMode = VectorDraw.Render.vdRender.Mode.Render;
            vd3D.ActiveDocument.CommandAction.View3D("VISW");

            vd3D.vdMouseEnter += vd3D_vdMouseEnter;
            vd3D.vdMouseLeave += vd3D_vdMouseLeave;
            vd3D.vdMouseMove += vd3D_vdMouseMove;
            vd3D.AfterModifyObject += vd3D_vdOnAfterModifyObject;
            vd3D.vdMouseWheel += vd3D_vdMouseWheel;
            
            
            // Each layer is added and then looked up by name to set its colour. Landings and
            // ceilings-like-landings reuse the step colour, columns share the connection-beam
            // colour, and ceilings take `gs.colorCeilings` rather than a 3D setting.
            vd3D.ActiveDocument.Layers.Add("steps_3D");
            vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.SystemColor = gs.ThreeD.colorSteps;

            vd3D.ActiveDocument.Layers.Add("landings_3D");
            vd3D.ActiveDocument.Layers.FindName("landings_3D").PenColor.SystemColor = gs.ThreeD.colorSteps;

            vd3D.ActiveDocument.Layers.Add("ceilings_3D");
            vd3D.ActiveDocument.Layers.FindName("ceilings_3D").PenColor.SystemColor = gs.colorCeilings;

            vd3D.ActiveDocument.Layers.Add("ceilingslikelandings_3D");
            vd3D.ActiveDocument.Layers.FindName("ceilingslikelandings_3D").PenColor.SystemColor = gs.ThreeD.colorSteps;

            vd3D.ActiveDocument.Layers.Add("beams_3D");
            vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.SystemColor = gs.ThreeD.colorBeams;

            vd3D.ActiveDocument.Layers.Add("stepmounts_3D");
            vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.SystemColor = gs.ThreeD.colorStepMounts;

            vd3D.ActiveDocument.Layers.Add("columns_3D");
            vd3D.ActiveDocument.Layers.FindName("columns_3D").PenColor.SystemColor = gs.ThreeD.ColorConnecitonBeams;

            vd3D.ActiveDocument.Layers.Add("connectionbeams_3D");
            vd3D.ActiveDocument.Layers.FindName("connectionbeams_3D").PenColor.SystemColor = gs.ThreeD.ColorConnecitonBeams;
            #endregion

            #region Detailing
            // `ActiveDocument.New()` runs while the control sits in `host_temp`. Then the control
            // moves to `hostRight`, and its background copies the construction view's white.
            vdRight = new VectorDrawBaseControl();
            host_temp.Child = vdRight;
            vdRight.ActiveDocument.New();
            vdRight.ActiveDocument.ActiveLayOut.BkColorEx = vd.ActiveDocument.ActiveLayOut.BkColorEx;
            vdRight.ActiveDocument.EnableAutoGripOn = false;
            vdRight.ActiveDocument.ShowUCSAxis = false;
            vdRight.SetCustomMousePointer(System.Windows.Forms.Cursors.Arrow);
            vdRight.vdMouseMove += vdRight_vdMouseMove;
            vdRight.vdMouseDown += vdRight_vdMouseDown;
            hostRight.Child = vdRight;
            #endregion

            #region Print
            vdPrint = new VectorDrawBaseControl();
            // Assigning a new child to `host_temp` replaces `vdRight` there; the print and export
            // controls pass through `host_temp` the same way before reaching their own hosts.
            host_temp.Child = vdPrint;
            vdPrint.ActiveDocument.New();
            vdPrint.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            vdPrint.ActiveDocument.EnableAutoGripOn = false;
            vdPrint.ActiveDocument.ShowUCSAxis = false;
            vdPrint.vdMouseMove += vdPrint_vdMouseMove;
            vdPrint.vdMouseDown += vdPrint_vdMouseDown;
            vdPrint.vdMouseWheel += vdPrint_vdMouseWheel;
            vdPrint.vdMouseLeave += vdPrint_vdMouseLeave;

            //init dimstyle
            dimstyle = new vdDimstyle();
            dimstyle.SetUnRegisterDocument(vdPrint.ActiveDocument);
            dimstyle.ArrowSize = 2.5;
            dimstyle.TextHeight = 2.5;
            dimstyle.ScaleFactor = 20;
            dimstyle.DecimalPrecision = 0;
            dimColor = System.Drawing.Color.Magenta;
            dimstyle.DimLineColor.SystemColor = dimstyle.ExtLineColor.SystemColor = dimstyle.TextColor.SystemColor = dimColor;
            dimstyle.Name = "user";
            vdPrint.ActiveDocument.DimStyles.AddItem(dimstyle);

            //create new layout
            vdLayout camFirstLayout1 = new vdLayout();
            camFirstLayout1.SetUnRegisterDocument(vdPrint.ActiveDocument);
            camFirstLayout1.setDocumentDefaults();
            camFirstLayout1.Name = "layout1";
            vdPrint.ActiveDocument.LayOuts.Add(camFirstLayout1);
            camFirstLayout1.DisableShowPrinterPaper = true; //No printer border

            hostPrint.Child = vdPrint;
            #endregion

            #region Export
            vdExport = new VectorDrawBaseControl();
            host_temp.Child = vdExport;
            vdExport.ActiveDocument.New();
            vdExport.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            vdExport.ActiveDocument.EnableAutoGripOn = false;
            vdExport.ActiveDocument.ShowUCSAxis = false;

            vdExport.vdMouseWheel += vdExport_vdMouseWheel;
            vdExport.vdMouseMove += vdExport_vdMouseMove;
            //init dimstyle
            dimstyle = new vdDimstyle();
            dimstyle.SetUnRegisterDocument(vdExport.ActiveDocument);
            dimstyle.ArrowSize = 2.5;
            dimstyle.TextHeight = 2.5;
            dimstyle.ScaleFactor = 20;
            dimstyle.DecimalPrecision = 0;
            dimColor = System.Drawing.Color.Magenta;
            dimstyle.DimLineColor.SystemColor = dimstyle.ExtLineColor.SystemColor = dimstyle.TextColor.SystemColor = dimColor;
            dimstyle.Name = "user";
            vdExport.ActiveDocument.DimStyles.AddItem(dimstyle);

            hostExport.Child = vdExport;
            #endregion

            #region CAD View
            // The framed CAD control needs `EnsureDocument` before its document can be reset with
            // `New()`.
            vdCAD = new vdFramedControl();
            hostCAD.Child = vdCAD;
            vdCAD.BaseControl.EnsureDocument();
            vdCAD.BaseControl.ActiveDocument.New();
            #endregion

            //events of the timer
            aTimerL.Elapsed += OnTimedEventLeft;
            aTimerR.Elapsed += OnTimedEventRight;

            // Both timers use 100 ms, but neither is started here.
            aTimerL.Interval = aTimerR.Interval = 100;

            #endregion

            #region Background
            // Each WPF grid takes its drawing control's background: white for construction, print
            // and export, and silver for 3D.
            gridConstructionView.Background = new SolidColorBrush(ConvertToMediaColor(vd.ActiveDocument.ActiveLayOut.BkColorEx));
            gridSmall3D.Background = new SolidColorBrush(ConvertToMediaColor(vd3D.ActiveDocument.ActiveLayOut.BkColorEx));
            gridPrintView.Background = new SolidColorBrush(ConvertToMediaColor(vdPrint.ActiveDocument.ActiveLayOut.BkColorEx));
            gridExportView.Background = new SolidColorBrush(ConvertToMediaColor(vdExport.ActiveDocument.ActiveLayOut.BkColorEx));
            #endregion

            //init
            actualView = views[(int)mainViews.ConstructionView];
            modifyMode = modifyModes.mmNone;
            stepToRotate = -1;
            // Called directly with null sender and args, so the handler must not rely on them. It
            // starts an empty project that a command-line file below may replace.
            menuitemNew_Click(null, null);

            #region Open if existing
            /* Applictions must support opening a file, at the first place where it is passed.
             * The file to be opened is the first argument.
             * Huch: It is NOT an Click-Event!!!
             */
            if (App.mArgs.Length > 0) {
                // Only the first argument is used. A path that does not exist is ignored silently,
                // and an open that throws shows a message naming the path.
                string filePath = App.mArgs[0];
                if (File.Exists(filePath)) {
                    try {
                            tcs.FileOpen(filePath);
                            localProjectData = tcs.GetProjectData();
                            actualFileName = filePath;
                            UpdateViewLayout(true,false);

                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Format("Could not open file {0}", filePath));
                    }
  
                }
            }
            #endregion
            #region 3D-Window
            // Size and position come from their own saved settings; a saved maximized state is
            // opened as normal.
            if (Settings.Default.ThreeDShowSeparate) {
                // In separate mode, vd3D moves from hostSmall3D into the 3D window's host, since a
                // control can have only one parent.
                dreiDWindow win = new dreiDWindow(this);

                menuitem3D.IsChecked = true;
                radiobutton3D.Visibility = Visibility.Collapsed;

                if (Settings.Default.ThreeDWindowLocation != null) {
                    win.Left = Settings.Default.ThreeDWindowLocation.X;
                    win.Top = Settings.Default.ThreeDWindowLocation.Y;
                }
                if (Settings.Default.ThreeDWindowSize != null) {
                    win.Width = Settings.Default.ThreeDWindowSize.Width;
                    win.Height = Settings.Default.ThreeDWindowSize.Height;
                }

                if (Settings.Default.ThreeDWindowState == WindowState.Maximized)
                    win.WindowState = WindowState.Normal;

                // Reparents `vd3D` from `hostSmall3D` into the separate window before showing it.
                win.host3.Child = vd3D;
                win.Show();
            }
            #endregion

            #region Megacad settings
            String exeCADPath = "";
            // Both checks write into the same `exeCADPath`, and the Tenado check runs second.
            bool isMegaCADExist = CheckForMegaCAD(ref exeCADPath);
            bool isTenadoExist = CheckForTenado(ref exeCADPath);

            //megacad button
            if (isMegaCADExist) {
                buttonExportMegacad.Visibility = Visibility.Visible;
            }
            else {
                buttonExportMegacad.Visibility = Visibility.Hidden;
            }

            //tenado button
            if (isTenadoExist) {
                buttonExportTenado.Visibility = Visibility.Visible;
            }
            else {
                buttonExportTenado.Visibility = Visibility.Hidden;
            }
            #endregion

            tabcontrolWorkflow.Visibility = Visibility.Visible;
            Visibility = Visibility.Visible;
            // Editing buttons for adding, copying and removing stairs depend on the two protection
            // flags.
            if (protectionPro || protectionRail) {
                buttonAddStair.IsEnabled = true;
                buttonCopyStair.IsEnabled = true;
                buttonRemoveStair.IsEnabled = true;
            }
            else {
                buttonAddStair.IsEnabled = false;
                buttonCopyStair.IsEnabled = false;
                buttonRemoveStair.IsEnabled = false;
            }

            splashScreen.AddMessage("Done!");

            // Brings the now visible main window to the foreground before the splash screen is
            // told that loading is complete.
            Activate();

            //wait for the load to be complete
            splashScreen.LoadComplete();
        }

        /// <summary>
        /// With valid licence data, reads the licence type into `protectionLicenceType` and clears
        /// read-only mode; when `adminMode` is already true it also shows the licence details.
        /// Otherwise it sets read-only mode and shows a localized notice. No exception is raised
        /// either way.
        /// </summary>
        private void CheckLicense() {
            if (InfoCS.ValidateInfo()) {
                InfoCS.GetLicenseType(ref protectionLicenceType);
                protectionReadOnly = false;

                if (adminMode) {
                    string info = string.Empty;
                    InfoCS.GetLicenseInfo(ref info);
                    MessageBox.Show(info, "Info", System.Windows.MessageBoxButton.OK);
                }
            }
            else {
                protectionReadOnly = true;
                MessageBox.Show(Properties.Resources.loc00175 + "\n\n" +
                       Properties.Resources.loc00176, Properties.Resources.loc00019, 
                       System.Windows.MessageBoxButton.OK
                );
            }
        }

        #endregion

        #region Opening and Closing Event
        #endregion
        #endregion
    }
}
