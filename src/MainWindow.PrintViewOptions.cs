/*
 * Handles the print and export controls of the main window. The setting handlers copy a control's
 * value into a field of gs, mark the matching entry of printViewSettingsModified as unsaved, and
 * call UpdateViewLayout. That entry is indexed by a subViews value for step mounts, beams, parts
 * list, 3D or export. Each print sub-view has a save button that loads the stored GeneralSettings,
 * overwrites only that sub-view's fields from gs, saves them and clears its entry. The 3D part
 * also drives the vdPrint layout directly, switching it to MODEL space for camera changes and back
 * to PAPER afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using VectorDraw.Professional.Constants;

namespace lorlarel
{
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        private void checkboxPrintviewStepmountsStandarddimension_Click(object sender, RoutedEventArgs e)
        {
            // While onInit is true the handler returns at once, so gs and the modified flag keep
            // their values while controls are being set up.
            if (onInit)
                return;
            // IsChecked is a nullable bool, so comparing it with true stores false both for an
            // unchecked box and for the indeterminate null state.
            gs.stepmounts.standardDimension = ((CheckBox)sender).IsChecked == true;
            // This flag tracks unsaved step-mount print settings, and the matching save handler
            // clears it.
            printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewStepmountsPositionnumbers_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.stepmounts.positionNumbers = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewStepmountsUserdimensions_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.stepmounts.userDimension = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = true;
            UpdateViewLayout(true, true);
        }

        private void comboboxPrintViewStepmountsScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit)
                return;
            // Each item's Tag must hold a value that Convert.ToInt16 accepts. A Tag of "100"
            // becomes 100, a null Tag becomes 0, and a non-numeric Tag throws FormatException out
            // of the handler.
            ComboBoxItem item = (ComboBoxItem)comboboxPrintViewStepmountsScale.SelectedItem;
            gs.stepmounts.scale = Convert.ToInt16(item.Tag);
            printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = true;
            UpdateViewLayout(true, true);
        }

        private void textboxStepmountsScale_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            string value;
            // Accepts either a bare number or a ratio. "1:50" splits into "1" and "50" and the
            // part after the colon is used, while "50" gives one part that is used as it stands.
            // Int32.TryParse allows surrounding spaces, so "1: 50" also yields 50.
            string[] parts = textboxStepmountsScale.Text.Split(new char[] { ':' });
            if (parts.Length == 2)
                value = parts[1];
            else
                value = parts[0];
            // Text that is not a whole number, such as "" or "1:x", leaves the scale as it was.
            int scale;
            if (!Int32.TryParse(value, out scale)) return;
            // The parsed number goes straight into gs.stepmounts.scale, the same field the scale
            // combo box writes, so whichever control changed last decides the scale.
            gs.stepmounts.scale = scale;
            printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = true;
            UpdateViewLayout(true, true);
        }

        private void textboxStepmountsScale_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return applies the scale at once instead of waiting for focus to leave; Tab leaves
            // the box, and LostFocus applies it then. The sender is passed as null because the
            // handler reads the text box directly.
            if (e.Key == Key.Return)
                textboxStepmountsScale_LostFocus(null, null);
        }

        private void buttonPrintStepmountsSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Starts from the stored settings rather than from gs. Only the four step-mount fields
            // copied below change in what is saved, and edits made on the other sub-views stay
            // unsaved in gs.
            GeneralSettings settings = new GeneralSettings();
            try
            {
                LoadGeneralSettings(ref settings);
            }
            catch
            {
                // If loading fails, nothing is saved and the step-mount modified flag stays set.
                return;
            }
            settings.stepmounts.positionNumbers = gs.stepmounts.positionNumbers;
            settings.stepmounts.scale = gs.stepmounts.scale;
            settings.stepmounts.standardDimension = gs.stepmounts.standardDimension;
            settings.stepmounts.userDimension = gs.stepmounts.userDimension;
            try
            {
                // If SaveGeneralSettings throws, the two lines after it are skipped, so the flag
                // stays true, and the empty catch swallows the exception.
                SaveGeneralSettings(settings);
                printViewSettingsModified[(int)subViews.subViewPrintStepmounts] = false;
                // After a successful save the refresh passes false, false, whereas the editing
                // handlers above pass true, true.
                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The beam check box handlers follow the step-mount pattern: they return while onInit is
        /// set, write one gs.beams field, set the beam entry of printViewSettingsModified, and
        /// refresh with true, true.
        /// </summary>
        private void checkboxPrintviewBeamsUserdimensions_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.beams.userDimension = ((CheckBox)sender).IsChecked == true;
            // This flag tracks unsaved beam print settings.
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewBeamsPositionnumbers_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.beams.positionNumbers = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewBeamsStandarddimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.beams.standardDimension = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewBeamsStepdimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.beams.stepDimension = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxPrintViewBeamsSingle_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.beams.single = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        /// <summary>
        /// The first orientation button stores 1 and the second stores 0, so the stored value does
        /// not follow the button order.
        /// </summary>
        private void radiobuttonPrintviewBeamsOrientation_1_Click(object sender, RoutedEventArgs e)
        {
            gs.beams.orientation = 1;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewBeamsOrientation_2_Click(object sender, RoutedEventArgs e)
        {
            gs.beams.orientation = 0;
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void comboboxPrintViewBeamsScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit)
                return;
            // Uses the same Tag conversion as the step-mount scale combo box, and the result goes
            // to gs.beams.scale.
            ComboBoxItem item = (ComboBoxItem)comboboxPrintViewBeamsScale.SelectedItem;
            gs.beams.scale = Convert.ToInt16(item.Tag);
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
            UpdateViewLayout(true, true);
        }

        private void textboxBeamsScale_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            string value;
            // Parses the same way as the step-mount text box: "1:25" stores 25, and text such as
            // "x" leaves gs.beams.scale unchanged.
            string[] parts = textboxBeamsScale.Text.Split(new char[] { ':' });
            if (parts.Length == 2)
                value = parts[1];
            else
                value = parts[0];
            int scale;
            if (!Int32.TryParse(value, out scale)) return;
            gs.beams.scale = scale;
            UpdateViewLayout(true, true);
            printViewSettingsModified[(int)subViews.subViewPrintBeams] = true;
        }

        private void textboxBeamsScale_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // e.Handled is left false, so the Return key still reaches the text box after the
            // scale is applied.
            if (e.Key == Key.Return)
                textboxBeamsScale_LostFocus(null, null);
        }

        private void buttonPrintBeamsSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same load, copy and save sequence as the step-mount save button, here
            // copying all seven beam fields. A load failure returns before saving, and a save
            // failure leaves the beam flag set.
            GeneralSettings settings = new GeneralSettings();
            try
            {
                LoadGeneralSettings(ref settings);
            }
            catch
            {
                return;
            }
            settings.beams.orientation = gs.beams.orientation;
            settings.beams.positionNumbers = gs.beams.positionNumbers;
            settings.beams.scale = gs.beams.scale;
            settings.beams.single = gs.beams.single;
            settings.beams.standardDimension = gs.beams.standardDimension;
            settings.beams.stepDimension = gs.beams.stepDimension;
            settings.beams.userDimension = gs.beams.userDimension;
            try
            {
                SaveGeneralSettings(settings);
                printViewSettingsModified[(int)subViews.subViewPrintBeams] = false;
                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }

        private void radiobuttonPrintviewSort0_Click(object sender, RoutedEventArgs e)
        {
            // Like the other guarded handlers, this one returns at once while onInit is true.
            if (onInit)
                return;
            gs.partslist.sort = 0;
            // This flag tracks unsaved parts-list settings. Sort is 0, 1 or 2, and precision,
            // length and cut are each 0 or 1.
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewSort1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.sort = 1;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewSort2_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.sort = 2;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewPrecision0_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // Each precision, length and cut button stores its own fixed number, so the value
            // comes from which handler runs, not from reading any control.
            gs.partslist.precision = 0;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewPrecision1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.precision = 1;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewLength0_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.length = 0;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewLength1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.length = 1;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewCut0_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.cut = 0;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewCut1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.partslist.cut = 1;
            printViewSettingsModified[(int)subViews.subViewPrintPartList] = true;
            UpdateViewLayout(true, true);
        }

        private void buttonPrintPartslistSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Copies only the four parts-list fields onto freshly loaded settings. A load failure
            // returns before saving, and a save failure leaves the parts-list flag set.
            GeneralSettings settings = new GeneralSettings();
            try
            {
                LoadGeneralSettings(ref settings);
            }
            catch
            {
                return;
            }
            settings.partslist.cut = gs.partslist.cut;
            settings.partslist.length = gs.partslist.length;
            settings.partslist.precision = gs.partslist.precision;
            settings.partslist.sort = gs.partslist.sort;
            try
            {
                SaveGeneralSettings(settings);
                printViewSettingsModified[(int)subViews.subViewPrintPartList] = false;
                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }

        private void comboboxPrintview3DTextureSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 selects the colour from the picker instead of a material, and index n above
            // 0 selects material n - 1. For example, index 1 stores 0 and index 3 stores 2.
            if (comboboxPrintview3DTextureSteps.SelectedIndex > 0)
            {
                gs.threeD.materialSteps = comboboxPrintview3DTextureSteps.SelectedIndex - 1;
            }
            else
            {
                // colPrint[0] is the colour picker for steps. Storing -1 as the material marks the
                // colour as the one in use.
                gs.threeD.colorSteps = ConvertToDrawingColor(colPrint[0].SelectedColor);
                gs.threeD.materialSteps = -1;
            }
            // This flag tracks unsaved 3D settings.
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            // The 3D handlers pass false, false to UpdateViewLayout, while the step-mount, beam
            // and parts-list handlers pass true, true.
            UpdateViewLayout(false, false);
        }

        private void comboboxPrintview3DTextureBeams_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same mapping as the step texture: 0 or none selected means the colour from colPrint[1],
            // and n > 0 means material n - 1.
            if (comboboxPrintview3DTextureBeams.SelectedIndex > 0)
            {
                gs.threeD.materialBeams = comboboxPrintview3DTextureBeams.SelectedIndex - 1;
            }
            else
            {
                // The colour is written only in this branch. Picking a material leaves the last
                // stored beam colour in gs as it was, and it is used again once index 0 is chosen.
                gs.threeD.colorBeams = ConvertToDrawingColor(colPrint[1].SelectedColor);
                gs.threeD.materialBeams = -1;
            }
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void comboboxPrintview3DTextureStepMounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same mapping, using colPrint[2] for step mounts.
            if (comboboxPrintview3DTextureStepMounts.SelectedIndex > 0)
            {
                gs.threeD.materialStepMounts = comboboxPrintview3DTextureStepMounts.SelectedIndex - 1;
            }
            else
            {
                gs.threeD.colorStepMounts = ConvertToDrawingColor(colPrint[2].SelectedColor);
                gs.threeD.materialStepMounts = -1;
            }
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void comboboxPrintview3DTextureBackground_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same mapping, using colPrint[3] for the background.
            if (comboboxPrintview3DTextureBackground.SelectedIndex > 0)
            {
                gs.threeD.materialBackground = comboboxPrintview3DTextureBackground.SelectedIndex - 1;
            }
            else
            {
                gs.threeD.colorBackground = ConvertToDrawingColor(colPrint[3].SelectedColor);
                gs.threeD.materialBackground = -1;
            }
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DSimplified_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // Reads this handler's own check box into showSimplified.
            // checkboxPrintview3DDSimplified_Click writes the same field, and both pass true,
            // false to UpdateViewLayout.
            gs.threeD.showSimplified = checkboxPrintview3DSimplified.IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(true, false);
        }

        /// <summary>
        /// Moves the print layout's camera to a named preset view. View3D acts on the model-space
        /// viewport, so the layout is switched to MODEL only for the call and then put back to
        /// PAPER. Without the switch back, later clicks would edit the model instead of the sheet.
        /// </summary>
        private void SetPrintView3D(string view)
        {
            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.MODEL;
            vdPrint.ActiveDocument.CommandAction.View3D(view);
            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;
            // Setting IsChecked from code does not raise the orbit toggle's Click event, so that
            // handler's Cancel does not run here. The layout is already back in PAPER from the
            // line above.
            toggleButtonPrintview3DOrbit.IsChecked = false;
            // Runs only after the layout is back in PAPER and the camera has moved to the preset.
            StorePrint3DSettings();
        }

        private void buttonPrintview3DViewVISW_Click(object sender, RoutedEventArgs e)
        {
            // Each view button hands its preset name, exactly as written, to View3D through
            // SetPrintView3D.
            SetPrintView3D("VISW");
        }

        private void buttonPrintview3DViewVISE_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VISE");
        }

        private void buttonPrintview3DViewVINW_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VINW");
        }

        private void buttonPrintview3DViewVINE_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VINE");
        }

        private void buttonPrintview3DViewVFRONT_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VFront");
        }

        private void buttonPrintview3DViewVLeft_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VLeft");
        }

        private void buttonPrintview3DViewVRight_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VRight");
        }

        private void buttonPrintview3DViewVBACK_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VBack");
        }

        private void buttonPrintview3DViewVBOTTOM_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VBottom");
        }

        private void buttonPrintview3DViewVTOP_Click(object sender, RoutedEventArgs e)
        {
            SetPrintView3D("VTop");
        }

        private void toggleButtonPrintview3DOrbit_Click(object sender, RoutedEventArgs e)
        {
            if (toggleButtonPrintview3DOrbit.IsChecked == false)
            {
                // Clearing the toggle cancels the running command first and then returns the
                // layout to PAPER, which undoes the MODEL switch made when the toggle was set.
                vdPrint.ActiveDocument.CommandAction.Cancel();
                vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;
                return;
            }
            // While orbiting, the layout stays in MODEL until the toggle is cleared again.
            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.MODEL;
            // "Vrot" is passed to View3D as it stands. The command started here is cancelled by
            // the branch above when the toggle is cleared.
            vdPrint.ActiveDocument.CommandAction.View3D("Vrot");
        }

        private void radiobuttonPrintview3DRenderMode0_Checked(object sender, RoutedEventArgs e)
        {
            // Checked fires whenever IsChecked becomes true, including when it is set from code,
            // so this guard keeps initial setup from marking the 3D settings as modified.
            if (onInit)
                return;
            // Each render mode also fixes colorMode: modes 0, 1 and 3 store 0, and only mode 2
            // stores 1.
            gs.threeD.renderMode = 0;
            gs.threeD.colorMode = 0;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void radiobuttonPrintview3DRenderMode1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.threeD.renderMode = 1;
            gs.threeD.colorMode = 0;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void radiobuttonPrintview3DRenderMode2_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.threeD.renderMode = 2;
            gs.threeD.colorMode = 1;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void radiobuttonPrintview3DRenderMode3_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.threeD.renderMode = 3;
            gs.threeD.colorMode = 0;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DSteps_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // showSteps, showBeams and showStepMounts are also written together by
            // checkboxPrintview3DAllOrNothing_Click, so whichever handler ran last decides each
            // flag.
            gs.threeD.showSteps = (sender as CheckBox).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DBeams_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.threeD.showBeams = (sender as CheckBox).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DStepMounts_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.threeD.showStepMounts = (sender as CheckBox).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DAllOrNothing_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // One check box state goes into all three show flags. For example, clearing it sets
            // showSteps, showBeams and showStepMounts to false in a single step.
            bool show = (sender as CheckBox).IsChecked == true;
            gs.threeD.showSteps = show;
            gs.threeD.showBeams = show;
            gs.threeD.showStepMounts = show;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(false, false);
        }

        private void checkboxPrintview3DDSimplified_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // Reads checkbox3DSimplified directly rather than the sender, and writes the same
            // showSimplified field as checkboxPrintview3DSimplified_Click.
            gs.threeD.showSimplified = checkbox3DSimplified.IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewPrint3D] = true;
            UpdateViewLayout(true, false);
        }

        private void sliderPrintview3DHorizontal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The camera is changed in MODEL space and the layout is then returned to PAPER, the
            // same switch that SetPrintView3D makes.
            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.MODEL;
            // The slider value is in degrees and becomes radians for the first view angle, with
            // the other two set to 0. For example, 90 becomes 90 * 2π / 360 = π/2, about 1.5708.
            vdPrint.ActiveDocument.ActiveLayOut.World2ViewMatrix.SetToViewAngles(e.NewValue * 2.0 * Math.PI / 360.0, 0.0, 0.0);
            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;
            // The angle is neither stored in gs nor flagged as modified; the document is redrawn
            // once the layout is back in PAPER.
            vdPrint.ActiveDocument.Redraw(false);
        }

        public void buttonPrint3DSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Copies every 3D field, including scale, onto freshly loaded settings and saves them.
            // A failed load returns at once, and a failed save leaves the 3D flag set.
            GeneralSettings settings = new GeneralSettings();
            try
            {
                LoadGeneralSettings(ref settings);
            }
            catch
            {
                return;
            }
            settings.threeD.colorBackground = gs.threeD.colorBackground;
            settings.threeD.colorBeams = gs.threeD.colorBeams;
            settings.threeD.colorMode = gs.threeD.colorMode;
            settings.threeD.colorStepMounts = gs.threeD.colorStepMounts;
            settings.threeD.colorSteps = gs.threeD.colorSteps;
            settings.threeD.materialBackground = gs.threeD.materialBackground;
            settings.threeD.materialBeams = gs.threeD.materialBeams;
            settings.threeD.materialStepMounts = gs.threeD.materialStepMounts;
            settings.threeD.materialSteps = gs.threeD.materialSteps;
            settings.threeD.renderMode = gs.threeD.renderMode;
            settings.threeD.scale = gs.threeD.scale;
            settings.threeD.showBeams = gs.threeD.showBeams;
            settings.threeD.showSimplified = gs.threeD.showSimplified;
            settings.threeD.showStepMounts = gs.threeD.showStepMounts;
            settings.threeD.showSteps = gs.threeD.showSteps;
            try
            {
                SaveGeneralSettings(settings);
                printViewSettingsModified[(int)subViews.subViewPrint3D] = false;
                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }

        private void buttonConstructionViewPan_Click(object sender, RoutedEventArgs e)
        {
        }

        private void radiobuttonExportviewFormat_0_Click(object sender, RoutedEventArgs e)
        {
            // The format buttons store nothing in gs and set no modified flag; they only refresh
            // the layout with true, true once onInit is false.
            if (onInit)
                return;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonExportviewFormat_1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            UpdateViewLayout(true, true);
        }

        private void radiobuttonExportviewFormat_2_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD2DSinglefiles_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // The CAD check boxes all map the indeterminate null state to false through the
            // comparison with true.
            gs.CAD2D.singleFiles = ((CheckBox)sender).IsChecked == true;
            // This flag tracks unsaved CAD export settings.
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD2DNoblocks_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // Every CAD option sets the same export entry, so a single flag covers all the 2D and
            // 3D export options.
            gs.CAD2D.noBlocks = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD2DDimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            gs.CAD2D.dimension = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD3DSimplified_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // This is the 3D export option, but it shares the subViewExport flag with the 2D options.
            gs.CAD3D.simplified = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD2DFloorplan_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // Like the other export options, this flag is set before the refresh and stays set,
            // since no export save handler clears it.
            gs.CAD2D.floorplan = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }

        private void checkboxExportviewCAD2DSteps_Click(object sender, RoutedEventArgs e)
        {
            if (onInit)
                return;
            // This is the last of the export check boxes. It follows the same guard, write, flag
            // and refresh order as the others.
            gs.CAD2D.steps = ((CheckBox)sender).IsChecked == true;
            printViewSettingsModified[(int)subViews.subViewExport] = true;
            UpdateViewLayout(true, true);
        }
    }
}
