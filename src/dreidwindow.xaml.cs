/*
 * Provides a tool window that controls the main window's VectorDraw 3D view: it picks colours or
 * image materials for steps, beams, step mounts and background, sets the render mode, shows or
 * hides the layers, and handles zoom, preset views and automatic rotation. Every setting is kept
 * in the main window's gs.ThreeD object, and the window owns no drawing of its own. Each change
 * handler writes one setting, marks the 3D sub-view as modified and calls UpdateViewLayout.
 * UpdateViewLayout then pushes all settings into the widgets and the VectorDraw document in one
 * pass. The onInit flag guards that pass, so that the widget changes it makes do not start the
 * handlers again.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Timers;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace lorlarel
{
    /// <summary>
    /// Interaktionslogik für dreiDWindow.xaml
    /// </summary>
    public partial class dreiDWindow : Window
    {
        /// <summary>
        /// Main window that owns the 3D control (vd3D), the material list (materials) and the
        /// settings (gs.ThreeD); every document call in this class goes through it.
        /// </summary>
        public MainWindow _mw;
        /// <summary>
        /// Two timers, one per rotation direction; the Start handlers stop the other timer first,
        /// so at most one of them runs at a time.
        /// </summary>
        private System.Timers.Timer aTimerL = new System.Timers.Timer();
        private System.Timers.Timer aTimerR = new System.Timers.Timer();
        /// <summary>
        /// Starts true, so handlers that check it do nothing until UpdateViewLayout at the end of
        /// Window_Loaded clears it; it is set true again during every later UpdateViewLayout pass.
        /// </summary>
        public bool onInit = true;
        /// <summary>
        /// Four colour pickers, indexed 0 steps, 1 beams, 2 step mounts, 3 background; each one
        /// becomes item 0 of its material combobox, and the matching SelectionChanged handler reads
        /// its SelectedColor.
        /// </summary>
        public Xceed.Wpf.Toolkit.ColorPicker[] col = { new Xceed.Wpf.Toolkit.ColorPicker(), new Xceed.Wpf.Toolkit.ColorPicker(),
                                                         new Xceed.Wpf.Toolkit.ColorPicker(), new Xceed.Wpf.Toolkit.ColorPicker() };
        /// <summary>
        /// Only stores the main window; widgets are filled in Window_Loaded, because _mw.materials
        /// and the settings are read there.
        /// </summary>
        public dreiDWindow(MainWindow mw)
        {
            InitializeComponent();
            _mw = mw;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Widgets initialisieren
            radiobutton3DRenderMode0.Content = Properties.Resources.loc01274;/* Flat Shaded */
            radiobutton3DRenderMode1.Content = Properties.Resources.loc01275;/* Gouraud Shaded */
            radiobutton3DRenderMode2.Content = Properties.Resources.loc01276;/* Wireframe */
            radiobutton3DRenderMode3.Content = Properties.Resources.loc01277;/* Gouraud,WireEdges  */
            checkbox3DSimplified.Content = Properties.Resources.loc01280;/* Simplified 3D view */
            checkbox3DSteps.Content = Properties.Resources.loc01281;/* Show steps */
            checkbox3DBeams.Content = Properties.Resources.loc01282;/* Show beams */
            checkbox3DStepMounts.Content = Properties.Resources.loc01283;/* Show step mounts */
            label3DBackground.Content = Properties.Resources.loc01284;/* Background */
            label3DViews.Content = Properties.Resources.loc01285;/* Views */
            label3DLayout.Content = Properties.Resources.loc01286;/* Modell layout */
            labe3DMaterial.Content = Properties.Resources.loc01287;/* Select materials */

            // Every picker gets the same look and localized headers; the width of 50 keeps it
            // small inside the combobox item.
            foreach (Xceed.Wpf.Toolkit.ColorPicker c in col)
            {
                c.ShowDropDownButton = false;
                c.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                c.Width = 50;
                c.AvailableColorsHeader = Properties.Resources.loc00006; /* available Colors */
                c.RecentColorsHeader = Properties.Resources.loc00007; /* recently used Colors */
                c.ShowStandardColors = true;
                c.StandardColorsHeader = Properties.Resources.loc00008;/* Standard Colors */
            }
            // Item 0 of each combobox holds its colour picker, so picking index 0 means plain
            // colour. This offset of one is why the SelectionChanged handlers subtract 1 to get a
            // material index.
            System.Windows.Controls.ComboBoxItem comboBoxItem0steps = new System.Windows.Controls.ComboBoxItem();
            System.Windows.Controls.ComboBoxItem comboBoxItem0beams = new System.Windows.Controls.ComboBoxItem();
            System.Windows.Controls.ComboBoxItem comboBoxItem0stepMounts = new System.Windows.Controls.ComboBoxItem();
            System.Windows.Controls.ComboBoxItem comboBoxItem0background = new System.Windows.Controls.ComboBoxItem();
            comboBoxItem0steps.Content = col[0];
            comboBoxItem0beams.Content = col[1];
            comboBoxItem0stepMounts.Content = col[2];
            comboBoxItem0background.Content = col[3];
            combobox3DTextureSteps.Items.Add(comboBoxItem0steps);
            combobox3DTextureBeams.Items.Add(comboBoxItem0beams);
            combobox3DTextureStepMounts.Items.Add(comboBoxItem0stepMounts);
            combobox3DTextureBackground.Items.Add(comboBoxItem0background);

            // Adds one item per material to all four comboboxes in the same order, so combobox
            // index i+1 maps to _mw.materials[i]; with three materials each combobox ends with
            // four items.
            for (int i = 0; i < _mw.materials.Count; i++)
            {
                // A single brush is shared by the four items of this material; Stretch.None with
                // left alignment shows the image at its own size as the item background behind the
                // name.
                ImageBrush brush = new ImageBrush(_mw.materials[i].image);
                brush.Stretch = Stretch.None;
                brush.AlignmentX = AlignmentX.Left; 
                brush.AlignmentY = AlignmentY.Center;
                System.Windows.Controls.ComboBoxItem comboBoxItemsteps = new System.Windows.Controls.ComboBoxItem();
                System.Windows.Controls.ComboBoxItem comboBoxItembeams = new System.Windows.Controls.ComboBoxItem();
                System.Windows.Controls.ComboBoxItem comboBoxItemstepMounts = new System.Windows.Controls.ComboBoxItem();
                System.Windows.Controls.ComboBoxItem comboBoxItembackground = new System.Windows.Controls.ComboBoxItem();
                comboBoxItemsteps.Background = comboBoxItembeams.Background = comboBoxItemstepMounts.Background = comboBoxItembackground.Background = brush;	
                comboBoxItemsteps.Content = comboBoxItembeams.Content = comboBoxItemstepMounts.Content = comboBoxItembackground.Content = _mw.materials[i].name;
                comboBoxItemsteps.Height = comboBoxItembeams.Height = comboBoxItemstepMounts.Height = comboBoxItembackground.Height = 30;
                combobox3DTextureSteps.Items.Add(comboBoxItemsteps);
                combobox3DTextureBeams.Items.Add(comboBoxItembeams);
                combobox3DTextureStepMounts.Items.Add(comboBoxItemstepMounts);
                combobox3DTextureBackground.Items.Add(comboBoxItembackground);
            }

            // Each tick turns the view by 2 degrees. At 100 ms that is 20 degrees per second, or
            // 18 seconds per full turn. Timers.Timer raises Elapsed on a thread-pool thread, so
            // the handlers turn the view on the UI thread through the Dispatcher.
            aTimerL.Elapsed += OnTimedEventLeft;
            aTimerR.Elapsed += OnTimedEventRight;
            aTimerL.Interval = 100;
            aTimerR.Interval = 100;
            // Pushes the stored settings into the widgets and the document and clears onInit; the
            // timers are only wired here and are started by the rotate buttons.
            UpdateViewLayout();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Position and size are truncated to whole pixels by the int casts, e.g. Left 120.7 is
            // stored as 120.
            Properties.Settings.Default.ThreeDWindowLocation = new System.Drawing.Point((int)Left, (int)Top);
            Properties.Settings.Default.ThreeDWindowSize = new System.Drawing.Size((int)Width, (int)Height);
            Properties.Settings.Default.ThreeDWindowState = WindowState;
            Properties.Settings.Default.Save();
            // The rotation ends with the window.
            aTimerL.Dispose();
            aTimerR.Dispose();
        }

        /// <summary>
        /// Applies gs.ThreeD to the widgets and to the VectorDraw document, then asks the main
        /// window to update its 3D layout. For each of the four parts a material index of -1 means
        /// plain colour, and any other value indexes _mw.materials. The parameter is not read.
        /// </summary>
        private void UpdateViewLayout(bool dummy = false)
        {
            // Setting IsChecked below raises the Checked and Click events; with onInit true those
            // handlers return at once instead of calling this method again.
            onInit = true;
            // Plain colour: the preview rectangle gets the colour, and the steps_3D layer pen
            // takes it as a system colour.
            if (_mw.gs.ThreeD.materialSteps == -1)
            {
                rectangle3DTextureSteps.Fill = new SolidColorBrush(ConvertToMediaColor(_mw.gs.ThreeD.colorSteps));
                _mw.vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.SystemColor = _mw.gs.ThreeD.colorSteps;
            }
            else
            {
                // Material: the image is added to the document, attached to palette entry 240 with
                // a 0.01, 0.01, 1 scale matrix, and the layer pen is pointed at index 240. Beams,
                // step mounts and background follow the same pattern with entries 241, 242 and
                // 243.
                rectangle3DTextureSteps.Fill = new System.Windows.Media.ImageBrush(_mw.materials[_mw.gs.ThreeD.materialSteps].image);
                vdImageDef myImage = _mw.vd3D.ActiveDocument.Images.Add(_mw.materials[_mw.gs.ThreeD.materialSteps].path);
                _mw.vd3D.ActiveDocument.Images.AddItem(myImage);
                _mw.vd3D.ActiveDocument.Palette[240].MaterialImage = myImage;
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.ScaleMatrix(0.01, 0.01, 1);
                _mw.vd3D.ActiveDocument.Palette[240].MaterialMatrix = matrix;
                _mw.vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.ColorIndex = 240;
            }
            if (_mw.gs.ThreeD.materialBeams == -1)
            {
                rectangle3DTextureBeams.Fill = new SolidColorBrush(ConvertToMediaColor(_mw.gs.ThreeD.colorBeams));
                _mw.vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.SystemColor = _mw.gs.ThreeD.colorBeams;
            }
            else
            {
                rectangle3DTextureBeams.Fill = new System.Windows.Media.ImageBrush(_mw.materials[_mw.gs.ThreeD.materialBeams].image);
                vdImageDef myImage = _mw.vd3D.ActiveDocument.Images.Add(_mw.materials[_mw.gs.ThreeD.materialBeams].path);
                _mw.vd3D.ActiveDocument.Images.AddItem(myImage);
                _mw.vd3D.ActiveDocument.Palette[241].MaterialImage = myImage;
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.ScaleMatrix(0.01, 0.01, 1);
                _mw.vd3D.ActiveDocument.Palette[241].MaterialMatrix = matrix;
                _mw.vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.ColorIndex = 241;
            }
            if (_mw.gs.ThreeD.materialStepMounts == -1)
            {
                rectangle3DTextureStepMounts.Fill = new SolidColorBrush(ConvertToMediaColor(_mw.gs.ThreeD.colorStepMounts));
                _mw.vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.SystemColor = _mw.gs.ThreeD.colorStepMounts;
            }
            else
            {
                rectangle3DTextureStepMounts.Fill = new System.Windows.Media.ImageBrush(_mw.materials[_mw.gs.ThreeD.materialStepMounts].image);
                vdImageDef myImage = _mw.vd3D.ActiveDocument.Images.Add(_mw.materials[_mw.gs.ThreeD.materialStepMounts].path);
                _mw.vd3D.ActiveDocument.Images.AddItem(myImage);
                _mw.vd3D.ActiveDocument.Palette[242].MaterialImage = myImage;
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.ScaleMatrix(0.01, 0.01, 1);
                _mw.vd3D.ActiveDocument.Palette[242].MaterialMatrix = matrix;
                _mw.vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.ColorIndex = 242;
            }
            if (_mw.gs.ThreeD.materialBackground == -1)
            {
                rectangle3DTextureBackground.Fill = new SolidColorBrush(ConvertToMediaColor(_mw.gs.ThreeD.colorBackground));
                // For the background the layout background colour is set from colorBackground in
                // both branches; palette entry 243 receives the material image in the material
                // branch.
                _mw.vd3D.ActiveDocument.ActiveLayOut.BkColorEx = _mw.gs.ThreeD.colorBackground;
            }
            else
            {
                rectangle3DTextureBackground.Fill = new System.Windows.Media.ImageBrush(_mw.materials[_mw.gs.ThreeD.materialBackground].image);
                vdImageDef myImage = _mw.vd3D.ActiveDocument.Images.Add(_mw.materials[_mw.gs.ThreeD.materialBackground].path);
                _mw.vd3D.ActiveDocument.Images.AddItem(myImage);
                _mw.vd3D.ActiveDocument.Palette[243].MaterialImage = myImage;
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.ScaleMatrix(0.01, 0.01, 1);
                _mw.vd3D.ActiveDocument.Palette[243].MaterialMatrix = matrix;
                _mw.vd3D.ActiveDocument.ActiveLayOut.BkColorEx = _mw.gs.ThreeD.colorBackground;
            }
            // Render mode 2 overrides whatever background was set above with white.
            if (_mw.gs.ThreeD.renderMode == 2)
            {
                _mw.vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            }

            // Maps the stored mode to radio button and VectorDraw mode: 0 Render, 1 Shade, 2 Hide,
            // and 3 or any other value Wire3d.
            if (_mw.gs.ThreeD.renderMode == 0)
            {
                radiobutton3DRenderMode0.IsChecked = true;
                _mw.vd3D.ActiveDocument.RenderMode = vdRender.Mode.Render;
            }
            else if (_mw.gs.ThreeD.renderMode == 1)
            {
                radiobutton3DRenderMode1.IsChecked = true;
                _mw.vd3D.ActiveDocument.RenderMode = vdRender.Mode.Shade;
            }
            else if (_mw.gs.ThreeD.renderMode == 2)
            {
                radiobutton3DRenderMode2.IsChecked = true;
                _mw.vd3D.ActiveDocument.RenderMode = vdRender.Mode.Hide;
            }
            else
            {
                radiobutton3DRenderMode3.IsChecked = true;
                _mw.vd3D.ActiveDocument.RenderMode = vdRender.Mode.Wire3d;
            }

            // Only the checkbox is synced for the simplified view; this method changes no document
            // layer for it.
            if (_mw.gs.ThreeD.showSimplified)
            {
                checkbox3DSimplified.IsChecked = true;
            }
            else
            {
                checkbox3DSimplified.IsChecked = false;
            }

            // Shown parts have their layer unfrozen and hidden parts have it frozen, so the
            // document follows the checkbox state.
            if (_mw.gs.ThreeD.showSteps)
            {
                checkbox3DSteps.IsChecked = true;
                _mw.vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = false;
            }
            else
            {
                checkbox3DSteps.IsChecked = false;
                _mw.vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = true;
            }
            if (_mw.gs.ThreeD.showBeams)
            {
                checkbox3DBeams.IsChecked = true;
                _mw.vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = false;
            }
            else
            {
                checkbox3DBeams.IsChecked = false;
                _mw.vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = true;
            }
            if (_mw.gs.ThreeD.showStepMounts)
            {
                checkbox3DStepMounts.IsChecked = true;
                _mw.vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = false;
            }
            else
            {
                checkbox3DStepMounts.IsChecked = false;
                _mw.vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = true;
            }
            // The save button icon is red while printViewSettingsModified[subView3D] is set and
            // green once it is cleared. This is why the save handler clears the flag before
            // calling this method again.
            System.Windows.Media.ImageBrush buttonBrush = new ImageBrush();
            buttonBrush.Stretch = Stretch.None;
            if (_mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D])
                buttonBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Menu/savesettings_red.png", UriKind.RelativeOrAbsolute));
            else
                buttonBrush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Menu/savesettings_green.png", UriKind.RelativeOrAbsolute));
            grid3DSaveSettings.Background = buttonBrush;
            // Runs while onInit is still true, so any widget events it raises are still ignored by
            // the guarded handlers.
            _mw.Update3DViewLayout();
            onInit = false;
        }
        /// <summary>
        /// Calls the main window's dreiDDecrease and then closes this window, which runs
        /// Window_Closing: the geometry is saved and the timers are disposed.
        /// </summary>
        private void button3DDecrease_Click(object sender, RoutedEventArgs e)

        {
            _mw.dreiDDecrease();
            this.Close();
        }

        private void buttonPan_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while UpdateViewLayout is running or before the window has loaded.
            if (onInit)
                return;
            // Any manual pan or zoom unchecks Zoom All, so that the toggle only shows checked
            // while the fitted view is still in place.
            togglebuttonZoomAll.IsChecked = false;
            _mw.vd3D.ActiveDocument.CommandAction.Pan();
            _mw.vd3D.ActiveDocument.Redraw(true);
        }

        private void buttonZoomPlus_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            togglebuttonZoomAll.IsChecked = false;
            // Zoom factors 0.8 and 1.2 do not undo each other: one click of each leaves a net
            // scale of 0.8 × 1.2 = 0.96.
            _mw.vd3D.ActiveDocument.ActiveLayOut.ZoomScale(0.8);
            _mw.vd3D.ActiveDocument.Redraw(true);
        }

        private void buttonZoomMinus_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            togglebuttonZoomAll.IsChecked = false;
            _mw.vd3D.ActiveDocument.ActiveLayOut.ZoomScale(1.2);
            _mw.vd3D.ActiveDocument.Redraw(true);
        }

        private void buttonZoomWindow_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            togglebuttonZoomAll.IsChecked = false;
            // The "W" option of the Zoom command is passed with no points, so the command gets its
            // window from the user.
            _mw.vd3D.ActiveDocument.CommandAction.Zoom("W", null, null);
            _mw.vd3D.ActiveDocument.Redraw(true);
        }

        private void togglebuttonZoomAll_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;

            // Only the checking click acts; unchecking the toggle leaves the view as it is.
            if (((System.Windows.Controls.Primitives.ToggleButton)sender).IsChecked == true)
            {
                // Fits the drawing to the view, then applies a further ZoomScale of 1.05.
                _mw.vd3D.ActiveDocument.ActiveLayOut.ZoomExtents();
                _mw.vd3D.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
                _mw.vd3D.ActiveDocument.Redraw(true);
            }
        }

        // Esoterisches System.Drawing.Color to System.Windows.Media.Color conversion
        private System.Windows.Media.Color ConvertToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        // Esoterisches System.Windows.Media.Color to System.Drawing.Color conversion
        private System.Drawing.Color ConvertToDrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Only redraws; a picked colour is stored in the settings when a combobox SelectionChanged
        /// handler runs with index 0 or with no selection.
        /// </summary>
        private void colorPickerBackgroundColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            _mw.vd3D.Redraw();
        }

        private void wrappanelTop_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }

        private void button3DViewSaveSettings_Click(object sender, RoutedEventArgs e)
        {
	        // Calls the main window's save handler directly, with null for sender and event args.
	        _mw.button3DSaveSettings_Click(null, null);
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = false;
            UpdateViewLayout();
        }

        private void button3DViewVISW_Click(object sender, RoutedEventArgs e)
        {
            // Each preset view button passes its own command string to View3D; the orbit and
            // rotate buttons both pass "Vrot".
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VISW");
        }

        private void button3DViewVISE_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VISE");
        }

        private void button3DViewVINW_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VINW");
        }

        private void button3DViewVINE_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VINE");
        }

        private void button3DViewVFRONT_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VFront");
        }

        private void button3DViewVLeft_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VLeft");
        }

        private void button3DViewVRight_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VRight");
        }

        private void button3DViewVBACK_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VBack");
        }

        private void button3DViewVBOTTOM_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VBottom");
        }

        private void button3DViewVTOP_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("VTop");
        }

        private void button3DOrbit_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("Vrot");
        }

        private void buttonRotate3D_Click(object sender, RoutedEventArgs e)
        {
            _mw.vd3D.ActiveDocument.CommandAction.View3D("Vrot");
        }

        /// <summary>
        /// Each render and colour mode handler stores its number, marks the 3D settings as modified
        /// and rebuilds through UpdateViewLayout, which then checks the matching radio button
        /// again.
        /// </summary>
        private void radiobutton3DRenderMode0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            _mw.gs.ThreeD.renderMode = 0;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void radiobutton3DRenderMode1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            _mw.gs.ThreeD.renderMode = 1;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void radiobutton3DRenderMode2_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            _mw.gs.ThreeD.renderMode = 2;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void radiobutton3DRenderMode3_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            _mw.gs.ThreeD.renderMode = 3;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void radiobutton3DColorMode0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // colorMode is stored and flagged as modified; UpdateViewLayout as shown does not read
            // it.
            _mw.gs.ThreeD.colorMode = 0;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }


        private void radiobutton3DColorMode1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            _mw.gs.ThreeD.colorMode = 1;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void checkbox3DSteps_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // IsChecked is a nullable bool, so comparing with true maps both unchecked and
            // indeterminate to false.
            if (checkbox3DSteps.IsChecked == true)
                _mw.gs.ThreeD.showSteps = true;
            else
                _mw.gs.ThreeD.showSteps = false;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void checkbox3DBeams_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            if (checkbox3DBeams.IsChecked == true)
                _mw.gs.ThreeD.showBeams = true;
            else
                _mw.gs.ThreeD.showBeams = false;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void checkbox3DStepMounts_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            if (checkbox3DStepMounts.IsChecked == true)
                _mw.gs.ThreeD.showStepMounts = true;
            else
                _mw.gs.ThreeD.showStepMounts = false;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        private void checkbox3DSimplified_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            if (checkbox3DSimplified.IsChecked == true)
                _mw.gs.ThreeD.showSimplified = true;
            else
                _mw.gs.ThreeD.showSimplified = false;
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        /// <summary>
        /// Sets an absolute view angle from the slider, so both rotation timers are stopped first;
        /// otherwise the next tick would keep turning away from the chosen angle.
        /// </summary>
        private void sliderHorizontal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            aTimerL.Stop();
            aTimerR.Stop();
            // Converts degrees to radians: a slider value of 90 gives 90 × 2π / 360 ≈ 1.571
            // radians.
            _mw.vd3D.ActiveDocument.World2ViewMatrix.SetToViewAngles(e.NewValue * 2 * Math.PI / 360, 0, 0);
            // Redraw(false) here and in the timer ticks, while the zoom buttons call Redraw(true).
            _mw.vd3D.ActiveDocument.Redraw(false);
        }

        private void buttonRotateLeft_Click(object sender, RoutedEventArgs e)
        {
            // Stops the opposite timer before starting this one, so left and right ticks never run
            // together.
            aTimerR.Stop();
            aTimerL.Start();
        }

        private void buttonRotateStop_Click(object sender, RoutedEventArgs e)
        {
            aTimerL.Stop();
            aTimerR.Stop();
        }

        private void buttonRotateRight_Click(object sender, RoutedEventArgs e)
        {
            aTimerL.Stop();
            aTimerR.Start();
        }

        private void OnTimedEventLeft(object source, ElapsedEventArgs e)
        {
            // The rotation matrix is built on the timer thread; only the document access runs
            // inside the Invoke delegate. Left uses −2° about the Y axis, right uses +2°.
            double angle = 2;
            VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
            m.RotateYMatrix(VectorDraw.Geometry.Globals.DegreesToRadians(-angle));
            Dispatcher.Invoke(() =>
            {
                // Multiplies the current view matrix by the step on each tick, so the turns add
                // up: after 45 ticks the view has turned 90°.
                _mw.vd3D.ActiveDocument.World2ViewMatrix = _mw.vd3D.ActiveDocument.World2ViewMatrix * m;
                _mw.vd3D.ActiveDocument.Redraw(false);
            });
        }

        /// <summary>
        /// Same as the left handler, with the opposite sign of angle.
        /// </summary>
        private void OnTimedEventRight(object source, ElapsedEventArgs e)
        {
            double angle = 2;
            VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
            m.RotateYMatrix(VectorDraw.Geometry.Globals.DegreesToRadians(angle));
            Dispatcher.Invoke(() =>
            {
                _mw.vd3D.ActiveDocument.World2ViewMatrix = _mw.vd3D.ActiveDocument.World2ViewMatrix * m;
                _mw.vd3D.ActiveDocument.Redraw(false);
            });
        }
        private void combobox3DTextureSteps_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 (the colour picker item) and -1 (no selection) both take the picker's colour
            // and set the material to -1; any higher index maps to materials[index - 1], e.g.
            // index 3 gives materials[2].
            if (combobox3DTextureSteps.SelectedIndex > 0)
                _mw.gs.ThreeD.materialSteps = combobox3DTextureSteps.SelectedIndex - 1;
            else
            {
                // Unlike the other handlers, these four SelectionChanged handlers do not check
                // onInit.
                _mw.gs.ThreeD.colorSteps = ConvertToDrawingColor(col[0].SelectedColor);
                _mw.gs.ThreeD.materialSteps = -1;
            }
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        /// <summary>
        /// Same mapping as for steps, reading picker 1 and writing the beams settings.
        /// </summary>
        private void combobox3DTextureBeams_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (combobox3DTextureBeams.SelectedIndex > 0)
                _mw.gs.ThreeD.materialBeams = combobox3DTextureBeams.SelectedIndex - 1;
            else
            {
                _mw.gs.ThreeD.colorBeams = ConvertToDrawingColor(col[1].SelectedColor);
                _mw.gs.ThreeD.materialBeams = -1;
            }
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        /// <summary>
        /// Same mapping as for steps, reading picker 2 and writing the step mount settings.
        /// </summary>
        private void combobox3DTextureStepMounts_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (combobox3DTextureStepMounts.SelectedIndex > 0)
                _mw.gs.ThreeD.materialStepMounts = combobox3DTextureStepMounts.SelectedIndex - 1;
            else
            {
                _mw.gs.ThreeD.colorStepMounts = ConvertToDrawingColor(col[2].SelectedColor);
                _mw.gs.ThreeD.materialStepMounts = -1;
            }
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;
            UpdateViewLayout();
        }

        /// <summary>
        /// Same mapping as for steps, reading picker 3 and writing the background settings.
        /// </summary>
        private void combobox3DTextureBackground_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (combobox3DTextureBackground.SelectedIndex > 0)
                _mw.gs.ThreeD.materialBackground = combobox3DTextureBackground.SelectedIndex - 1;
            else
            {
                _mw.gs.ThreeD.colorBackground = ConvertToDrawingColor(col[3].SelectedColor);
                _mw.gs.ThreeD.materialBackground = -1;
            }
            // Applies the white background for render mode 2 straight away; UpdateViewLayout below
            // sets it again in the same way.
            if (_mw.gs.ThreeD.renderMode == 2)
            {
                _mw.vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            }
            _mw.printViewSettingsModified[(int)MainWindow.subViews.subView3D] = true;

            UpdateViewLayout();
        }
    }
}
