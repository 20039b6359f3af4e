/*
 * Lets the user edit the program settings held in setIF, a GeneralSettings object, in a dialog
 * where the left list box picks which tab page is shown. Window_Loaded translates the captions,
 * fills the printer list and the grid sources, and copies the layers into local LocalLayer rows.
 * UpdateMyControls then writes every value from setIF into the controls. Most handlers write a
 * change straight into setIF and, where other controls depend on it, call UpdateMyControls again.
 * The on_init flag, set while controls are being filled, makes the guarded handlers ignore those
 * programmatic changes. Layer edits and the pen width and text height shortcut fields are taken
 * over only by the OK button.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using System.Drawing;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Drawing.Printing;
using Xceed.Wpf.Toolkit;
using System;
using Microsoft.Win32;
using System.Diagnostics.Tracing;
using System.Drawing.Imaging;

namespace lorlarel
{
    /// <summary>
    /// Interaktionslogik für OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : Window
    {

        /// <summary>
        /// Window size values and a use flag edited on the admin page; because adminSettings holds
        /// the struct by value, the handlers below assign its fields in place, so the changes land
        /// in this window's copy only.
        /// </summary>
        public struct AdminSettings {
            public int appHeight;
            public int appWidth;
            public bool use;
        }
        public AdminSettings adminSettings;

        /// <summary>
        /// Set only by the reset button, which also sets a true DialogResult, so a true result
        /// alone does not tell OK from reset.
        /// </summary>
        public bool reset = false;
        /// <summary>
        /// Toggled by the key combination in Window_KeyDown; inside this window it only decides
        /// whether the admin entry of the list box is visible.
        /// </summary>
        public bool adminMode = false;

        /// <summary>
        /// Editable row for the layers grid that mirrors one entry of setIF.layers but holds WPF
        /// Media colors instead of System.Drawing colors; rows pair with setIF.layers by position,
        /// filled in Window_Loaded and written back in buttonOK_Click.
        /// </summary>
        [System.Serializable]
        public class LocalLayer {
            public string purpose { get; set;}   //Zweck des Layers: Angabe, z.B. "Treppenhauskontur", dient nur zur Orientierung des Benutzers
            public string name { get; set; }      //LorlaRel-interner Name des Layers, der bei der Ablage im DXF-Format verwendet wird
            public string nameExtern { get; set; }  //externer Name, der bei der Ablage im DXF-Format verwendet wird
            public System.Windows.Media.Color penColor { get; set; }     //Farbe des Linienzuges
            public System.Windows.Media.Color fillColor { get; set; }    //Farbe der Fuellung
            public double penWidth { get; set; }        //Breite des Linienzuges für die Ablage im DXF-Format [mm]
            public bool visible { get; set; }       //True, wenn der Layer angezeigt wird, False unsichtbarer Layer
        }

        /// <summary>
        /// True while controls are filled from setIF; the guarded handlers return at once while it
        /// is set, so filling a control neither writes it back nor calls UpdateMyControls again in
        /// a loop. As a field initializer it is already true during InitializeComponent.
        /// </summary>
        public bool on_init = true;
        /// <summary>
        /// Being public, it can be replaced before the window loads; Window_Loaded and
        /// UpdateMyControls read whatever object it holds at that time.
        /// </summary>
        public GeneralSettings setIF = new GeneralSettings();

        /// <summary>
        /// Local copies shown in datagridLayers; edits stay here until OK copies them into
        /// setIF.layers, so closing with ESC leaves setIF.layers as it was.
        /// </summary>
        public ObservableCollection<LocalLayer> layers = new ObservableCollection<LocalLayer>();


        public OptionsWindow()
        {
            InitializeComponent();
            // Tab headers are hidden so pages are chosen only through listboxMain, which sets the
            // tab control's selected index.
            foreach(TabItem t in tabcontrolMain.Items){
                t.Visibility = Visibility.Hidden;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            on_init = true;

            ////Balancing Sheet obsolete
            listboxMain.Items.Remove(listboxitemOptionsBalancing);
            // Removing the balancing entry from both the list and the tabs keeps their indexes
            // aligned, which listboxMain_SelectionChanged relies on when it copies the list index
            // into the tab control.
            tabcontrolMain.Items.Remove(tabitemOptionsBalancing);

            // Every caption comes from the resource table, so the texts follow the UI culture in
            // effect when the window loads.
            buttonESC.Content = Properties.Resources.loc00002;
            buttonOK.Content = Properties.Resources.loc00003;
            

            this.Title = Properties.Resources.loc01317;
            listboxitemOptionsGeneral.Content = Properties.Resources.loc01318;
            listboxitemOptionsColors.Content = Properties.Resources.loc01319;
            listboxitemOptionsBalancing.Content = Properties.Resources.loc01320;
            listboxitemOptionsPrinting.Content = Properties.Resources.loc01321;
            listboxitemOptionsCompanydata.Content = Properties.Resources.loc01322;
            listboxitemOptionsDrawing.Content = Properties.Resources.loc01323;
            listboxitemOptionsAdmin.Content = Properties.Resources.loc01324;

            tabitemOptionsGeneral.Header = Properties.Resources.loc01325;
            tabitemOptionsColors.Header = Properties.Resources.loc01326;
            tabitemOptionsBalancing.Header = Properties.Resources.loc01327;
            tabitemOptionsPrinting.Header = Properties.Resources.loc01328;
            tabitemOptionsCompanydata.Header = Properties.Resources.loc01329;
            tabitemOptionsDrawing.Header = Properties.Resources.loc01330;
            tabitemOptionsAdmin.Header = Properties.Resources.loc01331;

            labelLanguage.Content = Properties.Resources.loc01333;
            labelColorLandings.Content = Properties.Resources.loc01335;
            labelColorCeilings.Content = Properties.Resources.loc01336;
            labelColorCeilingLandings.Content = Properties.Resources.loc01337;
            labelColorRectangleSteps.Content = Properties.Resources.loc01338;
            labelColorBalancedSteps.Content = Properties.Resources.loc01339;
            labelColorCornerSteps.Content = Properties.Resources.loc01340;
            labelColorArrowsBalancing.Content = Properties.Resources.loc01341;
            labelColorArrowsLandings.Content = Properties.Resources.loc01342;
            labelColorBackground.Content = Properties.Resources.loc01343;
            labelOptionsPrintingIntro.Content = Properties.Resources.loc01345;
            labelOptionsPrintingName.Content = Properties.Resources.loc01346;
            labelOptionsPrintingPapersize.Content = Properties.Resources.loc01347;
            labelOptionsPrintingColor.Content = Properties.Resources.loc01348;
            radiobuttonPresetColorBlack.Content = Properties.Resources.loc01349;
            radiobuttonPresetColorColor.Content = Properties.Resources.loc01350;
            checkboxPresetShade.Content = Properties.Resources.loc01351;
            radiobuttonPresetOrientationLandscape.Content = Properties.Resources.loc01352;
            radiobuttonPresetOrientationPortrait.Content = Properties.Resources.loc01353;
            labelOptionsPrintingOrientation.Content = Properties.Resources.loc01354;
            labelOptionsPrintingFrame.Content = Properties.Resources.loc01355;
            labelOptionsPrintingScale.Content = Properties.Resources.loc01356;
            labelOptionsPrintingPrinter.Content = Properties.Resources.loc01357;
            labelOptionsPrintingPapersizeWish.Content = Properties.Resources.loc01358;
            buttonPresetMarginMin.Content = Properties.Resources.loc01359;

            labelCompanyName1.Content = Properties.Resources.loc01361;
            labelCompanyName2.Content = Properties.Resources.loc01362;
            labelCompanyStreet.Content = Properties.Resources.loc01363;
            labelCompanyCity.Content = Properties.Resources.loc01364;
            labelCompanyPhone.Content = Properties.Resources.loc01365;
            labelCompanyFax.Content = Properties.Resources.loc01366;
            labelCompanyMail.Content = Properties.Resources.loc01367;
            labelCompanyWeb.Content = Properties.Resources.loc01368;
            checkboxLogoUse.Content = Properties.Resources.loc01369;
            labelLogoScale.Content = Properties.Resources.loc01370;
            labelLogoPath.Content = Properties.Resources.loc01371;

            datagridtextcolumnNormalwidth.Header = Properties.Resources.loc01373;
            datagridtextcolumnWidth.Header = Properties.Resources.loc01374;
            datagridtextcolumnNormalheight.Header = Properties.Resources.loc01375;
            datagridtextcolumnHeight.Header = Properties.Resources.loc01376;
            datagridtextcolumnPurpose.Header = Properties.Resources.loc01377;
            datagridtextcolumnName.Header = Properties.Resources.loc01378;
            datagridtextcolumnLinewidth.Header = Properties.Resources.loc01379;
            datagridtemplatecolumnColor.Header = Properties.Resources.loc01380;
            datagridtemplatecolumnFilling.Header = Properties.Resources.loc01381;
            labelOptionsDrawingIntro1.Content = Properties.Resources.loc01382;
            labelOptionsDrawingIntro2.Content = Properties.Resources.loc01383;
            labelOptionsDrawingIntro3.Content = Properties.Resources.loc01384;

            // Each slider gets the range 0.1 to 100; the reset values 60, 20 and 20 lie inside it.
            sliderStride.Minimum = 0.1; sliderSecure.Minimum = 0.1; sliderComfort.Minimum = 0.1;
            sliderStride.Maximum = 100.0; sliderSecure.Maximum = 100.0; sliderComfort.Maximum = 100.0;

            // Lists printers in the order the system reports them; the first is preselected while
            // on_init is still set, so its handler does nothing, and UpdateMyControls later
            // selects the preset's own printer by name.
            for(int i = 0; i < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; i++){
                string name = System.Drawing.Printing.PrinterSettings.InstalledPrinters[i];
                comboboxPresetPrinterName.Items.Add(name);
            }
            comboboxPresetPrinterName.SelectedIndex = 0;

            // The pen width and text height grids edit setIF's own collections directly, unlike
            // layers, so their edits are in setIF before OK; OK only copies fixed positions of
            // them into the PW and TH fields.
            datagridPenWidths.ItemsSource = setIF.penWidths;
            datagridTextHeights.ItemsSource = setIF.textHeights;

            // Copies each layer field by field, turning System.Drawing colors into Media colors;
            // with three layers this makes three rows whose index i matches setIF.layers[i].
            for (int i = 0; i < setIF.layers.Count; i++) {
                LocalLayer l = new LocalLayer();
                l.purpose = setIF.layers[i].purpose;
                l.name = setIF.layers[i].name;
                l.nameExtern = setIF.layers[i].nameExtern;
                l.penColor = ConvertToMediaColor(setIF.layers[i].penColor);
                l.fillColor = ConvertToMediaColor(setIF.layers[i].fillColor);
                l.penWidth = setIF.layers[i].penWidth;
                l.visible = setIF.layers[i].visible;
                layers.Add(l);
            }
            datagridLayers.ItemsSource = layers;

            // on_init is cleared here and set again inside UpdateMyControls; what matters is that
            // it is false once that call returns, so later user edits are handled.
            on_init = false;
            UpdateMyControls();
        }

        /// <summary>
        /// Writes the whole state of setIF, adminSettings and adminMode into the controls while
        /// on_init is set; handlers call it after a change so that dependent controls such as the
        /// paper size boxes, margins and preview image show the new values. Every read of the
        /// current print set goes through setIF.actualPrintSet_ix, so that index must be valid for
        /// printSets and the set's paper index valid for papers.
        /// </summary>
        private void UpdateMyControls()
        {
            on_init = true;

            // Hidden, unlike Collapsed, keeps the admin entry's space in the list, so the other
            // entries do not move.
            if(adminMode){
                listboxitemOptionsAdmin.Visibility = Visibility.Visible;
            } else {
                listboxitemOptionsAdmin.Visibility = Visibility.Hidden;
            }

            textboxAdminWidth.Text = adminSettings.appWidth.ToString();
            textboxAdminHeight.Text = adminSettings.appHeight.ToString();

            // The color pickers' change handlers have no on_init check, so setting them here runs
            // those handlers, which store the same color back into setIF.
            colorpickerLandings.SelectedColor = ConvertToMediaColor(setIF.colorLandings);
            colorpickerCeilings.SelectedColor = ConvertToMediaColor(setIF.colorCeilings);
            colorpickerCeilingsLikeLandings.SelectedColor = ConvertToMediaColor(setIF.colorCeilingsLikeLandings);
            colorpickerRectangleSteps.SelectedColor = ConvertToMediaColor(setIF.colorRectangleSteps);
            colorpickerBalancedSteps.SelectedColor = ConvertToMediaColor(setIF.colorBalancedSteps);
            colorpickerCornerSteps.SelectedColor = ConvertToMediaColor(setIF.colorCornerSteps);
            colorpickerArrowsBalancing.SelectedColor = ConvertToMediaColor(setIF.colorArrowsBalancing);
            colorpickerArrowsLandings.SelectedColor = ConvertToMediaColor(setIF.colorArrowsLandings);
            colorpickerBackground.SelectedColor = ConvertToMediaColor(setIF.colorBackground);

            colorPickerColumn.SelectedColor = ConvertToMediaColor(setIF.colorColumns);
            colorPickerConnectionBeam.SelectedColor = ConvertToMediaColor(setIF.colorConnectionBeams);
            
            // Maps stored culture names to list positions, and any other value selects entry 0.
            // The language handler is not guarded, so when this changes the selection it runs and
            // rewrites the stored value; a stored "fr", for example, becomes "en-US".
            if(setIF.language == "de-DE") comboboxLanguage.SelectedIndex = 1;
            else if(setIF.language == "cs") comboboxLanguage.SelectedIndex = 2;
            else if(setIF.language == "pl") comboboxLanguage.SelectedIndex = 3;
            else if(setIF.language == "nl") comboboxLanguage.SelectedIndex = 4;
            else comboboxLanguage.SelectedIndex = 0;

            // The preset, paper and scale lists are rebuilt on every call so that added, deleted
            // or renamed entries appear; clearing drops the selection, which is restored right
            // after from the stored indexes.
            comboboxPresetName.Items.Clear();
            for(int i = 0; i < setIF.printSets.Count; i++){
                comboboxPresetName.Items.Add(setIF.printSets[i].name);
            }
            comboboxPresetName.SelectedIndex = setIF.actualPrintSet_ix;

            comboboxPresetPaperSize.Items.Clear();
            for(int i = 0; i < setIF.papers.Count; i++){
                comboboxPresetPaperSize.Items.Add(setIF.papers[i].paperName);
            }
            comboboxPresetPaperSize.SelectedIndex = setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix;

            comboboxPresetScale.Items.Clear();
            for(int i = 0; i < setIF.scales.Count; i++){
                comboboxPresetScale.Items.Add(setIF.scales[i].scaleName);
            }
            comboboxPresetScale.SelectedIndex = setIF.printSets[setIF.actualPrintSet_ix].actualScale_ix;

            // F0 shows whole numbers only: a stored width of 210.6 appears as "211", while the
            // stored value keeps its fraction until the box is edited.
            textboxPresetPaperHeight.Text = string.Format("{0:F0}", setIF.papers[setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix].paperHeight);
            textboxPresetPaperWidth.Text = string.Format("{0:F0}", setIF.papers[setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix].paperWidth);
            // Papers at index 0 to 4 are fixed entries: their size boxes are disabled and the name
            // cannot be typed, and buttonPaperDelete refuses to remove them. From index 5 on, the
            // user may type a size and a name.
            if(setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix < 5){
                textboxPresetPaperHeight.IsEnabled = false;
                textboxPresetPaperWidth.IsEnabled = false;
                comboboxPresetPaperSize.IsEditable = false;
            } else {
                textboxPresetPaperHeight.IsEnabled = true;
                textboxPresetPaperWidth.IsEnabled = true;
                comboboxPresetPaperSize.IsEditable = true;
            }

            // color, shade, orientation and frame are stored as 0 or 1; each test here treats any
            // value other than 0 as the second choice.
            if(setIF.printSets[setIF.actualPrintSet_ix].color == 0){
                radiobuttonPresetColorBlack.IsChecked = true;
                radiobuttonPresetColorColor.IsChecked = false;
            } else {
                radiobuttonPresetColorBlack.IsChecked = false;
                radiobuttonPresetColorColor.IsChecked = true;
            }

            if(setIF.printSets[setIF.actualPrintSet_ix].shade == 0){
                checkboxPresetShade.IsChecked = false;
            } else {
                checkboxPresetShade.IsChecked = true;
            }

            if(setIF.printSets[setIF.actualPrintSet_ix].orientation == 0){
                radiobuttonPresetOrientationLandscape.IsChecked = true;
                radiobuttonPresetOrientationPortrait.IsChecked = false;
            } else {
                radiobuttonPresetOrientationLandscape.IsChecked = false;
                radiobuttonPresetOrientationPortrait.IsChecked = true;
            }

            // The frame setting also switches the preview drawing: a solid frame with title block
            // when set, a dashed outline otherwise.
            if(setIF.printSets[setIF.actualPrintSet_ix].frame == 0){
                checkboxPresetFrame.IsChecked = false;
                rectangleFrame.Visibility = Visibility.Hidden;
                rectangleTitleblock.Visibility = Visibility.Hidden;
                rectangleFrameDashed.Visibility = Visibility.Visible;
            } else {
                checkboxPresetFrame.IsChecked = true;
                rectangleFrame.Visibility = Visibility.Visible;
                rectangleTitleblock.Visibility = Visibility.Visible;
                rectangleFrameDashed.Visibility = Visibility.Hidden;
            }

            textboxPresetMarginLeft.Text   = string.Format("{0:F0}", setIF.printSets[setIF.actualPrintSet_ix].leftMargin);
            textboxPresetMarginRight.Text  = string.Format("{0:F0}", setIF.printSets[setIF.actualPrintSet_ix].rightMargin);
            textboxPresetMarginBottom.Text = string.Format("{0:F0}", setIF.printSets[setIF.actualPrintSet_ix].bottomMargin);
            textboxPresetMarginTop.Text    = string.Format("{0:F0}", setIF.printSets[setIF.actualPrintSet_ix].topMargin);

            // Selected by matching the stored name against the printer names added in
            // Window_Loaded; a name not among them leaves no selection.
            comboboxPresetPrinterName.SelectedValue = setIF.printSets[setIF.actualPrintSet_ix].printerName;

            // These paper names come from the preset's printer, queried through a new
            // PrintDocument, and are separate from the setIF.papers list shown in
            // comboboxPresetPaperSize.
            comboboxPresetPaperName.Items.Clear();
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = setIF.printSets[setIF.actualPrintSet_ix].printerName;
            foreach(PaperSize p in pd.PrinterSettings.PaperSizes){
                comboboxPresetPaperName.Items.Add(p.PaperName);
            }
            comboboxPresetPaperName.SelectedValue = setIF.printSets[setIF.actualPrintSet_ix].paperName;

            // Picks one of four preview pictures from color and shade; a value other than 0 or 1
            // in either matches no branch and leaves the previous picture in place.
            if(setIF.printSets[setIF.actualPrintSet_ix].color == 0 && setIF.printSets[setIF.actualPrintSet_ix].shade == 0){
                imageExample.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/lorlarel_black.png", UriKind.RelativeOrAbsolute));
            } else if(setIF.printSets[setIF.actualPrintSet_ix].color == 0 && setIF.printSets[setIF.actualPrintSet_ix].shade == 1){
                imageExample.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/lorlarel_black_shade.png", UriKind.RelativeOrAbsolute));
            } else if(setIF.printSets[setIF.actualPrintSet_ix].color == 1 && setIF.printSets[setIF.actualPrintSet_ix].shade == 0){
                imageExample.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/lorlarel_color.png", UriKind.RelativeOrAbsolute));
            } else if(setIF.printSets[setIF.actualPrintSet_ix].color == 1 && setIF.printSets[setIF.actualPrintSet_ix].shade == 1){
                imageExample.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/lorlarel_color_shade.png", UriKind.RelativeOrAbsolute));
            }

            textboxCompanyName1.Text = setIF.companyData.name1;
            textboxCompanyName2.Text = setIF.companyData.name2;
            textboxCompanyStreet.Text = setIF.companyData.street;
            textboxCompanyZIP.Text = setIF.companyData.zip;
            textboxCompanyCity.Text = setIF.companyData.city;
            textboxCompanyPrefixPhone.Text = setIF.companyData.prefixPhone;
            textboxCompanyPhone.Text = setIF.companyData.phone;
            textboxCompanyPrefixFax.Text = setIF.companyData.prefixFax;
            textboxCompanyFax.Text = setIF.companyData.fax;
            textboxCompanyMail.Text = setIF.companyData.mail;
            textboxCompanyWeb.Text = setIF.companyData.web;

            if(setIF.logo.use){
                checkboxLogoUse.IsChecked = true;
            } else {
                checkboxLogoUse.IsChecked = false;
            }

            textboxLogoScale.Text = string.Format("{0:F1}", setIF.logo.scale);
            // Only the file name is shown; an empty path leaves the text empty and skips the
            // preview, so a logo bitmap is read only when a path is set.
            textboxLogoPath.Text = Path.GetFileName(setIF.logo.path);
            if(textboxLogoPath.Text != ""){
                // Converts the System.Drawing bitmap into a WPF image by saving it as PNG into
                // memory and decoding that. The stream must be rewound to 0, or decoding would
                // start at the end where the save stopped. OnLoad makes EndInit decode the whole
                // image at once.
                MemoryStream stream = new MemoryStream();
                setIF.logo.bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                System.Windows.Media.Imaging.BitmapImage wpfimage = new System.Windows.Media.Imaging.BitmapImage();
                wpfimage.BeginInit();
                wpfimage.StreamSource = stream;
                wpfimage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                wpfimage.EndInit();
                imageLogo.Source = wpfimage;
                // The preview box scales with the logo scale: at 1.0 it is 280 × 0.7 = 196 by 170
                // × 0.7 = 119, and at 1.5 it is 294 by 178.5. Uniform keeps the logo's aspect
                // ratio inside that box.
                imageLogo.Width = 280.0 * setIF.logo.scale * 0.7;
                imageLogo.Height = 170.0 * setIF.logo.scale * 0.7;
                imageLogo.Stretch = Stretch.Uniform;
                imageLogo.UpdateLayout();
            }

            on_init = false;
        }

        private void buttonESC_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false; layer edits are
            // dropped, but changes the other handlers already wrote into setIF stay there.
            this.Close();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Copies the layer rows back by position, so setIF.layers must have at least as many
            // entries as there are grid rows.
            for (int i = 0; i < layers.Count; i++) {
                setIF.layers[i].purpose = layers[i].purpose;
                setIF.layers[i].name = layers[i].name;
                setIF.layers[i].nameExtern = layers[i].nameExtern;
                setIF.layers[i].penColor = ConvertToDrawingColor(layers[i].penColor);
                setIF.layers[i].fillColor = ConvertToDrawingColor(layers[i].fillColor);
                setIF.layers[i].penWidth = layers[i].penWidth;
                setIF.layers[i].visible = layers[i].visible;
            }
            // Fixed positions: penWidths needs at least five rows and textHeights at least seven,
            // in the order in which the PW and TH fields are assigned.
            setIF.PW18 = setIF.penWidths[0].width;
            setIF.PW25 = setIF.penWidths[1].width;
            setIF.PW35 = setIF.penWidths[2].width;
            setIF.PW50 = setIF.penWidths[3].width;
            setIF.PW70 = setIF.penWidths[4].width;
            setIF.TH13 = setIF.textHeights[0].height;
            setIF.TH18 = setIF.textHeights[1].height;
            setIF.TH20 = setIF.textHeights[2].height;
            setIF.TH25 = setIF.textHeights[3].height;
            setIF.TH35 = setIF.textHeights[4].height;
            setIF.TH50 = setIF.textHeights[5].height;
            setIF.TH70 = setIF.textHeights[6].height;

            // Setting DialogResult is only allowed while the window runs as a modal dialog opened
            // with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Copies the four ARGB bytes unchanged, so the conversion round-trips: Drawing (255, 200,
        /// 30, 0) becomes Media (255, 200, 30, 0), and ConvertToDrawingColor gives back the same
        /// bytes, though not any color name the Drawing value carried.
        /// </summary>
        private System.Windows.Media.Color ConvertToMediaColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private System.Drawing.Color ConvertToDrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private void sliderStride_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The three slider handlers return while controls are being filled and otherwise all
            // go through UpdateStepsLayout.
            if(on_init)     return;

            UpdateStepsLayout();
        }

        private void sliderSecure_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(on_init)     return;

            UpdateStepsLayout();
        }

        private void sliderComfort_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(on_init)     return;

            UpdateStepsLayout();
        }

        private void UpdateStepsLayout()
        {
        }

        private void buttonStepsLayoutReset_Click(object sender, RoutedEventArgs e)
        {
            // Setting the values raises the ValueChanged handlers, which pass their on_init check
            // because loading has finished.
            sliderStride.Value = 60.0;
            sliderSecure.Value = 20.0;
            sliderComfort.Value = 20.0;
        }

        private void comboboxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the mapping in UpdateMyControls, with entry 0 and any unknown index becoming
            // "en-US".
            if(comboboxLanguage.SelectedIndex == 1) setIF.language = "de-DE";
            else if(comboboxLanguage.SelectedIndex == 2) setIF.language = "cs";
            else if(comboboxLanguage.SelectedIndex == 3) setIF.language = "pl";
            else if(comboboxLanguage.SelectedIndex == 4) setIF.language = "nl";
            else setIF.language = "en-US";
        }

        private void comboboxPresetName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(on_init)     return;

            // Switching presets changes only the index; UpdateMyControls then loads every print
            // control from the newly chosen set.
            setIF.actualPrintSet_ix = comboboxPresetName.SelectedIndex;
            UpdateMyControls();
        }

        private void comboboxPresetPrinterName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(on_init)     return;

            // Only the stored name changes; the refresh then lists that printer's own paper names.
            setIF.printSets[setIF.actualPrintSet_ix].printerName = comboboxPresetPrinterName.SelectedValue.ToString();
            UpdateMyControls();
        }

        private void comboboxPresetPaperName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(on_init)     return;

            setIF.printSets[setIF.actualPrintSet_ix].paperName = comboboxPresetPaperName.SelectedValue.ToString();
            UpdateMyControls();
        }

        private void buttonPresetNew_Click(object sender, RoutedEventArgs e)
        {
            // The new preset gets the current count as its constructor argument and becomes the
            // current one, so the controls show it at once; with two presets it is built with 2
            // and gets index 2.
            PrintSet set = new PrintSet(setIF.printSets.Count);
            setIF.printSets.Add(set);
            setIF.actualPrintSet_ix = setIF.printSets.Count - 1;
            UpdateMyControls();
        }

        private void buttonPresetDelete_Click(object sender, RoutedEventArgs e)
        {
            // the chosen preset goes; the last one left stays
            if(setIF.printSets.Count < 2)     return;
            // Removing shifts later presets down by one, so the index is reset to 0 instead of
            // being kept.
            setIF.printSets.RemoveAt(setIF.actualPrintSet_ix);
            setIF.actualPrintSet_ix = 0;
            UpdateMyControls();
        }

        private void buttonPaperDelete_Click(object sender, RoutedEventArgs e)
        {
            // the chosen paper goes, unless it is one of the five DIN papers; presets on a later
            // paper keep theirs, those on the deleted one get the first
            int paper_ix = setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix;
            if(paper_ix < 5)     return;
            setIF.papers.RemoveAt(paper_ix);
            // Worked case: with papers 0 to 7 and paper 6 deleted, presets on 6 move to 0, presets
            // on 7 move to 6 because that entry slid down, and presets on 0 to 5 keep theirs.
            foreach(PrintSet set in setIF.printSets){
                if(set.actualPaper_ix >= paper_ix) set.actualPaper_ix = set.actualPaper_ix == paper_ix ? 0 : set.actualPaper_ix - 1;
            }
            // The current preset was on the deleted paper, so this repeats what the loop already
            // set.
            setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix = 0;
            UpdateMyControls();
        }

        private void buttonPaperNew_Click(object sender, RoutedEventArgs e)
        {
            // The constructor gets the count minus 4: with only the five fixed papers it gets 1,
            // and with one added paper it gets 2. The new paper becomes the current preset's
            // paper, and since its index is 5 or more, its size and name are editable.
            Paper paper = new Paper(setIF.papers.Count - 4);
            setIF.papers.Add(paper);
            setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix = setIF.papers.Count - 1;
            UpdateMyControls();
        }

        private void comboboxPresetPaperSize_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            var comboBox = (ComboBox)sender;
            // An editable combo box whose typed text matches no item has no selected item; only
            // then is the text taken as the new name of the current paper, while text equal to an
            // existing name selects that item and is left to SelectionChanged.
            if(comboBox.SelectedItem != null)    return;
            setIF.papers[setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix].paperName = comboBox.Text;
            UpdateMyControls();
        }

        private void comboboxPresetPaperSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(on_init)     return;
            // -1 occurs while text is typed into the editable box; keeping the old index then lets
            // LostFocus rename the current paper.
            if(comboboxPresetPaperSize.SelectedIndex == -1)     return;

            setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix = comboboxPresetPaperSize.SelectedIndex;
            UpdateMyControls();
        }

        private void radiobuttonPresetColorBlack_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            // Color and shade both decide the preview picture, which is why each change refreshes
            // the controls.
            setIF.printSets[setIF.actualPrintSet_ix].color = 0;
            UpdateMyControls();
        }

        private void radiobuttonPresetColorColor_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.printSets[setIF.actualPrintSet_ix].color = 1;
            UpdateMyControls();
        }

        private void checkboxPresetShade_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            // IsChecked is a nullable bool; comparing it with true treats null as unchecked.
            if(checkboxPresetShade.IsChecked == true){
                setIF.printSets[setIF.actualPrintSet_ix].shade = 1;
            } else {
                setIF.printSets[setIF.actualPrintSet_ix].shade = 0;
            }
            UpdateMyControls();
        }


        private void radiobuttonPresetOrientationLandscape_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.printSets[setIF.actualPrintSet_ix].orientation = 0;
            UpdateMyControls();
        }

        private void radiobuttonPresetOrientationPortrait_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.printSets[setIF.actualPrintSet_ix].orientation = 1;
            UpdateMyControls();
        }

        private void checkboxPresetFrame_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            if(checkboxPresetFrame.IsChecked == true){
                setIF.printSets[setIF.actualPrintSet_ix].frame = 1;
            } else {
                setIF.printSets[setIF.actualPrintSet_ix].frame = 0;
            }
            UpdateMyControls();
        }

        private void textboxPresetPaperHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            // Double.TryParse uses the current culture, so the decimal separator follows the
            // system settings. Text that does not parse is not stored, and the refresh puts the
            // old value back, so the box never keeps invalid text.
            if(Double.TryParse(textboxPresetPaperHeight.Text, out value))     setIF.papers[setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix].paperHeight = value;
            UpdateMyControls();
        }

        private void textboxPresetPaperWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            // Same parse, store and refresh pattern as the paper height; the margin boxes below
            // work the same way on the current preset.
            if(Double.TryParse(textboxPresetPaperWidth.Text, out value))     setIF.papers[setIF.printSets[setIF.actualPrintSet_ix].actualPaper_ix].paperWidth = value;
            UpdateMyControls();
        }

        private void textboxPresetMarginLeft_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            if(Double.TryParse(textboxPresetMarginLeft.Text, out value))     setIF.printSets[setIF.actualPrintSet_ix].leftMargin = value;
            UpdateMyControls();
        }

        private void textboxPresetMarginRight_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            if(Double.TryParse(textboxPresetMarginRight.Text, out value))     setIF.printSets[setIF.actualPrintSet_ix].rightMargin = value;
            UpdateMyControls();
        }

        private void textboxPresetMarginTop_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            if(Double.TryParse(textboxPresetMarginTop.Text, out value))     setIF.printSets[setIF.actualPrintSet_ix].topMargin = value;
            UpdateMyControls();
        }

        private void textboxPresetMarginBottom_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            if(Double.TryParse(textboxPresetMarginBottom.Text, out value))     setIF.printSets[setIF.actualPrintSet_ix].bottomMargin = value;
            UpdateMyControls();
        }

        private void comboboxPresetScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(on_init)     return;

            // The scale list is filled from setIF.scales in order, so the selected index maps
            // straight onto it.
            setIF.printSets[setIF.actualPrintSet_ix].actualScale_ix = comboboxPresetScale.SelectedIndex;
            UpdateMyControls();
        }

        private void colorpickerLandings_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            // The color picker handlers convert to System.Drawing colors and store them at once,
            // with no on_init check and no refresh, since no other control depends on these
            // colors.
            setIF.colorLandings = ConvertToDrawingColor(colorpickerLandings.SelectedColor);
        }

        private void colorpickerCeilings_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorCeilings = ConvertToDrawingColor(colorpickerCeilings.SelectedColor);
        }

        private void colorpickerCeilingsLikeLandings_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorCeilingsLikeLandings = ConvertToDrawingColor(colorpickerCeilingsLikeLandings.SelectedColor);
        }

        private void colorpickerRectangleSteps_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorRectangleSteps = ConvertToDrawingColor(colorpickerRectangleSteps.SelectedColor);
        }

        private void colorpickerBalancedSteps_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorBalancedSteps = ConvertToDrawingColor(colorpickerBalancedSteps.SelectedColor);
        }

        private void colorpickerCornerSteps_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorCornerSteps = ConvertToDrawingColor(colorpickerCornerSteps.SelectedColor);
        }

        private void colorpickerArrowsBalancing_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorArrowsBalancing = ConvertToDrawingColor(colorpickerArrowsBalancing.SelectedColor);
        }

        private void colorpickerArrowsLandings_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorArrowsLandings = ConvertToDrawingColor(colorpickerArrowsLandings.SelectedColor);
        }

        private void colorpickerBackground_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorBackground = ConvertToDrawingColor(colorpickerBackground.SelectedColor);
        }

        private void buttonPresetMarginMin_Click(object sender, RoutedEventArgs e)
        {
            // Asks the preset's printer for its hard margins and printable area and stores the
            // margins that result as the current preset's margins.
            PrintDocument pd = new PrintDocument();
            pd.DefaultPageSettings.PrinterSettings.PrinterName = setIF.printSets[setIF.actualPrintSet_ix].printerName;
            // PageSettings measures in hundredths of an inch, and 0.01 inch is 0.254 mm, so the
            // factor gives millimetres: a HardMarginX of 25 gives 6.35 mm.
            setIF.printSets[setIF.actualPrintSet_ix].leftMargin = pd.DefaultPageSettings.HardMarginX * 0.254;
            // The right margin is what is left of the paper width after the printable width and
            // the left hard margin: with width 827, printable width 787 and HardMarginX 20, it is
            // (827 − 787 − 20) × 0.254 = 5.08 mm. The bottom margin is worked out the same way
            // from the heights.
            setIF.printSets[setIF.actualPrintSet_ix].rightMargin = ((pd.DefaultPageSettings.PaperSize.Width - pd.DefaultPageSettings.PrintableArea.Width) - pd.DefaultPageSettings.HardMarginX) * 0.254;
            setIF.printSets[setIF.actualPrintSet_ix].topMargin = pd.DefaultPageSettings.HardMarginY * 0.254;
            setIF.printSets[setIF.actualPrintSet_ix].bottomMargin = ((pd.DefaultPageSettings.PaperSize.Height - pd.DefaultPageSettings.PrintableArea.Height) - pd.DefaultPageSettings.HardMarginY) * 0.254;
            UpdateMyControls();
        }

        private void textboxCompanyName1_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            // The company fields are stored on leaving the box and need no refresh, because no
            // other control depends on them.
            setIF.companyData.name1 = textboxCompanyName1.Text;
        }

        private void textboxCompanyName2_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.name2 = textboxCompanyName2.Text;
        }

        private void textboxCompanyStreet_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.street = textboxCompanyStreet.Text;
        }

        private void textboxCompanyZIP_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.zip = textboxCompanyZIP.Text;
        }

        private void textboxCompanyCity_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.city = textboxCompanyCity.Text;
        }

        private void textboxCompanyPrefixPhone_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.prefixPhone = textboxCompanyPrefixPhone.Text;
        }

        private void textboxCompanyPhone_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.phone = textboxCompanyPhone.Text;
        }

        private void textboxCompanyPrefixFax_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.prefixFax = textboxCompanyPrefixFax.Text;
        }

        private void textboxCompanyFax_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.fax = textboxCompanyFax.Text;
        }

        private void textboxCompanyMail_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.mail = textboxCompanyMail.Text;
        }

        private void textboxCompanyWeb_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            setIF.companyData.web = textboxCompanyWeb.Text;
        }

        private void textboxLogoScale_LostFocus(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            double value;
            // A parsed scale is stored and the refresh resizes the logo preview; unparsable text
            // is replaced by the previous scale shown with one decimal.
            if(Double.TryParse(textboxLogoScale.Text, out value))     setIF.logo.scale = value;
            UpdateMyControls();
        }

        private void checkboxLogoUse_Click(object sender, RoutedEventArgs e)
        {
            if(on_init)     return;

            // Only the flag changes here; the refresh rewrites the check box from it.
            if(checkboxLogoUse.IsChecked == true){
                setIF.logo.use = true;
            } else {
                setIF.logo.use = false;
            }
            UpdateMyControls();
        }

        /// <summary>
        /// Loads the image at setIF.logo.path into setIF.logo.bmp and resets the scale to 1.0. The
        /// old bitmap is disposed only after the new one is assigned, so if opening the file
        /// throws, setIF.logo.bmp still holds the previous, undisposed image.
        /// </summary>
        private void LoadLogo()
        {
            System.Drawing.Bitmap previous = setIF.logo.bmp;
            // a copy, so the file is not kept open
            using(System.Drawing.Bitmap file = new System.Drawing.Bitmap(setIF.logo.path)){
                setIF.logo.bmp = new System.Drawing.Bitmap(file);
            }
            if(previous != null)     previous.Dispose();
            int width = setIF.logo.bmp.Width;
            int height = setIF.logo.bmp.Height;
            setIF.logo.scale = 1.0;
            UpdateMyControls();
        }

        private void buttonLogoPath_Click(object sender, RoutedEventArgs e)
        {
             // Create OpenFileDialog
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Properties.Resources.loc00185;
            // Display OpenFileDialog by calling ShowDialog method
            Nullable<bool> result = dlg.ShowDialog();
            // Get the selected file name and load the logo
            if (result == true)
            {
                // The path is set before loading because LoadLogo reads it from setIF;
                // System.Drawing.Bitmap throws ArgumentException for a file it cannot read as an
                // image, and the catch then restores the old path.
                string previousPath = setIF.logo.path;
                setIF.logo.path = dlg.FileName;
                // a file that is no image keeps the logo as it was
                try { LoadLogo(); }
                catch (ArgumentException) { setIF.logo.path = previousPath; }
            }
      
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            // Closes with a true result like OK but skips OK's copy of the layers and of the PW
            // and TH fields; the reset flag marks the difference for the caller.
            this.DialogResult = true;
            reset = true;
            this.Close();
        }

        private void textboxAdminHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            int value;
            // The admin size boxes have no on_init check and no refresh; a failed parse keeps the
            // previous value, while the box keeps the typed text.
            if(Int32.TryParse(textboxAdminHeight.Text, out value))     adminSettings.appHeight = value;
        }

        private void textboxAdminWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            int value;
            if(Int32.TryParse(textboxAdminWidth.Text, out value))     adminSettings.appWidth = value;
        }

        private void checkboxAdminUse_Click(object sender, RoutedEventArgs e)
        {
            // Only the flag in adminSettings changes.
            if(on_init)     return;

            if(checkboxAdminUse.IsChecked == true){
                adminSettings.use = true;
            } else {
                adminSettings.use = false;
            }
        }

        private void listboxMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Relies on list entries and tab pages having the same order and count, which holds
            // because the balancing page was removed from both.
            tabcontrolMain.SelectedIndex = listboxMain.SelectedIndex;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Fires when C is pressed while T, left Ctrl and left Shift are already held; the
            // right-hand Ctrl and Shift keys do not count. Each such press toggles adminMode,
            // shows one of two resource messages and refreshes, so the admin list entry appears or
            // hides.
            if(e.Key == System.Windows.Input.Key.C && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.T) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift)){
                if(!adminMode){
                    adminMode = true;
                    System.Windows.MessageBox.Show(Properties.Resources.loc00133);
                } else {
                    adminMode = false;
                    System.Windows.MessageBox.Show(Properties.Resources.loc00134);
                }
                UpdateMyControls();
            }
        }

        private void colorPickerColumn_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            // Column and beam colors follow the same unguarded store-at-once pattern as the other
            // color pickers.
            setIF.colorColumns = ConvertToDrawingColor(colorPickerColumn.SelectedColor);
        }

        private void colorPickerConnectionBeam_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            setIF.colorConnectionBeams = ConvertToDrawingColor(colorPickerConnectionBeam.SelectedColor);
        }
    }

}
