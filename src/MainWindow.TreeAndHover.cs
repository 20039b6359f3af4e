/*
 * Builds the project tree and the flights grid from the stair data in tcs, and handles wheel, move
 * and click events from the drawing views. The tree lists stairs from the highest index down. Each
 * stair sits between level markers, and its flights are listed beneath it with their key measures.
 * Selecting a stair in the tree switches tcs to that stair by name and redraws the layout.
 * Hovering the main or right view paints the figure under the cursor red and keeps it in the
 * shared field last; a later move restores its colours from the matching mouseObject. The vd_ix
 * argument chooses which list of mouseObjects is searched.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region Variable

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion
        #region Treeview

        //#############################################################################################################################

        private void OrganizeTreeView()
        {
            // The tree is rebuilt from scratch: a project root, then for each stair its top level
            // marker, the stair with its flights, and its start level marker. With zero stairs the
            // loop does not run and only the root is added.
            int stairsCount = tcs.GetStairsCount();

            // Sign prefix for a level marker. It is set afresh before each use.
            string vorzeichen;

            // Starts as a detached placeholder so the selection at the end always has an object to
            // set, even when no stair index equals actualStairIndex; selecting a detached item
            // changes nothing in the tree.
            TreeViewItem selectedStairItem = new TreeViewItem();
            TreeViewItem projectItem = new TreeViewItem();

            // Clearing first makes repeated calls replace the tree rather than append a second
            // copy.
            treeviewProject.Items.Clear();

            projectItem.Header = tcs.GetProjectData().projectname;
            treeviewProject.Items.Add(projectItem);

            // Walks from the last stair to the first so higher indices appear nearer the top; with
            // 3 stairs the order is 2, 1, 0.
            for (int i = stairsCount - 1; i >= 0; i--)
            {
                TreeViewItem stairItem, startLevelItem;
                // The topmost stair (or a lone stair) always gets a top marker. A lower stair gets
                // one only if its top level differs from the next stair's start level, because
                // that start marker was already added just above and would show the same value
                // twice.
                if (stairsCount > 1 && i < stairsCount - 1)
                {
                    // Top level is start z plus gh. Example: stair 0 starts at 0 with gh 2800 and
                    // stair 1 starts at 2800, so stair 0's top equals stair 1's start and only one
                    // +2800 marker separates them.
                    if (tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh != tcs.GetStairData(i + 1).startPoint.z)
                    {
                        if (tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh < 0)
                        { vorzeichen = "-"; }
                        else { vorzeichen = "+"; }
                        // F0 rounds to a whole number, so a level of 2800.4 shows as +2800; the
                        // marker gets the "Kote" icon resource.
                        TreeViewItem topLevelItem = CreateTreeViewItem(vorzeichen + string.Format("{0:F0}", tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh), "Kote");
                        // Markers cannot be clicked, which keeps the selection handler from
                        // receiving an item whose header is a panel instead of a stair name.
                        topLevelItem.IsHitTestVisible = false;
                        projectItem.Items.Add(topLevelItem);
                    }
                }
                else
                {
                    // Branch for the topmost stair: its top marker is added unconditionally, with
                    // the same sign rule as above, where zero gets "+".
                    if (tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh < 0)
                    { vorzeichen = "-"; }
                    else { vorzeichen = "+"; }
                    TreeViewItem topLevelItem = CreateTreeViewItem(vorzeichen + string.Format("{0:F0}", tcs.GetStairData(i).startPoint.z + tcs.GetStairDimensions(i).gh), "Kote");
                    topLevelItem.IsHitTestVisible = false;
                    projectItem.Items.Add(topLevelItem);
                }

                stairItem = new TreeViewItem();
                // The header is the plain stair name string; the selection handler reads it back
                // with ToString and passes it to ChangeToAnotherStair, so the name is what
                // identifies the stair.
                stairItem.Header = tcs.GetStairData(i).stairName;
                projectItem.Items.Add(stairItem);
                // Remember the item for the current stair so it can be selected once the whole
                // tree exists.
                if (i == tcs.actualStairIndex) { selectedStairItem = stairItem; }

                // One child per flight of stair i. The flight and each measure below it are not
                // hit-testable, so within a stair only the stair item itself can be selected.
                for (int j = 0; j < tcs.GetStairSectionsCount(i); j++)
                {
                    TreeViewItem flightItem = new TreeViewItem();
                    // Header is a localized label followed by the 1-based flight number, so index
                    // 0 shows as 1.
                    flightItem.Header = global::lorlarel.Properties.Resources.loc00009 + " " + Convert.ToString(j + 1);
                    stairItem.Items.Add(flightItem);
                    flightItem.IsHitTestVisible = false;

                    TreeViewItem riseItem = new TreeViewItem();
                    // Rise and going are shown with one decimal place.
                    riseItem.Header = global::lorlarel.Properties.Resources.loc00010 + ":   " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).rise);
                    flightItem.Items.Add(riseItem);
                    riseItem.IsHitTestVisible = false;

                    TreeViewItem goingItem = new TreeViewItem();
                    goingItem.Header = global::lorlarel.Properties.Resources.loc00011 + ":   " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).going);
                    flightItem.Items.Add(goingItem);
                    goingItem.IsHitTestVisible = false;

                    TreeViewItem strideItem = new TreeViewItem();
                    // Stride is shown with one decimal, followed by qote rounded to a whole number
                    // and the fixed, non-localized suffix "% von 630".
                    strideItem.Header = global::lorlarel.Properties.Resources.loc00012 + ": " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).stride) + " (" + string.Format("{0:F0}", tcs.GetStairFlightDimensions(i, j).qote) + "% von 630)";
                    flightItem.Items.Add(strideItem);
                    strideItem.IsHitTestVisible = false;

                    TreeViewItem pitchItem = new TreeViewItem();
                    pitchItem.Header = global::lorlarel.Properties.Resources.loc00108 + ": " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).pitch) + "°";
                    flightItem.Items.Add(pitchItem);
                    pitchItem.IsHitTestVisible = false;

                    TreeViewItem secureItem = new TreeViewItem();
                    // The percentage measures closeness to 460 and falls off the same on both
                    // sides: secure 414 gives 100/460*414 = 90, |90 - 100| = 10, so 90%; secure
                    // 506 gives 110 and also 90%.
                    secureItem.Header = global::lorlarel.Properties.Resources.loc00109 + ": " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).secure) + " (" + string.Format("{0:F0}", (100 - Math.Abs((100 / 460.0) * tcs.GetStairFlightDimensions(i, j).secure - 100))) + "% von 460)";
                    flightItem.Items.Add(secureItem);
                    secureItem.IsHitTestVisible = false;

                    TreeViewItem comfortItem = new TreeViewItem();
                    // Same closeness formula with 120 as the reference: comfort 132 gives 110, so
                    // 90%. At 240 the result is 0%, and beyond that it turns negative.
                    comfortItem.Header = global::lorlarel.Properties.Resources.loc00110 + ": " + string.Format("{0:F1}", tcs.GetStairFlightDimensions(i, j).comfort) + " (" + string.Format("{0:F0}", (100 - Math.Abs((100 / 120.0) * tcs.GetStairFlightDimensions(i, j).comfort - 100))) + "% von 120)";
                    flightItem.Items.Add(comfortItem);
                    comfortItem.IsHitTestVisible = false;
                }

                // Unlike the top marker, a start level of exactly zero gets "±" instead of "+".
                if (tcs.GetStairData(i).startPoint.z < 0)
                { vorzeichen = "-"; }
                else if (tcs.GetStairData(i).startPoint.z == 0) { vorzeichen = "±"; }
                else { vorzeichen = "+"; }
                // Added after the flights, so in the tree each stair is followed by its own start
                // level.
                startLevelItem = CreateTreeViewItem(vorzeichen + string.Format("{0:F0}", tcs.GetStairData(i).startPoint.z), "Kote");
                startLevelItem.IsHitTestVisible = false;
                projectItem.Items.Add(startLevelItem);
            }

            // Expands every level so all stairs, flights and measures are visible at once.
            projectItem.ExpandSubtree();

            // Setting IsSelected raises SelectedItemChanged, which switches the stair and redraws
            // unless onInit is set.
            selectedStairItem.IsSelected = true;
        }

        /// <summary>
        /// Returns an item whose header is a horizontal panel with a 16-pixel icon taken from the
        /// named resource, followed by the text. With a null iconName only the text is added.
        /// </summary>
        private TreeViewItem CreateTreeViewItem(string header, string iconName)
        {
            TreeViewItem tvi = new TreeViewItem();
            StackPanel stackPanel = new StackPanel();

            if (iconName != null)
            {
                stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                // The resource object is cast to a System.Drawing.Icon. A named resource of
                // another type would throw here.
                System.Drawing.Icon icon = (System.Drawing.Icon)global::lorlarel.Properties.Resources.ResourceManager.GetObject(iconName);

                // The Icon is written to a stream so WPF's IconBitmapDecoder can read it from its
                // start. BitmapCacheOption.OnLoad makes the decoder read the data when it is
                // constructed.
                MemoryStream iconStream = new MemoryStream();
                icon.Save(iconStream);
                iconStream.Position = 0;
                IconBitmapDecoder decoder = new IconBitmapDecoder(iconStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                // Only the height is fixed; with the Image's default uniform stretch the width
                // follows the icon's aspect ratio.
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Height = 16;
                // An icon file can hold several images; the first decoded frame is used and scaled
                // to the 16-pixel height.
                image.Source = decoder.Frames[0];
                stackPanel.Children.Add(image);
            }

            // Two leading spaces separate the text from the icon.
            stackPanel.Children.Add(new TextBlock(new Run("  " + header)));
            tvi.Header = stackPanel;

            return tvi;
        }

        #region TreeviewEvents

        //#############################################################################################################################

        private void treeviewProject_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Ignored while onInit is set, so selection changes made during initialization do not
            // trigger stair switching and redraws.
            if (onInit) { return; }
            TreeViewItem tvi = treeviewProject.SelectedItem as TreeViewItem;
            // Nothing selected, or a selected object that is not a TreeViewItem, leaves the
            // current stair as it is.
            if (tvi == null) { return; }
            // For stair items the header is the stair name string. For the project root it is the
            // project name, which is passed on unchanged.
            string headerString = tvi.Header.ToString();
            // The layout is redrawn only after tcs has switched stairs, so the views show the
            // newly selected stair.
            tcs.ChangeToAnotherStair(headerString);
            UpdateViewLayout(true);
        }

        #endregion

        //#############################################################################################################################

        #endregion
        #region DatagridFlights

        //#############################################################################################################################

        private void OrganizeDatagridFligths()
        {
            // With no stairs the grid's ItemsSource is left untouched, so any earlier rows stay
            // visible.
            if (tcs.GetStairsCount() > 0)
            {
                ObservableCollection<LocalFlight> flights = new ObservableCollection<LocalFlight>();
                // Uses the parameterless tcs overloads, unlike the indexed calls in the tree, and
                // builds one row per section.
                for (int i = 0; i < tcs.GetStairSectionsCount(); i++)
                {
                    LocalFlight f = new LocalFlight();
                    // The displayed flight name is 1-based, while ID keeps the 0-based section
                    // index for lookups back into tcs.
                    f.flightName = Convert.ToString(i + 1);
                    f.steps = Convert.ToString(tcs.GetStairSectionstepsCount(i));
                    f.auto = tcs.GetStairSectionStepsAuto(i);
                    f.ID = i;
                    flights.Add(f);
                }
                // Each call binds a new collection, replacing the previous rows entirely.
                datagridFlights.ItemsSource = flights;
            }
        }

        #region DatagridFligthsEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Tools

        #region GeneralTools

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region CoordinatesAndOsnap

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Movement

        //#############################################################################################################################

        #region MovementEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion

        #region Zoom

        //#############################################################################################################################

        public void vd_vdMouseWheel(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // Wheel zooming moves the main view away from the zoom-all state, so its toggle is
            // unchecked; cancel is not set, so the zoom itself still happens.
            togglebuttonConstructionViewZoomAll.IsChecked = false;
        }

        /// <summary>
        /// Print view counterpart: wheel zooming unchecks the print view's zoom-all toggle.
        /// </summary>
        public void vdPrint_vdMouseWheel(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            togglebuttonPrintViewZoomAll.IsChecked = false;
        }

        /// <summary>
        /// Export view counterpart: wheel zooming unchecks the export view's zoom-all toggle.
        /// </summary>
        public void vdExport_vdMouseWheel(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            togglebuttonExportViewZoomAll.IsChecked = false;
        }

        //#############################################################################################################################

        #endregion

        #region VectorDrawEvents

        //#############################################################################################################################

        private void vd_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // Picks the figure under the cursor within the layout's configured pick size and hands
            // it to the shared hover logic with the default view index 0.
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            VectorDraw.Professional.vdPrimaries.vdFigure fig = vd.ActiveDocument.ActiveLayOut.GetEntityFromPoint(ScreenPnt, vd.ActiveDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);
            vdMouseMove(fig, e);
        }

        /// <summary>
        /// The print view only shows cursor coordinates; no figures are highlighted there.
        /// </summary>
        private void vdPrint_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            // Converts the screen pixel into a drawing point of the print document; x and y are
            // shown with one decimal.
            gPoint Pw0 = vdPrint.ActiveDocument.CursorPosCCS(ScreenPnt);
            labelPrintCoordinatesX.Content = string.Format("x: {0:F1}", Pw0.x);
            labelPrintCoordinatesY.Content = string.Format("y: {0:F1}", Pw0.y);
        }

        /// <summary>
        /// The right view passes view index 1, so hover lookups search the stair's step mount, beam
        /// or stringer lists instead of con.
        /// </summary>
        private void vdRight_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            VectorDraw.Professional.vdPrimaries.vdFigure fig = vdRight.ActiveDocument.ActiveLayOut.GetEntityFromPoint(ScreenPnt, vdRight.ActiveDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);
            vdMouseMove(fig, e, 1);
        }

        /// <summary>
        /// The export view, like the print view, only shows cursor coordinates.
        /// </summary>
        private void vdExport_vdMouseMove (System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            gPoint Pw0 = vdExport.ActiveDocument.CursorPosCCS(ScreenPnt);
            labelExportCoordinatesX.Content = string.Format("x: {0:F1}", Pw0.x);
            labelExportCoordinatesY.Content = string.Format("y: {0:F1}", Pw0.y);
        }

        private void vdPrint_vdMouseLeave(EventArgs e, ref bool cancel)
        {
            // When the cursor leaves the print view while its layout is in model space, the layout
            // is put back into paper space, orbiting is turned off and the 3D settings are stored.
            if (vdPrint.ActiveDocument.ActiveLayOut.SpaceMode == VectorDraw.Professional.Constants.VdConstSpaceMode.MODEL)
            {
                vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VectorDraw.Professional.Constants.VdConstSpaceMode.PAPER;
                if (toggleButtonPrintview3DOrbit.IsChecked == true) { toggleButtonPrintview3DOrbit.IsChecked = false; }
                StorePrint3DSettings();
            }
        }

        /// <summary>
        /// Shared hover logic. The field last holds the figure currently painted red across calls.
        /// A move onto a different figure first restores last and returns, so the new figure is
        /// highlighted on the following move. Example: moving straight from figure A to figure B
        /// takes one event to restore A and a second event over B to highlight it.
        /// </summary>
        private void vdMouseMove(VectorDraw.Professional.vdPrimaries.vdFigure fig, System.Windows.Forms.MouseEventArgs e, int vd_ix = 0)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            // Coordinates are taken from the main view's document for both callers.
            gPoint Pw0 = vd.ActiveDocument.CursorPosCCS(ScreenPnt);
            labelCoordinatesX.Content = string.Format("x: {0:F1}", Pw0.x);
            labelCoordinatesY.Content = string.Format("y: {0:F1}", Pw0.y);

            // restore the previously highlighted mouseObject
            if (fig != last && last != null)
            {
                // Mouse object that holds the saved colours and type of last, looked up by figure
                // Id.
                DrawingLib.MouseObject lastMouseObject;
                // For the right view, the list searched depends on the sub view and construction
                // type: step mounts in the steps sub view, beams when the construction type is
                // below 2, stringers otherwise.
                if (vd_ix == 1)
                {
                    if (actualView.subView == subViews.subViewConSteps)
                    {
                        lastMouseObject = tcs.project.stair.stepmounts.d.mouseObjects.Find(mob => mob.ID == last.Id);
                    }
                    else if (tcs.GetStairConstructionType() < 2)
                    {
                        lastMouseObject = tcs.project.stair.beams.d.mouseObjects.Find(mob => mob.ID == last.Id);
                    }
                    else
                    {
                        lastMouseObject = tcs.project.stair.stringers.d.mouseObjects.Find(mob => mob.ID == last.Id);
                    }
                }
                else
                {
                    lastMouseObject = con.d.mouseObjects.Find(mob => mob.ID == last.Id);
                }  
                // If last has no matching mouse object, nothing is restored and last stays set, so
                // the restore is tried again on the next move.
                if (lastMouseObject == null) { return; }

                #region type circle

                // Each branch casts last to the figure class its mouse object type implies and
                // writes the saved colours back. Exact type matches are tested before the flag
                // tests further down.
                if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ObjectCircle)
                {
                    // A circle gets back both its saved fill colour and its transparency.
                    VectorDraw.Professional.vdFigures.vdCircle circle = (vdCircle)last;
                    circle.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    circle.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                    circle.Update();
                }

                #endregion

                #region type polyline

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ObjectPolyline)
                {
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                    pl.Update();
                }

                #endregion

                #region type title

                else if ((lastMouseObject.type & DrawingLib.MouseObject.mouseType.ObjectTitle) == DrawingLib.MouseObject.mouseType.ObjectTitle)
                {
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                    pl.Update();
                }

                #endregion

                #region type landing bg

                else if ((lastMouseObject.type & DrawingLib.MouseObject.mouseType.LandingBg) == DrawingLib.MouseObject.mouseType.LandingBg)
                {
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                    // In landing modify mode, leaving a landing background also resets
                    // stepToRotate to -1.
                    if (modifyModes.mmModifyLanding == modifyMode) { stepToRotate = -1;}
                    pl.Update();
                }

                #endregion

                #region type supportbg

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.SupportingBg)
                {
                    // Supporting background: only the fill colour is written back, not the
                    // transparency.
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.Update();
                }

                #endregion

                #region type stepmount bg

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.StepMountingBg)
                {
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.Update();
                }

                #endregion

                #region type lineardimension

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ObjectLinearDimension)
                {
                    // Dimensions are highlighted through their pen colour, not a hatch fill, so
                    // the pen is restored.
                    VectorDraw.Professional.vdFigures.vdDimension dimension = (vdDimension)last;
                    dimension.PenColor.SystemColor = lastMouseObject.normalColor;
                    dimension.Update();
                }

                #endregion

                #region type polylinedimension

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ObjectLeadorDimension)
                {
                    // A leader and its text carry separate pen colours, and each is restored and
                    // updated on its own.
                    VectorDraw.Professional.vdFigures.vdLeader leader = (vdLeader)last;
                    leader.PenColor.SystemColor = lastMouseObject.normalColor;
                    leader.LeaderMText.PenColor.SystemColor = lastMouseObject.normalColor;
                    leader.Update();
                    leader.LeaderMText.Update();
                }

                #endregion

                #region type hatch

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ObjectHatch)
                {
                    // Hatch objects: only the fill colour is restored.
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.Update();
                }

                #endregion

                #region type landing fb

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.BeamDescriptionBg)
                {
                    // Beam description background: the fill colour saved during highlighting is
                    // written back.
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.Update();
                }

                #endregion

                #region type connectionbeam landing

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ConnectionBeam)
                {
                    // Connection beams are only restored in edit or delete connection-beam mode,
                    // the same modes in which they are highlighted; the pen is set to blue rather
                    // than to a saved colour.
                    if (modifyModes.mmEditConnectionBeam == modifyMode || modifyModes.mmDeleteConnectionBeam == modifyMode)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                        pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                        pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                        pl.PenColor.SystemColor = System.Drawing.Color.Blue;
                        pl.Update();
                    }
                }

                #endregion

                #region type column

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.Column)
                {
                    // Columns are restored only when the stair has columns and a column switch or
                    // modify mode is active; the pen is set to pale violet red.
                    if (tcs.project.stair.columns != null)
                    {
                        if ((modifyModes.mmSwitchColumnPosition == modifyMode || modifyModes.mmModifyColumn == modifyMode))
                        {
                            VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                            pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                            pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                            pl.PenColor.SystemColor = System.Drawing.Color.PaleVioletRed;
                            pl.Update();
                        }
                    }
                }

                #endregion

                #region type connectionbeam column

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.ConnectionBeamColumn)
                {
                    // Connection beam columns are restored whenever the stair has columns,
                    // regardless of modify mode.
                    if (tcs.project.stair.columns != null)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                        pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                        pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                        pl.PenColor.SystemColor = System.Drawing.Color.PaleVioletRed;
                        pl.Update();
                    }
                }
                #endregion

                #region type steps

                else if (lastMouseObject.type == DrawingLib.MouseObject.mouseType.Step || lastMouseObject.type == DrawingLib.MouseObject.mouseType.Step2)
                {
                    // Steps are drawn with the layer's pen.
                    VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)last;
                    // Writes back the fill colour that was saved into normalColor when the step
                    // was highlighted, together with the transparency.
                    pl.HatchProperties.FillColor.SystemColor = lastMouseObject.normalColor;
                    pl.HatchProperties.FillColor.AlphaBlending = lastMouseObject.Solid2dTransparency;
                    // ByLayer replaces the dark red pen set during highlighting with the layer's
                    // pen.
                    pl.PenColor.ByLayer = true;
                    pl.Update();
                }

                #endregion

                // Invalidate redraws the restored figure. Clearing last lets the next move
                // highlight whatever figure is under the cursor then.
                last.Invalidate();
                last = null;
            }

            // highlight the mouseObject under the cursor
            else
            {
                // Nothing under the cursor, or the figure is already highlighted: there is nothing
                // to do.
                if (fig == null || fig == last) { return; }
                // Mouse object for the figure under the cursor, searched in the same lists as for
                // last.
                DrawingLib.MouseObject mou;
                if (vd_ix == 1)
                {
                    if (actualView.subView == subViews.subViewConSteps)
                    {
                        mou = tcs.project.stair.stepmounts.d.mouseObjects.Find(mob => mob.ID == fig.Id);
                    }
                    else if (tcs.GetStairConstructionType() < 2)
                    {
                        mou = tcs.project.stair.beams.d.mouseObjects.Find(mob => mob.ID == fig.Id);
                    }
                    else
                    {
                        mou = tcs.project.stair.stringers.d.mouseObjects.Find(mob => mob.ID == fig.Id);
                    }
                }
                else
                {
                    mou = con.d.mouseObjects.Find(mob => mob.ID == fig.Id);
                }
                // Only figures with an active mouse object are highlighted and remembered. Other
                // figures leave last null, so they are checked again on every move.
                if (mou != null && mou.active == true)
                {
                    #region type polyline

                    if (mou.type == DrawingLib.MouseObject.mouseType.ObjectPolyline)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        // Polylines, circles and titles get an alpha of 128 and a red fill. Their
                        // normalColor is not overwritten here, so their restore uses whatever
                        // colour the mouse object already holds.
                        pl.HatchProperties.FillColor.AlphaBlending = 128;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();

                    }

                    #endregion

                    #region type circle

                    else if (mou.type == DrawingLib.MouseObject.mouseType.ObjectCircle)
                    {
                        VectorDraw.Professional.vdFigures.vdCircle circle = (vdCircle)fig;
                        circle.HatchProperties.FillColor.AlphaBlending = 128;
                        circle.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        circle.Update();

                    }

                    #endregion

                    #region type title

                    else if ((mou.type & DrawingLib.MouseObject.mouseType.ObjectTitle) == DrawingLib.MouseObject.mouseType.ObjectTitle)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.AlphaBlending = 128;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();

                    }

                    #endregion

                    #region type landing bg

                    else if ((mou.type & DrawingLib.MouseObject.mouseType.LandingBg) == DrawingLib.MouseObject.mouseType.LandingBg)
                    {
                        // Landing, supporting and step mounting backgrounds turn red without a
                        // change to the alpha value.
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();

                    }

                    #endregion

                    #region type supportbg

                    else if (mou.type == DrawingLib.MouseObject.mouseType.SupportingBg)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();

                    }

                    #endregion

                    #region type stepmounting bg

                    else if (mou.type == DrawingLib.MouseObject.mouseType.StepMountingBg)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();

                    }

                    #endregion

                    #region type lineardimension

                    else if (mou.type == DrawingLib.MouseObject.mouseType.ObjectLinearDimension)
                    {
                        // Dimensions and leaders are highlighted by turning the pen red.
                        VectorDraw.Professional.vdFigures.vdDimension dimension = (vdDimension)fig;
                        dimension.PenColor.SystemColor = System.Drawing.Color.Red;
                        dimension.Update();
                    }

                    #endregion

                    #region type polylinedimension

                    else if (mou.type == DrawingLib.MouseObject.mouseType.ObjectLeadorDimension)
                    {
                        VectorDraw.Professional.vdFigures.vdLeader leader = (vdLeader)fig;
                        leader.PenColor.SystemColor = System.Drawing.Color.Red;
                        leader.LeaderMText.PenColor.SystemColor = System.Drawing.Color.Red;
                        leader.Update();
                        leader.LeaderMText.Update();
                    }

                    #endregion

                    #region type hatch

                    else if (mou.type == DrawingLib.MouseObject.mouseType.ObjectHatch)
                    {
                        // Hatch objects are highlighted by a red fill colour only.
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();
                    }

                    #endregion

                    #region type landing fb

                    else if (mou.type == DrawingLib.MouseObject.mouseType.BeamDescriptionBg)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.AlphaBlending = 128;
                        // The current fill colour is saved into normalColor before the red
                        // overwrites it, so the restore branch can write it back.
                        mou.normalColor = pl.HatchProperties.FillColor.SystemColor;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.Update();
                    }

                    #endregion

                    #region type connectionbeam landing 

                    else if (mou.type == DrawingLib.MouseObject.mouseType.ConnectionBeam)
                    {
                        // Connection beams highlight only in edit or delete mode. Their fill
                        // colour is saved first, then the fill turns red and the pen dark red.
                        if (modifyModes.mmEditConnectionBeam == modifyMode || modifyModes.mmDeleteConnectionBeam == modifyMode)
                        {
                            VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                            pl.HatchProperties.FillColor.AlphaBlending = 128;
                            mou.normalColor = pl.HatchProperties.FillColor.SystemColor;
                            pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                            pl.PenColor.SystemColor = System.Drawing.Color.DarkRed;
                            pl.Update();
                        }
                    }

                    #endregion

                    #region type column

                    else if (mou.type == DrawingLib.MouseObject.mouseType.Column)
                    {
                        if (tcs.project.stair.columns != null)
                        {
                            if ((modifyModes.mmSwitchColumnPosition == modifyMode || modifyModes.mmModifyColumn == modifyMode))
                            {
                            }
                        }
                    }

                    #endregion

                    #region type steps

                    else if (mou.type == DrawingLib.MouseObject.mouseType.Step || mou.type == DrawingLib.MouseObject.mouseType.Step2)
                    {
                        VectorDraw.Professional.vdFigures.vdPolyline pl = (vdPolyline)fig;
                        pl.HatchProperties.FillColor.AlphaBlending = 128;
                        // Steps save their fill colour before turning red; the dark red pen is
                        // undone on restore by switching back to the layer pen.
                        mou.normalColor = pl.HatchProperties.FillColor.SystemColor;
                        pl.HatchProperties.FillColor.SystemColor = System.Drawing.Color.Red;
                        pl.PenColor.SystemColor = System.Drawing.Color.DarkRed;
                        pl.Update();
                    }

                    #endregion

                    // Set for every active mouse object, including types whose branch changed no
                    // colours, so the next move onto another figure always goes through the
                    // restore path.
                    last = fig;
                    fig.Invalidate();
                }
            }
        }

        private void vd_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            // Clicks use a fixed pick size of 10 rather than the layout's PickSize used on hover,
            // then pass the figure to the click logic with the default view index.
            VectorDraw.Professional.vdPrimaries.vdFigure fig = vd.ActiveDocument.ActiveLayOut.GetEntityFromPoint(ScreenPnt, 10, false);

            vdMouseDown(e, fig);
        }

        private void vdPrint_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            // A right click in the print view while its layout is in model space turns orbiting off
            // and stores the 3D settings. The view's mode itself is left as it is.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Only right clicks while the print layout is in model space turn orbiting off and
                // store the 3D settings.
                if (vdPrint.ActiveDocument.ActiveLayOut.SpaceMode == VectorDraw.Professional.Constants.VdConstSpaceMode.MODEL)
                {
                    if (toggleButtonPrintview3DOrbit.IsChecked == true) { toggleButtonPrintview3DOrbit.IsChecked = false; }
                    StorePrint3DSettings();
                }
            }
        }

        /// <summary>
        /// The right view's click handler mirrors the main one but passes view index 1 to the
        /// shared click logic.
        /// </summary>
        private void vdRight_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
        {
            System.Drawing.Point ScreenPnt = new System.Drawing.Point(e.X, e.Y);
            VectorDraw.Professional.vdPrimaries.vdFigure fig = vdRight.ActiveDocument.ActiveLayOut.GetEntityFromPoint(ScreenPnt, 10, false);

            vdMouseDown(e, fig, 1);
        }

        //#############################################################################################################################

        #endregion

        #region Selection

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Drawing

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Control

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Geometry

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Copy

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Dimension

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Text

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Help

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Flight

        #region FlightEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Stair

        #region StairEvents

        //#############################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Landing

        #region LandingEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Balustrade 

        #region BalustradeEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Board

        #region BoardEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Supporting

        #region SupportingEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region StepMounting

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        #region Title

        //#############################################################################################################################

        #region TitleEvents

        //#############################################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
        #region Location

        #region LocationEvents

        //#############################################################################################################

        //#############################################################################################################################

        #endregion

        //#############################################################################################################################

        #endregion
    }
}
