using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using StairLib;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the drawing of the current view, the splash screen,
    /// the recent files, the editing time, closing, and the column, connection, last step and
    /// stringer tools.
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        // the editing time: the project it belongs to, its total and the time when this session began
        object editingProject;
        TimeSpan editingBase;
        DateTime editingStart;

        /// <summary>
        /// Redraws the current main view: the construction drawing into vd and the parts of the
        /// current sub view into vdRight; page actualDrawing_ix of the print or export sub view into
        /// vdPrint or vdExport (3D DXF: every stair's 3D parts); then the 3D control wherever it is
        /// shown. Nothing when updateDrawing is false.
        /// </summary>
        private void UpdateDrawing(bool updateDrawing)
        {
            if (!updateDrawing || tcs.GetStair(-1) == null) return;

            if (actualView.mainView == mainViews.ConstructionView)
            {
                con.Redraw(tcs);
                // the redraw gives the figures new Ids: the highlighted one is gone
                last = null;
                dif.DrawAll(ref con.d, vd.ActiveDocument, vd.ActiveDocument.ActiveLayOut.Entities, true, protectionDemo);
                vd.ActiveDocument.Redraw(true);

                // the same parts the mouse handlers of vdRight look up
                Parts parts = actualView.subView == subViews.subViewConSteps ? tcs.project.stair.stepmounts
                    : tcs.GetStairConstructionType() < 2 ? tcs.project.stair.beams : tcs.project.stair.stringers;
                dif.DrawAll(ref parts.d, vdRight.ActiveDocument, vdRight.ActiveDocument.ActiveLayOut.Entities, true, protectionDemo);
                vdRight.ActiveDocument.Redraw(true);
            }
            else if (actualView.mainView == mainViews.PrintView || actualView.mainView == mainViews.ExportView)
            {
                VectorDrawBaseControl vdc = actualView.mainView == mainViews.PrintView ? vdPrint : vdExport;
                bool view3D = actualView.subView == subViews.subViewPrint3D;
                bool export3D = vdc == vdExport && radiobuttonExportviewFormat_3.IsChecked == true;

                det.DrawPrintView(tcs.GetStairConstructionType(-1), tcs.GetProjectData(), tcs.GetStairData(-1).stairName, tcs.GetVolumeData(-1), (int)actualView.subView, tcs.GetStair(-1), protectionLicenceType, vdc == vdExport);

                // the 3D page lies on the paper layout "layout1" with its viewport, the others in the model
                vdLayout layout = view3D ? vdc.ActiveDocument.LayOuts.FindName("layout1") : vdc.ActiveDocument.Model;
                vdc.ActiveDocument.ActiveLayOut = layout;
                layout.Entities.RemoveAll();
                if (actualView.actualDrawing_ix < det.GetNumberOfDrawings())
                {
                    // det.drawings counts from 1
                    DrawingLib.Drawing page = export3D ? new DrawingLib.Drawing() : det.drawings[actualView.actualDrawing_ix + 1];
                    dif.DrawAll(ref page, vdc.ActiveDocument, layout.Entities, true, protectionDemo);
                }
                if (view3D) DrawPrint3DViewport(layout);
                // 3D DXF: every stair's parts as the 3D view draws them, simplified as the export's box says
                for (int i = 0; export3D && i < tcs.project.stairs.Count; i++)
                    dif3D.DrawAll(ref tcs.project.stairs[i].volumeData, vdc.ActiveDocument, layout.Entities, i, false, true, true, true, gs.CAD3D.simplified);
                vdc.ActiveDocument.Redraw(true);
            }
            ForceRedraw3DView();
        }

        /// <summary>
        /// The viewport "viewport1" of the 3D print page, laid out as PrintAndOthers prints it,
        /// showing every stair of the project in the stored view (or the preset view VISW).
        /// </summary>
        private void DrawPrint3DViewport(vdLayout layout)
        {
            double scale = det.ds.threeD.scale, margin = 5d, projectData = 24d;
            double width = det.ds.general.orientation == 1 ? det.ds.general.paperWidth : det.ds.general.paperHeight;
            double height = det.ds.general.orientation == 1 ? det.ds.general.paperHeight : det.ds.general.paperWidth;
            double sizeX = (width - det.ds.general.leftMargin - det.ds.general.rightMargin - 2 * margin) * scale;
            double sizeY = (height - det.ds.general.topMargin - det.ds.general.bottomMargin - projectData - 2 * margin) * scale;

            vdViewport viewport = new vdViewport();
            viewport.SetUnRegisterDocument(vdPrint.ActiveDocument);
            viewport.setDocumentDefaults();
            viewport.ShowUCSAxis = false;
            viewport.Width = sizeX;
            viewport.Height = sizeY;
            viewport.Center = new gPoint((det.ds.general.leftMargin + margin) * scale + sizeX / 2, (det.ds.general.bottomMargin + projectData + margin) * scale + sizeY / 2);
            viewport.Label = "viewport1";
            viewport.PenColor.SystemColor = System.Drawing.Color.White;
            viewport.IsOn = true;
            layout.Entities.AddItem(viewport);

            vdPrint.ActiveDocument.Model.Entities.EraseAll();
            for (int i = 0; i < tcs.project.stairs.Count; i++)
            {
                dif3D.DrawAll(ref tcs.project.stairs[i].volumeData, vdPrint.ActiveDocument, vdPrint.ActiveDocument.Model.Entities, i, false, gs.threeD.showSteps, gs.threeD.showBeams, gs.threeD.showStepMounts, gs.threeD.showSimplified, gs.threeD.colorMode);
            }

            if (tcs.project.stair.printSettings3D.newView)
            {
                layout.SpaceMode = VdConstSpaceMode.MODEL;
                vdPrint.ActiveDocument.CommandAction.View3D("VISW");
                layout.SpaceMode = VdConstSpaceMode.PAPER;
            }
            else
            {
                DrawingLib.tcPoint center = tcs.project.stair.printSettings3D.viewportCenter;
                viewport.ViewCenter = new gPoint(center.x, center.y, center.z);
                viewport.World2ViewMatrix = TCmatrix2VDmatrix(tcs.project.stair.printSettings3D.viewportDir);
                viewport.ViewSize = tcs.project.stair.printSettings3D.viewportSize;
            }
        }

        /// <summary>
        /// Shows the splash window on a thread of its own and waits until it exists.
        /// </summary>
        private void StartSplash()
        {
            ResetSplashCreated = new ManualResetEvent(false);
            SplashThread = new Thread(() =>
            {
                SplashWindow splash = new SplashWindow();
                splashScreen = splash;
                splash.Show();
                ResetSplashCreated.Set();
                System.Windows.Threading.Dispatcher.Run();
            });
            SplashThread.SetApartmentState(ApartmentState.STA);
            SplashThread.IsBackground = true;
            SplashThread.Start();
            ResetSplashCreated.WaitOne();
        }

        /// <summary>
        /// One item per recently used file in menuitemRecent; the Tag holds the path.
        /// </summary>
        private void FillMRUList()
        {
            menuitemRecent.Items.Clear();
            foreach (string file in _mru)
            {
                MenuItem mi = new MenuItem();
                // a single underscore would mark an access key
                mi.Header = file.Replace("_", "__");
                mi.Tag = file;
                mi.Click += OpenRecentFile;
                menuitemRecent.Items.Add(mi);
            }
        }

        #region editing time

        private void startTimer()
        {
            resetTimer();
            editingTimer.Start();
        }

        /// <summary>
        /// Begins a new editing session of the current project.
        /// </summary>
        private void resetTimer()
        {
            editingProject = tcs.project;
            editingBase = TotalEditingTime;
            editingStart = DateTime.Now;
        }

        /// <summary>
        /// Adds the time of this session to the project's total editing time and shows both.
        /// </summary>
        private void UpgradeTimer()
        {
            if (tcs.project == null) return;
            // a project opened without resetTimer starts its own session
            if (tcs.project != editingProject) resetTimer();

            TimeSpan last = DateTime.Now - editingStart;
            tcs.project.TotalEditingTime = editingBase + last;

            Func<TimeSpan, string> format = t => string.Format("{0}:{1:mm\\:ss}", (int)t.TotalHours, t);
            if ((string)lastEditingTimeText.Content != format(last)) lastEditingTimeText.Content = format(last);
            if ((string)totalEditingTimeText.Content != format(tcs.project.TotalEditingTime)) totalEditingTimeText.Content = format(tcs.project.TotalEditingTime);
        }

        private void editingTimer_Tick(object sender, EventArgs e)
        {
            UpgradeTimer();
        }

        #endregion

        #region window

        /// <summary>
        /// Keeps the recent files and the window's place, size and state in the user settings.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            StringCollection mru = new StringCollection();
            mru.AddRange(_mru.ToArray());
            Properties.Settings.Default.MRU = mru;

            Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, Width, Height) : RestoreBounds;
            Properties.Settings.Default.AppWindowLocation = new System.Drawing.Point((int)bounds.Left, (int)bounds.Top);
            Properties.Settings.Default.AppWindowSize = new System.Drawing.Size((int)bounds.Width, (int)bounds.Height);
            Properties.Settings.Default.AppWindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Escape leaves the running modify operation.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && modifyMode != modifyModes.mmNone)
            {
                CancelAllOperations();
                UpdateViewLayout(true, false);
            }
        }

        /// <summary>
        /// The number boxes take only what a number can hold: digits, separators and signs.
        /// </summary>
        private void textboxNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !e.Text.All(c => char.IsDigit(c) || c == '.' || c == ',' || c == '-' || c == '+');
        }

        #endregion

        #region connection beams and columns

        // a tool box of the construction type tab: ticked, its modify mode (vdMouseDown acts on it); unticked, none
        private void SetToolMode(CheckBox box, modifyModes mode)
        {
            if (onInit) return;
            CancelAllOperations();
            if (box.IsChecked == true) modifyMode = mode;
            UpdateViewLayout(true, false);
        }

        private void connectionStairSupport_Clicked(object sender, RoutedEventArgs e)
        {
            SetToolMode(connectionStairSupport, modifyModes.mmSupportStep);
        }

        private void connectionLandingSupport_Clicked(object sender, RoutedEventArgs e)
        {
            SetToolMode(connectionLandingSupport, modifyModes.mmSupportLanding);
        }

        private void deleteConnectionSupport_Clicked(object sender, RoutedEventArgs e)
        {
            SetToolMode(deleteConnectionSupport, modifyModes.mmDeleteConnectionBeam);
        }

        private void editConnectionSupport_Clicked(object sender, RoutedEventArgs e)
        {
            SetToolMode(editConnectionSupport, modifyModes.mmEditConnectionBeam);
        }

        /// <summary>
        /// Ticked, the stair gets a column (the beam profile, under the first turn and the last
        /// landing, the first of the positions switchColumnPosition cycles) unless it has columns;
        /// unticked, its columns go. UpdateViewLayout enables the column tools with the box.
        /// </summary>
        private void activateColumns_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;
            CancelAllOperations();
            Stair stair = tcs.GetStair(-1);
            if (activateColumns.IsChecked != true) stair.columns.Clear();
            else if (stair.columns.Count == 0) stair.columns.Add(new Column(tcs.GetProfileBeams(-1, -1), PositionType.ColumnAndreaAndFinalLanding));
            tcs.RecalcStair(false);
            UpdateViewLayout(true, false);
        }

        private void modifyColumns_Click(object sender, RoutedEventArgs e)
        {
            SetToolMode(modifyColumns, modifyModes.mmModifyColumn);
        }

        private void switchColumnPosition_Click(object sender, RoutedEventArgs e)
        {
            SetToolMode(switchColumnPosition, modifyModes.mmSwitchColumnPosition);
        }

        private void columnFoundation_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                columnFoundation_LostFocus(null, null);
            }
        }

        /// <summary>
        /// How deep the columns of the current stair reach below the lower floor, into their foundation.
        /// </summary>
        private void columnFoundation_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            double value = 0;
            if (!ValidateInput(columnFoundation.Text, "columnFoundation", ref value)) return;
            tcs.GetStair(-1).columnFoundation = value;
            tcs.RecalcStair(false);
            UpdateViewLayout(true, false);
        }

        // tcs.Validate with the message the other boxes give when the value is refused
        private bool ValidateInput(string text, string key, ref double value)
        {
            int valid = tcs.Validate(text, key, ref value);
            if (valid == 0) return true;
            textblockInfo.Inlines.Add(new System.Windows.Documents.LineBreak());
            if (valid == 1) { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00182); }
            else if (valid == 2) { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00186 + " " + String.Format("{0:F1}", value) + "."); }
            else { textblockInfo.Inlines.Add(lorlarel.Properties.Resources.loc00187 + " " + String.Format("{0:F1}", value) + "."); }
            textblockInfo.Inlines.LastInline.Foreground = Brushes.Red;
            return false;
        }

        #endregion

        #region last step

        /// <summary>
        /// Ticked, the last step gets the thickness in textBoxLastStepThickness; unticked, the
        /// step thickness (lastThickness 0).
        /// </summary>
        private void checkBoxLastThickness_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            if (checkBoxLastThickness.IsChecked == true)
            {
                textBoxLastStepThickness_LostFocus(null, null);
                return;
            }
            tcs.GetStair(-1).dimensions.lastThickness = 0;
            tcs.RecalcStair(false);
            UpdateViewLayout(true, false);
        }

        private void textBoxLastStepThickness_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                textBoxLastStepThickness_LostFocus(null, null);
            }
        }

        private void textBoxLastStepThickness_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit || checkBoxLastThickness.IsChecked != true) { return; }
            double value = 0;
            if (!ValidateInput(textBoxLastStepThickness.Text, "st", ref value)) return;
            tcs.GetStair(-1).dimensions.lastThickness = value;
            tcs.RecalcStair(false);
            UpdateViewLayout(true, false);
        }

        #endregion

        #region stringers in the print and export views

        private void checkBoxUnfoldedStringersPrint_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.GetStair(-1).unfoldedStringersPrint = checkBoxUnfoldedStringersPrint.IsChecked == true;
            UpdateViewLayout(true, false);
        }

        private void checkBoxSingleStringersPrint_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.GetStair(-1).singleStringersPrint = checkBoxSingleStringersPrint.IsChecked == true;
            UpdateViewLayout(true, false);
        }

        private void checkBoxUnfoldedStringersExport_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.GetStair(-1).unfoldedStringersExport = checkBoxUnfoldedStringersExport.IsChecked == true;
            UpdateViewLayout(true, false);
        }

        private void checkBoxSingleStringersExport_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) { return; }
            tcs.GetStair(-1).singleStringersExport = checkBoxSingleStringersExport.IsChecked == true;
            UpdateViewLayout(true, false);
        }

        #endregion
    }
}
