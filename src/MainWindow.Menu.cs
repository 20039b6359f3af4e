/*
 * Handles the main window's menu and ribbon commands: opening and saving projects, the recent-file
 * list, the placement of the 3D view, support and licence actions, undo and redo, and
 * segment-layout presets. Most commands change state through the tcs object and then call
 * UpdateViewLayout(true) to redraw from it. The file handlers share actualFileName, which decides
 * whether Save writes in place or first asks for a name. They also share _mru, a list of recent
 * paths with the newest first. Helpers at the end convert matrices between the two geometry types
 * and look up install paths from an ini file and the registry.
 */
using DrawingLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VectorDraw.Geometry;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using System.Diagnostics;
using Application = System.Windows.Application;
using Path = System.IO.Path;
using Matrix = VectorDraw.Geometry.Matrix;
using SendMail;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Asks whether to save, picks a project file, loads it into tcs, moves its path to the
        /// front of _mru and redraws. The two timers are reset even when the dialog is cancelled.
        /// </summary>
        private void menuitemOpen_Click(object sender, RoutedEventArgs e)
        {
            // The prompt is offered only when the project has more than one entry in
            // project_clone; Cancel keeps the current project and opens nothing.
            if (tcs.project_clone.Count > 1)
            {
                var res = System.Windows.MessageBox.Show(Properties.Resources.loc00123, Properties.Resources.loc00124, MessageBoxButton.YesNoCancel);
                if (res == MessageBoxResult.Yes)
                    menuitemSave_Click(null, null);
                else if (res == MessageBoxResult.Cancel)
                    return;
            }

            OpenFileDialog opfd = new OpenFileDialog();
            opfd.DefaultExt = AppInfos.DefaultExtension;
            List<string> previousVersionPatterns = new List<string>();
            for (int ii = Convert.ToInt32(AppInfos.AppVersionName) - 1; ii > 2015; ii--)
                previousVersionPatterns.Add(string.Format("*.tc{0};", ii));

            opfd.Filter = Properties.Resources.loc00125 + string.Format(" ({0})|*{1}", AppInfos.DefaultExtension, AppInfos.DefaultExtension);
            // Adds a second filter entry that matches the older extensions. For example,
            // AppPrevVersions of "2019" and "2018" gives the pattern "*.tc2019;*.tc2018".
            opfd.Filter += "|Previous versions|" + string.Join(";", AppInfos.AppPrevVersions.Select(v => "*.tc" + v));
            opfd.Title = Properties.Resources.loc00126;
            if (opfd.ShowDialog() == true)
		    {
            	// Running operations are cancelled before tcs loads the new file, so nothing in
            	// progress acts on the project being replaced.
            	CancelAllOperations();
            	var filename = opfd.FileName;
            	tcs.FileOpen(filename);
            	// Removes the path first so it is never listed twice. Then it trims to nine
            	// entries before inserting, which keeps the list at ten at most. For example, with
            	// ten entries and a new path, the last entry is dropped and the new path goes to
            	// index 0.
            	if (_mru.Contains(filename))
            	    _mru.Remove(filename);
            	if (_mru.Count > 9)
            	    _mru.RemoveAt(_mru.Count-1);
            	_mru.Insert(0, filename);
            	// Recording the opened path makes a later Save write back to this file without
            	// showing a dialog.
            	actualFileName=filename;
            	
            	UpdateViewLayout(true);
            }
            resetTimer();
            UpgradeTimer();
        }



        /// <summary>
        /// Saves to actualFileName when there is one. Otherwise it hands over to Save As, which
        /// asks for a name and then sets actualFileName for later saves.
        /// </summary>
        private void menuitemSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = AppInfos.DefaultExtension;
            sfd.Filter = Properties.Resources.loc00125 + string.Format(" ({0})|*{1}", AppInfos.DefaultExtension, AppInfos.DefaultExtension);
            sfd.Title = Properties.Resources.loc00127;
            if (actualFileName != null)
            {
                tcs.FileSave(actualFileName);
                UpgradeTimer();
            }
            else
            {
                menuitemSaveAs_Click(null, null);
                UpgradeTimer();
            }
        }

        private void menuitemSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = AppInfos.DefaultExtension;
            sfd.Filter = Properties.Resources.loc00125 + string.Format(" ({0})|*{1}", AppInfos.DefaultExtension, AppInfos.DefaultExtension);
            sfd.Title = Properties.Resources.loc00127;
            // Pre-fills the dialog with the current file's name and folder. A project that has
            // never been saved gets its project name as the suggested file name.
            if (actualFileName != null)
            {
                sfd.FileName = System.IO.Path.GetFileName(actualFileName);
                sfd.InitialDirectory = System.IO.Path.GetDirectoryName(actualFileName);
            }
            else
                    sfd.FileName = tcs.GetProjectData().projectname;
            if (sfd.ShowDialog() == true)
            {
                var filename = sfd.FileName;
                // actualFileName is updated only after a confirmed save, so cancelling the dialog
                // leaves the current target unchanged.
                tcs.FileSave(filename);
                actualFileName = filename;
                // Uses the same ten-entry, newest-first update as opening a file, then rebuilds
                // the recent-files menu from _mru.
                if (_mru.Contains(filename))
                    _mru.Remove(filename);
                if (_mru.Count > 9)
                    _mru.RemoveAt(_mru.Count - 1);
                _mru.Insert(0, filename);
                FillMRUList();
            }
            UpgradeTimer();
        }


        /// <summary>
        /// Handles a click on a recent-file menu entry. Each entry carries its full path in Tag.
        /// </summary>
        private void OpenRecentFile(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            string filename = (string)mi.Tag;
            // If the file no longer exists, or if tcs throws while loading it, the path is dropped
            // from _mru and the entry is removed from the menu, so a broken entry can be clicked
            // only once.
            if (File.Exists(filename))
            {
                try
                {
                    tcs.FileOpen(filename);
                    // Unlike the Open dialog path, this also refreshes localProjectData from tcs
                    // after loading.
                    localProjectData = tcs.GetProjectData();
                    actualFileName = filename;
                    UpdateViewLayout(true);
                    // The path is moved to the front. It was already in the list, so the count
                    // does not grow and no trimming is needed.
                    _mru.Remove(filename);
                    _mru.Insert(0, filename);
                }
                catch (Exception)
                {
                    _mru.Remove(filename);
                    menuitemRecent.Items.Remove(mi);
                }
            }
            else
            {
                _mru.Remove(filename);
                menuitemRecent.Items.Remove(mi);
            }
            UpgradeTimer();
        }

        private void menuitemClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void menuitemOptions_Click(object sender, RoutedEventArgs e)
        {
            OpenSettingsDialog();
        }

        private void menuitemProfi_Click(object sender, RoutedEventArgs e)
        {

        }

        private void menuitemAnfänger_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles between the 3D view embedded in the main window and a separate 3D window. The
        /// current IsChecked value is taken as the state before the click, and the handler flips it
        /// itself and stores the choice in the ThreeDShowSeparate setting.
        /// </summary>
        private void menuitem3D_Click(object sender, RoutedEventArgs e)
        {
            if (menuitem3D.IsChecked)
            {
                Properties.Settings.Default.ThreeDShowSeparate = false;
                menuitem3D.IsChecked = false;
                button3DViewDecreaseWindow_Click(null, null);
                // Closes the window at index 1 of the application's window collection, if there is
                // more than one open window.
                if (Application.Current.Windows.Count > 1)
                    Application.Current.Windows[1].Close();
                WindowState = WindowState.Maximized;
            }
            else//separate
            {
                hostSmall3D.Child = null;// not remove from vd1, but do not show it anymore
      
                Properties.Settings.Default.ThreeDShowSeparate = true;
                menuitem3D.IsChecked = true;
                // Collapses the grid row and hides the radio button that belong to the embedded 3D
                // view.
                rowdefinition2.Height = new GridLength(0);
                radiobutton3D.Visibility = System.Windows.Visibility.Collapsed;
                // The window is maximized and laid out, and then the work area is read. The work
                // area excludes the taskbar.
                WindowState = WindowState.Maximized;
                UpdateLayout();
                var workingWidth = SystemParameters.WorkArea.Width;
                var workingHeight = SystemParameters.WorkArea.Height;
                var workingLeft = 0;
                var workingTop = 0;

                WindowState = WindowState.Normal;
                // Splits the work area into two parts: the main window gets two thirds of the
                // width and the new 3D window gets the other third on its right. For example, a
                // work area 1920 wide gives a main window of 1280 and a 3D window of 640 placed at
                // Left 1280.
                Width = (workingWidth / 3) * 2;
                Height = workingHeight;
                Left = workingLeft;
                Top = workingTop;

                var threeDWindow = new dreiDWindow(this);
                threeDWindow.Width = workingWidth / 3;
                threeDWindow.Height = workingHeight;
                threeDWindow.Left = Left + Width;
                threeDWindow.Top = workingTop;
                // vd3D, which was detached from the small host above, is shown inside the new
                // window.
                threeDWindow.host3.Child = vd3D;
                threeDWindow.Show();
            }
		}

        /// <summary>
        /// Saves the current project to a temporary file in the program-data folder, overwriting
        /// any earlier one. It then opens a MAPI mail window with that file attached, a preset
        /// recipient, and an empty subject and body.
        /// </summary>
        private void menuitemSendFileToSupport_Click(object sender, RoutedEventArgs e)
        {
            var filename = Path.Combine(AppInfos.PathToProgramData, "temp" + AppInfos.DefaultExtension);
            tcs.FileSave(filename);
                
            var mapi = new MAPI();
            mapi.AddAttachment(filename);
            mapi.AddRecipientTo("service@vendor.example");
            mapi.SendMailPopup("", "");
        }
        
        private void menuitemUpdateCheck_Click(object sender, RoutedEventArgs e)
        {
            // Clicks that arrive while onInit is set are ignored, so the stored setting is not
            // changed then.
            if(this.onInit)
                return;
            
            // IsChecked still holds the state from before the click. Turning the option on also
            // starts an update check right away, which reports to textblockInfo.
            if (!menuitemUpdateCheck.IsChecked) //wurde nun aktiviert
            {
                Properties.Settings.Default.UpdateCheck = true;
                menuitemUpdateCheck.IsChecked = true;
                CheckForUpdate(textblockInfo);
            }
            else //wurde nun deaktiviert
            {
                Properties.Settings.Default.UpdateCheck = false;
                menuitemUpdateCheck.IsChecked = false;
            }

        }

        private void menuitemLicenceTool_Click(object sender, RoutedEventArgs e)
        {
            if(this.onInit)
                return;
            
            // The utility path is built under the common Program Files folder by appending a fixed
            // subfolder and executable name.
            var s = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\Welvidex\\licenseutility.exe";
            var psi = new ProcessStartInfo();
            psi.FileName = s;
        	Process.Start(psi);
        }

        private void menuitemTeamViewer_Click(object sender, RoutedEventArgs e)
        {
            // Opens the support web page with the system's default handler. Any failure is
            // silently ignored.
            try
            {
                System.Diagnostics.Process.Start(@"http://support-portal.example/index.php");
            }
            catch
            { }
        }

        private void menuitemInstallationManual_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo viewer = new System.Diagnostics.ProcessStartInfo();
            // Builds a file name from the application name followed by " Installation_de.pdf". The
            // format string does not use the version argument.
            viewer.FileName = string.Format("{0} Installation_de.pdf", AppInfos.ApplicationName, AppInfos.AppVersionName);
            try
            {
                System.Diagnostics.Process.Start(viewer);
            }
            catch
            { }

        }

        /// <summary>
        /// Fills the About box from the protection fields. An unrecognised licence type string
        /// falls back to resource loc00170.
        /// </summary>
        private void menuitemAbout_Click(object sender, RoutedEventArgs e)
        {
            var ab = new AboutBox();            
          
            if (this.protectionLicenceType == "eCommercial")
                ab.licence = Properties.Resources.loc00167;
            else if (this.protectionLicenceType == "eInternal")
                ab.licence = Properties.Resources.loc00168;
            else if (this.protectionLicenceType == "eEducation")
                ab.licence = Properties.Resources.loc00169;
            else
                ab.licence = Properties.Resources.loc00170;
            
            // A negative protectionDaysLeft means no day count is shown. Otherwise the count is
            // appended, for example the resource text followed by " 30".
            if (this.protectionDaysLeft > -1)
                ab.licence += Properties.Resources.loc00171 + " " + this.protectionDaysLeft;

            if (this.protectionPro)
                ab.feature += "LORLAREL Professional";
            else
                ab.feature += "LORLAREL Standard";

            ab.ShowDialog();
        }

        private void buttonUndo_Click(object sender, RoutedEventArgs e)
        {
            // Goes one step back in tcs's history (-1) and redraws. Redo below uses +1 for one
            // step forward.
            tcs.UndoRedo(-1);
            UpdateViewLayout(true);
        }

        private void buttonRedo_Click(object sender, RoutedEventArgs e)
        {
            tcs.UndoRedo(1);
            UpdateViewLayout(true);
        }

        private void OrganizeDataGrid2()
        {
        }

        /// <summary>
        /// Each preset button clears any existing segments, builds a fixed sequence of segments and
        /// sets default l1/l2 values on segment indices. Then it redraws. This one creates a single
        /// straight segment with l1 = 3000.
        /// </summary>
        private void buttonTypeStraight_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 3000);
            UpdateViewLayout(true);
        }

        private void buttonTypeOneTurnBalanced_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            // IsChecked is a nullable bool, so comparing it to true sends both false and null to
            // the left-turn branch.
            if (radiobuttonRightTurn.IsChecked == true)
                tcs.AddSegmentBalancedRight();
            else
                tcs.AddSegmentBalancedLeft();
            tcs.SetDimensionValue(0, "l1", 1600);
            tcs.SetDimensionValue(0, "l2", 3000);
            UpdateViewLayout(true);
        }

        /// <summary>
        /// Adds two balanced segments in the same direction and sets both dimensions on each of
        /// them: indices 0 and 1.
        /// </summary>
        private void buttonTypeTwoTurnsBalanced_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            if (radiobuttonRightTurn.IsChecked == true)
            {
                tcs.AddSegmentBalancedRight();
                tcs.AddSegmentBalancedRight();
            }
            else
            {
                tcs.AddSegmentBalancedLeft();
                tcs.AddSegmentBalancedLeft();
            }
            tcs.SetDimensionValue(0, "l1", 1600);
            tcs.SetDimensionValue(0, "l2", 1500);
            tcs.SetDimensionValue(1, "l1", 1500);
            tcs.SetDimensionValue(1, "l2", 1400);
            UpdateViewLayout(true);
        }

        /// <summary>
        /// Builds the sequence straight, landing, straight. Defaults are set only for index 0 (l1 =
        /// 2000, l2 = 3000).
        /// </summary>
        private void buttonTypeOneTurnLanding_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            if (radiobuttonRightTurn.IsChecked == true)
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingRight(1);
                tcs.AddSegmentStraight();
            }
            else
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingLeft(1);
                tcs.AddSegmentStraight();
            }
            tcs.SetDimensionValue(0, "l1", 2000);
            tcs.SetDimensionValue(0, "l2", 3000);
            UpdateViewLayout(true);
        }
        /// <summary>
        /// Builds the sequence straight, landing, straight, landing, straight. Every default is
        /// 2000, set on indices 0 and 1.
        /// </summary>
        private void buttonTypeTwoTurnsTwoLandings_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            if (radiobuttonRightTurn.IsChecked == true)
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingRight(1);
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingRight(1);
                tcs.AddSegmentStraight();
            }
            else
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingLeft(1);
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingLeft(1);
                tcs.AddSegmentStraight();
            }
            tcs.SetDimensionValue(0, "l1", 2000);
            tcs.SetDimensionValue(0, "l2", 2000);
            tcs.SetDimensionValue(1, "l1", 2000);
            tcs.SetDimensionValue(1, "l2", 2000);
            UpdateViewLayout(true);
        }
        /// <summary>
        /// Places two landings one after the other between two straight segments. The defaults
        /// match the two-landing preset above.
        /// </summary>
        private void buttonTypeTwoTurnsOneLanding_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            if (radiobuttonRightTurn.IsChecked == true)
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingRight(1);
                tcs.AddSegmentLandingRight(1);
                tcs.AddSegmentStraight();
            }
            else
            {
                tcs.AddSegmentStraight();
                tcs.AddSegmentLandingLeft(1);
                tcs.AddSegmentLandingLeft(1);
                tcs.AddSegmentStraight();
            }
            tcs.SetDimensionValue(0, "l1", 2000);
            tcs.SetDimensionValue(0, "l2", 2000);
            tcs.SetDimensionValue(1, "l1", 2000);
            tcs.SetDimensionValue(1, "l2", 2000);
            UpdateViewLayout(true);
        }

        /// <summary>
        /// The landing here has no turn, so the preset ignores the turn direction. Only l1 = 4300
        /// is set.
        /// </summary>
        private void buttonTypeStraightLanding_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            tcs.AddSegmentStraight();
            tcs.AddSegmentLandingStraight(1);
            tcs.AddSegmentStraight();
            tcs.SetDimensionValue(0, "l1", 4300);
            UpdateViewLayout(true);
        }

        private void buttonTypeArrow_Click(object sender, RoutedEventArgs e)
        {
            if (tcs.GetSegmentsCount(-1) > 0)
                tcs.DeleteAllSegments();
            if (radiobuttonRightTurn.IsChecked == true)
            {
                tcs.AddSegmentArrowRight();
            }
            else
            {
                tcs.AddSegmentArrowLeft();
            }
            tcs.SetDimensionValue(0, "l1", 3000);
            UpdateViewLayout(true);
        }

        /// <summary>
        /// The turn radio buttons only trigger a redraw. They do not rebuild segments; the
        /// direction is read when a preset button is pressed.
        /// </summary>
        private void radiobuttonLeftTurn_Click(object sender, RoutedEventArgs e)
        {
            UpdateViewLayout(true);
        }

        private void radiobuttonRightTurn_Click(object sender, RoutedEventArgs e)
        {
            UpdateViewLayout(true);
        }

        private void toggleButtonRotateCornerStep_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {

        }

        private void toggleButtonRotateCornerStep_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void toggleButtonRotateCornerStep_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void toggleButtonCornerStepToFirstLast_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Copies each of the 16 entries into the same row and column of the other matrix type,
        /// with no transposition. TCmatrix2VDmatrix below is the exact reverse, so a round trip
        /// returns the same values.
        /// </summary>
        public DrawingLib.tcMatrix VDmatrix2TCmatrix(Matrix vdmat)
        {
            return new DrawingLib.tcMatrix()
            {
                a00 = vdmat.A00,
                a01 = vdmat.A01,
                a02 = vdmat.A02,
                a03 = vdmat.A03,
                a10 = vdmat.A10,
                a11 = vdmat.A11,
                a12 = vdmat.A12,
                a13 = vdmat.A13,
                a20 = vdmat.A20,
                a21 = vdmat.A21,
                a22 = vdmat.A22,
                a23 = vdmat.A23,
                a30 = vdmat.A30,
                a31 = vdmat.A31,
                a32 = vdmat.A32,
                a33 = vdmat.A33
            };
        }
        public Matrix TCmatrix2VDmatrix(DrawingLib.tcMatrix tcmat)
        {
            return new Matrix()
            {
                A00 = tcmat.a00,
                A01 = tcmat.a01,
                A02 = tcmat.a02,
                A03 = tcmat.a03,
                A10 = tcmat.a10,
                A11 = tcmat.a11,
                A12 = tcmat.a12,
                A13 = tcmat.a13,
                A20 = tcmat.a20,
                A21 = tcmat.a21,
                A22 = tcmat.a22,
                A23 = tcmat.a23,
                A30 = tcmat.a30,
                A31 = tcmat.a31,
                A32 = tcmat.a32,
                A33 = tcmat.a33
            };
        }

        /// <summary>
        /// Reads the first line of megapfad.ini in the Windows folder. It returns false if the file
        /// is missing, cannot be opened or is empty. returnPath is assigned only when the method
        /// returns true.
        /// </summary>
        public bool CheckForMegaCAD(ref string returnPath)
        {
            string returnText;
            int cuttextat;
            StreamReader megareader;
            string winfolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            if (!File.Exists(Path.Combine(winfolder, "megapfad.ini")))
                return false;
            try
            {
                megareader = new StreamReader(Path.Combine(winfolder, "megapfad.ini"));
            }
            catch
            {
                return false;
            }
            if ((returnText = megareader.ReadLine()) != null)
            {
                // The first line is expected to start with a quote; the path is the text between
                // that quote and the next one. Example: "C:\Mega\" yields C:\Mega\. A line with no
                // second quote returns false.
                cuttextat = returnText.Length > 1 ? returnText.IndexOf("\"", 1) : -1;
                // IndexOf returns -1 when there is no closing quote, and the length check above
                // also gives -1 for lines of one character or less. Both cases fail here.
                if (cuttextat > 0)
                {
                    returnPath = returnText.Substring(1, cuttextat - 1);
                    megareader.Close();
                    return true;
                }
            }
            megareader.Close();
            return false;
        }

        /// <summary>
        /// Clears path and then checks three groups of HKLM registry keys, each scanned from the
        /// highest number down. Each loop stops at its first key that has an installpath value. A
        /// hit in a later loop replaces the path found by an earlier one, so the last group that
        /// matches decides the result.
        /// </summary>
        public bool CheckForTenado(ref string path)
        {
            path = "";
            for (int i = 2020; i >= 2000; i--)
            {
                try
                {
                    var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\technobox\tenadozeichner\" + i.ToString() + "path");
                    if (key != null)
                    {
                        var installPath = key.GetValue("installpath");
                        if (installPath != null)
                        {
                            // The executable name is appended directly to the installpath value,
                            // so that value must already end with a directory separator.
                            path = installPath.ToString() + "tenadozeichner.exe";
                            break;
                        }
                    }
                }
                catch { }
            }
            for (int i = 2012; i >= 2000; i--)
            {
                try
                {
                    var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\technobox\tenadometall\" + i.ToString() + @"\products\tenadometall");
                    if (key != null)
                    {
                        var installPath = key.GetValue("installpath");
                        if (installPath != null)
                        {
                            path = installPath.ToString() + "tenadometall.exe";
                            break;
                        }
                    }
                }
                catch { }
            }
            // This loop uses two-digit numbers from 20 down to 12. The number appears in the key
            // name twice and also in the executable name, for example 15 gives an executable name
            // ending in "15.exe".
            for (int i = 20; i >= 12; i--)
            {
                try
                {
                    var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"software\tenado\tenadometall" + i.ToString() + @"\products\tenadometall" + i.ToString());
                    if (key != null)
                    {
                        var installPath = key.GetValue("installpath");
                        if (installPath != null)
                        {
                            path = installPath.ToString() + "tenadometall" + i.ToString() + ".exe";
                            break;
                        }
                    }
                }
                catch { }
            }
            // Any non-empty path from the three loops counts as found.
            if (path != "")
             return true;
            return false;
        }
    }
}
