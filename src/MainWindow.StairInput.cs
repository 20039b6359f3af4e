/*
 * Event handlers of the main window that pass ribbon, grid and text-box input either to the 3D
 * drawing control vd3D or to the stair model object tcs, and then refresh the window through
 * UpdateViewLayout or Update3DViewLayout. Most handlers return at once while the shared onInit
 * flag is set, so that controls filled in code do not write back into the model. Numeric input is
 * checked by tcs.Validate, which returns 0 when the value is accepted and 1, 2 or 3 for an invalid
 * value, a value below the minimum or a value above the maximum; the limit comes back through the
 * ref argument, and each failure adds a red line to textblockInfo. The shared modifyMode field
 * selects the current edit mode, and toggle buttons with single-click timers tell a single click
 * from a double click before setting it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using DrawingLib;
using StairLib;

namespace lorlarel
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        private void button3DIncrease_Click(object sender, RoutedEventArgs e)
        {
            // The 3D control is taken out of hostSmall3D before it is put into host3D, because one
            // control can only have one parent host.
            hostSmall3D.Child = null;
            host3D.Child = vd3D;
            radiobutton3D.Visibility = Visibility.Visible;
            radiobutton3D.IsChecked = true;
            // The drawings tab is switched to the 3D view, and rowdefinition2 is set to zero
            // height so that row takes no space while vd3D sits in host3D.
            tabcontrolDrawings.SelectedIndex = (int)mainViews.ThreeDView; rowdefinition2.Height = new GridLength(0.0);
        }

        private void togglebuttonZoomAll3D_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // IsChecked is a nullable bool, so "== true" treats both unchecked and the
            // indeterminate null state as off; in that case only the layout update below runs.
            if (togglebuttonZoomAll3D.IsChecked == true)
            {
                // ZoomExtents fits the whole model into the view, ZoomScale then applies a factor
                // of 1.05 to that fit, and Redraw(true) shows the result before the layout update.
                vd3D.ActiveDocument.ActiveLayOut.ZoomExtents();
                vd3D.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
                vd3D.ActiveDocument.Redraw(true);
            }
            Update3DViewLayout();
        }

        private void buttonOrbit_Click(object sender, RoutedEventArgs e)
        {
            // This sends the same "Vrot" command that index 0 of combobox3DView and the
            // mouse-enter handler send.
            vd3D.ActiveDocument.CommandAction.View3D("Vrot");
        }

        private void combobox3DView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) { return; }

            // Indexes 0 to 10 each map to one View3D command string, in the order of the combobox
            // items; any other index, such as -1 when nothing is selected, sends no command, but
            // the view is still redrawn.
            switch (combobox3DView.SelectedIndex)
            {
                case 0:
                    vd3D.ActiveDocument.CommandAction.View3D("Vrot");
                    break;
                case 1:
                    vd3D.ActiveDocument.CommandAction.View3D("VISW");
                    break;
                case 2:
                    vd3D.ActiveDocument.CommandAction.View3D("VINW");
                    break;
                case 3:
                    vd3D.ActiveDocument.CommandAction.View3D("VINE");
                    break;
                case 4:
                    vd3D.ActiveDocument.CommandAction.View3D("VISE");
                    break;
                case 5:
                    vd3D.ActiveDocument.CommandAction.View3D("VFront");
                    break;
                case 6:
                    vd3D.ActiveDocument.CommandAction.View3D("VLeft");
                    break;
                case 7:
                    vd3D.ActiveDocument.CommandAction.View3D("VBack");
                    break;
                case 8:
                    vd3D.ActiveDocument.CommandAction.View3D("VRight");
                    break;
                case 9:
                    vd3D.ActiveDocument.CommandAction.View3D("VTop");
                    break;
                case 10:
                    vd3D.ActiveDocument.CommandAction.View3D("VBottom");
                    break;
            }
            vd3D.Redraw();
        }

        private void combobox3DRenderMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var renderProperties = new VectorDraw.Render.vdRenderGlobalProperties();
            renderProperties.SceneRotationSpeed = -1.0;

            // Each index writes a pair of renderMode and colorMode values into gs.ThreeD, and only
            // index 2 uses colorMode 1; an index outside 0 to 3 leaves both values as they were.
            // Update3DViewLayout then applies the stored values to the view.
            switch (combobox3DRenderMode.SelectedIndex)
            {
                case 0:
                    gs.ThreeD.renderMode = 0; // Schattiert
                    gs.ThreeD.colorMode = 0;
                    break;
                case 1:
                    gs.ThreeD.renderMode = 1; // Kanten
                    gs.ThreeD.colorMode = 0;
                    break;
                case 2:
                    gs.ThreeD.renderMode = 2; // Helle Kanten
                    gs.ThreeD.colorMode = 1;
                    break;
                case 3:
                    gs.ThreeD.renderMode = 3; // Drahtgitter
                    gs.ThreeD.colorMode = 0;
                    break;
            }
            Update3DViewLayout();
        }

        private void combobox3DPartsToShow_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void vd3D_vdMouseEnter(System.EventArgs e, ref bool cancel)
        {
            // The "Vrot" command starts whenever the pointer enters the control, and
            // vd3D_vdMouseLeave cancels it again, so this command is active only while the pointer
            // is over the 3D view.
            vd3D.ActiveDocument.CommandAction.View3D("Vrot");
        }

        private void vd3D_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // A left-button drag turns the view freely, so a fixed view picked in the combobox no
            // longer matches. Resetting the index to 0 raises combobox3DView_SelectionChanged,
            // which sends "Vrot" again and redraws; UpdateLayout makes the combobox show the
            // change at once.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && combobox3DView.SelectedIndex != 0)
            {
                combobox3DView.SelectedIndex = 0;
                combobox3DView.UpdateLayout();
            }
        }

        private void vd3D_vdMouseLeave(System.EventArgs e, ref bool cancel)
        {
            // This ends the command started on mouse enter, so no 3D command stays active once the
            // pointer has left the control.
            vd3D.ActiveDocument.CommandAction.Cancel();
        }

        private void vd3D_vdOnAfterModifyObject(object sender, string propertyname)
        {
            VectorDraw.Geometry.Vector viewDir;
            double twist, elevation, azimuth;
            vd3D.ActiveDocument.World2ViewMatrix.GetWorldToViewProperties(out viewDir, out twist, out elevation, out azimuth);
        }

        public void vd3D_vdMouseWheel(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // A wheel zoom changes the view by hand, so both zoom-all toggles are cleared and no
            // longer show zoom-all as active.
            togglebuttonZoomAll3D.IsChecked = false;
            togglebutton3DViewZoomAll.IsChecked = false;
        }

        public void dreiDDecrease()
        {
            // This puts vd3D back into the small host, which reverses the first step of
            // button3DIncrease_Click.
            hostSmall3D.Child = vd3D;
        }

        private System.Windows.Media.Color ConvertToMediaColor(System.Drawing.Color color)
        {
            // All four 8-bit channels are copied one to one, so converting to the WPF color and
            // back gives the same ARGB value.
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private System.Drawing.Color ConvertToDrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Each project text box writes only its own field into localProjectData and then hands the
        /// whole record to tcs.SetProjectData, so tcs always receives the other fields as they were
        /// last entered. The sender must be a TextBox, or the cast throws.
        /// </summary>
        private void textboxProject_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.projectname = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxStreet_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.street = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxCity_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.city = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxZIP_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.zip = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxProjektnumber_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.number = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            localProjectData.person = ((TextBox)sender).Text;
            tcs.SetProjectData(localProjectData);
        }

        private void textboxDate_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that is not a date leaves the project data as it was.
            DateTime date;
            // DateTime.TryParse reads the text with the current culture.
            if (!DateTime.TryParse(((TextBox)sender).Text, out date)) return;
            localProjectData.date = date;
            tcs.SetProjectData(localProjectData);
        }

        private void buttonAddStair_Click(object sender, RoutedEventArgs e)
        {
            tcs.NewStair();
            // When the new stair is not the only one, it is given the four beam profiles and the
            // stepmount profile of the stair before it. For example, with three stairs after
            // NewStair, the profiles are read from index 1 and written to index 2.
            if (tcs.GetStairsCount() != 1)
            {
                for (int i = 0; i < 4; i++)
                {
                    tcs.SetProfileBeams(tcs.GetProfileBeams(tcs.GetStairsCount() - 2, i), tcs.GetStairsCount() - 1, i);
                }
                tcs.SetProfileStepmounts(tcs.GetProfileStepmounts(tcs.GetStairsCount() - 2), tcs.GetStairsCount() - 1);
            }
            UpdateViewLayout(true, false);
        }

        private void buttonCopyStair_Click(object sender, RoutedEventArgs e)
        {
            tcs.CopyStair();
            UpdateViewLayout(true, false);
        }

        private void buttonRemoveStair_Click(object sender, RoutedEventArgs e)
        {
            // The profiles of the current stair (index -1 in these getters and setters) are saved
            // before removal. If removal leaves no stairs, a fresh stair is created and given
            // these saved profiles, so the project never stays empty and the profile choice is
            // kept.
            Main.profile[] tempProfiles = { tcs.GetProfileBeams(-1, 0), tcs.GetProfileBeams(-1, 1), tcs.GetProfileBeams(-1, 2), tcs.GetProfileBeams(-1, 3), tcs.GetProfileStepmounts(-1) };
            tcs.RemoveActualStair();
            if (tcs.GetStairsCount() == 0)
            {
                tcs.NewStair();
                for (int i = 0; i < 5; i++)
                {
                    // Indexes 0 to 3 of tempProfiles hold the beam profiles, and index 4 holds the
                    // stepmount profile, in the same order in which the array was filled.
                    if (i < 4) // Balkenprofile
                    { tcs.SetProfileBeams(tempProfiles[i], -1, i); }
                    else // Stufenprofile
                    { tcs.SetProfileStepmounts(tempProfiles[i], -1); }
                }
            }
            UpdateViewLayout(true, false);
        }

        private void OrganizeDataGrid()
        {
            int count = tcs.GetStairsCount();
            // With zero stairs the grid is left as it is, because no row could be selected and
            // Items[actualStairIndex] would have nothing to point at.
            if (count > 0)
            {
                ObservableCollection<LocalStair> localStairs = new();

                for (int i = 0; i < count; i++)
                {
                    // Each row holds strings made with Convert.ToString in the current culture;
                    // end is the start height plus gh, so a stair starting at z 0 with gh 2800
                    // shows end 2800.
                    LocalStair localCurrentStair = new();
                    localCurrentStair.stairName = tcs.GetStairData(i).stairName;
                    localCurrentStair.startPointX = System.Convert.ToString(tcs.GetStairData(i).startPoint.x);
                    localCurrentStair.startPointY = System.Convert.ToString(tcs.GetStairData(i).startPoint.y);
                    localCurrentStair.startPointZ = System.Convert.ToString(tcs.GetStairData(i).startPoint.z);
                    localCurrentStair.end = System.Convert.ToString(tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh);
                    localCurrentStair.gh = System.Convert.ToString(tcs.GetStairDimensions(i).gh);
                    localStairs.Add(localCurrentStair);
                }

                datagridProject.ItemsSource = localStairs;
                // Setting SelectedItem can raise datagridProject_SelectionChanged, which writes
                // the same index back to tcs and refreshes the view unless onInit is set.
                datagridProject.SelectedItem = datagridProject.Items[tcs.actualStairIndex];
                datagridProject.ScrollIntoView(datagridProject.Items[tcs.actualStairIndex]);
                datagridProject.Focus();
            }
        }

        private void datagridProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) { return; }

            // SelectedIndex is -1 when no row is selected, and that value is passed to tcs
            // unchanged.
            tcs.SetActualStairIndex(datagridProject.SelectedIndex);
            UpdateViewLayout(true, false);
        }

        private void datagridProject_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (onInit) { return; }

            // GetIndex returns -1 for a row that is not in the items, and such an edit is ignored.
            int stairIndex = e.Row.GetIndex();
            if (stairIndex == -1) { return; }

            // The editing element is cast to TextBox, so this handler expects text columns only.
            string stringNewValue = ((TextBox)e.EditingElement).Text;
            int validationResult = 0;
            double doubleRestrainValue = 0;
            string typeString = "";

            // The column is picked by display position: 0 name, 1 start height, 2 end height, 3
            // gh, 4 X, 5 Y. Column 0 is not validated, so validationResult stays 0 for names.
            if (e.Column.DisplayIndex == 1) //1=Anfang.
            {
                typeString = "start";
                validationResult = tcs.Validate(stringNewValue, typeString, ref doubleRestrainValue);
            }
            else if (e.Column.DisplayIndex == 2)//2=Ende.
            {
                typeString = "end";
                validationResult = tcs.Validate(stringNewValue, typeString, ref doubleRestrainValue);
            }
            else if (e.Column.DisplayIndex == 3)//3=Steigung.
            {
                typeString = "gh";
                validationResult = tcs.Validate(stringNewValue, typeString, ref doubleRestrainValue);
            }
            else if (e.Column.DisplayIndex == 4)//4=X.
            {
                typeString = "deltaX";
                validationResult = tcs.Validate(stringNewValue, typeString, ref doubleRestrainValue);
            }
            else if (e.Column.DisplayIndex == 5)//5=Y.
            {
                typeString = "deltaY";
                validationResult = tcs.Validate(stringNewValue, typeString, ref doubleRestrainValue);
            }

            // A failed check adds a line break and a red message naming the rejected limit,
            // formatted with one decimal place. e.Cancel keeps the cell in edit mode with the
            // typed text, and no model value is changed.
            if (validationResult != 0)
            {
                textblockInfo.Inlines.Add(new System.Windows.Documents.LineBreak());

                if (validationResult == 1)//Ungültiger Wert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00182);
                }
                else if (validationResult == 2)//Mindestwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00186 + " " + String.Format("{0:F1}", doubleRestrainValue) + ".");
                }
                else if (validationResult == 3)//Höchstwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00187 + " " + String.Format("{0:F1}", doubleRestrainValue) + ".");
                }

                // LastInline is the message text just added, because the line break is added
                // before it.
                textblockInfo.Inlines.LastInline.Foreground = Brushes.Red;
                e.Cancel = true;
                return;
            }

            if (e.Column.DisplayIndex == 0)
            {
                tcs.SetStairData_stairName(e.Row.GetIndex(), stringNewValue);
            }
            else if (e.Column.DisplayIndex == 1) //1=Anfang.
            {
                // The end height is computed from the old values before the start point changes,
                // so that gh can be derived to keep the end fixed. For example, start 0 and gh
                // 2800 give end 2800; a new start of 500 then gives gh 2800 - 500 = 2300. Reading
                // it after the setter would use the new z and keep gh instead.
                double endHeight = tcs.GetStairData(stairIndex).startPoint.z + tcs.GetStairDimensions(stairIndex).gh;
                tcs.SetStairData_startPoint(stairIndex, tcs.GetStairData(stairIndex).startPoint.x, tcs.GetStairData(stairIndex).startPoint.y, Convert.ToDouble(stringNewValue));
                tcs.SetStairDimensions_gh(stairIndex, endHeight - tcs.GetStairData(stairIndex).startPoint.z);
            }
            else if (e.Column.DisplayIndex == 2)//2=Ende.
            {
                // A new end height moves only the end: gh becomes end minus the current start z,
                // so start 500 and end 3000 give gh 2500.
                tcs.SetStairDimensions_gh(stairIndex, Convert.ToDouble(stringNewValue) - tcs.GetStairData(stairIndex).startPoint.z);
            }
            else if (e.Column.DisplayIndex == 3)//3=Steigung.
            {
                // Editing gh directly keeps the start height and moves the end height with it.
                tcs.SetStairDimensions_gh(stairIndex, Convert.ToDouble(stringNewValue));
            }
            else if (e.Column.DisplayIndex == 4)//4=X.
            {
                // X and Y edits replace one coordinate and pass the other two on as they are read
                // from tcs.
                tcs.SetStairData_startPoint(stairIndex, Convert.ToDouble(stringNewValue), tcs.GetStairData(stairIndex).startPoint.y, tcs.GetStairData(stairIndex).startPoint.z);
            }
            else if (e.Column.DisplayIndex == 5)//5=Y.
            {
                tcs.SetStairData_startPoint(stairIndex, tcs.GetStairData(stairIndex).startPoint.x, Convert.ToDouble(stringNewValue), tcs.GetStairData(stairIndex).startPoint.z);
            }
            UpdateViewLayout(true, false);
        }

        private void buttonLeftBalanced_Click(object sender, RoutedEventArgs e)
        {
            // Each segment button appends one segment of its kind to the current stair through tcs
            // and then refreshes; the buttons differ only in the tcs method they call.
            tcs.AddSegmentBalancedLeft();
            UpdateViewLayout(true, false);
        }

        private void buttonStraight_Click(object sender, RoutedEventArgs e)
        {
            tcs.AddSegmentStraight();
            UpdateViewLayout(true, false);
        }

        private void buttonRightBalanced_Click(object sender, RoutedEventArgs e)
        {
            tcs.AddSegmentBalancedRight();
            UpdateViewLayout(true, false);
        }

        private void buttonLeftArrow_Click(object sender, RoutedEventArgs e)
        {
            tcs.AddSegmentArrowLeft();
            UpdateViewLayout(true, false);
        }

        private void buttonRightArrow_Click(object sender, RoutedEventArgs e)
        {
            tcs.AddSegmentArrowRight();
            UpdateViewLayout(true, false);
        }

        private void buttonLeftLanding_Click(object sender, RoutedEventArgs e)
        {
            // The landing buttons pass 2 when checkboxLandingWithRise is checked and 1 otherwise.
            if (checkboxLandingWithRise.IsChecked == true) { tcs.AddSegmentLandingLeft(2); } else { tcs.AddSegmentLandingLeft(1); }
            UpdateViewLayout(true, false);
        }

        private void buttonStraightLanding_Click(object sender, RoutedEventArgs e)
        {
            if (checkboxLandingWithRise.IsChecked == true) { tcs.AddSegmentLandingStraight(2); } else { tcs.AddSegmentLandingStraight(1); }
            UpdateViewLayout(true, false);
        }

        private void buttonRightLanding_Click(object sender, RoutedEventArgs e)
        {
            if (checkboxLandingWithRise.IsChecked == true) { tcs.AddSegmentLandingRight(2); } else { tcs.AddSegmentLandingRight(1); }
            UpdateViewLayout(true, false);
        }

        private void buttonLeftCeiling_Click(object sender, RoutedEventArgs e)
        {
            // The ceiling buttons pass 0 when radiobuttonCeilingType0 is checked and 1 for any
            // other state.
            if (radiobuttonCeilingType0.IsChecked == true) { tcs.AddSegmentCeilingLeft(0); } else { tcs.AddSegmentCeilingLeft(1); };
            UpdateViewLayout(true, false);
        }

        private void buttonStraightCeiling_Click(object sender, RoutedEventArgs e)
        {
            if (radiobuttonCeilingType0.IsChecked == true) { tcs.AddSegmentCeilingStraight(0); } else { tcs.AddSegmentCeilingStraight(1); }
            UpdateViewLayout(true, false);
        }

        private void buttonRightCeiling_Click(object sender, RoutedEventArgs e)
        {
            if (radiobuttonCeilingType0.IsChecked == true) { tcs.AddSegmentCeilingRight(0); } else { tcs.AddSegmentCeilingRight(1); }
            UpdateViewLayout(true, false);
        }

        private void togglebuttonCornerTriangle_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // Any pending operation is cancelled before the mode changes, so nothing from the
            // previous mode carries over. Unchecking the toggle returns modifyMode to mmNone; the
            // three corner toggles follow the same pattern.
            CancelAllOperations();

            if (togglebuttonCornerTriangle.IsChecked == true)
            {
                modifyMode = modifyModes.mmCornerTriangle;
            }
            else
            {
                modifyMode = modifyModes.mmNone;
            }
            UpdateViewLayout(true, false);
        }

        private void togglebuttonCornerRectangle_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            CancelAllOperations();

            if (togglebuttonCornerRectangle.IsChecked == true)
            {
                modifyMode = modifyModes.mmCornerRectangle;
            }
            else
            {
                modifyMode = modifyModes.mmNone;
            }
            UpdateViewLayout(true, false);
        }

        private void togglebuttonCornerArc_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            CancelAllOperations();

            if (togglebuttonCornerArc.IsChecked == true)
            {
                modifyMode = modifyModes.mmCornerArc;
            }
            else
            {
                modifyMode = modifyModes.mmNone;
            }
            UpdateViewLayout(true, false);
        }

        private void buttonDeleteSegment_Click(object sender, RoutedEventArgs e)
        {
            // Only the last segment can be removed this way, and the view is refreshed afterwards.
            tcs.DeleteLastSegment();
            UpdateViewLayout(true, false);
        }

        private void textboxStartDirection_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter commits at once through the LostFocus handler, passing null sender and
                // args; Tab leaves the box, which commits it. That handler reads the textbox field
                // directly, so the nulls do no harm.
                textboxStartDirection_LostFocus(null, null);
            }
        }

        private void textboxStartDirection_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // The text is read from the field, not from sender, which is why the Enter path can
            // pass null. The value type "id" selects the limits that Validate applies.
            string stringNewValue = textboxStartDirection.Text;
            double doubleMaxMinRestrainValue = 0.0;
            int intValidationResult = tcs.Validate(stringNewValue, "id", ref doubleMaxMinRestrainValue);

            // On a failed check a red message is added and the method returns, so the stored
            // direction does not change and the text box keeps what was typed.
            if (intValidationResult != 0)
            {
                textblockInfo.Inlines.Add(new System.Windows.Documents.LineBreak());

                if (intValidationResult == 1)//Ungültiger Wert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00182);
                }
                else if (intValidationResult == 2)//Mindestwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00186 + " " + String.Format("{0:F1}", doubleMaxMinRestrainValue) + ".");
                }
                else if (intValidationResult == 3)//Höchstwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00187 + " " + String.Format("{0:F1}", doubleMaxMinRestrainValue) + ".");
                }

                textblockInfo.Inlines.LastInline.Foreground = Brushes.Red;
                return;
            }

            tcs.SetStairInitialDirection(Lib.DegRose2RadVD(Convert.ToDouble(stringNewValue)));
            UpdateViewLayout(true, false);
        }

        private void sliderStartDirection_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (onInit) { return; }

            // The slider value goes through the same conversion as the text box, but without
            // Validate, so the slider's own range is what limits it.
            tcs.SetStairInitialDirection(Lib.DegRose2RadVD(e.NewValue));
            UpdateViewLayout(true, false);
        }

        private void radiobuttonCeilingType1_Click(object sender, RoutedEventArgs e)
        {
            // Both ceiling-type radio buttons only refresh the view, passing false as the first
            // argument; the choice is read when a ceiling segment is added.
            UpdateViewLayout(false, false);
        }

        private void radiobuttonCeilingType0_Click(object sender, RoutedEventArgs e)
        {
            UpdateViewLayout(false, false);
        }

        private void radiobuttonLastStep0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // For the last-step pair, radiobuttonLastStep0 stores false and radiobuttonLastStep1
            // stores true. The first-step pair below is the other way round: radiobuttonFirstStep0
            // stores true.
            if (radiobuttonLastStep0.IsChecked == true) { tcs.SetStairDimensions_last_steps_on_FF(false); }
            else { tcs.SetStairDimensions_last_steps_on_FF(true); }

            UpdateViewLayout(true, false);
        }

        private void radiobuttonLastStep1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            if (radiobuttonLastStep1.IsChecked == true) { tcs.SetStairDimensions_last_steps_on_FF(true); }
            else { tcs.SetStairDimensions_last_steps_on_FF(false); }

            UpdateViewLayout(true, false);
        }

        private void radiobuttonFirstStep0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            if (radiobuttonFirstStep0.IsChecked == true) { tcs.SetStairDimensions_first_steps_on_FF(true); }
            else { tcs.SetStairDimensions_first_steps_on_FF(false); }

            UpdateViewLayout(true, false);
        }

        private void radiobuttonFirstStep1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            if (radiobuttonFirstStep1.IsChecked == true) { tcs.SetStairDimensions_first_steps_on_FF(false); }
            else { tcs.SetStairDimensions_first_steps_on_FF(true); }

            UpdateViewLayout(true, false);
        }

        private void checkboxStepsAuto_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // Checking and unchecking write true or false to steps_auto, and each refreshes the
            // view.
            tcs.SetStairDimensions_steps_auto(true);
            UpdateViewLayout(true, false);
        }

        private void checkboxStepsAuto_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            tcs.SetStairDimensions_steps_auto(false);
            UpdateViewLayout(true, false);
        }

        private void radiobuttonStrideCriteria0_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            // The two stride-criteria radio buttons store balancing criterion 0 or 1.
            tcs.SetStairDimensions_balancing_criteria(0);
            UpdateViewLayout(true, false);
        }

        private void radiobuttonStrideCriteria1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            tcs.SetStairDimensions_balancing_criteria(1);
            UpdateViewLayout(true, false);
        }

        private void buttonspinnerFlightRises_Spin(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            if (onInit) { return; }

            // The flight controls sit in templated rows whose DataContext is a LocalFlight; its ID
            // selects the section whose step count is read, changed by one and written back.
            LocalFlight localFlight = (LocalFlight)((FrameworkElement)sender).DataContext;
            int ID = localFlight.ID;

            // A spin in either direction changes the count by exactly one; any range check is left
            // to tcs.
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase) tcs.SetStairSectionstepsCount(tcs.GetStairSectionstepsCount(ID) + 1, ID);
            else if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Decrease) tcs.SetStairSectionstepsCount(tcs.GetStairSectionstepsCount(ID) - 1, ID);

            UpdateViewLayout(true, false);
        }

        private void buttonFlightRisesUp_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            LocalFlight localFlight = (LocalFlight)((FrameworkElement)sender).DataContext;
            int ID = localFlight.ID;

            tcs.SetStairSectionstepsCount(tcs.GetStairSectionstepsCount(ID) + 1, ID);
            UpdateViewLayout(true, false);
        }

        private void buttonFlightRisesDown_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            LocalFlight localFlight = (LocalFlight)((FrameworkElement)sender).DataContext;
            int ID = localFlight.ID;

            tcs.SetStairSectionstepsCount(tcs.GetStairSectionstepsCount(ID) - 1, ID);
            UpdateViewLayout(true, false);
        }

        private void checkboxStepsInFlightAuto_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            LocalFlight localFlight = (LocalFlight)((FrameworkElement)sender).DataContext;
            int ID = localFlight.ID;

            // Checking the auto box passes -1 as the step count of that flight. Unchecking keeps
            // the current count and only refreshes the view.
            if (((CheckBox)sender).IsChecked == true)
            {
                tcs.SetStairSectionstepsCount(-1, ID);
            }
            UpdateViewLayout(true, false);
        }

        private void textboxOverlap_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter commits the overlap value the same way the start-direction box does.
                textboxOverlap_LostFocus(null, null);
            }
        }

        private void textboxOverlap_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            string stringNewValue = textboxOverlap.Text;
            double doubleMaxMinRestrainValue = 0.0;
            // The value type "ol" selects the overlap limits in Validate.
            int intValidationResult = tcs.Validate(stringNewValue, "ol", ref doubleMaxMinRestrainValue);

            if (intValidationResult != 0)
            {
                textblockInfo.Inlines.Add(new System.Windows.Documents.LineBreak());

                if (intValidationResult == 1)//Ungültiger Wert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00182);
                }
                else if (intValidationResult == 2)//Mindestwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00186 + " " + String.Format("{0:F1}", doubleMaxMinRestrainValue) + ".");
                }
                else if (intValidationResult == 3)//Höchstwert.
                {
                    textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00187 + " " + String.Format("{0:F1}", doubleMaxMinRestrainValue) + ".");
                }

                textblockInfo.Inlines.LastInline.Foreground = Brushes.Red;
                // On a failed check, focus goes back to the text box so the value can be corrected
                // at once.
                textboxOverlap.Focus();
                return;
            }

            // On success, SetStairDimensions_ol receives the value that Validate wrote into the
            // ref argument, not the text itself. An exception from the setter is swallowed, so the
            // view is refreshed in any case.
            try { tcs.SetStairDimensions_ol(doubleMaxMinRestrainValue); } catch { }
            UpdateViewLayout(true, false);
        }

        private void buttonspinnerRises_Spin(object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            // The proposed rise count, one more or one less than rises_count, is checked with
            // CheckMinAndMaxRises before it is stored. If the check fails, the count is kept and a
            // red message is shown with gh of the current stair rounded to whole millimetres, so
            // 2750.4 appears as 2750.
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                if (tcs.CheckMinAndMaxRises(tcs.project.stair.dimensions.rises_count + 1))
                {
                    tcs.SetStairDimensions_rises_count(tcs.project.stair.dimensions.rises_count + 1);
                    UpdateViewLayout(true, false);
                }
                else
                {
                    tcs.SetMessage("Bei einer Geschosshöhe von " + String.Format("{0:F0}", tcs.GetStairDimensions(-1).gh) + " mm wird die Steigung zu groß.", Brushes.Red);
                    UpdateViewLayout(false, false);
                }
            }
            else if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Decrease)
            {
                if (tcs.CheckMinAndMaxRises(tcs.project.stair.dimensions.rises_count - 1))
                {
                    tcs.SetStairDimensions_rises_count(tcs.project.stair.dimensions.rises_count - 1);
                    UpdateViewLayout(true, false);
                }
                else
                {
                    tcs.SetMessage("Bei einer Geschosshöhe von " + String.Format("{0:F0}", tcs.GetStairDimensions(-1).gh) + " mm wird die Steigung zu klein.", Brushes.Red);
                    UpdateViewLayout(false, false);
                }
            }
        }

        private void toggleButtonRotateSingleStep_Click(object sender, RoutedEventArgs e)
        {
            // A click only starts the timer; the mode is set in mouseWaitTimerSingleStep_Tick, so
            // that a double click arriving first can replace the single-click action.
            clickWaitTimerSingleStep.Start();
        }

        private void toggleButtonRotateSingleStep_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Stopping the timer cancels the pending single-click action, and the multiple-step
            // selection mode is set instead. e.Handled ends routing of the double click here.
            clickWaitTimerSingleStep.Stop();
            modifyMode = modifyModes.mmRotateSingleStep_Select_Step_Multiple;
            e.Handled = true;
            UpdateViewLayout(true, false);
        }

        private void mouseWaitTimerSingleStep_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that it fires only once per click. The toggle state at
            // that moment then decides between single-step rotation and no mode.
            clickWaitTimerSingleStep.Stop();

            if (toggleButtonRotateSingleStep.IsChecked == true)
            {
                modifyMode = modifyModes.mmRotateSingleStep;
            }
            else
            {
                modifyMode = modifyModes.mmNone;
            }
            UpdateViewLayout(true, false);
        }

        private void toggleButtonRotateCornerStep_Click(object sender, RoutedEventArgs e)
        {
            // The corner-step button uses the same click timer scheme as the single-step button,
            // with its own timer and modes.
            clickWaitTimerCornerStep.Start();
        }

        private void toggleButtonRotateCornerStep_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            clickWaitTimerCornerStep.Stop();
            modifyMode = modifyModes.mmRotateCornerStep_Select_Step_Multiple;
            e.Handled = true;
            UpdateViewLayout(true, false);
        }

        private void mouseWaitTimerCornerStep_Tick(object sender, EventArgs e)
        {
            clickWaitTimerCornerStep.Stop();

            if (toggleButtonRotateCornerStep.IsChecked == true)
            {
                modifyMode = modifyModes.mmRotateCornerStep;
            }
            else
            {
                modifyMode = modifyModes.mmNone;
            }
            UpdateViewLayout(true, false);
        }

        private void toggleButtonEqualStepWidths_Click(object sender, RoutedEventArgs e)
        {
            // The equal-widths button starts its own click timer; a double click stops it and sets
            // the step-width selection mode instead.
            clickWaitTimerEqualStepWidths.Start();
        }

        private void toggleButtonEqualStepWidths_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            clickWaitTimerEqualStepWidths.Stop();
            modifyMode = modifyModes.mmChangeStepWidth_Start_Select_Step;
            e.Handled = true;
            UpdateViewLayout(true, false);
        }
    }
}
