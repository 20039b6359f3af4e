/*
 * Event handlers for the main ribbon window of a stair construction program: they edit the shared
 * settings object gs, drive the export, 3D, print and CAD views, and set up new projects. Handlers
 * that change a setting first return if onInit is set, then write gs, mark the matching entry of
 * printViewSettingsModified and relay the view through UpdateViewLayout or Update3DViewLayout. The
 * two save handlers reload the stored settings and copy one section from gs into them before
 * saving, which clears that flag again. Export handlers write the vdExport document or volume data
 * to files, the 3D handlers turn vd3D's view matrix, and the Take handlers copy a drawing into
 * vdCAD through the clipboard. CreateNewProject builds a fresh project with default profiles
 * looked up in the catalog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Forms.Integration;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using VectorDraw.Geometry;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.dSettings;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Render;
using VectorDraw.Serialize;
using DrawingLib;


namespace lorlarel
{
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
	{
        /// <summary>
        /// Each base control holds its own document. Export handlers save vdExport's, the 3D
        /// buttons, slider and timers turn vd3D's, and the Take handlers copy from vd, vdPrint,
        /// vdExport or vd3D.
        /// </summary>
        public VectorDrawBaseControl vd;
        public VectorDrawBaseControl vd3D;
		public VectorDrawBaseControl vdPrint;
		public VectorDrawBaseControl vdExport;
		/// <summary>
		/// Target of the Take handlers. Each of them calls New() on its document, so whatever was
		/// shown here before is replaced.
		/// </summary>
		public vdControls.vdFramedControl vdCAD;

		/// <summary>
		/// In the shown code this is written only inside CreateNewProject's loop, where it holds
		/// the catalog key for the profile being set up.
		/// </summary>
		string profileNameDSTV;
		/// <summary>
		/// When true, each export handler first loads the example project, and the single-file DXF
		/// export passes the flag on to DrawAll.
		/// </summary>
		bool protectionDemo;

		public void buttonExportSaveSettings_Click(object sender, RoutedEventArgs e)
		{
			// Stored settings are loaded into a fresh object and only the export fields are copied
			// into it from gs. Unsaved edits in other sections of gs, such as 3D colors, are left
			// out, and the stored values for those sections are written back unchanged.
			GeneralSettings gs2 = new GeneralSettings();

			try
			{
				LoadGeneralSettings(ref gs2);
			}
			catch
			{
				// If the stored settings cannot be loaded, nothing is saved and the modified flag
				// stays set.
				return;
			}

			gs2.CAD2D.floorplan = gs.CAD2D.floorplan;
			gs2.CAD2D.steps = gs.CAD2D.steps;
			gs2.CAD2D.stepmounts = gs.CAD2D.stepmounts;
			gs2.CAD2D.beams = gs.CAD2D.beams;
			gs2.CAD2D.noBlocks = gs.CAD2D.noBlocks;
			gs2.CAD2D.singleFiles = gs.CAD2D.singleFiles;
			gs2.CAD2D.dimension = gs.CAD2D.dimension;
			gs2.CAD2D.shade = gs.CAD2D.shade;
			gs2.CAD3D.simplified = gs.CAD3D.simplified;

			try
			{
				SaveGeneralSettings(gs2);
				// The flag is cleared only after SaveGeneralSettings returns. If the save throws,
				// the catch returns with the flag still set.
				printViewSettingsModified[(int)subViews.subViewExport] = false;
				UpdateViewLayout(false, false);
			}
			catch
			{
				return;
			}
        }
		public void button3DSaveSettings_Click(object sender, RoutedEventArgs e)
		{
			// Same pattern as the export save, but only the ThreeD section of gs is copied over
			// the stored settings.
			GeneralSettings gs2 = new GeneralSettings();

			try
			{
				LoadGeneralSettings(ref gs2);
			}
			catch
			{
				return;
			}

			gs2.ThreeD.colorBackground = gs.ThreeD.colorBackground;
			gs2.ThreeD.colorBeams = gs.ThreeD.colorBeams;
			gs2.ThreeD.colorMode = gs.ThreeD.colorMode;
			gs2.ThreeD.colorStepMounts = gs.ThreeD.colorStepMounts;
			gs2.ThreeD.colorSteps = gs.ThreeD.colorSteps;
			gs2.ThreeD.materialBackground = gs.ThreeD.materialBackground;
			gs2.ThreeD.materialBeams = gs.ThreeD.materialBeams;
			gs2.ThreeD.materialStepMounts = gs.ThreeD.materialStepMounts;
			gs2.ThreeD.materialSteps = gs.ThreeD.materialSteps;
			gs2.ThreeD.renderMode = gs.ThreeD.renderMode;
			gs2.ThreeD.scale = gs.ThreeD.scale;
			gs2.ThreeD.showBeams = gs.ThreeD.showBeams;
			gs2.ThreeD.showSimplified = gs.ThreeD.showSimplified;
			gs2.ThreeD.showStepMounts = gs.ThreeD.showStepMounts;
			gs2.ThreeD.showSteps = gs.ThreeD.showSteps;

			try
			{
				SaveGeneralSettings(gs2);
				printViewSettingsModified[(int)subViews.subView3D] = false;
				UpdateViewLayout(false, false);
			}
			catch
			{
				return;
			}
		}
		private void checkboxExportviewCAD2DStepmounts_Click(object sender, RoutedEventArgs e)
		{
			// While onInit is set the click is ignored, so setting this checkbox from code with
			// the flag on leaves gs and the modified flag untouched.
			if (onInit) return;
			if (((CheckBox)sender).IsChecked == true)
			{
				gs.CAD2D.stepmounts = true;
			}
			else
			{
				gs.CAD2D.stepmounts = false;
			}
			printViewSettingsModified[(int)subViews.subViewExport] = true;
			UpdateViewLayout(true, true);
        }
		private void checkboxExportviewCAD2DBeams_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			if (((CheckBox)sender).IsChecked == true)
			{
                gs.CAD2D.beams = true;
            }
			else
			{
                gs.CAD2D.beams = false;
            }
            printViewSettingsModified[(int)subViews.subViewExport] = true;
			UpdateViewLayout(true, true);
		}
		private void radiobuttonExportview3D_0_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			// Nothing is stored in gs here; the export view is only laid out again.
			UpdateViewLayout(true, true);
		}
		private void radiobuttonExportview3D_1_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			UpdateViewLayout(true, true);
		}
		private void radiobuttonExportview3D_2_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			UpdateViewLayout(true, true);
		}
		private void radiobuttonExportviewPSS_0_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
		private void radiobuttonExportviewPSS_1_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
		private void radiobuttonExportviewPSS_2_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
		private void radiobuttonExportviewParts_0_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
		private void radiobuttonExportviewParts_1_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
		private void radiobuttonExportviewParts_2_Click(object sender, RoutedEventArgs e)
		{
            if (onInit) return;
        }
        private void LoadExample()
		{
			// When tcs.project_clone holds more than one entry, the user is offered a save first.
			// Only Yes saves; any other answer, Cancel included, goes on to replace the project
			// with the example file.
			if (tcs.project_clone.Count > 1)
			{
				if (MessageBox.Show(Properties.Resources.loc00123 , "Bei der Testversion wird das aktuelle Projekt durch ein Testprojekt ersetzt. Möchten Sie Ihr Projekt speichern?", MessageBoxButton.YesNoCancel) == MessageBoxResult.Yes)
				{
					menuitemSave_Click(null, null);
				}
			}
			// The example is opened by a relative file name, so it is looked up from the process's
			// current directory.
			tcs.FileOpen("example" + AppInfos.DefaultExtension);
			actualFileName = "example" + AppInfos.DefaultExtension;
			UpdateViewLayout(true, false);
		}
		private void buttonExportMail_Click(object sender, RoutedEventArgs e)
		{
			SendMail.MAPI m = new SendMail.MAPI();

			m.SendMailPopup("", "");
		}
		private void buttonExportMegacad_Click(object sender, RoutedEventArgs e)
		{
			// In demo mode the example project is loaded first, so the example project's drawing
			// is what gets exported.
			if (protectionDemo) LoadExample();
			string sFormat = "";
			string sMegacad = "";

			// CheckForMegaCAD fills sMegacad with the program to launch. A false result ends the
			// export before any file is written.
			if (!CheckForMegaCAD(ref sMegacad))
			{
				return;
			}

			string strpath = AppInfos.PathToExportFolder;

			if (Directory.Exists(strpath) == false) Directory.CreateDirectory(strpath);

			// The file name is fixed, so each export overwrites the previous one in the export
			// folder.
			string strfilename = Path.Combine(strpath, "megacad_export.dxf");

			// If vdExport does not accept the file extension, nothing is saved and nothing is
			// launched, with no message.
			if (vdExport.ActiveDocument.IsvalidSaveFormat(strfilename))
			{
				// An empty format string is passed to SaveAs here, unlike the DXF branch of
				// buttonExport_Click, which passes a chosen version.
				vdExport.ActiveDocument.SaveAs(strfilename, null, sFormat);

				Process process = new Process();
				// Configure the process using the StartInfo properties.
				process.StartInfo.FileName = sMegacad;
				// The path is wrapped in quotes so a folder name with spaces still reaches the
				// program as one argument.
				process.StartInfo.Arguments = "\"" + strfilename + "\"";
				process.Start();
			}
		}
		private void buttonExportTenado_Click(object sender, RoutedEventArgs e)
		{
			if (protectionDemo) LoadExample();
			string sFormat = "";
			string sTenado = "";

			// Same flow as the MegaCAD export, with the program path filled in by CheckForTenado
			// and a different fixed file name.
			if (!CheckForTenado(ref sTenado))
			{
				return;
			}

			string strpath = AppInfos.PathToExportFolder;

			if (Directory.Exists(strpath) == false) Directory.CreateDirectory(strpath);

			string strfilename = Path.Combine(strpath, "tenado_export.dxf");

			if (vdExport.ActiveDocument.IsvalidSaveFormat(strfilename))
			{
				vdExport.ActiveDocument.SaveAs(strfilename, null, sFormat);

				Process process = new Process();
				// Configure the process using the StartInfo properties.
				process.StartInfo.FileName = sTenado;
				process.StartInfo.Arguments = "\"" + strfilename + "\"";
				process.Start();
			}
		}
		private void buttonExport_Click(object sender, RoutedEventArgs e)
		{
			if (protectionDemo) LoadExample();
			string sFormat = "";
			var dlg = new Microsoft.Win32.SaveFileDialog();

			// The checked format radio button picks one of three branches: formats 6 or 7 write a
			// PSS file, 9 writes an Excel parts list, and 0 or 3 save the vdExport document as
			// DXF. If none of these is checked, nothing happens.
			if (radiobuttonExportviewFormat_6.IsChecked == true || radiobuttonExportviewFormat_7.IsChecked == true)
			{
				dlg.DefaultExt = ".stp";
				dlg.Title = Properties.Resources.loc00120;
				dlg.Filter = "DSTV PSS|*.stp";
				dlg.FilterIndex = 0;

				if (dlg.ShowDialog() == true)
				{
					// GetVolumeData is called with -1, and the result is passed to
					// det.WritePSSData with the chosen path.
					VolumeLib.VolumeData volumeData = this.tcs.GetVolumeData(-1);
                    det.WritePSSData(volumeData, dlg.FileName);
                }
			}

			else if (radiobuttonExportviewFormat_9.IsChecked == true)
			{
				dlg.DefaultExt = ".xlsx";
				dlg.Title = Properties.Resources.loc00121;
				dlg.Filter = "XLSX|*.xlsx";
				dlg.FilterIndex = 0;

				if (dlg.ShowDialog() == true)
				{
					VolumeLib.VolumeData volumeData = this.tcs.GetVolumeData(-1);
					// det builds the parts list from the volume data, and CreateExcelDocument
					// writes it to the same chosen path.
					ExportToExcel.CreateExcelFile.CreateExcelDocument(this.det.WritePartslistExcel(volumeData, dlg.FileName), dlg.FileName);
				}
			}

			else if (radiobuttonExportviewFormat_0.IsChecked == true || radiobuttonExportviewFormat_3.IsChecked == true)
			{
				dlg.DefaultExt = ".dxf";
				if (radiobuttonExportviewFormat_0.IsChecked == true) dlg.Title = "2D CAD " + Properties.Resources.loc00122 + " - DXF";
				else dlg.Title = "3D CAD " + Properties.Resources.loc00122 + " - DXF";
				dlg.Filter = "DXF 2013|*.dxf|DXF 2010|*.dxf|DXF 2004|*.dxf|DXF 2000|*.dxf|DXF 12|*.dxf";
				// Filter indexes of this dialog start at 1, so index 1 preselects the first entry,
				// DXF 2013.
				dlg.FilterIndex = 1;

				if (dlg.ShowDialog() == true)
				{
					// The dialog's FilterIndex picks the version string for SaveAs. For example,
					// choosing the third filter entry, DXF 2004, gives index 3 and sFormat
					// "DXF2004".
					switch (dlg.FilterIndex)
					{
						case 1:
							sFormat = "DXF2013";
							break;
						case 2:
							sFormat = "DXF2010";
							break;
						case 3:
							sFormat = "DXF2004";
							break;
						case 4:
							sFormat = "DXF2000";
							break;
						case 5:
							sFormat = "DXF12";
							break;
						default:
							sFormat = "";
							break;
					}
				}
				else
				{
					// Cancelling the dialog ends the export without saving anything.
					return;
				}
				string strFileName = dlg.FileName;
				try
				{
					// Separate files are written only for the 2D format (radio button 0) with
					// gs.CAD2D.singleFiles set. The 3D DXF always goes into the single chosen
					// file.
					if (radiobuttonExportviewFormat_0.IsChecked == true && gs.CAD2D.singleFiles)
					{
						// each group's drawing into a file of its own: the chosen name with the group's added
						for (int i = 1; i <= det.GetNumberOfDrawings(); i++)
						{
							// det.drawings is read from index 1 while det.groupNames is read from
							// index 0, so drawing i is paired with name i-1. For example, with the
							// chosen file "stair.dxf" and a first group named "A", the first file
							// is "stair_A.dxf".
							DrawingLib.Drawing group = det.drawings[i];
							// DrawAll draws the group into vdExport's active layout before each
							// SaveAs, so each file holds only the group just drawn.
							dif.DrawAll(ref group, vdExport.ActiveDocument, vdExport.ActiveDocument.ActiveLayOut.Entities, true, protectionDemo);
							vdExport.ActiveDocument.SaveAs(Path.Combine(Path.GetDirectoryName(strFileName), Path.GetFileNameWithoutExtension(strFileName) + "_" + det.groupNames[i - 1] + Path.GetExtension(strFileName)), null, sFormat);
						}
						// the view shows its first group again
						UpdateDrawing(true);
					}
					else vdExport.ActiveDocument.SaveAs(strFileName, null, sFormat);
				}
				catch (Exception ex)
				{
					// A failure in any SaveAs lands here. Files saved earlier in the loop stay on
					// disk, and UpdateDrawing is not called.
					MessageBox.Show(string.Format("Could not save file {0}", strFileName), dlg.Title);
					Trace.WriteLine("Failed, exception thrown: " + ex.Message);
					return;
				}
			}
		}
		private void combobox3DTextureSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Entry 0 of each texture box means plain color: the color comes from the matching
			// picker in col and the material index becomes -1. Any other entry k stores material
			// k-1. For example, SelectedIndex 3 stores material 2.
			if (combobox3DTextureSteps.SelectedIndex > 0)
			{
				gs.ThreeD.materialSteps = combobox3DTextureSteps.SelectedIndex - 1;
			}
			else
			{
				gs.ThreeD.colorSteps = ConvertToDrawingColor(col[0].SelectedColor);
				gs.ThreeD.materialSteps = -1;
			}
			// The subView3D flag tracks unsaved 3D settings and the subViewExport flag tracks
			// unsaved export settings. The save buttons clear these flags again.
			printViewSettingsModified[(int)subViews.subView3D] = true;
			UpdateViewLayout(false, false);
		}
		private void combobox3DTextureBeams_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Same mapping as the steps box, using color picker col[1].
			if (combobox3DTextureBeams.SelectedIndex > 0)
			{
				gs.ThreeD.materialBeams = combobox3DTextureBeams.SelectedIndex - 1;
			}
			else
			{
				gs.ThreeD.colorBeams = ConvertToDrawingColor(col[1].SelectedColor);
				gs.ThreeD.materialBeams = -1;
			}
			printViewSettingsModified[(int)subViews.subView3D] = true;
			UpdateViewLayout(false, false);
		}
		private void combobox3DTextureStepMounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Same mapping, using color picker col[2].
			if (combobox3DTextureStepMounts.SelectedIndex > 0)
			{
				gs.ThreeD.materialStepMounts = combobox3DTextureStepMounts.SelectedIndex - 1;
			}
			else
			{
				gs.ThreeD.colorStepMounts = ConvertToDrawingColor(col[2].SelectedColor);
				gs.ThreeD.materialStepMounts = -1;
			}
			printViewSettingsModified[(int)subViews.subView3D] = true;
			UpdateViewLayout(false, false);
		}
		private void combobox3DTextureBackground_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Same mapping for the background, using color picker col[3].
			if (combobox3DTextureBackground.SelectedIndex > 0)
			{
				gs.ThreeD.materialBackground = combobox3DTextureBackground.SelectedIndex - 1;
			}
			else
			{
				gs.ThreeD.colorBackground = ConvertToDrawingColor(col[3].SelectedColor);
				gs.ThreeD.materialBackground = -1;
			}
			printViewSettingsModified[(int)subViews.subView3D] = true;
			UpdateViewLayout(false, false);
		}

		private void button3DViewDecreaseWindow_Click(object sender, RoutedEventArgs e)
		{
			// Moves the vd3D control into the small host, switches the tab to the construction
			// view, hides the 3D radio button and sets the second grid row to 500.
			hostSmall3D.Child = vd3D;
			tabcontrolDrawings.SelectedIndex = (int)mainViews.ConstructionView;
			this.radiobutton3D.Visibility = Visibility.Collapsed; this.radiobuttonConstruction.IsChecked = true; this.rowdefinition2.Height = new GridLength(500);
		}
		private void button3DViewVISW_Click(object sender, RoutedEventArgs e)
		{
			// This preset is applied to vdPrint as well as vd3D; the other preset buttons turn
			// only vd3D.
			vdPrint.ActiveDocument.CommandAction.View3D("VISW");
			vd3D.ActiveDocument.CommandAction.View3D("VISW");
		}
		private void button3DViewVISE_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VISE");
		}
		private void button3DViewVINW_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VINW");
		}
		private void button3DViewVINE_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VINE");
		}
		private void button3DViewVFRONT_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VFront");
		}
		private void button3DViewVLeft_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VLeft");
		}
		private void button3DViewVRight_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VRight");
		}
		private void button3DViewVBACK_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VBack");
		}
		private void button3DViewVBOTTOM_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VBottom");
		}
		private void button3DViewVTOP_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("VTop");
		}
		private void button3DOrbit_Click(object sender, RoutedEventArgs e)
		{
			vd3D.ActiveDocument.CommandAction.View3D("Vrot");
		}
		private void radiobutton3DRenderMode0_Checked(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			// Modes 0, 1 and 3 set colorMode 0 and mode 2 sets colorMode 1, so the color mode
			// always follows the render mode chosen last.
			this.gs.ThreeD.renderMode = 0;
			this.gs.ThreeD.colorMode = 0;
			printViewSettingsModified[(int)subViews.subView3D] = true;
			// Render and visibility changes relay only the 3D view through Update3DViewLayout, not
			// the whole layout.
			Update3DViewLayout();
		}
		private void radiobutton3DRenderMode1_Checked(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			this.gs.ThreeD.renderMode = 1;
			this.gs.ThreeD.colorMode = 0;
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void radiobutton3DRenderMode2_Checked(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			this.gs.ThreeD.renderMode = 2;
			this.gs.ThreeD.colorMode = 1;
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void radiobutton3DRenderMode3_Checked(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			this.gs.ThreeD.renderMode = 3;
			this.gs.ThreeD.colorMode = 0; 
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void checkbox3DSteps_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			if ((sender as CheckBox).IsChecked == true) this.gs.ThreeD.showSteps = true; else this.gs.ThreeD.showSteps = false; 
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void checkbox3DBeams_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			if ((sender as CheckBox).IsChecked == true) this.gs.ThreeD.showBeams = true; else this.gs.ThreeD.showBeams = false; 
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void checkbox3DStepMounts_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			if ((sender as CheckBox).IsChecked == true) this.gs.ThreeD.showStepMounts = true; else this.gs.ThreeD.showStepMounts = false; 
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void checkbox3DAllOrNothing_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			// One checkbox sets all three visibility flags together, overriding the separate
			// steps, beams and step mounts choices.
			if ((sender as CheckBox).IsChecked == true)
			{
				this.gs.ThreeD.showSteps = true;
				this.gs.ThreeD.showBeams = true;
				this.gs.ThreeD.showStepMounts = true;
			}
			else
			{
				this.gs.ThreeD.showSteps = false;
				this.gs.ThreeD.showBeams = false;
				this.gs.ThreeD.showStepMounts = false;
			}
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void checkbox3DSimplified_Click(object sender, RoutedEventArgs e)
		{
			if (onInit) return;
			// Reads the named checkbox rather than the sender, unlike the other 3D checkbox
			// handlers.
			if (checkbox3DSimplified.IsChecked == true) this.gs.ThreeD.showSimplified = true; else this.gs.ThreeD.showSimplified = false; 
			printViewSettingsModified[(int)subViews.subView3D] = true;
			Update3DViewLayout();
		}
		private void sliderHorizontal_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Both rotation timers are stopped first. The slider sets an absolute view angle with
			// SetToViewAngles, while the timers keep multiplying onto the current matrix.
			aTimerL.Stop();
			aTimerR.Stop();
			// The slider value is converted from degrees to radians. For example, 90 gives 90 * 2π
			// / 360 = π/2.
			vd3D.ActiveDocument.World2ViewMatrix.SetToViewAngles(e.NewValue * 2 * Math.PI / 360, 0, 0);
			vd3D.ActiveDocument.Redraw(false);
		}
		private void buttonRotateLeft_Click(object sender, RoutedEventArgs e)
		{
			// The opposite timer is stopped before this one starts, so these buttons never leave
			// both directions running at once.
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
		/// <summary>
		/// Each tick turns the view a further 2 degrees about Y on top of the current matrix, so
		/// the rotation keeps adding up until it is stopped. System.Timers raises Elapsed on a pool
		/// thread, so the view is turned on the UI thread through the Dispatcher.
		/// </summary>
		private void OnTimedEventLeft(Object source, ElapsedEventArgs e)
		{
			double angle = 2;
			VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
			m.RotateYMatrix(Globals.DegreesToRadians(-angle));
			Dispatcher.Invoke(() =>
			{
				vd3D.ActiveDocument.World2ViewMatrix *= m;
				vd3D.ActiveDocument.Redraw(false);
			});
		}
		private void OnTimedEventRight(Object source, ElapsedEventArgs e)
		{
			double angle = 2;
			VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
			// Same as the left turn, but with a positive angle, so each tick turns the view 2
			// degrees the other way.
			m.RotateYMatrix(Globals.DegreesToRadians(angle));
			Dispatcher.Invoke(() =>
			{
				vd3D.ActiveDocument.World2ViewMatrix *= m;
				vd3D.ActiveDocument.Redraw(false);
			});
		}
		private void buttonTake2D_Click(object sender, RoutedEventArgs e)
		{
			// All entities of the source view are copied and pasted into a new, empty vdCAD
			// document. After fitting the drawing with ZoomExtents, the zoom is scaled by 1.05 and
			// the background is set to white.
			vd.ActiveDocument.CommandAction.CmdClipCopy("All");
			vdCAD.BaseControl.ActiveDocument.New();
			vdCAD.BaseControl.ActiveDocument.LoadFromClipboard();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomExtents();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.BkColorEx = Color.White;
			vdCAD.BaseControl.ActiveDocument.Redraw(true);
		}
		private void buttonTake2DPrint_Click(object sender, RoutedEventArgs e)
		{
			// Same copy as from vd, but the source is the print view.
			vdPrint.ActiveDocument.CommandAction.CmdClipCopy("All");
			vdCAD.BaseControl.ActiveDocument.New();
			vdCAD.BaseControl.ActiveDocument.LoadFromClipboard();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomExtents();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.BkColorEx = Color.White;
			vdCAD.BaseControl.ActiveDocument.Redraw(true);
		}
		private void buttonTake2DExport_Click(object sender, RoutedEventArgs e)
		{
			// Same copy, with the export view as the source.
			vdExport.ActiveDocument.CommandAction.CmdClipCopy("All");
			vdCAD.BaseControl.ActiveDocument.New();
			vdCAD.BaseControl.ActiveDocument.LoadFromClipboard();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomExtents();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.BkColorEx = Color.White;
			vdCAD.BaseControl.ActiveDocument.Redraw(true);
		}
		private void buttonTake3D_Click(object sender, RoutedEventArgs e)
		{
			// Same copy, with the 3D view as the source.
			vd3D.ActiveDocument.CommandAction.CmdClipCopy("All");
			vdCAD.BaseControl.ActiveDocument.New();
			vdCAD.BaseControl.ActiveDocument.LoadFromClipboard();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomExtents();
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
			vdCAD.BaseControl.ActiveDocument.ActiveLayOut.BkColorEx = Color.White;
			vdCAD.BaseControl.ActiveDocument.Redraw(true);
		}
		private void Debug()
		{
			// Without sections nothing is written and the debug reader keeps its current document.
			if (tcs.project.stair.sections == null) return;
			int i;
			int j;

			FlowDocument oFlowDocument = new FlowDocument();

			// The new document is attached to the reader before the paragraph is filled; the
			// paragraph is added to it at the end.
			flowreaderOptions.Document = oFlowDocument;
			Paragraph oParagraph = new Paragraph();
			oParagraph.FontSize = 12;
			oParagraph.FontFamily = new System.Windows.Media.FontFamily("Arial");
			oParagraph.TextAlignment = TextAlignment.Left;
			string strOut = "";

			strOut += "ix";
			strOut += "\trises";
			// The header columns for steps and goings are counted from the first solution's lists.
			for (j = 0; j < tcs.project.stair.sections.allSolutions[0].stepsInFlight.Count; j++)
			{
				strOut += "\tsteps" + j.ToString();
			}
			for (j = 0; j < tcs.project.stair.sections.allSolutions[0].goingsInFlight.Count; j++)
			{
				strOut += "\tgoing" + j.ToString();
			}
			strOut += "\trise";
			strOut += "\tgoing";
			strOut += "\tstride";
			strOut += "\trest";
			oParagraph.Inlines.Add(new Run(strOut));

			// Each row starts with Environment.NewLine inside the one paragraph, and numbers are
			// shown with one decimal, so for example 12.345 appears as "12.3".
			for (i = 0; i < tcs.project.stair.sections.allSolutions.Count; i++)
			{
				strOut = Environment.NewLine;
				strOut += i.ToString();
				strOut += "\t" + tcs.project.stair.sections.allSolutions[i].n_rises.ToString();
				for (j = 0; j < tcs.project.stair.sections.allSolutions[i].stepsInFlight.Count; j++)
				{
					strOut += "\t" + tcs.project.stair.sections.allSolutions[i].stepsInFlight[j].ToString();
				}
				for (j = 0; j < tcs.project.stair.sections.allSolutions[i].goingsInFlight.Count; j++)
				{
					strOut += "\t" + string.Format("{0:F1}", tcs.project.stair.sections.allSolutions[i].goingsInFlight[j]);
				}
				strOut += "\t" + string.Format("{0:F1}", tcs.project.stair.sections.allSolutions[i].rise);
				strOut += "\t" + string.Format("{0:F1}", tcs.project.stair.sections.allSolutions[i].going);
				strOut += "\t" + string.Format("{0:F1}", tcs.project.stair.sections.allSolutions[i].stride);
				strOut += "\t" + string.Format("{0:F1}", tcs.project.stair.sections.allSolutions[i].rest);

				oParagraph.Inlines.Add(new Run(strOut));
			}
			oFlowDocument.Blocks.Add(oParagraph);
		}
		private void buttonDebug_Click(object sender, RoutedEventArgs e)
		{
			Debug();
		}
		private void radiobuttonConstruction_Click(object sender, RoutedEventArgs e)
		{
			// The mainViews value is cast to a tab index, so the enum order must match the tab
			// order of tabcontrolDrawings.
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.ConstructionView;
		}
		private void radiobuttonPrint_Click(object sender, RoutedEventArgs e)
		{
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.PrintView;
		}
		private void radiobuttonExport_Click(object sender, RoutedEventArgs e)
		{
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.ExportView;
		}
		private void radiobutton3D_Click(object sender, RoutedEventArgs e)
		{
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.ThreeDView;
		}
		private void radiobuttonCAD_Click(object sender, RoutedEventArgs e)
		{
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.CADView;
		}
		private void radiobuttonDebug_Click(object sender, RoutedEventArgs e)
		{
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.DebugView;
		}
        private void CreateNewProject()
		{
			// The executing assembly's version string is handed to NewProject.
			string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); 
			tcs.NewProject(version);

			CancelAllOperations();

			// Five default profiles are set up: i = 0 and 1 use the first key, i = 2 and 3 the
			// second, and i = 4 the third.
			for (int i = 0; i < 5; i++)
			{
				if (i < 2) profileNameDSTV = "RRO60X40X3";
				else if (i < 4) profileNameDSTV = "BL15";
				else profileNameDSTV = "FL40X6";
				

				int catalog_category_idx = 0;
				int catalog_shape_idx = 0;
				int catalog_list_idx = 0;
				// The entity index starts at -1; if it is still -1 after the lookup, the key was
				// not found and that profile is skipped without a message.
				int catalog_entity_idx = -1;

				catalog.GetEntityByKey(ref catalog_category_idx, ref catalog_shape_idx, ref catalog_list_idx, ref catalog_entity_idx, profileNameDSTV);

				if (catalog_entity_idx != -1)
				{
					StairLib.Main.profile p = new StairLib.Main.profile();
					p.name = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
					p.nameDSTV = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
					p.doubles = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].doubles;
					p.integers = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].integers;
					p.strings = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].strings;
					// This overwrites the name set from the Name string a few lines above, so the
					// entity's own name is the value that stays.
					p.name = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].name;
					p.type = (VolumeLib.profileTypes)catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].type;
					// The weight is the entity's area times the first catalog material's rho,
					// divided by 100 and multiplied by 10. For example, area 5 and rho 7.85 give 5
					// * 7.85 / 100 * 10 = 3.925. The profile's own rho is then set to 7.85
					// regardless.
					p.weight = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].area * catalog.materials[0].rho / 100 * 10;
					p.picture = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].picture;
					p.material = "S235JR";
					p.rho = 7.85;
					// The first four profiles go to SetProfileBeams with slot i. The last one is
					// rotated by 90, so its width and height are swapped before it goes to
					// SetProfileStepmounts.
					if (i < 4)
					{
						p.width = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].width;
						p.height = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].height;

						tcs.SetProfileBeams(p, -1, i);
					}
					else
					{
						p.rotation = 90;
						p.width = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].height;
						p.height = catalog.categories[catalog_category_idx].shapes[catalog_shape_idx].lists[catalog_list_idx].entities[catalog_entity_idx].width;
						tcs.SetProfileStepmounts(p, -1);
					}
				}
			}

			startTimer();

			// Clearing the file name leaves the new project without a file path.
			actualFileName = null;

			this.radiobuttonConstruction.IsChecked = true;
			this.tabcontrolDrawings.SelectedIndex = (int)mainViews.ConstructionView;
			// Both the tab and actualView are set to the construction view, and its sub view is
			// set to project data before the layout is updated.
			actualView = views[(int)mainViews.ConstructionView];
			actualView.subView = subViews.subViewConProjectData;

			UpdateViewLayout(true, false);
		}
		private void menuitemNew_Click(object sender, RoutedEventArgs e)
		{
			if (tcs.project_clone.Count > 1)
			{
				// Yes saves before the new project is built, Cancel keeps the current project, and
				// No discards it.
				MessageBoxResult answer = MessageBox.Show(Properties.Resources.loc00123 , Properties.Resources.loc00124 , MessageBoxButton.YesNoCancel);

				if (answer == MessageBoxResult.Yes)
				{
					menuitemSave_Click(null, null);
				}
				else if (answer == MessageBoxResult.Cancel)
				{
					return;
				}
			}
			CreateNewProject();
			// resetTimer runs after CreateNewProject, which has already called startTimer.
			resetTimer();
		}
	}
}
