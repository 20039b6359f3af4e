/*
 * Keeps the 3D view, the helper libraries and the workflow tabs in step with the general settings,
 * and loads, saves and edits those settings. Update3DViewLayout applies colour or material choices
 * to 3D layers, palette slots 240 to 243 and the layout background. It syncs the controls of the
 * visible view, freezes hidden layers and ends with ForceRedraw3DView, which clears the active
 * layout and redraws every stair. Settings are binary-serialized to a file in the program data
 * folder; a failed load falls back to defaults. The options dialog edits a clone that replaces gs
 * only when confirmed. The two tab handlers record the chosen main view and sub view, reset the
 * drawing index and call UpdateViewLayout.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Serialization;
using DrawingLib;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region private methods

        /// <summary>
        /// Removes every entity from the action layout of the given control's active document and
        /// invalidates the document. A missing control, document or layout ends the call silently,
        /// so it can run before the view is set up.
        /// </summary>
        private void ClearDrawing(VectorDraw.Professional.Control.VectorDrawBaseControl vdc)        // for the 3D view
        {
            if (vdc == null) return;
            VectorDraw.Professional.vdObjects.vdDocument document = vdc.ActiveDocument;
            if (document == null) return;
            VectorDraw.Professional.vdPrimaries.vdLayout layout = document.ActionLayout;
            if (layout == null) return;
            layout.Entities.RemoveAll();
            // Clears the entity index dictionary as well as the entity list, so both are empty
            // before ForceRedraw3DView adds the rebuilt entities.
            layout.Entities.ClearIndexDictionary();
            document.Invalidate();
        }
        #endregion
        #region public methods
        /// <summary>
        /// Steps, beams and step mounts are handled the same way. A material index of -1 means a
        /// plain system colour on the layer pen. Any other value indexes materials: that image is
        /// loaded and bound to a fixed palette slot (steps 240, beams 241, step mounts 242,
        /// background 243), and the layer pen then uses that slot. Preview rectangles and
        /// checkboxes for the 3D view are only touched while it is the active main view. The method
        /// always finishes with a full 3D rebuild.
        /// </summary>
        public void Update3DViewLayout()
        {
            // A value of -1 selects the plain colour branch; every other value must be a valid
            // index into materials, or the indexing below fails.
            if (gs.ThreeD.materialSteps == -1)
            {
                // The preview swatch is refreshed only while the 3D view is the active main view,
                // but the layer colour is set in either case.
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureSteps.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorSteps));
                (vd3D.ActiveDocument.Layers.FindName("steps_3D")).PenColor.SystemColor = gs.ThreeD.colorSteps;
            }
            else
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureSteps.Fill = new ImageBrush(materials[gs.ThreeD.materialSteps].image);

                // The image definition is created from the material's file path, registered with
                // the document's image collection and then attached to palette slot 240.
                VectorDraw.Professional.vdPrimaries.vdImageDef imageSteps = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialSteps].path);
                vd3D.ActiveDocument.Images.AddItem(imageSteps);
                vd3D.ActiveDocument.Palette[240].MaterialImage = imageSteps;
                VectorDraw.Geometry.Matrix newMatrix = new VectorDraw.Geometry.Matrix();
                // The texture matrix uses factor 0.01 on x and y and 1 on z; the same scale is
                // applied in all four material branches.
                newMatrix.ScaleMatrix(0.01, 0.01, 1);
                vd3D.ActiveDocument.Palette[240].MaterialMatrix = newMatrix;
                // Pointing the layer pen at palette index 240 makes entities drawn on steps_3D use
                // the material stored in that slot.
                vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.ColorIndex = 240;
                vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.MaterialMatrix = newMatrix;
            }
            if (gs.ThreeD.materialBeams == -1)
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureBeams.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorBeams));
                (vd3D.ActiveDocument.Layers.FindName("beams_3D")).PenColor.SystemColor = gs.ThreeD.colorBeams;
            }
            else
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureBeams.Fill = new ImageBrush(materials[gs.ThreeD.materialBeams].image);
                VectorDraw.Professional.vdPrimaries.vdImageDef imageBeams = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBeams].path);
                vd3D.ActiveDocument.Images.AddItem(imageBeams);
                vd3D.ActiveDocument.Palette[241].MaterialImage = imageBeams;
                VectorDraw.Geometry.Matrix newMatrix = new VectorDraw.Geometry.Matrix();
                newMatrix.ScaleMatrix(0.01, 0.01, 1);
                vd3D.ActiveDocument.Palette[241].MaterialMatrix = newMatrix;
                vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.ColorIndex = 241;
            }
            if (gs.ThreeD.materialStepMounts == -1)
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureStepMounts.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorStepMounts));
                (vd3D.ActiveDocument.Layers.FindName("stepmounts_3D")).PenColor.SystemColor = gs.ThreeD.colorStepMounts;
            }
            else
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureStepMounts.Fill = new ImageBrush(materials[gs.ThreeD.materialStepMounts].image);
                VectorDraw.Professional.vdPrimaries.vdImageDef imageStepMounts = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialStepMounts].path);
                vd3D.ActiveDocument.Images.AddItem(imageStepMounts);
                vd3D.ActiveDocument.Palette[242].MaterialImage = imageStepMounts;
                VectorDraw.Geometry.Matrix newMatrix = new VectorDraw.Geometry.Matrix();
                newMatrix.ScaleMatrix(0.01, 0.01, 1);
                vd3D.ActiveDocument.Palette[242].MaterialMatrix = newMatrix;
                vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.ColorIndex = 242;
            }
            // In both branches the layout background colour is set from colorBackground; the
            // material branch additionally fills palette slot 243 with the chosen image.
            if (gs.ThreeD.materialBackground == -1)
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureBackground.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorBackground));
                vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
            }
            else
            {
                if (actualView.mainView == mainViews.ThreeDView) rectangle3DTextureBackground.Fill = new ImageBrush(materials[gs.ThreeD.materialBackground].image);
                VectorDraw.Professional.vdPrimaries.vdImageDef imageBackground = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBackground].path);
                vd3D.ActiveDocument.Images.AddItem(imageBackground);
                vd3D.ActiveDocument.Palette[243].MaterialImage = imageBackground;
                VectorDraw.Geometry.Matrix newMatrix = new VectorDraw.Geometry.Matrix();
                newMatrix.ScaleMatrix(0.01, 0.01, 1);
                vd3D.ActiveDocument.Palette[243].MaterialMatrix = newMatrix;
                vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
            }
            // Runs after the background branches, so in wireframe mode white replaces whatever
            // background colour was set above.
            if (gs.ThreeD.renderMode == (Int32)RenderMode.Wireframe)
            {
                vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
            }

            // Outside the 3D view the render mode is shown in the combo box; inside it, one of the
            // radio buttons below is checked instead.
            if (actualView.mainView != mainViews.ThreeDView) combobox3DRenderMode.SelectedIndex = gs.ThreeD.renderMode;
            // Any stored value other than HiddenLine, ShadeEdges or Wireframe falls to the default
            // branch: fourth radio button and Wire3d mode. HiddenLine maps to Render, while
            // ShadeEdges and Wireframe both map to Hide; in the shown code Wireframe differs from
            // ShadeEdges only by the white background set above.
            switch ((RenderMode)gs.ThreeD.renderMode)
            {
                case RenderMode.HiddenLine:
                    if (mainViews.ThreeDView == actualView.mainView) radiobutton3DRenderMode0.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = VectorDraw.Render.vdRender.Mode.Render;
                    break;
                case RenderMode.ShadeEdges:
                    if (mainViews.ThreeDView == actualView.mainView) radiobutton3DRenderMode1.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = VectorDraw.Render.vdRender.Mode.Hide;
                    break;
                case RenderMode.Wireframe:
                    if (mainViews.ThreeDView == actualView.mainView) radiobutton3DRenderMode2.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = VectorDraw.Render.vdRender.Mode.Hide;
                    break;
                default:
                    if (mainViews.ThreeDView == actualView.mainView) radiobutton3DRenderMode3.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = VectorDraw.Render.vdRender.Mode.Wire3d;
                    break;
            }
            // The 3D view offers four visibility checkboxes, including simplified and step mounts,
            // while the other views hold only the steps and beams copies.
            if (mainViews.ThreeDView == actualView.mainView)
            {
                checkbox3DSimplified.IsChecked = gs.ThreeD.showSimplified;
                checkbox3DSteps.IsChecked = gs.ThreeD.showSteps;
                checkbox3DBeams.IsChecked = gs.ThreeD.showBeams;
                checkbox3DStepMounts.IsChecked = gs.ThreeD.showStepMounts;
            }
            else
            {
                checkbox3DSteps2.IsChecked = gs.ThreeD.showSteps;
                checkbox3DBeams2.IsChecked = gs.ThreeD.showBeams;
            }
            (vd3D.ActiveDocument.Layers.FindName("steps_3D")).Frozen = !gs.ThreeD.showSteps;
            (vd3D.ActiveDocument.Layers.FindName("beams_3D")).Frozen = !gs.ThreeD.showBeams;
            (vd3D.ActiveDocument.Layers.FindName("stepmounts_3D")).Frozen = !gs.ThreeD.showStepMounts;
            // Layer, palette and freeze changes are followed by a complete rebuild of the 3D
            // entities.
            ForceRedraw3DView();
        }
        /// <summary>
        /// Clears the 3D layout, draws every stair of the project, regenerates the document, zooms
        /// to fit and refreshes the control. The order matters: entities must exist before
        /// regeneration, and zoom-all needs the regenerated extents.
        /// </summary>
        public void ForceRedraw3DView()
        {
            if (vd3D == null) return;
            ClearDrawing(vd3D);
            // When tcs.GetStair(-1) returns null, the view stays empty after the clear above and
            // no zoom or refresh runs.
            if (tcs.GetStair(-1) == null) return;
            for (int fli = 0; fli < tcs.project.stairs.Count; fli++)
            {
                // The loop index fli is passed as the stair index, and each stair's volumeData
                // goes by ref, so DrawAll may replace it inside the project. The visibility flags,
                // simplified flag and colour mode are read from gs.ThreeD.
                dif3D.DrawAll(ref tcs.project.stairs[fli].volumeData, vd3D.ActiveDocument, vd3D.ActiveDocument.ActiveLayOut.Entities, fli, false, gs.ThreeD.showSteps, gs.ThreeD.showBeams, gs.ThreeD.showStepMounts, gs.ThreeD.showSimplified, gs.ThreeD.colorMode);
            }
            VectorDraw.Professional.ActionUtilities.vdCommandAction.RegenEx(vd3D.ActiveDocument);
            // Calls the zoom-all click handler directly with the 3D toggle button as sender and
            // null event arguments, so the handler must not read them.
            togglebuttonZoomAll_Click(togglebuttonZoomAll3D, null);
            vd3D.Refresh();
        }
        /// <summary>
        /// Copies settings values into det and con in one pass. penWidths needs at least 5 entries
        /// and textHeights at least 7. The print view general call also needs gs.actualPrintSet_ix
        /// to be a valid index into printSets, and that set's actualPaper_ix to be valid in papers.
        /// </summary>
        public void UpdateLibrariesSettings()   // after loading the settings or after changing of the settings
        {
            det.UpateLogo(gs.logo.use, gs.logo.scale, gs.logo.path, gs.logo.bmp);
            det.UpdateDimensionOffsets(gs.D0, gs.D1, gs.D2, gs.D3, gs.D4);
            det.UpdateExportView(gs.CAD2D.floorplan, gs.CAD2D.steps, gs.CAD2D.stepmounts, gs.CAD2D.beams, gs.CAD2D.noBlocks, gs.CAD2D.singleFiles, gs.CAD2D.dimension, gs.CAD3D.simplified);
            det.UpdateLayerDefinitions(gs.layers);
            det.UpdatePenWidths(gs.penWidths[0].width, gs.penWidths[1].width, gs.penWidths[2].width, gs.penWidths[3].width, gs.penWidths[4].width);
            det.UpdatePrintViewBeams(gs.beams.orientation, gs.beams.single, gs.beams.scale, gs.beams.standardDimension, gs.beams.stepDimension, gs.beams.userDimension, gs.beams.positionNumbers);
            det.UpdatePrintViewPartslist(gs.partslist.sort, gs.partslist.precision, gs.partslist.length, gs.partslist.cut);
            det.UpdatePrintViewProjectdata(gs.projectdata.projectData, gs.projectdata.stairData, gs.projectdata.normCheck, gs.projectdata.normType);
            det.UpdatePrintViewFloorplan(gs.floorplan.scale, gs.floorplan.standardDimension, gs.floorplan.userDimension, gs.floorplan.stepLengths, gs.floorplan.beamLengths, gs.floorplan.showSteps, gs.floorplan.showBeams, gs.floorplan.showStepmounts, gs.floorplan.showPositionNumbers);
            // Margins, orientation, colour, shade and frame come from the active print set, and
            // paper width and height come from the paper that set refers to. For example,
            // actualPrintSet_ix 1 with actualPaper_ix 2 sends printSets[1] margins and papers[2]
            // dimensions.
            det.UpdatePrintViewGeneral(gs.printSets[gs.actualPrintSet_ix].orientation, gs.printSets[gs.actualPrintSet_ix].color, gs.printSets[gs.actualPrintSet_ix].shade, gs.printSets[gs.actualPrintSet_ix].frame, gs.printSets[gs.actualPrintSet_ix].leftMargin, gs.printSets[gs.actualPrintSet_ix].rightMargin, gs.printSets[gs.actualPrintSet_ix].bottomMargin, gs.printSets[gs.actualPrintSet_ix].topMargin, gs.papers[gs.printSets[gs.actualPrintSet_ix].actualPaper_ix].paperWidth, gs.papers[gs.printSets[gs.actualPrintSet_ix].actualPaper_ix].paperHeight);
            det.UpdatePrintViewSteps(gs.steps.single, gs.steps.scale, gs.steps.standardDimension, gs.steps.userDimension, gs.steps.positionNumbers);
            det.UpdatePrintViewStepmounts(gs.stepmounts.scale, gs.stepmounts.standardDimension, gs.stepmounts.userDimension, gs.stepmounts.positionNumbers);
            det.UpdateSettingsCompanyData(gs.companyData.name1, gs.companyData.name2, gs.companyData.street, gs.companyData.zip, gs.companyData.city, gs.companyData.prefixPhone, gs.companyData.prefixFax, gs.companyData.phone, gs.companyData.fax, gs.companyData.mail, gs.companyData.web);
            det.UpdateTextHeights(gs.textHeights[0].height, gs.textHeights[1].height, gs.textHeights[2].height, gs.textHeights[3].height, gs.textHeights[4].height, gs.textHeights[5].height, gs.textHeights[6].height);
            con.UpdateColors(gs.colorLandings, gs.colorCeilings, gs.colorCeilingsLikeLandings, gs.colorRectangleSteps, gs.colorBalancedSteps, gs.colorCornerSteps, gs.colorArrowsBalancing, gs.colorArrowsLandings, gs.colorBackground, gs.colorColumns, gs.colorConnectionBeams);
        }
        /// <summary>
        /// The parameter is passed by ref, so the caller's variable is replaced either by the
        /// deserialized object or by fresh defaults. A missing file, unreadable content, a rejected
        /// type or a wrong root type all end in the defaults path, which also tries to write the
        /// defaults so the next start finds a file.
        /// </summary>
        public void LoadGeneralSettings(ref GeneralSettings set)
        {
            String settingsFilename = System.IO.Path.Combine(AppInfos.PathToProgramData, "settings.xml");
            try
            {
                // FileMode.Open throws when the file does not exist; that case is caught below and
                // treated like any other load failure.
                using (FileStream settingsFilestream = new FileStream(settingsFilename, FileMode.Open))
                {
                    BinaryFormatter BF = new BinaryFormatter();
                    // the file lies in a folder other users can write: only settings types are read
                    BF.Binder = new GeneralSettingsBinder();
                    // The cast throws if the root object is not GeneralSettings; this is caught as
                    // well, so the caller never receives null from this path.
                    set = (GeneralSettings)BF.Deserialize(settingsFilestream);
                    settingsFilestream.Close();
                }
            }
            catch
            {
                // Every exception from opening, binding or deserializing ends here, so a broken
                // file is silently replaced by defaults on the next successful save.
                set = new GeneralSettings();
                // defaults that cannot be written are still used
                try { SaveGeneralSettings(set); } catch { }
            }
        }
        /// <summary>
        /// A settings file that cannot be written throws, so the callers keep their modified flags.
        /// </summary>
        public void SaveGeneralSettings(GeneralSettings set)
        {
            // Uses the same path as LoadGeneralSettings. FileMode.Create truncates an existing
            // file before serializing; if Serialize then fails, the next load cannot read the file
            // and falls back to defaults.
            string settingsFilename = System.IO.Path.Combine(AppInfos.PathToProgramData, "settings.xml");
            using (FileStream settingsFilestream = new FileStream(settingsFilename, FileMode.Create))
            {
                BinaryFormatter BF = new BinaryFormatter();
                BF.Serialize(settingsFilestream, set);
                settingsFilestream.Close();
            }
        }

        /// <summary>
        /// Scans every list of every shape in the profiles category for an entity whose nameDSTV
        /// equals the one in ent, then copies that entity's fields into ent. If nothing matches,
        /// ent is left as passed in.
        /// </summary>
        public void GetDataForTitle(ref SuppliesDatabase.Entity ent)
        {
            for (Int32 lvl1 = 0; lvl1 < catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes.Count; lvl1++)
            {
                for (Int32 lvl2 = 0; lvl2 < catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists.Count; lvl2++)
                {
                    for (Int32 lvl3 = 0; lvl3 < catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities.Count; lvl3++)
                    {
                        if (catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].nameDSTV == ent.nameDSTV)
                        {
                            ent.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].doubles;
                            ent.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].height;
                            ent.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].integers;
                            ent.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].nameDSTV;
                            ent.pl = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].pl;
                            ent.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].strings;
                            ent.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].name;
                            ent.type = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].type;
                            ent.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[lvl1].lists[lvl2].entities[lvl3].width;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards all arguments to tcs.ReceiveDimensions, with memory passed by ref so tcs can
        /// update it. The view layout is refreshed only when that call returns true. storeOnStack
        /// defaults to true.
        /// </summary>
        public void ReceiveDimensionsFromInputBox(int fli, int seg, string label, double dimension, double input, ref double memory, bool checkbox1IsChecked, bool checkbox2IsChecked, bool storeOnStack = true)
        {
            if (tcs.ReceiveDimensions(fli, seg, label, dimension, input, ref memory, checkbox1IsChecked, checkbox2IsChecked, storeOnStack))
            { UpdateViewLayout(true, false); }
        }

        /// <summary>
        /// Shows the options dialog modally on a clone of gs, opened at the given tab index. The
        /// admin mode from the dialog is adopted whatever the result. On confirmation gs is
        /// replaced, layers are reinitialized and the settings saved. A failed save returns before
        /// the window size, the reset, the culture and the labels are applied.
        /// </summary>
        public void OpenSettingsDialog(int tab = 0)
        {
            OptionsWindow ow = new OptionsWindow();
            // The language is copied from the application settings into gs before cloning, so the
            // dialog starts with the language currently in use.
            gs.language = lorlarel.Properties.Settings.Default.Language;
            // The dialog works on a clone, so cancelling leaves gs and everything already
            // configured from it untouched.
            ow.setIF = this.gs.Clone();
            ow.adminSettings.appWidth = Convert.ToInt32(this.Width);
            ow.adminSettings.appHeight = Convert.ToInt32(this.Height);
            ow.adminMode = adminMode;
            ow.tabcontrolMain.SelectedIndex = tab;
            Nullable<bool> result = ow.ShowDialog();
            // Admin mode is taken from the dialog and passed to tcs before the result is checked,
            // so it also changes on cancel.
            this.adminMode = ow.adminMode;
            tcs.SetAdminMode(this.adminMode);
            // ShowDialog returns a nullable bool; only an explicit true applies the edited
            // settings.
            if (result.HasValue && result.Value)
            {
                this.gs = ow.setIF;
                dif.InitializeLayers(gs.layers);

                try
                {
                    lorlarel.Properties.Settings.Default.Language = gs.language;
                    SaveGeneralSettings(gs);
                }
                catch
                {
                    // At this point gs, the layer setup and the language application setting
                    // already hold the new values; only the steps after the save are skipped.
                    return;
                }
                // The width and height entered in the dialog's admin section are applied to the
                // window only when its use flag is set.
                if (ow.adminSettings.use)
                {
                    this.Width = ow.adminSettings.appWidth;
                    this.Height = ow.adminSettings.appHeight;
                }
                // A reset restores the application settings and rebuilds gs from defaults,
                // optionally carrying over companyData and logo from the settings just confirmed.
                // The result is saved again, and a failed save returns before the culture and
                // labels are updated.
                if (ow.reset)
                {
                    lorlarel.Properties.Settings.Default.Reset();
                    lorlarel.Properties.Settings.Default.Reload();
                    // IsChecked is a nullable bool; comparing with true treats an indeterminate
                    // state as unchecked, so all settings are reset.
                    if (ow.checkboxDoNotDelete.IsChecked == true)
                    {
                        GeneralSettings oldGs = gs;
                        gs = new GeneralSettings();
                        gs.companyData = oldGs.companyData;
                        gs.logo = oldGs.logo;
                    }
                    else
                        gs = new GeneralSettings();
                    try
                    {
                        SaveGeneralSettings(gs);
                    }
                    catch
                    {
                        return;
                    }
                }
                // The culture is set before SetLabels so the labels are read from the resources in
                // the new language. After a reset the language comes from the fresh
                // GeneralSettings.
                lorlarel.Properties.Resources.Culture = new System.Globalization.CultureInfo(gs.language);
                SetLabels();
                UpdateViewLayout(true, true);
            }
        }
        /// <summary>
        /// Rebuilds the text of tb with the result of an update check. If a newer version exists,
        /// tb shows a red notice, the alert text and a link to the website; otherwise it shows a
        /// plain message. Any exception shows a red error line with the exception message. Every
        /// path ends with one extra line break.
        /// </summary>
        private void CheckForUpdate(TextBlock tb)
        {
            try
            {
                tb.Inlines.Clear();
                // Any exception from creating the check or reading its properties lands in the
                // catch below.
                updatecheck.UpdateCheck check = new updatecheck.UpdateCheck("http://www.updates.example/Common/Downloads/Lorlarel/LorlaRel_updates.xml");
                if (check.NewerAvailable)
                {
                    tb.Inlines.Add(lorlarel.Properties.Resources.loc00103);
                    // Last comes from LINQ and returns the run just created from the string, so
                    // only that notice is coloured red.
                    tb.Inlines.Last().Foreground = Brushes.Red;
                    tb.Inlines.Add(new LineBreak());
                    tb.Inlines.Add(check.Alert);
                    tb.Inlines.Add(new LineBreak());
                    tb.Inlines.Add(lorlarel.Properties.Resources.loc00104);
                    Hyperlink h = new Hyperlink();
                    h.Inlines.Add(lorlarel.Properties.Resources.loc00105);
                    // A malformed Website value makes the Uri constructor throw; the inlines added
                    // so far stay in tb, and the error text is appended after them.
                    h.NavigateUri = new Uri(check.Website);
                    h.RequestNavigate += HandleRequestNavigate;
                    tb.Inlines.Add(h);
                    tb.Inlines.Add(new LineBreak());
                }
                else
                {
                    tb.Inlines.Add(lorlarel.Properties.Resources.loc00106);
                    tb.Inlines.Add(new LineBreak());
                }
            }
            catch (Exception ex)
            {
                tb.Inlines.Add(lorlarel.Properties.Resources.loc00107 + Environment.NewLine + ex.Message);
                tb.Inlines.Last().Foreground = Brushes.Red;
                tb.Inlines.Add(new LineBreak());
            }
            tb.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Opens the link's address through the shell's default handler, marks the event handled
        /// and then closes the main window.
        /// </summary>
        private void HandleRequestNavigate(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(((Hyperlink)sender).NavigateUri.ToString());
            e.Handled = true;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Ignored while onInit is set. StorePrint3DSettings runs whenever the new selection is not
        /// the print 3D tab. Each tab stores its sub view both in the current main view's entry in
        /// views and in actualView. Construction tabs 0 to 6 also raise the done workflow step: if
        /// GetWorkflowStep_done returns 1 and the selected sub view's numeric value is 2, the done
        /// step is set to that tab's index. It is never lowered.
        /// </summary>
        private void tabcontrolWorkflow_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) return;
            if (tabcontrolWorkflow.SelectedItem != TabItem12) StorePrint3DSettings();
            if (tabcontrolWorkflow.SelectedItem == TabItem0)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConProjectData;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(0);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem1)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConFloorplan;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(1);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem2)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConStepslayout;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(2);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem3)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConBalancing;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(3);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem4)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConConstructionType;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(4);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem5)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.spiral_ts;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(5);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem6)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewConSteps;
                if (tcs.GetWorkflowStep_done() < (int)actualView.subView) tcs.SetWorkflowStep_done(6);
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem7)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintProjectdata;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem8)   // print floor plan
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintFloorplan;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem9)   // print steps
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintSteps;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem10)   // print beams
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintBeams;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem11)  // print step mounts
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintStepmounts;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem12)  // print 3D
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrint3D;
            }
            else if (tabcontrolWorkflow.SelectedItem == TabItem13)
            {
                views[(int)actualView.mainView].subView = actualView.subView = subViews.subViewPrintPartList;
            }
            // Every tab change restarts at the first drawing of the new sub view.
            views[(int)actualView.mainView].actualDrawing_ix = actualView.actualDrawing_ix = 0;
            UpdateViewLayout(true, false);
        }
        /// <summary>
        /// Compares the selected tab index with the numeric values of mainViews and restores the
        /// sub view last remembered for that main view in views. An index that matches none of them
        /// leaves the main and sub view unchanged, but the drawing index is still reset and the
        /// layout updated.
        /// </summary>
        private void tabcontrolDrawings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) return;
            if (tabcontrolDrawings.SelectedIndex == (int)mainViews.ConstructionView)
            {
                actualView.mainView = mainViews.ConstructionView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            else if (tabcontrolDrawings.SelectedIndex == (int)mainViews.PrintView)
            {
                actualView.mainView = mainViews.PrintView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            else if (tabcontrolDrawings.SelectedIndex == (int)mainViews.ExportView)
            {
                actualView.mainView = mainViews.ExportView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            else if (tabcontrolDrawings.SelectedIndex == (int)mainViews.ThreeDView)
            {
                actualView.mainView = mainViews.ThreeDView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            else if (tabcontrolDrawings.SelectedIndex == (int)mainViews.CADView)
            {
                actualView.mainView = mainViews.CADView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            else if (tabcontrolDrawings.SelectedIndex == (int)mainViews.DebugView)
            {
                actualView.mainView = mainViews.DebugView;
                actualView.subView = views[(int)actualView.mainView].subView;
            }
            actualView.actualDrawing_ix = 0;
            UpdateViewLayout(true, false);
        }
    }
}
