/*
 * Rebuilds the main window's controls from the stair model held by tcs and from the settings in
 * gs. The single method first handles admin-only controls, one-time help messages, the title and
 * the workflow tab, may recalculate the stair, and calls UpdateDrawing with onInit lowered. It
 * then branches on actualView.mainView into construction, print, export or 3D handling, filling
 * inputs, swapping picture brushes and pushing colors, textures, render modes and layer states
 * into the vd, vdPrint, vdExport and vd3D documents. After that it refreshes grids and undo/redo,
 * keeps vd3D in step with gs.ThreeD outside the 3D view, resets toggles and activates the mouse
 * objects in con.d for the current modifyMode, and finally appends and clears the messages queued
 * in tcs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DrawingLib;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace lorlarel
{
    public partial class MainWindow
    {
        /// <summary>
        /// Brings every control of the current main view and sub view in line with the stair model
        /// and the settings, then refreshes the drawing, the mouse objects and the message panel.
        /// updateDrawing is passed to UpdateDrawing and also forces a stair recalculation in the
        /// construction view. updateLibrarySettings reloads the library settings first.
        /// </summary>
        public void UpdateViewLayout(bool updateDrawing = true, bool updateLibrarySettings = false)
        {
            // onInit is raised here and held true while the controls below are written. It is
            // lowered only for the UpdateDrawing call, raised again right after it, and lowered
            // for good before the modify-mode toggles are reset near the end, so those toggle
            // changes and all mouse-object work run with it false.
            onInit = true;

            // Admin mode shows the CAD and debug radio buttons, the debug construction grid and
            // both stringer edit toggles. Outside admin mode the radio buttons become Hidden,
            // which in WPF keeps their layout space, while the toggles and the grid become
            // Collapsed and give up their space.
            if (adminMode)
            {
                radiobuttonCAD.Visibility = Visibility.Visible;
                radiobuttonDebug.Visibility = Visibility.Visible;
                gridDebugConstruction.Visibility = Visibility.Visible;
                toggleButtonEditStringersL.Visibility = Visibility.Visible;
                toggleButtonEditStringersR.Visibility = Visibility.Visible;
            }
            else
            {
                radiobuttonCAD.Visibility = Visibility.Hidden;
                radiobuttonDebug.Visibility = Visibility.Hidden;
                toggleButtonEditStringersL.Visibility = Visibility.Collapsed;
                toggleButtonEditStringersR.Visibility = Visibility.Collapsed;
                gridDebugConstruction.Visibility = Visibility.Collapsed;
            }

            // --- show help text once for each view ---
            if (actualView.subView == subViews.subViewConFloor && !helpDone[0])
            {
                // Only the first branch whose sub view matches can fire, and each helpDone slot, 0
                // to 4 with one per construction sub view, is set once its text has been queued,
                // so returning to the same sub view later shows nothing. The text goes into tcs as
                // a blue message and reaches textblockInfo in the message loop at the end of this
                // method.
                tcs.SetMessage(lorlarel.Properties.Resources.loc00177, Brushes.Blue);
                helpDone[0] = true;
            }
            else if (actualView.subView == subViews.subViewConFloorplan && !helpDone[1])
            {
                tcs.SetMessage(lorlarel.Properties.Resources.loc00178, Brushes.Blue);
                helpDone[1] = true;
            }
            else if (actualView.subView == subViews.subViewConStepslayout && !helpDone[2])
            {
                tcs.SetMessage(lorlarel.Properties.Resources.loc00179, Brushes.Blue);
                helpDone[2] = true;
            }
            else if (actualView.subView == subViews.subViewConConstructionType && !helpDone[3])
            {
                tcs.SetMessage(lorlarel.Properties.Resources.loc00180, Brushes.Blue);
                helpDone[3] = true;
            }
            else if (actualView.subView == subViews.subViewConSteps && !helpDone[4])
            {
                tcs.SetMessage(lorlarel.Properties.Resources.loc00181, Brushes.Blue);
                helpDone[4] = true;
            }

            // Library settings are reloaded before any stair recalculation and before
            // UpdateDrawing, so both run with the reloaded values when updateLibrarySettings is
            // true.
            if (updateLibrarySettings)
            {
                UpdateLibrariesSettings();
            }

            // The title is the loc00001 resource text, a space and the application version name.
            // With a file open, two spaces, a dash, two spaces and only the file name part of
            // actualFileName are appended, so a path ending in \a.stp adds "  -  a.stp".
            if (actualFileName != null)
            {
                this.Title = lorlarel.Properties.Resources.loc00001 + " " + DrawingLib.AppInfos.AppVersionName + "  -  " + System.IO.Path.GetFileName(actualFileName);
            }
            else
            {
                this.Title = lorlarel.Properties.Resources.loc00001 + " " + DrawingLib.AppInfos.AppVersionName;
            }

            // A rotate target is only kept while the single-step rotate toggle is checked; an
            // unchecked toggle resets stepToRotate to -1. A null IsChecked does not equal false,
            // so it leaves stepToRotate as it is.
            if (toggleButtonRotateSingleStep.IsChecked == false)
            {
                stepToRotate = -1;
            }

            // The workflow tab follows the sub view by its enum value, so the order of subViews
            // must match the order of the tabs in tabcontrolWorkflow, print, export and 3D sub
            // views included.
            tabcontrolWorkflow.SelectedIndex = (int)actualView.subView;

            if (actualView.mainView == mainViews.ConstructionView)
            {
                // The stair is recalculated when the shown sub view is at or beyond the last
                // completed workflow step, or whenever updateDrawing is true. For example, sub
                // view 1 with step 3 done and updateDrawing false skips the recalculation, while
                // sub view 3 with step 3 done runs it. Other main views never recalculate here.
                if ((int)actualView.subView >= tcs.GetWorkflowStep_done() || updateDrawing)
                {
                    tcs.RecalcStair(false);
                }
            }

            // UpdateDrawing runs after any recalculation above, so it draws the current stair, and
            // it runs with onInit lowered; the flag is raised again right after it for the control
            // writes that follow.
            onInit = false;
            UpdateDrawing(updateDrawing);
            onInit = true;

            // --- icon for save settings ---
            ImageBrush saveSettingsBrush = new ImageBrush();
            // One brush serves as the save-settings icon of whichever print, export or 3D sub view
            // is active below: the red image when printViewSettingsModified is set for the current
            // sub view index, the green one otherwise. Stretch.None shows the icon at its own
            // size. The construction view builds it but never assigns it.
            saveSettingsBrush.Stretch = Stretch.None;

            if (printViewSettingsModified[(int)actualView.subView])
            {
                saveSettingsBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Menu/savesettings_red.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                saveSettingsBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Menu/savesettings_green.png", UriKind.RelativeOrAbsolute));
            }

            if (actualView.mainView == mainViews.ConstructionView)
            {
                // The construction view hides the print and export panels and shows only tabs 0,
                // 1, 2, 4 and 6; tabs 3, 5 and 7 to 15 are collapsed.
                gridPrint.Visibility = Visibility.Hidden;
                gridExport.Visibility = Visibility.Hidden;

                TabItem0.Visibility = Visibility.Visible;
                TabItem1.Visibility = Visibility.Visible;
                TabItem2.Visibility = Visibility.Visible;
                TabItem3.Visibility = Visibility.Collapsed;
                TabItem4.Visibility = Visibility.Visible;
                TabItem5.Visibility = Visibility.Collapsed;
                TabItem6.Visibility = Visibility.Visible;
                TabItem7.Visibility = Visibility.Collapsed;
                TabItem8.Visibility = Visibility.Collapsed;
                TabItem9.Visibility = Visibility.Collapsed;
                TabItem10.Visibility = Visibility.Collapsed;
                TabItem11.Visibility = Visibility.Collapsed;
                TabItem12.Visibility = Visibility.Collapsed;
                TabItem13.Visibility = Visibility.Collapsed;
                TabItem14.Visibility = Visibility.Collapsed;
                TabItem15.Visibility = Visibility.Collapsed;

                // Tabs 1 to 6 are disabled first and then enabled by workflow progress: tab 1 from
                // step 0, tab 2 from step 1 when at least one segment exists, tab 4 from step 2
                // and tab 6 from step 4. Tabs 3 and 5 stay disabled, and a negative step leaves
                // all six off.
                TabItem1.IsEnabled = false;
                TabItem2.IsEnabled = false;
                TabItem3.IsEnabled = false;
                TabItem4.IsEnabled = false;
                TabItem5.IsEnabled = false;
                TabItem6.IsEnabled = false;

                if (tcs.GetWorkflowStep_done() >= 0)
                {
                    TabItem1.IsEnabled = true;
                }
                // && binds tighter than ||, so this reads (step >= 1 and segments > 0) or step ==
                // 100. With step 100 every test in this group holds and tabs 1, 2, 4 and 6 are all
                // enabled; with step 2 and no segments, tabs 1 and 4 are enabled but tab 2 is not.
                if (tcs.GetWorkflowStep_done() >= 1 && tcs.GetSegmentsCount(-1) > 0 || tcs.GetWorkflowStep_done() == 100)
                {
                    TabItem2.IsEnabled = true;
                }
                if (tcs.GetWorkflowStep_done() >= 2)
                {
                    TabItem4.IsEnabled = true;
                }
                if (tcs.GetWorkflowStep_done() >= 4)
                {
                    TabItem6.IsEnabled = true;
                }

                // Each construction sub view fills only its own controls here; controls of the
                // other sub views keep whatever values they last had.
                if (actualView.subView == subViews.subViewConFloor)
                {
                    // the copy the project data boxes edit and hand back
                    localProjectData = tcs.GetProjectData();
                    // The boxes are filled from fresh GetProjectData calls, not from
                    // localProjectData, so they show what tcs returns at this moment.
                    textboxProject.Text = tcs.GetProjectData().projectname;
                    textboxStreet.Text = tcs.GetProjectData().street;
                    textboxZIP.Text = tcs.GetProjectData().zip;
                    textboxCity.Text = tcs.GetProjectData().city;
                    textboxProjektnumber.Text = tcs.GetProjectData().number;
                    textboxEditor.Text = tcs.GetProjectData().person;
                    // The {0:d} format writes the date in the short date pattern of the current
                    // culture.
                    textboxDate.Text = string.Format("{0:d}", tcs.GetProjectData().date);
                }
                else if (actualView.subView == subViews.subViewConFloorplan)
                {
                    // The stored initial direction is in radians; Rad2DegRose turns it into
                    // degrees for both the box, shown with one decimal, and the slider.
                    textboxStartDirection.Text = string.Format("{0:F1}", DrawingLib.Lib.Rad2DegRose(tcs.project.stair.shape.initialDirection));
                    sliderStartDirection.Value = DrawingLib.Lib.Rad2DegRose(tcs.project.stair.shape.initialDirection);

                    // The landing-with-rise option depends on the last segment, at index count
                    // minus one: it is enabled when that segment's landing type is above 0 and
                    // disabled at 0. With no segments the check box keeps its previous enabled
                    // state.
                    if (tcs.GetSegmentsCount(-1) > 0)
                    {
                        if (tcs.GetSegmentLandingType(tcs.GetSegmentsCount(-1) - 1) > 0)
                        {
                            checkboxLandingWithRise.IsEnabled = true;
                        }
                        else
                        {
                            checkboxLandingWithRise.IsEnabled = false;
                        }
                    }

                    // --- ceiling pictures ---
                    ImageBrush ceilingLeft = new ImageBrush();
                    // The three ceiling pictures come in two sets, the 0 images when
                    // radiobuttonCeilingType0 is checked and the 1 images otherwise, a null
                    // IsChecked included. New brushes are built and assigned on every call.
                    ImageBrush ceilingStraight = new ImageBrush();
                    ImageBrush ceilingRight = new ImageBrush();

                    if (radiobuttonCeilingType0.IsChecked == true)
                    {
                        ceilingLeft.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/qtlfloor0.png", UriKind.RelativeOrAbsolute));
                        ceilingStraight.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/straightfloor0.png", UriKind.RelativeOrAbsolute));
                        ceilingRight.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/qtrfloor0.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        ceilingLeft.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/qtlfloor1.png", UriKind.RelativeOrAbsolute));
                        ceilingStraight.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/straightfloor1.png", UriKind.RelativeOrAbsolute));
                        ceilingRight.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/qtrfloor1.png", UriKind.RelativeOrAbsolute));
                    }

                    gridCeilingLeft.Background = ceilingLeft;
                    gridCeilingStraight.Background = ceilingStraight;
                    gridCeilingRight.Background = ceilingRight;

                    // --- stair type pictures ---
                    ImageBrush typeOneTurnBalanced = new ImageBrush();
                    ImageBrush typeTwoTurnsBalanced = new ImageBrush();
                    ImageBrush typeArrow = new ImageBrush();
                    ImageBrush typeOneTurnLanding = new ImageBrush();
                    ImageBrush typeTwoTurnsTwoLandings = new ImageBrush();
                    ImageBrush typeTwoTurnsOneLanding = new ImageBrush();

                    // Each of the six stair type tiles gets its right-turn picture when
                    // radiobuttonRightTurn is checked and its left-turn picture in every other
                    // case; the file names differ only in the r or l part.
                    if (radiobuttonRightTurn.IsChecked == true)
                    {
                        typeOneTurnBalanced.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_1turn.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsBalanced.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_2turn.png", UriKind.RelativeOrAbsolute));
                        typeArrow.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_arrow.png", UriKind.RelativeOrAbsolute));
                        typeOneTurnLanding.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_1turn_1lan.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsTwoLandings.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_2turn_2lan.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsOneLanding.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_r_2_turn_1lan.png", UriKind.RelativeOrAbsolute));
                    }
                    else
                    {
                        typeOneTurnBalanced.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_1turn.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsBalanced.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_2turn.png", UriKind.RelativeOrAbsolute));
                        typeArrow.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_arrow.png", UriKind.RelativeOrAbsolute));
                        typeOneTurnLanding.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_1turn_1lan.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsTwoLandings.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_2turn_2lan.png", UriKind.RelativeOrAbsolute));
                        typeTwoTurnsOneLanding.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/Grundriss/special/pt_l_2_turn_1lan.png", UriKind.RelativeOrAbsolute));
                    }

                    gridTypeOneTurnBalanced.Background = typeOneTurnBalanced;
                    gridTypeTwoTurnsBalanced.Background = typeTwoTurnsBalanced;
                    gridTypeArrow.Background = typeArrow;
                    gridTypeOneTurnLanding.Background = typeOneTurnLanding;
                    gridTypeTwoTurnsTwoLandings.Background = typeTwoTurnsTwoLandings;
                    gridTypeTwoTurnsOneLanding.Background = typeTwoTurnsOneLanding;

                    // modifyMode is tested as a flag set, so each corner toggle reflects its own
                    // flag and several can be checked at once.
                    togglebuttonCornerTriangle.IsChecked = modifyMode.HasFlag(modifyModes.mmCornerTriangle);
                    togglebuttonCornerRectangle.IsChecked = modifyMode.HasFlag(modifyModes.mmCornerRectangle);
                    togglebuttonCornerArc.IsChecked = modifyMode.HasFlag(modifyModes.mmCornerArc);
                }
                else if (actualView.subView == subViews.subViewConStepslayout)
                {
                    // Convert.ToString formats the overlap with the current culture.
                    textboxOverlap.Text = Convert.ToString(tcs.project.stair.dimensions.ol);

                    // first_steps_on_FF true checks FirstStep0, while last_steps_on_FF true checks
                    // LastStep1, so the two flags map onto their radio pairs the opposite way
                    // round. Keep this pairing when changing either group.
                    if (tcs.project.stair.dimensions.first_steps_on_FF)
                    {
                        radiobuttonFirstStep0.IsChecked = true;
                    }
                    else
                    {
                        radiobuttonFirstStep1.IsChecked = true;
                    }

                    if (tcs.project.stair.dimensions.last_steps_on_FF)
                    {
                        radiobuttonLastStep1.IsChecked = true;
                    }
                    else
                    {
                        radiobuttonLastStep0.IsChecked = true;
                    }

                    textboxNumberOfRises.Text = Convert.ToString(tcs.project.stair.dimensions.rises_count);

                    // Criteria 0 selects StrideCriteria0; any other value selects StrideCriteria1.
                    if (tcs.project.stair.dimensions.criteria == 0)
                    {
                        radiobuttonStrideCriteria0.IsChecked = true;
                    }
                    else
                    {
                        radiobuttonStrideCriteria1.IsChecked = true;
                    }

                    checkboxStepsAuto.IsChecked = tcs.project.stair.dimensions.steps_auto;

                    // With automatic steps the rises spinner is disabled, so the rise count shown
                    // above can only be stepped while steps_auto is false.
                    if (tcs.project.stair.dimensions.steps_auto)
                    {
                        buttonspinnerRises.IsEnabled = false;
                    }
                    else
                    {
                        buttonspinnerRises.IsEnabled = true;
                    }

                    // The flights grid is organised after the layout values above are in place.
                    OrganizeDatagridFligths();
                }
                else if (actualView.subView != subViews.subViewConBalancing)
                {
                    // The balancing sub view is kept out of this chain and gets no control updates
                    // here; the construction type and steps sub views are handled inside it.
                    if (actualView.subView == subViews.subViewConConstructionType)
                    {
                        // Each of the first two construction type radio buttons is enabled only
                        // when tcs reports that type possible; the buttons for types 2 and 3 are
                        // not enabled or disabled here.
                        radiobuttonConstructionType0.IsEnabled = tcs.CheckBeamsOpenPossibility(-1);
                        radiobuttonConstructionType1.IsEnabled = tcs.CheckBeamsClosedPossibility(-1);

                        // The construction type picks which controls show. Types 0 and 1 hide the
                        // stringer criteria and top tread options and show the first-corner and
                        // bottom option 2 controls; type 1 also shows columns. Types 2 and 3 show
                        // stringer criteria and top tread and hide bottom option 2; type 2 hides
                        // the corner and column groups, type 3 shows columns. Any other value
                        // changes none of these.
                        if (tcs.GetStairConstructionType(-1) == 0)
                        {
                            radiobuttonConstructionType0.IsChecked = true;
                            radiobuttonStringerCriteria0.Visibility = Visibility.Collapsed;
                            radiobuttonStringerCriteria1.Visibility = Visibility.Collapsed;
                            gridCornerFirst.Visibility = Visibility.Visible;
                            rectCornerFirst.Visibility = Visibility.Visible;
                            radiobuttonBottom2.Visibility = Visibility.Visible;
                            gridTopTread.Visibility = Visibility.Collapsed;
                            rectTopTread.Visibility = Visibility.Collapsed;
                            gridColumns.Visibility = Visibility.Collapsed;
                            rectColumns.Visibility = Visibility.Collapsed;
                        }
                        else if (tcs.GetStairConstructionType(-1) == 1)
                        {
                            radiobuttonConstructionType1.IsChecked = true;
                            radiobuttonStringerCriteria0.Visibility = Visibility.Collapsed;
                            radiobuttonStringerCriteria1.Visibility = Visibility.Collapsed;
                            gridCornerFirst.Visibility = Visibility.Visible;
                            rectCornerFirst.Visibility = Visibility.Visible;
                            radiobuttonBottom2.Visibility = Visibility.Visible;
                            gridTopTread.Visibility = Visibility.Collapsed;
                            rectTopTread.Visibility = Visibility.Collapsed;
                            gridColumns.Visibility = Visibility.Visible;
                            rectColumns.Visibility = Visibility.Visible;

                            // The column edit buttons follow the activateColumns check box, and
                            // only an explicit false disables them; a checked or null box enables
                            // them.
                            if (activateColumns.IsChecked == false)
                            {
                                modifyColumns.IsEnabled = false;
                                switchColumnPosition.IsEnabled = false;
                            }
                            else
                            {
                                modifyColumns.IsEnabled = true;
                                switchColumnPosition.IsEnabled = true;
                            }
                        }
                        else if (tcs.GetStairConstructionType(-1) == 2)
                        {
                            radiobuttonConstructionType2.IsChecked = true;
                            radiobuttonStringerCriteria0.Visibility = Visibility.Visible;
                            radiobuttonStringerCriteria1.Visibility = Visibility.Visible;
                            gridCornerFirst.Visibility = Visibility.Collapsed;
                            rectCornerFirst.Visibility = Visibility.Collapsed;
                            radiobuttonBottom2.Visibility = Visibility.Collapsed;
                            gridTopTread.Visibility = Visibility.Visible;
                            rectTopTread.Visibility = Visibility.Visible;
                            gridColumns.Visibility = Visibility.Collapsed;
                            rectColumns.Visibility = Visibility.Collapsed;
                        }
                        else if (tcs.GetStairConstructionType(-1) == 3)
                        {
                            radiobuttonConstructionType3.IsChecked = true;
                            radiobuttonStringerCriteria0.Visibility = Visibility.Visible;
                            radiobuttonStringerCriteria1.Visibility = Visibility.Visible;
                            // For type 3 the first-corner controls depend on the beam profile:
                            // hidden for a FLAT profile, shown for any other.
                            gridCornerFirst.Visibility = tcs.GetProfileBeams(-1, -1).type == VolumeLib.profileTypes.FLAT ? Visibility.Collapsed : Visibility.Visible;
                            rectCornerFirst.Visibility = tcs.GetProfileBeams(-1, -1).type == VolumeLib.profileTypes.FLAT ? Visibility.Collapsed : Visibility.Visible;
                            radiobuttonBottom2.Visibility = Visibility.Collapsed;
                            gridTopTread.Visibility = Visibility.Visible;
                            rectTopTread.Visibility = Visibility.Visible;
                            gridColumns.Visibility = Visibility.Visible;
                            rectColumns.Visibility = Visibility.Visible;

                            // Type 3 also ties the column foundation control to activateColumns,
                            // in the same way as the two column buttons.
                            if (activateColumns.IsChecked == false)
                            {
                                modifyColumns.IsEnabled = false;
                                switchColumnPosition.IsEnabled = false;
                                columnFoundation.IsEnabled = false;
                            }
                            else
                            {
                                modifyColumns.IsEnabled = true;
                                switchColumnPosition.IsEnabled = true;
                                columnFoundation.IsEnabled = true;
                            }
                        }

                        // Each connection toggle stays checked only while modifyMode equals its
                        // own mode exactly; this is an equality test, not HasFlag, so a combined
                        // mode unchecks all four.
                        if (modifyMode != modifyModes.mmEditConnectionBeam)
                        {
                            editConnectionSupport.IsChecked = false;
                        }
                        if (modifyMode != modifyModes.mmDeleteConnectionBeam)
                        {
                            deleteConnectionSupport.IsChecked = false;
                        }
                        if (modifyMode != modifyModes.mmSupportLanding)
                        {
                            connectionLandingSupport.IsChecked = false;
                        }
                        if (modifyMode != modifyModes.mmSupportStep)
                        {
                            connectionStairSupport.IsChecked = false;
                        }

                        // --- beam profile picture ---
                        StairLib.Main.profile beamProfile = tcs.GetProfileBeams(-1, -1);

                        // A null profile changes neither picture nor label; a profile without a
                        // picture updates only the label.
                        if (beamProfile != null)
                        {
                            if (beamProfile.picture != null)
                            {
                                ImageBrush brush = new ImageBrush();
                                MemoryStream stream = new MemoryStream();

                                // The System.Drawing picture is written as PNG into a memory
                                // stream and read back into a WPF BitmapImage. Position is rewound
                                // to 0 because Save leaves it at the end, and OnLoad makes EndInit
                                // read the whole stream at once, so the bitmap does not need the
                                // stream afterwards.
                                beamProfile.picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                stream.Position = 0;

                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.StreamSource = stream;
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.EndInit();

                                // The brush shows the image unscaled, untiled and aligned to the
                                // left of the button grid.
                                brush.ImageSource = bitmap;
                                brush.Stretch = Stretch.None;
                                brush.TileMode = TileMode.None;
                                brush.AlignmentX = AlignmentX.Left;

                                buttonProfileBeam_grid.Background = brush;
                            }

                            labelProfileBeam.Content = beamProfile.nameDSTV;
                        }

                        // The construction settings are an array indexed by the stair construction
                        // type, so type 2 reads construction[2]. btmTread_ix 0 to 2 selects a
                        // bottom radio button; any other value leaves the selection as it was.
                        switch (tcs.GetStairDimensions(-1).construction[tcs.GetStairConstructionType(-1)].btmTread_ix)
                        {
                            case 0:
                                radiobuttonBottom0.IsChecked = true;
                                break;
                            case 1:
                                radiobuttonBottom1.IsChecked = true;
                                break;
                            case 2:
                                radiobuttonBottom2.IsChecked = true;
                                break;
                        }

                        // topTread_ix has only two radio buttons; values other than 0 and 1 leave
                        // the selection unchanged.
                        switch (tcs.GetStairDimensions(-1).construction[tcs.GetStairConstructionType(-1)].topTread_ix)
                        {
                            case 0:
                                radiobuttonTop0.IsChecked = true;
                                break;
                            case 1:
                                radiobuttonTop1.IsChecked = true;
                                break;
                        }

                        // --- bottom and top tread pictures ---
                        ImageBrush bottom0 = new ImageBrush();
                        // Five fresh brushes are filled by construction type from the radio
                        // buttons just checked above. A brush given no image stays empty: type 0
                        // sets no top pictures, and type 2 sets no bottom option 2 picture.
                        ImageBrush bottom1 = new ImageBrush();
                        ImageBrush bottom2 = new ImageBrush();
                        ImageBrush top0 = new ImageBrush();
                        ImageBrush top1 = new ImageBrush();

                        if (radiobuttonConstructionType0.IsChecked == true)
                        {
                            bottom0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam 0.png", UriKind.RelativeOrAbsolute));
                            bottom1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam 1.png", UriKind.RelativeOrAbsolute));
                            bottom2.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam 2.png", UriKind.RelativeOrAbsolute));
                        }

                        // Types 1, 2 and 3 form an else-if chain of their own, separate from the
                        // type 0 check above.
                        if (radiobuttonConstructionType1.IsChecked == true)
                        {
                            bottom0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam Closed 0.png", UriKind.RelativeOrAbsolute));
                            bottom1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam Closed 1.png", UriKind.RelativeOrAbsolute));
                            bottom2.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Beam Closed 2.png", UriKind.RelativeOrAbsolute));
                        }
                        else if (radiobuttonConstructionType2.IsChecked == true)
                        {
                            bottom0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Stringer 0.png", UriKind.RelativeOrAbsolute));
                            bottom1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Stringer 1.png", UriKind.RelativeOrAbsolute));
                            top0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/TopTread Stringer 0.png", UriKind.RelativeOrAbsolute));
                            top1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/TopTread Stringer 1.png", UriKind.RelativeOrAbsolute));
                        }
                        else if (radiobuttonConstructionType3.IsChecked == true)
                        {
                            bottom0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Stringer Closed 0.png", UriKind.RelativeOrAbsolute));
                            bottom1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Stringer Closed 1.png", UriKind.RelativeOrAbsolute));
                            bottom2.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/BottomTread Stringer Closed 2.png", UriKind.RelativeOrAbsolute));
                            top0.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/TopTread Stringer Closed 0.png", UriKind.RelativeOrAbsolute));
                            top1.ImageSource = new BitmapImage(new Uri("pack://application:,,,/stair;component/../Res/PNGs/AntrittAustritt/TopTread Stringer Closed 1.png", UriKind.RelativeOrAbsolute));
                        }

                        // The brushes replace the grid backgrounds on every call, empty ones
                        // included.
                        gridBottom0.Background = bottom0;
                        gridBottom1.Background = bottom1;
                        gridBottom2.Background = bottom2;
                        gridTop0.Background = top0;
                        gridTop1.Background = top1;

                        // Stringer criteria 0 selects StringerCriteria0; any other value selects
                        // StringerCriteria1.
                        if (tcs.GetStairDimensions(-1).stringerCriteria == 0)
                        {
                            radiobuttonStringerCriteria0.IsChecked = true;
                        }
                        else
                        {
                            radiobuttonStringerCriteria1.IsChecked = true;
                        }
                    }
                    else if (actualView.subView == subViews.subViewConSteps)
                    {
                        // The steps sub view shows the step thickness st and the five stepmount
                        // flags from the stair dimensions as they stand in tcs.
                        textboxStepThickness.Text = tcs.GetStairDimensions(-1).st.ToString();
                        checkBoxStepMountsUse.IsChecked = tcs.GetStairDimensions(-1).stepmounts_use;
                        checkBoxStepMountsEdgesParallel.IsChecked = tcs.GetStairDimensions(-1).stepmounts_parallel;
                        checkBoxStepMountsUseDrillings.IsChecked = tcs.GetStairDimensions(-1).stepmounts_drillings;
                        checkBoxStepMountsPerpendicular.IsChecked = tcs.GetStairDimensions(-1).stepmounts_perpendicular;
                        checkBoxStepMountsFittedToBeam.IsChecked = tcs.GetStairDimensions(-1).stepmounts_fitted;

                        // The last step box shows lastThickness only when the check box is checked
                        // and the value is above 0; otherwise it repeats the normal thickness. For
                        // example, checked with lastThickness 0 and st 40 shows 40.
                        if (checkBoxLastThickness.IsChecked == true && tcs.GetStair(-1).dimensions.lastThickness > 0.0)
                        {
                            textBoxLastStepThickness.Text = tcs.GetStair(-1).dimensions.lastThickness.ToString();
                        }
                        else
                        {
                            textBoxLastStepThickness.Text = tcs.GetStair(-1).dimensions.st.ToString();
                        }

                        // The stepmount sub options are usable only while stepmounts are in use.
                        // Fitted-to-beam is enabled only for construction types 0 and 2; for types
                        // 1 and 3 with stepmounts on, its enabled state is left as it was.
                        if (tcs.GetStairDimensions(-1).stepmounts_use)
                        {
                            checkBoxStepMountsEdgesParallel.IsEnabled = true;
                            checkBoxStepMountsPerpendicular.IsEnabled = true;
                            checkBoxStepMountsUseDrillings.IsEnabled = true;

                            if (tcs.GetStairConstructionType(-1) == 0 || tcs.GetStairConstructionType(-1) == 2)
                            {
                                checkBoxStepMountsFittedToBeam.IsEnabled = true;
                            }
                        }
                        else
                        {
                            checkBoxStepMountsEdgesParallel.IsEnabled = false;
                            checkBoxStepMountsUseDrillings.IsEnabled = false;
                            checkBoxStepMountsPerpendicular.IsEnabled = false;
                            checkBoxStepMountsFittedToBeam.IsEnabled = false;
                        }

                        // --- stepmount profile picture ---
                        StairLib.Main.profile stepmountProfile = tcs.GetProfileStepmounts(-1);

                        // The stepmount profile goes through the same PNG round trip as the beam
                        // profile above, and a null profile or picture is handled the same way.
                        if (stepmountProfile != null)
                        {
                            if (stepmountProfile.picture != null)
                            {
                                ImageBrush brush = new ImageBrush();
                                MemoryStream stream = new MemoryStream();

                                stepmountProfile.picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                stream.Position = 0;

                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.StreamSource = stream;
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.EndInit();

                                brush.ImageSource = bitmap;
                                brush.Stretch = Stretch.None;
                                brush.TileMode = TileMode.None;
                                brush.AlignmentX = AlignmentX.Left;

                                buttonProfileStepmount_grid.Background = brush;
                            }

                            labelProfileStepmount.Content = stepmountProfile.nameDSTV;
                        }
                    }
                }

                // The UCS axis is shown for sub views whose enum value is at most
                // subViewConFloorplan and hidden for the later construction sub views, which
                // relies on the ordering of subViews.
                if (actualView.subView <= subViews.subViewConFloorplan)
                {
                    vd.ActiveDocument.ShowUCSAxis = true;
                }
                else
                {
                    vd.ActiveDocument.ShowUCSAxis = false;
                }

                // With zoom-all on, the construction drawing is fitted to its extents, zoom-scaled
                // by 1.05 and redrawn on every call, so while the toggle is checked any manual
                // zoom is replaced here.
                if (togglebuttonConstructionViewZoomAll.IsChecked == true)
                {
                    vd.ActiveDocument.ActiveLayOut.ZoomExtents();
                    vd.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
                    vd.ActiveDocument.Redraw(true);
                }
            }
            else if (actualView.mainView == mainViews.PrintView)
            {
                // The print view shows the print panel with a margin of 52 on top and 15 on the
                // right, and only tabs 7 to 13 of the workflow control.
                gridPrint.Visibility = Visibility.Visible;
                gridExport.Visibility = Visibility.Hidden;
                gridPrint.Margin = new Thickness(0, 52, 15, 0);

                TabItem0.Visibility = Visibility.Collapsed;
                TabItem1.Visibility = Visibility.Collapsed;
                TabItem2.Visibility = Visibility.Collapsed;
                TabItem3.Visibility = Visibility.Collapsed;
                TabItem4.Visibility = Visibility.Collapsed;
                TabItem5.Visibility = Visibility.Collapsed;
                TabItem6.Visibility = Visibility.Collapsed;
                TabItem7.Visibility = Visibility.Visible;
                TabItem8.Visibility = Visibility.Visible;
                TabItem9.Visibility = Visibility.Visible;
                TabItem10.Visibility = Visibility.Visible;
                TabItem11.Visibility = Visibility.Visible;
                TabItem12.Visibility = Visibility.Visible;
                TabItem13.Visibility = Visibility.Visible;
                TabItem14.Visibility = Visibility.Collapsed;
                TabItem15.Visibility = Visibility.Collapsed;

                if (actualView.subView == subViews.subViewPrintProjectdata)
                {
                    checkboxPrintviewProjectdataShowProjectdata.IsChecked = gs.projectdata.projectData;
                    checkboxPrintviewProjectdataShowStairdata.IsChecked = gs.projectdata.stairData;
                    checkboxPrintviewProjectdataShowNormcheck.IsChecked = gs.projectdata.normCheck;

                    // Norm types 1 to 5 each check their own radio button; 0 or any other value
                    // leaves the current selection.
                    if (gs.projectdata.normType == 1)
                    {
                        radiobuttonPrintviewProjectdataNorm1.IsChecked = true;
                    }
                    else if (gs.projectdata.normType == 2)
                    {
                        radiobuttonPrintviewProjectdataNorm2.IsChecked = true;
                    }
                    else if (gs.projectdata.normType == 3)
                    {
                        radiobuttonPrintviewProjectdataNorm3.IsChecked = true;
                    }
                    else if (gs.projectdata.normType == 4)
                    {
                        radiobuttonPrintviewProjectdataNorm4.IsChecked = true;
                    }
                    else if (gs.projectdata.normType == 5)
                    {
                        radiobuttonPrintviewProjectdataNorm5.IsChecked = true;
                    }
                }
                else if (actualView.subView == subViews.subViewPrintFloorplan)
                {
                    checkboxPrintviewFloorplanShowSteps.IsChecked = gs.floorplan.showSteps;
                    checkboxPrintviewFloorplanShowBeams.IsChecked = gs.floorplan.showBeams;
                    checkboxPrintviewFloorplanShowStepmounts.IsChecked = gs.floorplan.showStepmounts;
                    checkboxPrintviewFloorplanShowPositionnumbers.IsChecked = gs.floorplan.showPositionNumbers;
                    checkboxPrintviewFloorplanStandarddimension.IsChecked = gs.floorplan.standardDimension;
                    checkboxPrintviewFloorplanUserdimension.IsChecked = gs.floorplan.userDimension;
                    checkboxPrintviewFloorplanSteplengths.IsChecked = gs.floorplan.stepLengths;
                    checkboxPrintviewFloorplanBeamlengths.IsChecked = gs.floorplan.beamLengths;
                    // Scales are shown as a ratio, so a stored scale of 50 reads 1:50.
                    textboxFloorplanScale.Text = "1:" + gs.floorplan.scale.ToString();

                    // The save-settings brush built above goes to this sub view's save grid; each
                    // print sub view with such a grid does the same.
                    gridPrintFloorplanSaveSettings.Background = saveSettingsBrush;
                }
                else if (actualView.subView == subViews.subViewPrintSteps)
                {
                    checkboxPrintviewStepsPositionnumbers.IsChecked = gs.steps.positionNumbers;
                    checkboxPrintViewStepsSingle.IsChecked = gs.steps.single;
                    checkboxPrintviewStepsStandarddimension.IsChecked = gs.steps.standardDimension;
                    checkboxPrintviewStepsUserdimensions.IsChecked = gs.steps.userDimension;
                    textboxStepsScale.Text = "1:" + gs.steps.scale.ToString();

                    gridPrintStepsSaveSettings.Background = saveSettingsBrush;
                }
                else if (actualView.subView == subViews.subViewPrintBeams)
                {
                    checkboxPrintviewBeamsPositionnumbers.IsChecked = gs.beams.positionNumbers;
                    checkboxPrintViewBeamsSingle.IsChecked = gs.beams.single;
                    checkboxPrintviewBeamsStandarddimension.IsChecked = gs.beams.standardDimension;
                    // The single stringer options come from the stair in tcs, not from gs, and are
                    // written to both the print and the export check boxes so the two agree.
                    checkBoxSingleStringersPrint.IsChecked = tcs.GetStair(-1).singleStringersPrint;
                    checkBoxSingleStringersExport.IsChecked = tcs.GetStair(-1).singleStringersExport;
                    checkboxPrintviewBeamsStepdimension.IsChecked = gs.beams.stepDimension;
                    checkboxPrintviewBeamsUserdimensions.IsChecked = gs.beams.userDimension;
                    textboxBeamsScale.Text = "1:" + gs.beams.scale.ToString();

                    // Orientation 1 checks Orientation_1 and orientation 0 checks Orientation_2;
                    // any other value leaves both as they are.
                    if (gs.beams.orientation == 1)
                    {
                        radiobuttonPrintviewBeamsOrientation_1.IsChecked = true;
                    }
                    else if (gs.beams.orientation == 0)
                    {
                        radiobuttonPrintviewBeamsOrientation_2.IsChecked = true;
                    }

                    gridPrintBeamsSaveSettings.Background = saveSettingsBrush;
                }
                else if (actualView.subView == subViews.subViewPrintStepmounts)
                {
                    checkboxPrintviewStepmountsPositionnumbers.IsChecked = gs.stepmounts.positionNumbers;
                    checkboxPrintviewStepmountsStandarddimension.IsChecked = gs.stepmounts.standardDimension;
                    checkboxPrintviewStepmountsUserdimensions.IsChecked = gs.stepmounts.userDimension;
                    textboxStepmountsScale.Text = "1:" + gs.stepmounts.scale.ToString();

                    gridPrintStepmountsSaveSettings.Background = saveSettingsBrush;
                }
                else if (actualView.subView == subViews.subViewPrintPartList)
                {
                    // Each parts list option maps its stored number to one radio button, 0 to 2
                    // for sort and 0 or 1 for the others; any other value leaves that group
                    // unchanged.
                    if (gs.partslist.sort == 0)
                    {
                        radiobuttonPrintviewSort0.IsChecked = true;
                    }
                    else if (gs.partslist.sort == 1)
                    {
                        radiobuttonPrintviewSort1.IsChecked = true;
                    }
                    else if (gs.partslist.sort == 2)
                    {
                        radiobuttonPrintviewSort2.IsChecked = true;
                    }

                    if (gs.partslist.precision == 0)
                    {
                        radiobuttonPrintviewPrecision0.IsChecked = true;
                    }
                    else if (gs.partslist.precision == 1)
                    {
                        radiobuttonPrintviewPrecision1.IsChecked = true;
                    }

                    if (gs.partslist.length == 0)
                    {
                        radiobuttonPrintviewLength0.IsChecked = true;
                    }
                    else if (gs.partslist.length == 1)
                    {
                        radiobuttonPrintviewLength1.IsChecked = true;
                    }

                    if (gs.partslist.cut == 0)
                    {
                        radiobuttonPrintviewCut0.IsChecked = true;
                    }
                    else if (gs.partslist.cut == 1)
                    {
                        radiobuttonPrintviewCut1.IsChecked = true;
                    }

                    gridPrintPartslistSaveSettings.Background = saveSettingsBrush;
                }
                else if (actualView.subView == subViews.subViewPrint3D)
                {
                    // --- steps ---
                    if (gs.threeD.materialSteps == -1)
                    {
                        // A material index of -1 means a plain color: the preview swatch and the
                        // steps_3D layer pen both take gs.threeD.colorSteps. Any other value
                        // indexes the materials list.
                        rectanglePrintview3DTextureSteps.Fill = new SolidColorBrush(ConvertToMediaColor(gs.threeD.colorSteps));
                        vdPrint.ActiveDocument.Layers.FindName("steps_3D").PenColor.SystemColor = gs.threeD.colorSteps;
                    }
                    else
                    {
                        // For a material, the swatch shows the material image, and the vdPrint
                        // document gets the image file added, placed on palette entry 240 with a
                        // 0.01 matrix, and the layer pen switched to that entry.
                        rectanglePrintview3DTextureSteps.Fill = new ImageBrush(materials[gs.threeD.materialSteps].image);

                        // Images.Add creates an image definition from the material path and
                        // AddItem puts it into the document's image collection; both run on every
                        // call while a material is chosen.
                        vdImageDef imageSteps = vdPrint.ActiveDocument.Images.Add(materials[gs.threeD.materialSteps].path);
                        vdPrint.ActiveDocument.Images.AddItem(imageSteps);
                        // Palette entries 240, 241, 242 and 243 hold the steps, beams, stepmounts
                        // and background materials in each document set up here; a layer picks its
                        // material by setting ColorIndex to that entry.
                        vdPrint.ActiveDocument.Palette[240].MaterialImage = imageSteps;

                        VectorDraw.Geometry.Matrix matrixSteps = new VectorDraw.Geometry.Matrix();
                        // The texture matrix scales x and y by 0.01 and leaves z at 1.0; the same
                        // factor is used for every material in this method.
                        matrixSteps.ScaleMatrix(0.01, 0.01, 1.0);
                        vdPrint.ActiveDocument.Palette[240].MaterialMatrix = matrixSteps;

                        vdPrint.ActiveDocument.Layers.FindName("steps_3D").PenColor.ColorIndex = 240;
                        // Only the steps layer pen also receives the matrix itself; the beams and
                        // stepmounts layers take just the color index.
                        vdPrint.ActiveDocument.Layers.FindName("steps_3D").PenColor.MaterialMatrix = matrixSteps;
                    }

                    // --- beams ---
                    if (gs.threeD.materialBeams == -1)
                    {
                        // Beams follow the same color or material choice as steps, using
                        // colorBeams, the beams_3D layer and palette entry 241.
                        rectanglePrintview3DTextureBeams.Fill = new SolidColorBrush(ConvertToMediaColor(gs.threeD.colorBeams));
                        vdPrint.ActiveDocument.Layers.FindName("beams_3D").PenColor.SystemColor = gs.threeD.colorBeams;
                    }
                    else
                    {
                        rectanglePrintview3DTextureBeams.Fill = new ImageBrush(materials[gs.threeD.materialBeams].image);

                        vdImageDef imageBeams = vdPrint.ActiveDocument.Images.Add(materials[gs.threeD.materialBeams].path);
                        vdPrint.ActiveDocument.Images.AddItem(imageBeams);
                        vdPrint.ActiveDocument.Palette[241].MaterialImage = imageBeams;

                        VectorDraw.Geometry.Matrix matrixBeams = new VectorDraw.Geometry.Matrix();
                        matrixBeams.ScaleMatrix(0.01, 0.01, 1.0);
                        vdPrint.ActiveDocument.Palette[241].MaterialMatrix = matrixBeams;

                        vdPrint.ActiveDocument.Layers.FindName("beams_3D").PenColor.ColorIndex = 241;
                    }

                    // --- stepmounts ---
                    if (gs.threeD.materialStepMounts == -1)
                    {
                        // Stepmounts follow the same pattern with colorStepMounts, the
                        // stepmounts_3D layer and palette entry 242.
                        rectanglePrintview3DTextureStepMounts.Fill = new SolidColorBrush(ConvertToMediaColor(gs.threeD.colorStepMounts));
                        vdPrint.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.SystemColor = gs.threeD.colorStepMounts;
                    }
                    else
                    {
                        rectanglePrintview3DTextureStepMounts.Fill = new ImageBrush(materials[gs.threeD.materialStepMounts].image);

                        vdImageDef imageStepMounts = vdPrint.ActiveDocument.Images.Add(materials[gs.threeD.materialStepMounts].path);
                        vdPrint.ActiveDocument.Images.AddItem(imageStepMounts);
                        vdPrint.ActiveDocument.Palette[242].MaterialImage = imageStepMounts;

                        VectorDraw.Geometry.Matrix matrixStepMounts = new VectorDraw.Geometry.Matrix();
                        matrixStepMounts.ScaleMatrix(0.01, 0.01, 1.0);
                        vdPrint.ActiveDocument.Palette[242].MaterialMatrix = matrixStepMounts;

                        vdPrint.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.ColorIndex = 242;
                    }

                    // --- background ---
                    if (gs.threeD.materialBackground == -1)
                    {
                        rectanglePrintview3DTextureBackground.Fill = new SolidColorBrush(ConvertToMediaColor(gs.threeD.colorBackground));

                        // The background color goes to the entity labelled viewport1 in layout1,
                        // found by scanning every entity of that layout and cast to vdViewport;
                        // with no such entity nothing changes.
                        foreach (vdFigure figure in vdPrint.ActiveDocument.LayOuts.FindName("layout1").Entities)
                        {
                            if (figure.Label == "viewport1")
                            {
                                ((vdViewport)figure).BkColorEx = gs.threeD.colorBackground;
                            }
                        }
                    }
                    else
                    {
                        // With a background material the image is placed on palette entry 243
                        // without a matrix, and the viewport still gets colorBackground as its
                        // color.
                        rectanglePrintview3DTextureBackground.Fill = new ImageBrush(materials[gs.threeD.materialBackground].image);

                        vdImageDef imageBackground = vdPrint.ActiveDocument.Images.Add(materials[gs.threeD.materialBackground].path);
                        vdPrint.ActiveDocument.Images.AddItem(imageBackground);
                        vdPrint.ActiveDocument.Palette[243].MaterialImage = imageBackground;

                        foreach (vdFigure figure in vdPrint.ActiveDocument.LayOuts.FindName("layout1").Entities)
                        {
                            if (figure.Label == "viewport1")
                            {
                                ((vdViewport)figure).BkColorEx = gs.threeD.colorBackground;
                            }
                        }
                    }

                    // Render mode 2 overrides any background chosen above with white, so it has to
                    // come after the background block.
                    if (gs.threeD.renderMode == 2)
                    {
                        foreach (vdFigure figure in vdPrint.ActiveDocument.LayOuts.FindName("layout1").Entities)
                        {
                            if (figure.Label == "viewport1")
                            {
                                ((vdViewport)figure).BkColorEx = System.Drawing.Color.White;
                            }
                        }
                    }

                    // --- render mode ---
                    vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.MODEL;

                    // The render mode is set while layout1 is switched to model space, and paper
                    // space is restored right after. Modes 1 and 2 both render as Hide and differ
                    // only in the white background; every value above 2 falls to Wire3d with radio
                    // button 3.
                    if (gs.threeD.renderMode == 0)
                    {
                        radiobuttonPrintview3DRenderMode0.IsChecked = true;
                        vdPrint.ActiveDocument.RenderMode = vdRender.Mode.Render;
                    }
                    else if (gs.threeD.renderMode == 1)
                    {
                        radiobuttonPrintview3DRenderMode1.IsChecked = true;
                        vdPrint.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                    }
                    else if (gs.threeD.renderMode == 2)
                    {
                        radiobuttonPrintview3DRenderMode2.IsChecked = true;
                        vdPrint.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                    }
                    else
                    {
                        radiobuttonPrintview3DRenderMode3.IsChecked = true;
                        vdPrint.ActiveDocument.RenderMode = vdRender.Mode.Wire3d;
                    }

                    vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;

                    // --- visibility ---
                    checkboxPrintview3DSimplified.IsChecked = gs.threeD.showSimplified;

                    // Each show flag checks its box and unfreezes the matching layer; a cleared
                    // flag freezes it, hiding that part in the print 3D preview.
                    if (gs.threeD.showSteps)
                    {
                        checkboxPrintview3DSteps.IsChecked = true;
                        vdPrint.ActiveDocument.Layers.FindName("steps_3D").Frozen = false;
                    }
                    else
                    {
                        checkboxPrintview3DSteps.IsChecked = false;
                        vdPrint.ActiveDocument.Layers.FindName("steps_3D").Frozen = true;
                    }

                    if (gs.threeD.showBeams)
                    {
                        checkboxPrintview3DBeams.IsChecked = true;
                        vdPrint.ActiveDocument.Layers.FindName("beams_3D").Frozen = false;
                    }
                    else
                    {
                        checkboxPrintview3DBeams.IsChecked = false;
                        vdPrint.ActiveDocument.Layers.FindName("beams_3D").Frozen = true;
                    }

                    if (gs.threeD.showStepMounts)
                    {
                        checkboxPrintview3DStepMounts.IsChecked = true;
                        vdPrint.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = false;
                    }
                    else
                    {
                        checkboxPrintview3DStepMounts.IsChecked = false;
                        vdPrint.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = true;
                    }

                    gridPrintview3DSaveSettings.Background = saveSettingsBrush;
                }

                // --- print sets ---
                comboboxPrintSet.Items.Clear();

                // The print set list is rebuilt from gs.printSets on every call before the stored
                // index is selected; an index of -1 leaves nothing selected.
                for (int i = 0; i < gs.printSets.Count; i++)
                {
                    comboboxPrintSet.Items.Add(gs.printSets[i].name);
                }

                comboboxPrintSet.SelectedIndex = gs.actualPrintSet_ix;

                // --- page navigation ---
                buttonPrintViewBack.IsEnabled = actualView.actualDrawing_ix > 0;
                // Back is enabled past the first drawing and forward before the last one. With
                // three drawings and index 0, back is off, forward on and the label reads 1/3.
                // With no drawings forward is off, since 0 < -1 fails, and the label reads 1/0.
                buttonPrintViewForward.IsEnabled = actualView.actualDrawing_ix < det.GetNumberOfDrawings() - 1;

                labelPageNumber.Content = (actualView.actualDrawing_ix + 1).ToString() + "/" + det.GetNumberOfDrawings().ToString();

                // Zoom-all fits the print document in the same way as the construction drawing:
                // extents, a 1.05 zoom scale, then a redraw.
                if (togglebuttonPrintViewZoomAll.IsChecked == true)
                {
                    vdPrint.ActiveDocument.ActiveLayOut.ZoomExtents();
                    vdPrint.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
                    vdPrint.ActiveDocument.Redraw(true);
                }
            }
            else if (actualView.mainView == mainViews.ExportView)
            {
                // The export view shows the export panel with the same 52 and 15 margin and only
                // tab 14.
                gridPrint.Visibility = Visibility.Hidden;
                gridExport.Visibility = Visibility.Visible;
                gridExport.Margin = new Thickness(0, 52, 15, 0);

                TabItem0.Visibility = Visibility.Collapsed;
                TabItem1.Visibility = Visibility.Collapsed;
                TabItem2.Visibility = Visibility.Collapsed;
                TabItem3.Visibility = Visibility.Collapsed;
                TabItem4.Visibility = Visibility.Collapsed;
                TabItem5.Visibility = Visibility.Collapsed;
                TabItem6.Visibility = Visibility.Collapsed;
                TabItem7.Visibility = Visibility.Collapsed;
                TabItem8.Visibility = Visibility.Collapsed;
                TabItem9.Visibility = Visibility.Collapsed;
                TabItem10.Visibility = Visibility.Collapsed;
                TabItem11.Visibility = Visibility.Collapsed;
                TabItem12.Visibility = Visibility.Collapsed;
                TabItem13.Visibility = Visibility.Collapsed;
                TabItem14.Visibility = Visibility.Visible;
                TabItem15.Visibility = Visibility.Collapsed;

                // The CAD export check boxes are read straight from gs.CAD2D and gs.CAD3D on every
                // call.
                checkboxExportviewCAD2DFloorplan.IsChecked = gs.CAD2D.floorplan;
                checkboxExportviewCAD2DSteps.IsChecked = gs.CAD2D.steps;
                checkboxExportviewCAD2DStepmounts.IsChecked = gs.CAD2D.stepmounts;
                checkboxExportviewCAD2DBeams.IsChecked = gs.CAD2D.beams;
                checkboxExportviewCAD2DSinglefiles.IsChecked = gs.CAD2D.singleFiles;
                checkboxExportviewCAD2DNoblocks.IsChecked = gs.CAD2D.noBlocks;
                checkboxExportviewCAD2DDimension.IsChecked = gs.CAD2D.dimension;
                checkboxExportviewCAD3DSimplified.IsChecked = gs.CAD3D.simplified;
                // As in the print view, both single stringer check boxes are set from the stair so
                // print and export agree.
                checkBoxSingleStringersExport.IsChecked = tcs.GetStair(-1).singleStringersExport;
                checkBoxSingleStringersPrint.IsChecked = tcs.GetStair(-1).singleStringersPrint;

                if (togglebuttonExportViewZoomAll.IsChecked == true)
                {
                    vdExport.ActiveDocument.ActiveLayOut.ZoomExtents();
                    vdExport.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
                    vdExport.ActiveDocument.Redraw(true);
                }

                gridExportSaveSettings.Background = saveSettingsBrush;
            }
            else if (actualView.mainView == mainViews.ThreeDView)
            {
                // The 3D view hides the print and export panels and shows only tab 15.
                gridPrint.Visibility = Visibility.Hidden;
                gridExport.Visibility = Visibility.Hidden;

                TabItem0.Visibility = Visibility.Collapsed;
                TabItem1.Visibility = Visibility.Collapsed;
                TabItem2.Visibility = Visibility.Collapsed;
                TabItem3.Visibility = Visibility.Collapsed;
                TabItem4.Visibility = Visibility.Collapsed;
                TabItem5.Visibility = Visibility.Collapsed;
                TabItem6.Visibility = Visibility.Collapsed;
                TabItem7.Visibility = Visibility.Collapsed;
                TabItem8.Visibility = Visibility.Collapsed;
                TabItem9.Visibility = Visibility.Collapsed;
                TabItem10.Visibility = Visibility.Collapsed;
                TabItem11.Visibility = Visibility.Collapsed;
                TabItem12.Visibility = Visibility.Collapsed;
                TabItem13.Visibility = Visibility.Collapsed;
                TabItem14.Visibility = Visibility.Collapsed;
                TabItem15.Visibility = Visibility.Visible;

                // --- steps ---
                if (gs.ThreeD.materialSteps == -1)
                {
                    // The 3D view reads gs.ThreeD, a separate settings member from the gs.threeD
                    // used by the print preview, so the two can hold different colors, materials
                    // and modes.
                    rectangle3DTextureSteps.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorSteps));
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.SystemColor = gs.ThreeD.colorSteps;
                }
                else
                {
                    // With a material, vd3D gets the image on palette entry 240 with the 0.01
                    // matrix, and the steps layer takes both the entry and the matrix, as in the
                    // print preview.
                    rectangle3DTextureSteps.Fill = new ImageBrush(materials[gs.ThreeD.materialSteps].image);

                    vdImageDef imageSteps = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialSteps].path);
                    vd3D.ActiveDocument.Images.AddItem(imageSteps);
                    vd3D.ActiveDocument.Palette[240].MaterialImage = imageSteps;

                    VectorDraw.Geometry.Matrix matrixSteps = new VectorDraw.Geometry.Matrix();
                    matrixSteps.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[240].MaterialMatrix = matrixSteps;

                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.ColorIndex = 240;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.MaterialMatrix = matrixSteps;
                }

                // --- beams ---
                if (gs.ThreeD.materialBeams == -1)
                {
                    rectangle3DTextureBeams.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorBeams));
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.SystemColor = gs.ThreeD.colorBeams;
                }
                else
                {
                    rectangle3DTextureBeams.Fill = new ImageBrush(materials[gs.ThreeD.materialBeams].image);

                    vdImageDef imageBeams = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBeams].path);
                    vd3D.ActiveDocument.Images.AddItem(imageBeams);
                    vd3D.ActiveDocument.Palette[241].MaterialImage = imageBeams;

                    VectorDraw.Geometry.Matrix matrixBeams = new VectorDraw.Geometry.Matrix();
                    matrixBeams.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[241].MaterialMatrix = matrixBeams;

                    vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.ColorIndex = 241;
                }

                // --- stepmounts ---
                if (gs.ThreeD.materialStepMounts == -1)
                {
                    rectangle3DTextureStepMounts.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorStepMounts));
                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.SystemColor = gs.ThreeD.colorStepMounts;
                }
                else
                {
                    rectangle3DTextureStepMounts.Fill = new ImageBrush(materials[gs.ThreeD.materialStepMounts].image);

                    vdImageDef imageStepMounts = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialStepMounts].path);
                    vd3D.ActiveDocument.Images.AddItem(imageStepMounts);
                    vd3D.ActiveDocument.Palette[242].MaterialImage = imageStepMounts;

                    VectorDraw.Geometry.Matrix matrixStepMounts = new VectorDraw.Geometry.Matrix();
                    matrixStepMounts.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[242].MaterialMatrix = matrixStepMounts;

                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.ColorIndex = 242;
                }

                // --- background ---
                if (gs.ThreeD.materialBackground == -1)
                {
                    rectangle3DTextureBackground.Fill = new SolidColorBrush(ConvertToMediaColor(gs.ThreeD.colorBackground));
                    // In the 3D view the background goes straight to the active layout's
                    // BkColorEx, not to a viewport entity.
                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
                }
                else
                {
                    // With a background material the image goes to palette entry 243 with the 0.01
                    // matrix, while the layout background is still set from colorBackground.
                    rectangle3DTextureBackground.Fill = new ImageBrush(materials[gs.ThreeD.materialBackground].image);

                    vdImageDef imageBackground = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBackground].path);
                    vd3D.ActiveDocument.Images.AddItem(imageBackground);
                    vd3D.ActiveDocument.Palette[243].MaterialImage = imageBackground;

                    VectorDraw.Geometry.Matrix matrixBackground = new VectorDraw.Geometry.Matrix();
                    matrixBackground.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[243].MaterialMatrix = matrixBackground;

                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
                }

                // Render mode 2 again forces a white background after the background block.
                if (gs.ThreeD.renderMode == 2)
                {
                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
                }

                // --- render mode ---
                if (gs.ThreeD.renderMode == 0)
                {
                    // Same mapping as the print preview: 0 Render, 1 and 2 Hide, anything else
                    // Wire3d; no space mode switch is made for vd3D.
                    radiobutton3DRenderMode0.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Render;
                }
                else if (gs.ThreeD.renderMode == 1)
                {
                    radiobutton3DRenderMode1.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                }
                else if (gs.ThreeD.renderMode == 2)
                {
                    radiobutton3DRenderMode2.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                }
                else
                {
                    radiobutton3DRenderMode3.IsChecked = true;
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Wire3d;
                }

                // --- visibility ---
                checkbox3DSimplified.IsChecked = gs.ThreeD.showSimplified;

                // The show flags check the 3D view's boxes and freeze or unfreeze the matching
                // vd3D layers.
                if (gs.ThreeD.showSteps)
                {
                    checkbox3DSteps.IsChecked = true;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = false;
                }
                else
                {
                    checkbox3DSteps.IsChecked = false;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = true;
                }

                if (gs.ThreeD.showBeams)
                {
                    checkbox3DBeams.IsChecked = true;
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = false;
                }
                else
                {
                    checkbox3DBeams.IsChecked = false;
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = true;
                }

                if (gs.ThreeD.showStepMounts)
                {
                    checkbox3DStepMounts.IsChecked = true;
                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = false;
                }
                else
                {
                    checkbox3DStepMounts.IsChecked = false;
                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").Frozen = true;
                }

                grid3DSaveSettings.Background = saveSettingsBrush;
            }

            // The data grids and the tree view are organised for every main view, after the
            // view-specific controls are set.
            OrganizeDataGrid();
            OrganizeDataGrid2();
            OrganizeTreeView();

            // --- undo / redo ---
            buttonUndo.IsEnabled = tcs.GetUndoRedoStackCount() > 0;
            // Undo is enabled whenever the undo/redo stack holds an entry; redo only while the
            // current index is below the stack count. For example, 4 entries with index 4 allow
            // undo but not redo, and index 2 allows both.
            buttonRedo.IsEnabled = tcs.GetUndoRedoStackActual_ix() < tcs.GetUndoRedoStackCount();

            // --- keep the 3D document up to date ---
            if (actualView.mainView != mainViews.ThreeDView)
            {
                // Outside the 3D view the vd3D document is still brought in line with gs.ThreeD,
                // so its materials, background, render mode and steps and beams layers follow the
                // settings while another view is shown. This block sets the second set of check
                // boxes and combobox3DRenderMode instead of the 3D view's radio buttons, and does
                // not freeze or unfreeze the stepmounts layer.
                if (gs.ThreeD.materialSteps == -1)
                {
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.SystemColor = gs.ThreeD.colorSteps;
                }
                else
                {
                    vdImageDef imageSteps = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialSteps].path);
                    vd3D.ActiveDocument.Images.AddItem(imageSteps);
                    vd3D.ActiveDocument.Palette[240].MaterialImage = imageSteps;

                    VectorDraw.Geometry.Matrix matrixSteps = new VectorDraw.Geometry.Matrix();
                    matrixSteps.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[240].MaterialMatrix = matrixSteps;

                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.ColorIndex = 240;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").PenColor.MaterialMatrix = matrixSteps;
                }

                if (gs.ThreeD.materialBeams == -1)
                {
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.SystemColor = gs.ThreeD.colorBeams;
                }
                else
                {
                    vdImageDef imageBeams = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBeams].path);
                    vd3D.ActiveDocument.Images.AddItem(imageBeams);
                    vd3D.ActiveDocument.Palette[241].MaterialImage = imageBeams;

                    VectorDraw.Geometry.Matrix matrixBeams = new VectorDraw.Geometry.Matrix();
                    matrixBeams.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[241].MaterialMatrix = matrixBeams;

                    vd3D.ActiveDocument.Layers.FindName("beams_3D").PenColor.ColorIndex = 241;
                }

                if (gs.ThreeD.materialStepMounts == -1)
                {
                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.SystemColor = gs.ThreeD.colorStepMounts;
                }
                else
                {
                    vdImageDef imageStepMounts = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialStepMounts].path);
                    vd3D.ActiveDocument.Images.AddItem(imageStepMounts);
                    vd3D.ActiveDocument.Palette[242].MaterialImage = imageStepMounts;

                    VectorDraw.Geometry.Matrix matrixStepMounts = new VectorDraw.Geometry.Matrix();
                    matrixStepMounts.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[242].MaterialMatrix = matrixStepMounts;

                    vd3D.ActiveDocument.Layers.FindName("stepmounts_3D").PenColor.ColorIndex = 242;
                }

                if (gs.ThreeD.materialBackground == -1)
                {
                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
                }
                else
                {
                    vdImageDef imageBackground = vd3D.ActiveDocument.Images.Add(materials[gs.ThreeD.materialBackground].path);
                    vd3D.ActiveDocument.Images.AddItem(imageBackground);
                    vd3D.ActiveDocument.Palette[243].MaterialImage = imageBackground;

                    VectorDraw.Geometry.Matrix matrixBackground = new VectorDraw.Geometry.Matrix();
                    matrixBackground.ScaleMatrix(0.01, 0.01, 1.0);
                    vd3D.ActiveDocument.Palette[243].MaterialMatrix = matrixBackground;

                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = gs.ThreeD.colorBackground;
                }

                if (gs.ThreeD.renderMode == 2)
                {
                    vd3D.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
                }

                // combobox3DRenderMode takes renderMode directly as its index, so its items follow
                // the order of the render mode values.
                combobox3DRenderMode.SelectedIndex = gs.ThreeD.renderMode;

                if (gs.ThreeD.renderMode == 0)
                {
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Render;
                }
                else if (gs.ThreeD.renderMode == 1)
                {
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                }
                else if (gs.ThreeD.renderMode == 2)
                {
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Hide;
                }
                else
                {
                    vd3D.ActiveDocument.RenderMode = vdRender.Mode.Wire3d;
                }

                // The second steps and beams check boxes mirror the show flags together with the
                // frozen state of their layers.
                if (gs.ThreeD.showSteps)
                {
                    checkbox3DSteps2.IsChecked = true;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = false;
                }
                else
                {
                    checkbox3DSteps2.IsChecked = false;
                    vd3D.ActiveDocument.Layers.FindName("steps_3D").Frozen = true;
                }

                if (gs.ThreeD.showBeams)
                {
                    checkbox3DBeams2.IsChecked = true;
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = false;
                }
                else
                {
                    checkbox3DBeams2.IsChecked = false;
                    vd3D.ActiveDocument.Layers.FindName("beams_3D").Frozen = true;
                }
            }

            // onInit is lowered before the toggle resets, so the Checked and Unchecked events they
            // raise run with it false.
            onInit = false;

            // --- reset toggle buttons of inactive modify modes ---
            if (modifyMode != modifyModes.mmRotateCornerStep)
            {
                // Each modify toggle is unchecked unless modifyMode equals its mode exactly; the
                // toggle of the active mode is left as it is, not checked here.
                toggleButtonRotateCornerStep.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmRotateSingleStep)
            {
                toggleButtonRotateSingleStep.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmCornerStepToFirstLast)
            {
                toggleButtonCornerToFirstLast.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmCornerStepBackToCorner)
            {
                toggleButtonCornerToCorner.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmCornerStepToHalfTurn)
            {
                toggleButtonCornerToHalfTurn.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmEqualSteps)
            {
                toggleButtonEqualStepWidths.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmModifyColumn)
            {
                modifyColumns.IsChecked = false;
            }
            if (modifyMode != modifyModes.mmSwitchColumnPosition)
            {
                switchColumnPosition.IsChecked = false;
            }

            // --- activate mouse objects for the actual modify mode ---
            if (modifyMode.HasFlag(modifyModes.mmCornerTriangle) || modifyMode.HasFlag(modifyModes.mmCornerRectangle) || modifyMode.HasFlag(modifyModes.mmCornerArc))
            {
                // The first mode flag that matches decides which mouse objects are active, and
                // later branches are skipped even when modifyMode holds more flags. In the corner
                // modes only dimension objects can be active, and only on segments of type 1 whose
                // landing type is below 2: landing type 1 passes, landing type 2 does not. All
                // other objects are switched off.
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == MouseObject.mouseType.mmcDimension)
                    {
                        con.d.mouseObjects[i].active = tcs.GetSegmentType(con.d.mouseObjects[i].seg) == 1 && tcs.GetSegmentLandingType(con.d.mouseObjects[i].seg) < 2;
                    }
                    else
                    {
                        con.d.mouseObjects[i].active = false;
                    }
                }
            }
            else if (modifyMode.HasFlag(modifyModes.mmSelectStraightSegment))
            {
                // Selecting a straight segment activates only dimension objects on segments of
                // type 0 with landing type 0; all others are switched off.
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == MouseObject.mouseType.mmcDimension)
                    {
                        con.d.mouseObjects[i].active = tcs.GetSegmentType(con.d.mouseObjects[i].seg) == 0 && tcs.GetSegmentLandingType(con.d.mouseObjects[i].seg) == 0;
                    }
                    else
                    {
                        con.d.mouseObjects[i].active = false;
                    }
                }
            }
            else if (modifyMode.HasFlag(modifyModes.mmSelectAnySegment))
            {
                // Selecting any segment activates dimension objects on every segment whose landing
                // type is 0, whatever the segment type; all others are switched off.
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == MouseObject.mouseType.mmcDimension)
                    {
                        con.d.mouseObjects[i].active = tcs.GetSegmentLandingType(con.d.mouseObjects[i].seg) == 0;
                    }
                    else
                    {
                        con.d.mouseObjects[i].active = false;
                    }
                }
            }
            else if (modifyMode.HasFlag(modifyModes.mmBeamCorner))
            {
                // In the beam corner mode exactly the corner connection objects are active and
                // every other object is switched off.
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    con.d.mouseObjects[i].active = con.d.mouseObjects[i].type == MouseObject.mouseType.mmcCornerConnection;
                }
            }
            else if (!modifyMode.HasFlag(modifyModes.mmRotateSingleStep))
            {
                // Rotating a single step leaves every mouse object as it was. The remaining modes
                // test objects whose type has flag 32 against a stair query using their flight and
                // segment; those that fail are deactivated and their figure in the construction
                // drawing is made invisible and invalidated, while objects without flag 32 are
                // only deactivated and their figures stay visible.
                if (modifyMode.HasFlag(modifyModes.mmRotateCornerStep))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        if (con.d.mouseObjects[i].type.HasFlag((MouseObject.mouseType)32))
                        {
                            int seg = con.d.mouseObjects[i].seg;
                            int fli = con.d.mouseObjects[i].fli;

                            // Rotating a corner step is offered only where the segment's corner
                            // step is neither the first nor the last.
                            if (!tcs.IsSegementsCornerStepFirstOrLast(fli, seg, -1))
                            {
                                con.d.mouseObjects[i].active = true;
                            }
                            else
                            {
                                con.d.mouseObjects[i].active = false;

                                // Each mouse object that reaches this lookup must have a figure
                                // with its ID in the active layout of vd, since the result is used
                                // directly.
                                vdFigure figure = vd.ActiveDocument.ActiveLayOut.Entities.FindFromId(con.d.mouseObjects[i].ID);
                                figure.visibility = vdFigure.VisibilityEnum.Invisible;
                                figure.Invalidate();
                            }
                        }
                        else
                        {
                            con.d.mouseObjects[i].active = false;
                        }
                    }
                }
                else if (modifyMode.HasFlag(modifyModes.mmCornerStepToFirstLast))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        if (con.d.mouseObjects[i].type.HasFlag((MouseObject.mouseType)32))
                        {
                            int seg = con.d.mouseObjects[i].seg;
                            int fli = con.d.mouseObjects[i].fli;

                            // Moving a corner step to the first or last position is offered only
                            // on the first or last segment of its flight.
                            if (tcs.IsSegementFirstOfFlight(fli, seg, -1) || tcs.IsSegementLastOfFlight(fli, seg, -1))
                            {
                                con.d.mouseObjects[i].active = true;
                            }
                            else
                            {
                                con.d.mouseObjects[i].active = false;

                                vdFigure figure = vd.ActiveDocument.ActiveLayOut.Entities.FindFromId(con.d.mouseObjects[i].ID);
                                figure.visibility = vdFigure.VisibilityEnum.Invisible;
                                figure.Invalidate();
                            }
                        }
                        else
                        {
                            con.d.mouseObjects[i].active = false;
                        }
                    }
                }
                else if (modifyMode.HasFlag(modifyModes.mmCornerStepToHalfTurn))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        if (con.d.mouseObjects[i].type.HasFlag((MouseObject.mouseType)32))
                        {
                            int seg = con.d.mouseObjects[i].seg;
                            int fli = con.d.mouseObjects[i].fli;

                            // The half-turn move is offered only on segments tcs reports as
                            // candidates for it.
                            if (tcs.IsSegementCandidateForHalfTurned(fli, seg, -1))
                            {
                                con.d.mouseObjects[i].active = true;
                            }
                            else
                            {
                                con.d.mouseObjects[i].active = false;

                                vdFigure figure = vd.ActiveDocument.ActiveLayOut.Entities.FindFromId(con.d.mouseObjects[i].ID);
                                figure.visibility = vdFigure.VisibilityEnum.Invisible;
                                figure.Invalidate();
                            }
                        }
                        else
                        {
                            con.d.mouseObjects[i].active = false;
                        }
                    }
                }
                else if (modifyMode.HasFlag(modifyModes.mmCornerStepBackToCorner))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        if (con.d.mouseObjects[i].type.HasFlag((MouseObject.mouseType)32))
                        {
                            int seg = con.d.mouseObjects[i].seg;
                            int fli = con.d.mouseObjects[i].fli;

                            // Moving a corner step back is offered only where that corner step has
                            // been modified.
                            if (tcs.IsSegementsCornerStepModified(fli, seg, -1))
                            {
                                con.d.mouseObjects[i].active = true;
                            }
                            else
                            {
                                con.d.mouseObjects[i].active = false;

                                vdFigure figure = vd.ActiveDocument.ActiveLayOut.Entities.FindFromId(con.d.mouseObjects[i].ID);
                                figure.visibility = vdFigure.VisibilityEnum.Invisible;
                                figure.Invalidate();
                            }
                        }
                        else
                        {
                            con.d.mouseObjects[i].active = false;
                        }
                    }
                }
                else if (modifyMode.HasFlag(modifyModes.mmEqualSteps))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        // Equal steps hides every non-matching figure: only objects whose type is
                        // exactly 64 are active, and every other object is deactivated and made
                        // invisible, whatever its type.
                        if (con.d.mouseObjects[i].type == (MouseObject.mouseType)64)
                        {
                            con.d.mouseObjects[i].active = true;
                        }
                        else
                        {
                            con.d.mouseObjects[i].active = false;

                            vdFigure figure = vd.ActiveDocument.ActiveLayOut.Entities.FindFromId(con.d.mouseObjects[i].ID);
                            figure.visibility = vdFigure.VisibilityEnum.Invisible;
                            figure.Invalidate();
                        }
                    }
                }
                else if (modifyMode.HasFlag(modifyModes.mmSupportLanding))
                {
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        // Landing support only switches the two connection material and profile
                        // objects on and never switches anything off, so other objects keep the
                        // state from earlier calls.
                        if (con.d.mouseObjects[i].type == MouseObject.mouseType.mmcChangeStairConnectionMaterialAndProfile || con.d.mouseObjects[i].type == MouseObject.mouseType.mmcChangeLandingConnectionMaterialAndProfile)
                        {
                            con.d.mouseObjects[i].active = true;
                        }
                    }
                }
                else
                {
                    // With no special mode, corner handles (type 32) and, outside the step support
                    // mode, step handles (type 64) are switched off. Other objects keep their state.
                    for (int i = 0; i < con.d.mouseObjects.Count; i++)
                    {
                        if ((con.d.mouseObjects[i].type == (MouseObject.mouseType)64 && modifyMode != modifyModes.mmSupportStep) || con.d.mouseObjects[i].type == (MouseObject.mouseType)32)
                        {
                            con.d.mouseObjects[i].active = false;
                        }
                    }
                }
            }

            // con_ix 0 or 2 clears the column check box; other values leave it as it is.
            if (tcs.GetStair(-1).dimensions.con_ix == 0 || tcs.GetStair(-1).dimensions.con_ix == 2)
            {
                activateColumns.IsChecked = false;
            }

            // The unfolded and single stringer options for print and export are enabled only for
            // con_ix 2 and 3 and disabled for every other value.
            if (tcs.GetStair(-1).dimensions.con_ix == 2 || tcs.GetStair(-1).dimensions.con_ix == 3)
            {
                checkBoxUnfoldedStringersExport.IsEnabled = true;
                checkBoxSingleStringersExport.IsEnabled = true;
                checkBoxUnfoldedStringersPrint.IsEnabled = true;
                checkBoxSingleStringersPrint.IsEnabled = true;
            }
            else
            {
                checkBoxUnfoldedStringersExport.IsEnabled = false;
                checkBoxSingleStringersExport.IsEnabled = false;
                checkBoxUnfoldedStringersPrint.IsEnabled = false;
                checkBoxSingleStringersPrint.IsEnabled = false;
            }

            // Off the construction type sub view, the connection support and column toggles are
            // unchecked. Each is only written when it is checked, so a false or null state is left
            // alone and raises no extra change.
            if (actualView.subView != subViews.subViewConConstructionType)
            {
                if (connectionLandingSupport.IsChecked == true)
                {
                    connectionLandingSupport.IsChecked = false;
                }
                if (connectionStairSupport.IsChecked == true)
                {
                    connectionStairSupport.IsChecked = false;
                }
                if (deleteConnectionSupport.IsChecked == true)
                {
                    deleteConnectionSupport.IsChecked = false;
                }
                if (editConnectionSupport.IsChecked == true)
                {
                    editConnectionSupport.IsChecked = false;
                }
                if (modifyColumns.IsChecked == true)
                {
                    modifyColumns.IsChecked = false;
                }
                if (switchColumnPosition.IsChecked == true)
                {
                    switchColumnPosition.IsChecked = false;
                }
            }

            if (protectionReadOnly)
            {
                // Under read-only protection, mouse objects whose type is exactly 1 are switched
                // off after the mode handling above, overriding whatever that set.
                for (int i = 0; i < con.d.mouseObjects.Count; i++)
                {
                    if (con.d.mouseObjects[i].type == (MouseObject.mouseType)1)
                    {
                        con.d.mouseObjects[i].active = false;
                    }
                }
            }

            // --- messages ---
            Brush foreground = Brushes.Black;

            // Every queued message is appended to textblockInfo, which is not cleared here, so
            // earlier text stays above it. GetMessage receives foreground by ref, and its value is
            // then applied to the inline just added, found with Last().
            for (int i = 0; i < tcs.GetMessagesCount(); i++)
            {
                textblockInfo.Inlines.Add(tcs.GetMessage(ref foreground, i));
                textblockInfo.Inlines.Last().Foreground = foreground;
                // Two line breaks follow each message, leaving an empty line between entries.
                textblockInfo.Inlines.Add(new LineBreak());
                textblockInfo.Inlines.Add(new LineBreak());
            }

            // The panel is scrolled to the newest text and the queue in tcs is emptied, so the
            // same messages are not added again on the next call.
            scrollviewerInfo.ScrollToBottom();
            tcs.DeleteMessages();

            // UpgradeTimer is called only while both editing time labels still have no content.
            if (lastEditingTimeText.Content == null && totalEditingTimeText.Content == null)
            {
                UpgradeTimer();
            }
        }
    }
}
