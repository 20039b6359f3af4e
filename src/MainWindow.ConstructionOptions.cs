/*
 * Handles the main window's ribbon and view buttons, turning user input into construction
 * settings, edit modes and drawing commands. Ribbon controls either write a value into tcs through
 * its Set... methods or switch modifyMode, and many then call UpdateViewLayout; many also return
 * at once while onInit is set. For the corner-step toggles, Click only starts a wait timer,
 * MouseDoubleClick stops it and sets a mode combined with mmOnRise, and the timer's Tick handler
 * sets the plain mode from the toggle state. The profile buttons open a CatalogWindow and build a
 * StairLib profile from the chosen catalog entity. The view buttons pick the vd, vdPrint, vd3D or
 * vdExport control from the sender and run a dimension, snap, ortho, pan or zoom command on its
 * active document.
 */
using Construction;
using DrawingLib;
using Microsoft.Win32;
using StairLib;
using SuppliesDatabase;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Serialization;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.EventArguments;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using VectorDraw.Serialize;
using VolumeLib;

namespace lorlarel
{
    public partial class MainWindow : RibbonWindow, System.ComponentModel.INotifyPropertyChanged
    {
        #region ribbon
        /// <summary>
        /// Tick handler for the equal-step-widths wait timer. It stops the timer first so each
        /// start produces a single tick, then sets mmEqualSteps, without mmOnRise, when the toggle
        /// is checked and mmNone otherwise.
        /// </summary>
        private void mouseWaitTimerEqualStepWidths_Tick(object sender, EventArgs e)
        {
            clickWaitTimerEqualStepWidths.Stop();

            // The toggle state is read here at tick time, after the wait, not at the moment of the
            // click.
            if (toggleButtonEqualStepWidths.IsChecked == true) { modifyMode = modifyModes.mmEqualSteps; }
            else { modifyMode = modifyModes.mmNone; }

            UpdateViewLayout();
        }
        /// <summary>
        /// A single click changes no mode itself; it only starts the wait timer, and the mode is
        /// applied by mouseWaitTimerCornerToFirstLast_Tick unless a double click stops the timer
        /// first.
        /// </summary>
        private void toggleButtonCornerToFirstLast_Click(object sender, RoutedEventArgs e)
        {
            clickWaitTimerCornerToFirstLast.Start();
        }
        /// <summary>
        /// Stopping the timer keeps the pending single-click tick from overwriting the mode set
        /// here. A double click gives mmCornerStepToFirstLast combined with mmOnRise, where the
        /// tick handler sets the first flag alone; Handled = true stops the routed event from
        /// travelling further up the element tree.
        /// </summary>
        private void toggleButtonCornerToFirstLast_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            clickWaitTimerCornerToFirstLast.Stop();
            modifyMode = modifyModes.mmCornerStepToFirstLast | modifyModes.mmOnRise;
            e.Handled = true;

            UpdateViewLayout();
        }
        /// <summary>
        /// Applies a single click once the wait has passed: with the toggle checked the mode is
        /// mmCornerStepToFirstLast without mmOnRise, unchecked it falls back to mmNone.
        /// </summary>
        private void mouseWaitTimerCornerToFirstLast_Tick(object sender, EventArgs e)
        {
            clickWaitTimerCornerToFirstLast.Stop();

            if (toggleButtonCornerToFirstLast.IsChecked == true) { modifyMode = modifyModes.mmCornerStepToFirstLast; }
            else { modifyMode = modifyModes.mmNone; }

            UpdateViewLayout();
        }
        /// <summary>
        /// Same click and double-click split as the first/last corner toggle, driven by
        /// clickWaitTimerCornerToCorner.
        /// </summary>
        private void toggleButtonCornerToCorner_Click(object sender, RoutedEventArgs e)
        {
            clickWaitTimerCornerToCorner.Start();
        }
        /// <summary>
        /// Double click: cancels the pending tick and sets mmCornerStepBackToCorner together with
        /// mmOnRise.
        /// </summary>
        private void toggleButtonCornerToCorner_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            clickWaitTimerCornerToCorner.Stop();
            modifyMode = modifyModes.mmCornerStepBackToCorner | modifyModes.mmOnRise;
            e.Handled = true;

            UpdateViewLayout();
        }
        /// <summary>
        /// Single click after the wait: mmCornerStepBackToCorner alone when the toggle is checked,
        /// mmNone otherwise.
        /// </summary>
        private void mouseWaitTimerCornerToCorner_Tick(object sender, EventArgs e)
        {
            clickWaitTimerCornerToCorner.Stop();

            if (toggleButtonCornerToCorner.IsChecked == true) { modifyMode = modifyModes.mmCornerStepBackToCorner; }
            else { modifyMode = modifyModes.mmNone; }

            UpdateViewLayout();
        }
        /// <summary>
        /// Same click and double-click split, driven by clickWaitTimerCornerToHalfTurn.
        /// </summary>
        private void toggleButtonCornerToHalfTurn_Click(object sender, RoutedEventArgs e)
        {
            clickWaitTimerCornerToHalfTurn.Start();
        }
        /// <summary>
        /// Double click: cancels the pending tick and sets mmCornerStepToHalfTurn together with
        /// mmOnRise.
        /// </summary>
        private void toggleButtonCornerToHalfTurn_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            clickWaitTimerCornerToHalfTurn.Stop();
            modifyMode = modifyModes.mmCornerStepToHalfTurn | modifyModes.mmOnRise;
            e.Handled = true;

            UpdateViewLayout();
        }
        /// <summary>
        /// Single click after the wait: mmCornerStepToHalfTurn alone when checked, mmNone
        /// otherwise.
        /// </summary>
        private void mouseWaitTimerCornerToHalfTurn_Tick(object sender, EventArgs e)
        {
            clickWaitTimerCornerToHalfTurn.Stop();

            if (toggleButtonCornerToHalfTurn.IsChecked == true) { modifyMode = modifyModes.mmCornerStepToHalfTurn; }
            else { modifyMode = modifyModes.mmNone; }

            UpdateViewLayout();
        }
        /// <summary>
        /// The four construction-type radio buttons pass their index, 0 to 3, to
        /// tcs.SetStairConstructionType. While onInit is set they return before touching tcs or the
        /// layout, so control changes made during that phase are not written back.
        /// </summary>
        private void radiobuttonConstructionType0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            // UpdateViewLayout below runs whether or not this test passes; only the tcs call
            // depends on it.
            if (radiobuttonConstructionType0.IsChecked == true)
            {
                tcs.SetStairConstructionType(0);
            }
            UpdateViewLayout();
        }
        private void radiobuttonConstructionType1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonConstructionType1.IsChecked == true)
            {
                tcs.SetStairConstructionType(1);
            }
            UpdateViewLayout();
        }
        private void radiobuttonConstructionType2_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonConstructionType2.IsChecked == true)
            {
                tcs.SetStairConstructionType(2);
            }
            UpdateViewLayout();
        }
        private void radiobuttonConstructionType3_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonConstructionType3.IsChecked == true)
            {
                tcs.SetStairConstructionType(3);
            }
            UpdateViewLayout();
        }
        /// <summary>
        /// Lets the user choose the beam profile from the catalog. The dialog is preset with the
        /// current beam profile's DSTV name, material, rotation and mirroring, and nothing changes
        /// unless the dialog is confirmed and actualEntity is not -1.
        /// </summary>
        private void buttonProfileBeam_Click(object sender, RoutedEventArgs e)
        {
            CatalogWindow catalogWindow = new CatalogWindow((int)Catalog.Categories.Profiles);
            catalogWindow.catalog = catalog;
            catalogWindow.entityKey = tcs.GetProfileBeams().nameDSTV;
            catalogWindow.materialKey = tcs.GetProfileBeams().material;
            catalogWindow.rotation = tcs.GetProfileBeams().rotation;
            catalogWindow.mirrored = tcs.GetProfileBeams().mirrored;
            // ShowDialog blocks until the catalog window closes, so DialogResult and the actual...
            // indices read below hold the user's final choice.
            catalogWindow.ShowDialog();
            // Read before SetProfileBeams replaces the profile, so it still holds the previous
            // beam width needed for the shift below.
            double oldWidth = tcs.GetProfileBeams().width;
            if (catalogWindow.DialogResult == true)
            {
                if (-1 != catalogWindow.actualEntity)
                {
                    // The new profile is filled field by field from the entity at actualShape,
                    // actualList and actualEntity in the profiles category, and from the material
                    // at actualMaterial.
                    StairLib.Main.profile pr = new StairLib.Main.profile();
                    pr.name = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    pr.nameDSTV = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    pr.doubles = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].doubles;
                    pr.integers = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].integers;
                    pr.strings = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings;
                    // pr.name ends up as the entity's name field, because this assignment follows
                    // the one from the Name string.
                    pr.name = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].name;
                    pr.type = (VolumeLib.profileTypes)catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].type;
                    // Weight is the entity area times the material's rho, divided by 100 and
                    // multiplied by 10; for example area 20 and rho 7.85 give 20 * 7.85 / 100 * 10
                    // = 15.7.
                    pr.weight = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].area * catalog.materials[catalogWindow.actualMaterial].rho / 100.0 * 10.0;
                    pr.picture = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].picture;
                    pr.rotation = catalogWindow.rotation;
                    pr.material = catalog.materials[catalogWindow.actualMaterial].name;

                    // At 0 or 180 degrees the catalog width and height are kept; any other
                    // rotation, such as 90, swaps them, so an entity 100 wide and 200 high gives
                    // pr.width 200 and pr.height 100.
                    if (pr.rotation == 0 || pr.rotation == 180)
                    {
                        pr.width = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].width;
                        pr.height = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].height;
                    }
                    else
                    {
                        pr.width = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].height;
                        pr.height = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].width;
                    }
                    pr.mirrored = catalogWindow.mirrored;

                    tcs.SetProfileBeams(pr);
                    // The shift is half the change in width: an old width of 100 and a new one of
                    // 140 give (140 - 100) / 2 = 20, and a narrower profile gives a negative
                    // shift.
                    tcs.SetProfileBeamsShift((pr.width - oldWidth) / 2.0);

                    UpdateViewLayout();
                }
            }
        }
        /// <summary>
        /// The three corner toggles act as one exclusive group: checking one sets mmBeamCorner and
        /// clears the other two, and unchecking the active one returns to mmNone. All three set the
        /// same mode, so only the toggle states tell them apart. Setting IsChecked from code raises
        /// Checked and Unchecked but not Click, so the other two handlers do not run here.
        /// </summary>
        private void togglebuttonCornerFirst_Click(object sender, RoutedEventArgs e)
        {
            if (togglebuttonCornerFirst.IsChecked == true)
            {
                modifyMode = modifyModes.mmBeamCorner;
                togglebuttonCornerSecond.IsChecked = false;
                togglebuttonCornerMitter.IsChecked = false;
            }
            else { modifyMode = modifyModes.mmNone; }
            UpdateViewLayout();
        }
        /// <summary>
        /// Same group rule as the first-corner toggle, with this toggle as the one kept checked.
        /// </summary>
        private void togglebuttonCornerSecond_Click(object sender, RoutedEventArgs e)
        {
            if (togglebuttonCornerSecond.IsChecked == true)
            {
                modifyMode = modifyModes.mmBeamCorner;
                togglebuttonCornerFirst.IsChecked = false;
                togglebuttonCornerMitter.IsChecked = false;
            }
            else { modifyMode = modifyModes.mmNone; }
            UpdateViewLayout();
        }
        /// <summary>
        /// Same group rule, with the mitre toggle as the one kept checked.
        /// </summary>
        private void togglebuttonCornerMitter_Click(object sender, RoutedEventArgs e)
        {
            if (togglebuttonCornerMitter.IsChecked == true)
            {
                modifyMode = modifyModes.mmBeamCorner;
                togglebuttonCornerFirst.IsChecked = false;
                togglebuttonCornerSecond.IsChecked = false;
            }
            else { modifyMode = modifyModes.mmNone; }
            UpdateViewLayout();
        }
        /// <summary>
        /// Stringer criterion 0 goes to tcs on every click; unlike the radio Checked handlers,
        /// IsChecked is not tested.
        /// </summary>
        private void radiobuttonStringerCriteria0_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stringerCriteria(0);
            UpdateViewLayout();
        }
        /// <summary>
        /// Stringer criterion 1, written to tcs on every click without testing IsChecked.
        /// </summary>
        private void radiobuttonStringerCriteria1_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stringerCriteria(1);
            UpdateViewLayout();
        }
        /// <summary>
        /// The two stringer-edit toggles are kept mutually exclusive: when both end up checked, the
        /// one clicked last stays on and the other is cleared. Neither handler changes tcs or
        /// modifyMode; they only refresh the layout.
        /// </summary>
        private void toggleButtonEditStringersL_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (toggleButtonEditStringersL.IsChecked == true)
            {
                if (toggleButtonEditStringersR.IsChecked == true)
                {
                    toggleButtonEditStringersR.IsChecked = false;
                }
            }
            UpdateViewLayout();
        }
        /// <summary>
        /// Same test as the left-side handler, but here the left toggle is the one cleared.
        /// </summary>
        private void toggleButtonEditStringersR_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (toggleButtonEditStringersL.IsChecked == true)
            {
                if (toggleButtonEditStringersR.IsChecked == true)
                {
                    toggleButtonEditStringersL.IsChecked = false;
                }
            }
            UpdateViewLayout();
        }
        /// <summary>
        /// Bottom tread options 0, 1 and 2 go to tcs.SetStairDimensions_bottomTread; the top tread
        /// handlers below do the same through SetStairDimensions_topTread.
        /// </summary>
        private void radiobuttonBottom0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonBottom0.IsChecked == true)
            {
                tcs.SetStairDimensions_bottomTread(0);
            }
            UpdateViewLayout();
        }
        private void radiobuttonBottom1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonBottom1.IsChecked == true)
            {
                tcs.SetStairDimensions_bottomTread(1);
            }
            UpdateViewLayout();
        }
        private void radiobuttonBottom2_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonBottom2.IsChecked == true)
            {
                tcs.SetStairDimensions_bottomTread(2);
            }
            UpdateViewLayout();
        }
        /// <summary>
        /// Top tread option 0, sent only when the button is actually checked.
        /// </summary>
        private void radiobuttonTop0_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonTop0.IsChecked == true)
            {
                tcs.SetStairDimensions_topTread(0);
            }
            UpdateViewLayout();
        }
        private void radiobuttonTop1_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (radiobuttonTop1.IsChecked == true)
            {
                tcs.SetStairDimensions_topTread(1);
            }
            UpdateViewLayout();
        }
        private void radiobuttonTop2_Checked(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Commits the step thickness typed in the box. tcs.Validate checks the text under the key
        /// "st" and fills value by reference; result 0 accepts it, and codes 1, 2 and 3 each put a
        /// message on a new line of textblockInfo.
        /// </summary>
        private void textboxStepThickness_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            double value = 0;
            int validationResult = tcs.Validate(textboxStepThickness.Text, "st", ref value);
            if (validationResult != 0)
            {
                // The line break goes in before the message so each rejection starts on its own
                // line and earlier messages stay visible above it.
                textblockInfo.Inlines.Add(new LineBreak());
                // For codes 2 and 3 the value filled in by Validate is appended with one decimal
                // through {0:F1} in the current culture, so 12.34 shows as 12.3.
                if (validationResult == 1) { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00182); }
                else if (validationResult == 2) { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00186 + " " + (String.Format("{0:F1}", value)) + "."); }
                else if (validationResult == 3) { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00187 + " " + (String.Format("{0:F1}", value)) + "."); }
                // Last() returns the inline added just before, so only the newest message turns
                // red; for a nonzero code other than 1 to 3 only the line break was added, and
                // that is what gets the colour.
                textblockInfo.Inlines.Last().Foreground = Brushes.Red;
                // On a rejected value tcs keeps its previous thickness and UpdateViewLayout is not
                // called.
                return;
            }
            try
            {
                tcs.SetStairDimensions_st(value);
            }
            catch (Exception) { }
            UpdateViewLayout();
        }
        /// <summary>
        /// Return commits the value straight away through the LostFocus handler; Tab leaves the
        /// box, and LostFocus commits it then. Null arguments are passed, and that handler does
        /// not read them.
        /// </summary>
        private void textboxStepThickness_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textboxStepThickness_LostFocus(null, null);
            }
        }
        private void textboxStepLength_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void textboxStepLength_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        private void checkboxStepLengthAuto_Unchecked(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Ticking automatic step length writes true to tcs and refreshes the layout.
        /// </summary>
        private void checkboxStepLengthAuto_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_steps_auto(true);
            UpdateViewLayout();
        }
        /// <summary>
        /// Checked sets mmStepsProfile together with mmOnTread; unchecked returns to mmNone.
        /// </summary>
        private void togglebuttonStep0_Click(object sender, RoutedEventArgs e)
        {
            StairLib.Main.profile pr = new StairLib.Main.profile();
            pr.nameDSTV = "STU" + tcs.GetStairDimensions().st.ToString();
            pr.type = VolumeLib.profileTypes.pltSheet;
            if (togglebuttonStep0.IsChecked == true)
            {
                modifyMode = modifyModes.mmStepsProfile | modifyModes.mmOnTread;
            }
            else { modifyMode = modifyModes.mmNone; }
            UpdateViewLayout();
        }
        /// <summary>
        /// Checked sets mmSteps together with mmOnTread; unchecked returns to mmNone.
        /// </summary>
        private void togglebuttonStep3_Click(object sender, RoutedEventArgs e)
        {
            if (togglebuttonStep3.IsChecked == true)
            {
                modifyMode = modifyModes.mmSteps | modifyModes.mmOnTread;
            }
            else { modifyMode = modifyModes.mmNone; }
            UpdateViewLayout();
        }
        /// <summary>
        /// Each step-mount check box writes its state to the matching tcs setter, true on Checked
        /// and false on Unchecked, for use, parallel edges, drillings, perpendicular and fitted to
        /// beam.
        /// </summary>
        private void checkBoxStepMountsUse_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_use(true);
            UpdateViewLayout();
        }
        private void checkBoxStepMountsUse_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_use(false);
            UpdateViewLayout();
        }
        /// <summary>
        /// Parallel-edges option for step mounts.
        /// </summary>
        private void checkBoxStepMountsEdgesParallel_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_parallel(true);
            UpdateViewLayout();
        }
        private void checkBoxStepMountsEdgesParallel_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_parallel(false);
            UpdateViewLayout();
        }
        /// <summary>
        /// Drillings option for step mounts.
        /// </summary>
        private void checkBoxStepMountsUseDrillings_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_drillings(true);
            UpdateViewLayout();
        }
        private void checkBoxStepMountsUseDrillings_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_drillings(false);
            UpdateViewLayout();
        }
        /// <summary>
        /// Perpendicular option for step mounts.
        /// </summary>
        private void checkBoxStepMountsPerpendicular_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_perpendicular(true);
            UpdateViewLayout();
        }
        private void checkBoxStepMountsPerpendicular_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_perpendicular(false);
            UpdateViewLayout();
        }
        /// <summary>
        /// Fitted-to-beam option for step mounts.
        /// </summary>
        private void checkBoxStepMountsFittedToBeam_Checked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            tcs.SetStairDimensions_stepmounts_fitted(true);
            UpdateViewLayout();
        }
        private void checkBoxStepMountsFittedToBeam_Unchecked(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.SetStairDimensions_stepmounts_fitted(false);
            UpdateViewLayout();
        }
        /// <summary>
        /// Same catalog selection as buttonProfileBeam_Click, applied to the step-mount profile; no
        /// width shift is computed here, so only SetProfileStepmounts is called.
        /// </summary>
        private void buttonProfileStepmount_Click(object sender, RoutedEventArgs e)
        {
            CatalogWindow catalogWindow = new CatalogWindow((int)Catalog.Categories.Profiles);
            catalogWindow.catalog = catalog;
            catalogWindow.entityKey = tcs.GetProfileStepmounts().nameDSTV;
            catalogWindow.materialKey = tcs.GetProfileStepmounts().material;
            catalogWindow.rotation = tcs.GetProfileStepmounts().rotation;
            catalogWindow.mirrored = tcs.GetProfileStepmounts().mirrored;
            // ShowDialog blocks until the window closes; the profile is built only on a confirmed
            // dialog with actualEntity other than -1.
            catalogWindow.ShowDialog();
            if (catalogWindow.DialogResult == true)
            {
                if (-1 != catalogWindow.actualEntity)
                {
                    StairLib.Main.profile pr = new StairLib.Main.profile();
                    pr.name = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    pr.nameDSTV = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    pr.doubles = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].doubles;
                    pr.integers = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].integers;
                    pr.strings = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].strings;
                    pr.name = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].name;
                    pr.type = (VolumeLib.profileTypes)catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].type;
                    // Same weight formula as for beams: area times rho, divided by 100 and
                    // multiplied by 10.
                    pr.weight = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].area * catalog.materials[catalogWindow.actualMaterial].rho / 100.0 * 10.0;
                    pr.picture = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].picture;
                    pr.rotation = catalogWindow.rotation;
                    pr.material = catalog.materials[catalogWindow.actualMaterial].name;

                    // Width and height are swapped for any rotation other than 0 or 180, as for
                    // beams.
                    if (pr.rotation == 0 || pr.rotation == 180)
                    {
                        pr.width = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].width;
                        pr.height = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].height;
                    }
                    else
                    {
                        pr.width = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].height;
                        pr.height = catalog.categories[(int)Catalog.Categories.Profiles].shapes[catalogWindow.actualShape].lists[catalogWindow.actualList].entities[catalogWindow.actualEntity].width;
                    }
                    pr.mirrored = catalogWindow.mirrored;

                    tcs.SetProfileStepmounts(pr);

                    UpdateViewLayout();
                }
            }
        }
        #endregion

        #region buttons
        /// <summary>
        /// Starts an aligned dimension in the view whose button was pressed: the construction
        /// button maps to vd, the print button to vdPrint, and any other sender to vdExport. The
        /// sender must be a Button, otherwise the cast throws.
        /// </summary>
        public void buttonAddDimension_Click(object sender, RoutedEventArgs e)
        {
            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            if ((Button)sender == buttonConstructionViewAddDimension) { vdLoc = vd; }
            else if ((Button)sender == buttonPrintViewAddDimension) { vdLoc = vdPrint; }
            else { vdLoc = vdExport; } // sender == buttonExportViewAddDimension

            vdLoc.SetCustomMousePointer(null);

            // All mouse objects are deactivated while the dimension command runs; afterwards only
            // the click and text types are switched back on.
            for (int i = 0; i < con.d.mouseObjects.Count; i++)
            {
                con.d.mouseObjects[i].active = false;
            }

            // The "user" dimension style is active only around this CmdDim, and Standard is
            // restored right after it.
            vdLoc.ActiveDocument.ActiveDimStyle = vdLoc.ActiveDocument.DimStyles.FindName("user");
            vdLoc.ActiveDocument.CommandAction.CmdDim(VdConstDimType.dim_Aligned, "USER", "USER");
            vdLoc.ActiveDocument.ActiveDimStyle = vdLoc.ActiveDocument.DimStyles.Standard;

            // The newest entity in the active layout is taken as the dimension just made; if it is
            // a vdDimension its pen becomes light green, otherwise nothing is recoloured.
            vdFigure figure = vdLoc.ActiveDocument.ActiveLayOut.Entities.Last;
            if (null != figure && figure is vdDimension)
            {
                (figure as vdDimension).PenColor.SystemColor = System.Drawing.Color.LightGreen;
            }
            vdLoc.ActiveDocument.Redraw(true);

            // In read-only protection every mouse object stays deactivated after the command.
            if (!protectionReadOnly)
            {
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == MouseObject.mouseType.mtClick || con.d.mouseObjects[i].type == MouseObject.mouseType.mtText) { con.d.mouseObjects[i].active = true; }
                    else { con.d.mouseObjects[i].active = false; }
                }
            }

            // The pointer is set back to the arrow once the mouse objects are in their final
            // state.
            vdLoc.SetCustomMousePointer(System.Windows.Forms.Cursors.Arrow);
        }
        /// <summary>
        /// Removes dimensions through CmdErase in the view matching the pressed button, with the
        /// same sender mapping and mouse-object handling as buttonAddDimension_Click but without
        /// changing the mouse pointer.
        /// </summary>
        public void buttonDimErase_Click(object sender, RoutedEventArgs e)
        {
            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            if ((Button)sender == buttonConstructionViewRemoveDimension) { vdLoc = vd; }
            else if ((Button)sender == buttonPrintViewRemoveDimension) { vdLoc = vdPrint; }
            else { vdLoc = vdExport; } // sender == buttonExportViewRemoveDimension

            // Mouse objects are switched off before the erase command runs.
            for (int i = 0; i < con.d.mouseObjects.Count; i++)
            {
                con.d.mouseObjects[i].active = false;
            }

            vdLoc.ActiveDocument.CommandAction.CmdErase("USER");
            vdLoc.ActiveDocument.Redraw(true);

            // As after adding a dimension, the mouse objects stay inactive in read-only protection.
            if (!protectionReadOnly)
            {
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == MouseObject.mouseType.mtClick || con.d.mouseObjects[i].type == MouseObject.mouseType.mtText) { con.d.mouseObjects[i].active = true; }
                    else { con.d.mouseObjects[i].active = false; }
                }
            }
        }
        /// <summary>
        /// OrthoMode follows the toggle; a null IsChecked also switches it off, since only true
        /// turns it on.
        /// </summary>
        private void togglebuttonOrtho_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            ToggleButton toggleButton = (ToggleButton)sender;

            if (toggleButton == togglebuttonConstructionViewOrtho) { vdLoc = vd; }
            else if (toggleButton == togglebuttonPrintViewOrtho) { vdLoc = vdPrint; }
            else { vdLoc = vdExport; } // toggleButton == togglebuttonExportViewOrtho

            if (toggleButton.IsChecked == true) { vdLoc.ActiveDocument.OrthoMode = true; }
            else { vdLoc.ActiveDocument.OrthoMode = false; }
        }
        /// <summary>
        /// The OR sets the END bit whatever its previous state, so the XOR that follows clears it
        /// when the toggle is unchecked; an XOR alone would flip the bit and could turn it on.
        /// Example: END off, toggle unchecked, OR sets it, XOR clears it again. A null IsChecked
        /// leaves END set, and other osnap bits are untouched.
        /// </summary>
        public void togglebuttonSnapEnds_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            ToggleButton toggleButton = (ToggleButton)sender;

            if (toggleButton == togglebuttonConstructionViewSnapEnds) { vdLoc = vd; }
            else if (toggleButton == togglebuttonPrintViewSnapEnds) { vdLoc = vdPrint; }
            else { vdLoc = vdExport; } // toggleButton == togglebuttonExportViewSnapEnds

            vdLoc.ActiveDocument.osnapMode = vdLoc.ActiveDocument.osnapMode | OsnapMode.END;
            if (false == toggleButton.IsChecked) { vdLoc.ActiveDocument.osnapMode = vdLoc.ActiveDocument.osnapMode ^ OsnapMode.END; } // remove
        }
        /// <summary>
        /// Same set-then-clear pattern as the end snap, for the INTERS bit.
        /// </summary>
        public void togglebuttonSnapIntersection_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            ToggleButton toggleButton = (ToggleButton)sender;

            if (toggleButton == togglebuttonConstructionViewSnapIntersection) { vdLoc = vd; }
            else if (toggleButton == togglebuttonPrintViewSnapIntersection) { vdLoc = vdPrint; }
            else { vdLoc = vdExport; } // toggleButton == togglebuttonExportViewSnapIntersection

            vdLoc.ActiveDocument.osnapMode = vdLoc.ActiveDocument.osnapMode | OsnapMode.INTERS;
            if (false == toggleButton.IsChecked) { vdLoc.ActiveDocument.osnapMode = vdLoc.ActiveDocument.osnapMode ^ OsnapMode.INTERS; } // remove
        }
        /// <summary>
        /// Pan serves four views, including vd3D; pressing it unchecks that view's zoom-all toggle
        /// before the pan command starts.
        /// </summary>
        public void buttonPan_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            Button button = (Button)sender;
            
            if (button == buttonConstructionViewPan)
            {
                vdLoc = vd;
                togglebuttonConstructionViewZoomAll.IsChecked = false;
            }
            else if (button == buttonPrintViewPan)
            {
                vdLoc = vdPrint;
                togglebuttonPrintViewZoomAll.IsChecked = false;
            }
            else if (button == button3DViewPan)
            {
                vdLoc = vd3D;
                togglebutton3DViewZoomAll.IsChecked = false;
            }
            else // button == buttonExportViewPan
            {
                vdLoc = vdExport;
                togglebuttonExportViewZoomAll.IsChecked = false;
            }
            vdLoc.ActiveDocument.CommandAction.Pan();
            vdLoc.ActiveDocument.Redraw(true);
        }
        /// <summary>
        /// Zoom plus calls ZoomScale with 0.8 on the view's active layout, where zoom minus uses
        /// 1.2, after unchecking that view's zoom-all toggle.
        /// </summary>
        public void buttonZoomPlus_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            Button button = (Button)sender;
            
            if (button == buttonConstructionViewZoomPlus)
            {
                vdLoc = vd;
                togglebuttonConstructionViewZoomAll.IsChecked = false;
            }
            else if (button == buttonPrintViewZoomPlus)
            {
                vdLoc = vdPrint;
                togglebuttonPrintViewZoomAll.IsChecked = false;
            }
            else if (button == button3DViewZoomPlus)
            {
                vdLoc = vd3D;
                togglebutton3DViewZoomAll.IsChecked = false;
            }
            else // button == buttonExportViewZoomPlus
            {
                vdLoc = vdExport;
                togglebuttonExportViewZoomAll.IsChecked = false;
            }

            vdLoc.ActiveDocument.ActiveLayOut.ZoomScale(0.8);
            vdLoc.ActiveDocument.Redraw(true);
        }
        /// <summary>
        /// Zoom minus: the same sender mapping and zoom-all reset as zoom plus, with the scale
        /// factor 1.2.
        /// </summary>
        public void buttonZoomMinus_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }

            VectorDraw.Professional.Control.VectorDrawBaseControl vdLoc;
            Button button = (Button)sender;


            if (button == buttonConstructionViewZoomMinus)
            {
                vdLoc = vd;
                togglebuttonConstructionViewZoomAll.IsChecked = false;
            }
            else if (button == buttonPrintViewZoomMinus)
            {
                vdLoc = vdPrint;
                togglebuttonPrintViewZoomAll.IsChecked = false;
            }
            else if (button == button3DViewZoomMinus)
            {
                vdLoc = vd3D;
                togglebutton3DViewZoomAll.IsChecked = false;
            }
            else // button == buttonExportViewZoomMinus
            {
                vdLoc = vdExport;
                togglebuttonExportViewZoomAll.IsChecked = false;
            }

            vdLoc.ActiveDocument.ActiveLayOut.ZoomScale(1.2);
            vdLoc.ActiveDocument.Redraw(true);
        }
        #endregion
    }
}
