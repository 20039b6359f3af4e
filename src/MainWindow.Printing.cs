/*
 * Drives the print side of the main window: zooming the four drawing controls, sending print views
 * to a printer, PDF files or JPG files, and editing the print settings for project data, floor
 * plan and steps. PrintAndOthers asks PrintWindow which views to output. For each chosen view, det
 * builds its pages, and every page is drawn into vdPrint (for 3D, with dif3D inside a viewport on
 * "layout1") and then printed or saved. Settings handlers write into gs, set that sub view's
 * printViewSettingsModified entry and call UpdateViewLayout. The save buttons merge only that
 * view's fields into freshly loaded general settings and clear the entry.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using StairLib;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.dSectionPalette;    
using VectorDraw.Professional.vdFigures;
using System.Drawing;
using System.ComponentModel;
using VectorDraw.Professional.vdObjects;
using Microsoft.Win32;
using Xceed.Wpf.Toolkit;
using System.Diagnostics;
using DrawingLib;
using Construction;
using System.Media;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.ArgumentClasses;
using VectorDraw.Professional.MxDrawObjects;
using VectorDraw.Generics;
using VectorDraw.Professional.vdPalettes;
using VectorDraw.Professional.Actions;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.ToolBarsMenuStrip;
using VectorDraw.Professional.Printing.PrintView;

namespace lorlarel
{
    /// <summary>
    /// MainWindow.xaml Verhaltenslogik
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts a window zoom on the drawing control whose button raised the click, after
        /// clearing that control's zoom-all toggle. The sender is cast to Button without a check,
        /// so the handler is meant for Button senders only.
        /// </summary>
        public void buttonZoomWindow_Click(object sender, RoutedEventArgs e)
        {
            // While onInit is true the handler returns before touching any toggle or view; the
            // same guard opens most of the setting handlers below.
            if (onInit) return;

            Button button = (Button)sender;

            VectorDrawBaseControl actualVD;

            if (button == buttonConstructionViewZoomWindow)
            {
                actualVD = vd;

                // A window zoom leaves the extents view, so the matching "zoom all" toggle is
                // cleared. Any other sender is treated as the export view's button.
                togglebuttonConstructionViewZoomAll.IsChecked = false;
            }
            else if (button == buttonPrintViewZoomWindow)
            {
                actualVD = vdPrint;

                togglebuttonPrintViewZoomAll.IsChecked = false;
            }
            else if (button == button3DViewZoomWindow)
            {
                actualVD = vd3D;

                togglebutton3DViewZoomAll.IsChecked = false;
            }
            else
            {
                actualVD = vdExport;

                togglebuttonExportViewZoomAll.IsChecked = false;
            }

            // Zoom is given the "W" option with both corner arguments left null, so the window
            // corners are not fixed by this code.
            actualVD.ActiveDocument.CommandAction.Zoom("W", null, null);

            // Redraw(true) repaints the chosen control so the new zoom shows at once.
            actualVD.ActiveDocument.Redraw(true);
        }

        /// <summary>
        /// Fits the chosen control's content to its view when its zoom-all toggle becomes checked.
        /// Unchecking the toggle changes nothing, and the fitted view stays until another zoom.
        /// Senders other than the construction, print and export toggles fall through to vd3D.
        /// </summary>
        public void togglebuttonZoomAll_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            VectorDrawBaseControl actualVD;

            System.Windows.Controls.Primitives.ToggleButton button = (System.Windows.Controls.Primitives.ToggleButton)sender;
            
            if (button.IsChecked == true)
            {
                if (button == togglebuttonConstructionViewZoomAll)
                {
                    actualVD = vd;
                }
                else if (button == togglebuttonPrintViewZoomAll)
                {
                    actualVD = vdPrint;
                }
                else if (button == togglebuttonExportViewZoomAll)
                {
                    actualVD = vdExport;
                }
                else
                {
                    actualVD = vd3D;
                }


                // ZoomExtents fits the active layout to its entities, and ZoomScale(1.05) is
                // applied on top of that fit, so the result is the extents view changed by a
                // factor of 1.05 rather than the bare fit.
                actualVD.ActiveDocument.ActiveLayOut.ZoomExtents();

                actualVD.ActiveDocument.ActiveLayOut.ZoomScale(1.05);

                actualVD.ActiveDocument.Redraw(true);

            }
        }

        private void comboboxPrintSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) return;

            // The stored index is what PrintAndOthers uses to pick printer and paper from
            // gs.printSets when printing to a printer (type 0).
            gs.actualPrintSet_ix = comboboxPrintSet.SelectedIndex;

            UpdateViewLayout(true, true);
        }

        private void buttonPrintSet_Click(object sender, RoutedEventArgs e)
        {
            OpenSettingsDialog(3);
        }

        /// <summary>
        /// Type 0 sends the chosen views to the printer. UpdateViewLayout runs afterwards because
        /// PrintAndOthers redraws vdPrint with every output page, which leaves vdPrint holding the
        /// last one.
        /// </summary>
        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintAndOthers(0);

            UpdateViewLayout(true, true);
        }

        /// <summary>
        /// Type 1 writes one PDF file per page of each chosen view and hands each file to
        /// Process.Start.
        /// </summary>
        private void buttonPDF_Click(object sender, RoutedEventArgs e)
        {
            PrintAndOthers(1);

            UpdateViewLayout(true, true);
        }

        /// <summary>
        /// Type 2 writes one JPG file per page of each chosen view and hands each file to
        /// Process.Start.
        /// </summary>
        private void buttonGraphic_Click(object sender, RoutedEventArgs e)
        {
            PrintAndOthers(2);

            UpdateViewLayout(true, true);
        }

        /// <summary>
        /// Outputs print views for type 0 (printer), 1 (PDF files) or 2 (JPG files). PrintWindow
        /// starts from the view now on screen. For each view flagged in pw.actualView after the
        /// dialog, det.DrawPrintView builds that view's pages, which are then drawn one by one into
        /// vdPrint and printed or saved. Cancelling PrintWindow or the save dialog produces no
        /// output.
        /// </summary>
        public void PrintAndOthers(int type)
        {
            int i;

            string fileName = "";

            PrintWindow pw = new PrintWindow(this);

            // The flag of the sub view now on screen is ORed into pw.actualView, so it is part of
            // the set PrintWindow starts from. A sub view outside this list adds no flag.
            if (actualView.subView == MainWindow.subViews.subViewPrintProjectdata)
            {
                pw.actualView |= viewsToPrint.vtpProjectdata;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrintFloorplan)
            {
                pw.actualView |= viewsToPrint.vtpFloorplan;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrintSteps)
            {
                pw.actualView |= viewsToPrint.vtpSteps;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrintBeams)
            {
                pw.actualView |= viewsToPrint.vtpBeams;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrintStepmounts)
            {
                pw.actualView |= viewsToPrint.vtpStepmounts;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrint3D)
            {
                pw.actualView |= viewsToPrint.vtp3D;
            }
            else if (actualView.subView == MainWindow.subViews.subViewPrintPartList)
            {
                pw.actualView |= viewsToPrint.vtpPartslist;
            }

            // PrintWindow also gets the output type, the same 0, 1 or 2 tested below.
            pw.type = type;

            // Only a dialog result of true goes on; false or null ends the method with nothing
            // drawn or output.
            if (pw.ShowDialog() == true)
            {
                // -1 is passed to the tcs getters as given. The stair, its name, construction type
                // and volume data are read once and reused for every view below.
                Stair actualStair = tcs.GetStair(-1);

                ProjectData actualProjectData = tcs.GetProjectData();

                string actualStairName = tcs.GetStairData(-1).stairName;

                int actualConstructionType = tcs.GetStairConstructionType(-1);

                VolumeLib.VolumeData actualVolumeData = tcs.GetVolumeData(-1);

                var scale = 20d; // default scale for all but 3d

                string viewFileName;

                // Only file output asks for a target name. For printing, fileName stays empty, and
                // the names built below only matter for types 1 and 2.
                if (type == 1 || type == 2)
                {
                    SaveFileDialog sfd = new SaveFileDialog();

                    if (type == 1)
                    {
                        sfd.DefaultExt = ".pdf";

                        // The filter pairs a display text with the *.pdf pattern, separated by '|'
                        // as SaveFileDialog expects.
                        sfd.Filter = "PDF " + Properties.Resources.loc00117 + "|*.pdf";

                        sfd.Title = Properties.Resources.loc00118;
                    }
                    else if (type == 2)
                    {
                        sfd.DefaultExt = ".jpg";

                        sfd.Filter = "JPG " + Properties.Resources.loc00117 + "|*.jpg";

                        sfd.Title = Properties.Resources.loc00119;
                    }

                    // With a current file, the dialog proposes that file's name and folder;
                    // otherwise it proposes the project name with no folder set.
                    if (actualFileName != null)
                    {
                        sfd.FileName = Path.GetFileName(actualFileName);

                        sfd.InitialDirectory = Path.GetDirectoryName(actualFileName);
                    }
                    else
                    {
                        sfd.FileName = tcs.GetProjectData().projectname;
                    }

                    if (sfd.ShowDialog() == true)
                    {
                        // The last four characters are cut off to drop the extension, which for
                        // the default ".pdf" or ".jpg" is four characters long. For example,
                        // "C:\plans\house.pdf" becomes "C:\plans\house".
                        fileName = sfd.FileName.Substring(0, sfd.FileName.Length - 4);
                    }
                    else
                    {
                        // Cancelling the file dialog leaves without drawing or output; the click
                        // handler still calls UpdateViewLayout afterwards.
                        return;
                    }
                }

                viewFileName = "";

                // Enum.GetValues returns the values in ascending order of their numeric value, so
                // chosen views are output in that order, not in the order of the branches below.
                foreach (viewsToPrint view in Enum.GetValues(typeof(viewsToPrint)))
                {
                    switch (view)
                    {
                        // vtpNone and vtpAll produce no output; only the remaining values are
                        // tested against the chosen flags.
                        case viewsToPrint.vtpNone:
                            break;

                        case viewsToPrint.vtpAll:
                            break;

                        default:
                            // HasFlag is true when every bit of view is set in pw.actualView, so
                            // each chosen single view goes through its branch and the page loop
                            // once.
                            if (pw.actualView.HasFlag(view))
                            {
                                if (view == viewsToPrint.vtpProjectdata)
                                {
                                    // Each branch has det build the pages of one sub view from the
                                    // same stair data, then takes that view's scale from det.ds
                                    // and its file name suffix. Project data and parts list keep
                                    // the scale 20.
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintProjectdata, actualStair, protectionLicenceType, false);

                                    scale = 20d;

                                    // Project data gets the fixed suffix "_ project data", the
                                    // others a localized one. With fileName "C:\plans\house" this
                                    // gives "C:\plans\house_ project data", to which the page loop
                                    // later adds "_1.pdf".
                                    viewFileName = fileName + "_ project data";
                                }
                                else if (view == viewsToPrint.vtpFloorplan)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintFloorplan, actualStair, protectionLicenceType, false);

                                    scale = det.ds.floorplan.scale;

                                    viewFileName = fileName + "_ " + Properties.Resources.loc00013;
                                }
                                else if (view == viewsToPrint.vtpSteps)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintSteps, actualStair, protectionLicenceType, false);

                                    scale = det.ds.steps.scale;

                                    viewFileName = fileName + "_ " + Properties.Resources.loc00014;
                                }
                                else if (view == viewsToPrint.vtpBeams)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintBeams, actualStair, protectionLicenceType, false);

                                    scale = det.ds.beams.scale;

                                    viewFileName = fileName + "_ " + Properties.Resources.loc00015;
                                }
                                else if (view == viewsToPrint.vtpStepmounts)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintStepmounts, actualStair, protectionLicenceType, false);

                                    scale = det.ds.stepmounts.scale;

                                    viewFileName = fileName + "_ " + Properties.Resources.loc00016;
                                }
                                else if (view == viewsToPrint.vtpPartslist)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrintPartList, actualStair, protectionLicenceType, false);

                                    scale = 20d;

                                    viewFileName = fileName + "_ " + Properties.Resources.loc00017;
                                }
                                else if (view == viewsToPrint.vtp3D)
                                {
                                    det.DrawPrintView(actualConstructionType, actualProjectData, actualStairName, actualVolumeData, (int)subViews.subViewPrint3D, actualStair, protectionLicenceType, false);

                                    // No scale is set here for 3D; it is read from
                                    // det.ds.threeD.scale inside the page loop.
                                    viewFileName = fileName + "_ " + Properties.Resources.loc00018;
                                }

                                // One pass per page of the view just built. The page number i also
                                // names the output files, starting at _1. The on-screen page index
                                // actualDrawing_ix, moved by the forward and back buttons, counts
                                // from 0 instead.
                                for (i = 1; i <= det.GetNumberOfDrawings(); i++)
                                {
                                    if (view != viewsToPrint.vtp3D)
                                    {
                                        DrawingLib.Drawing actualDrawing = det.drawings[i];

                                        // 2D pages are drawn by dif into the entities of vdPrint's
                                        // active layout, which is then printed or saved further
                                        // down in the same pass.
                                        dif.DrawAll(ref actualDrawing, vdPrint.ActiveDocument, vdPrint.ActiveDocument.ActiveLayOut.Entities, true, protectionDemo);
                                    }

                                    // 3D

                                    else
                                    {
                                        // 3D pages take the 3D scale for the viewport size and
                                        // position computed next.
                                        scale = det.ds.threeD.scale;

                                        // 5 is the gap between the printable area and the viewport
                                        // on each side, and 24 is a band kept free above the
                                        // bottom margin. Both are paper units and are multiplied
                                        // by scale, like the margins.
                                        double marginViewport = 5d;

                                        double printSizeY_projectData = 24d;

                                        double width, height;

                                        // Orientation 1 keeps the paper size as given; any other
                                        // value swaps width and height. The printer setup below
                                        // treats orientation 0 as landscape.
                                        if (det.ds.general.orientation == 1)
                                        {
                                            height = det.ds.general.paperHeight;

                                            width = det.ds.general.paperWidth;
                                        }
                                        else
                                        {
                                            width = det.ds.general.paperHeight;

                                            height = det.ds.general.paperWidth;
                                        }

                                        double xLeft = det.ds.general.leftMargin;

                                        double xRight = det.ds.general.rightMargin;

                                        double yTop = det.ds.general.topMargin;

                                        double yBottom = det.ds.general.bottomMargin;

                                        // Worked through with width 297, height 210, all margins
                                        // 10 and scale 20: printSizeX = (297 − 20 − 10) · 20 =
                                        // 5340 and printSizeY = (210 − 20 − 24 − 10) · 20 = 3120.
                                        // Likewise xPos = 15 · 20 = 300 and yPos = 39 · 20 = 780,
                                        // so the viewport is centred at (2970, 2340).
                                        double printSizeX = (width - xLeft - xRight - 2 * marginViewport) * scale;

                                        double printSizeY = (height - yTop - yBottom - printSizeY_projectData - 2 * marginViewport) * scale;

                                        double xPos = ((xLeft + marginViewport) * scale);

                                        double yPos = ((yBottom + printSizeY_projectData + marginViewport) * scale);

                                        // The model is emptied before every 3D page, so the stairs
                                        // drawn into it below are not added on top of those from
                                        // an earlier pass.
                                        vdPrint.ActiveDocument.Model.Entities.EraseAll();

                                        if (det.GetNumberOfDrawings() >= i)
                                        {
                                            // The page of this pass; det.drawings counts from 1
                                            // like i.
                                            var actualDrawing = det.drawings[i];

                                            // Unlike 2D pages, the page content goes onto
                                            // "layout1" by name, the layout the viewport is added
                                            // to and that is made active below.
                                            dif.DrawAll(ref actualDrawing, vdPrint.ActiveDocument, vdPrint.ActiveDocument.LayOuts.FindName("layout1").Entities, true, protectionDemo);
                                        }

                                        // The viewport shows the model content in a rectangle on
                                        // layout1. Its label "viewport1" is what
                                        // StorePrint3DSettings looks for when saving the view.
                                        vdViewport viewport = new vdViewport();

                                        // SetUnRegisterDocument ties the new viewport to vdPrint's
                                        // document, and setDocumentDefaults gives it that
                                        // document's defaults before the settings below override
                                        // some of them.
                                        viewport.SetUnRegisterDocument(vdPrint.ActiveDocument);

                                        viewport.setDocumentDefaults();

                                        viewport.ShowUCSAxis = false;

                                        viewport.Height = printSizeY;

                                        viewport.Width = printSizeX;

                                        // Center is the middle of the rectangle whose lower left
                                        // corner is (xPos, yPos), that is the left and bottom
                                        // margins plus the gap and the band, all scaled.
                                        viewport.Center = new gPoint(xPos + printSizeX / 2, yPos + printSizeY / 2);

                                        viewport.Label = "viewport1";

                                        viewport.PenColor.SystemColor = System.Drawing.Color.White;

                                        viewport.IsOn = true;

                                        // The viewport is added after the page content drawn onto
                                        // layout1 in this pass.
                                        vdPrint.ActiveDocument.LayOuts.FindName("layout1").Entities.AddItem(viewport);

                                        // Every stair of the project is drawn into model space
                                        // with the 3D display options from gs.threeD. Its index
                                        // stair_ix is passed along with its volume data.
                                        for (int stair_ix = 0; stair_ix < tcs.project.stairs.Count; stair_ix++)
                                        {
                                            dif3D.DrawAll(ref tcs.project.stairs[stair_ix].volumeData, vdPrint.ActiveDocument, vdPrint.ActiveDocument.Model.Entities, stair_ix, false, gs.threeD.showSteps, gs.threeD.showBeams, gs.threeD.showStepMounts, gs.threeD.showSimplified, gs.threeD.colorMode);
                                        }

                                        // Activating layout1 makes the space mode calls, printer
                                        // settings and SaveAs below act on this layout.
                                        vdPrint.ActiveDocument.ActiveLayOut = vdPrint.ActiveDocument.LayOuts.FindName("layout1");

                                        // view update

                                        if (tcs.project.stair.printSettings3D.newView)
                                        {
                                            // With newView set, the "VISW" view command runs while
                                            // the layout is in model space, and paper space is
                                            // restored afterwards for printing or saving.
                                            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.MODEL;

                                            vdPrint.ActiveDocument.CommandAction.View3D("VISW");

                                            vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;
                                        }
                                        else
                                        {
                                            // Without newView, the viewport gets back the centre,
                                            // direction matrix and view size that
                                            // StorePrint3DSettings stored, the direction converted
                                            // with TCmatrix2VDmatrix.
                                            viewport.ViewCenter = new gPoint(tcs.project.stair.printSettings3D.viewportCenter.x, tcs.project.stair.printSettings3D.viewportCenter.y, tcs.project.stair.printSettings3D.viewportCenter.z);

                                            viewport.World2ViewMatrix = TCmatrix2VDmatrix(tcs.project.stair.printSettings3D.viewportDir);

                                            viewport.ViewSize = tcs.project.stair.printSettings3D.viewportSize;
                                        }

                                        // The layout background is set to white, then Invalidate
                                        // and Refresh rebuild the layout's display before it is
                                        // printed or saved.
                                        vdPrint.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;

                                        vdPrint.ActiveDocument.ActiveLayOut.Invalidate();
                                        vdPrint.ActiveDocument.ActiveLayOut.Refresh();
                                    }

                                    // select printer

                                    if (type == 0)
                                    {
                                        // Printer and paper are reassigned only when they differ
                                        // from the selected print set's values.
                                        if (vdPrint.ActiveDocument.ActiveLayOut.Printer.PrinterName != gs.printSets[gs.actualPrintSet_ix].printerName)
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.PrinterName = gs.printSets[gs.actualPrintSet_ix].printerName;
                                        }

                                        if (vdPrint.ActiveDocument.ActiveLayOut.Printer.GetPaper() != gs.printSets[gs.actualPrintSet_ix].paperName)
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.SelectPaper(gs.printSets[gs.actualPrintSet_ix].paperName);
                                        }

                                        // The margins are cast to int, so fractional values are
                                        // truncated: 12.7 becomes 12. Only the left and bottom
                                        // margins are passed to the printer.
                                        vdPrint.ActiveDocument.ActiveLayOut.Printer.margins.Left = (int)det.ds.general.leftMargin;

                                        vdPrint.ActiveDocument.ActiveLayOut.Printer.margins.Bottom = (int)det.ds.general.bottomMargin;

                                        // Orientation 0 prints landscape and every other value
                                        // portrait, matching the width and height swap made for 3D
                                        // above.
                                        if (det.ds.general.orientation == 0)
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.LandScape = true;
                                        }
                                        else
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.LandScape = false;
                                        }

                                        // PrintExtents sets the printed area to the layout's
                                        // extents before the scale or 3D options are set below.
                                        vdPrint.ActiveDocument.ActiveLayOut.Printer.PrintExtents();
                                    }

                                    if (type == 0)
                                    {
                                        if (view != viewsToPrint.vtp3D)
                                        {
                                            // For 2D the print scale is 1 to scale, e.g.
                                            // PrinterScale(1, 50) for a floor plan at scale 50, so
                                            // each page comes out at its drawing scale.
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.PrintScale = new PrinterScale(1d, scale);
                                        }
                                        else
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.IgnoreGradientBG = true; // or it prints black

                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.PrintAsAPIWhenPossible = false; // or it prints black

                                            // Update applies the two flags. No print scale is set
                                            // for 3D, whose size on the page was fixed through the
                                            // viewport.
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.Update();
                                        }

                                        // In adminMode the printer's preview dialog is shown
                                        // instead of printing the page directly.
                                        if (adminMode == true)
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.DialogPreview();
                                        }
                                        else
                                        {
                                            vdPrint.ActiveDocument.ActiveLayOut.Printer.PrintOut();
                                        }
                                    }
                                    else if (type == 1)
                                    {
                                        // The layout is put in paper space before saving the PDF.
                                        // Each page goes to its own file, e.g. "C:\plans\house_
                                        // project data_1.pdf".
                                        vdPrint.ActiveDocument.ActiveLayOut.SpaceMode = VdConstSpaceMode.PAPER;

                                        vdPrint.ActiveDocument.SaveAs(viewFileName + "_" + i.ToString() + ".pdf");

                                        // Each saved page is passed to Process.Start right after
                                        // saving, so a view with several pages starts one process
                                        // per page.
                                        Process.Start(viewFileName + "_" + i.ToString() + ".pdf");
                                    }
                                    else if (type == 2)
                                    {
                                        // JPG pages are saved without setting the space mode and
                                        // are named like the PDFs, ending in ".jpg".
                                        vdPrint.ActiveDocument.SaveAs(viewFileName + "_" + i.ToString() + ".jpg");

                                        Process.Start(viewFileName + "_" + i.ToString() + ".jpg");
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the view of the "viewport1" viewport on "layout1" into
        /// tcs.project.stair.printSettings3D and clears newView, so the next 3D output in
        /// PrintAndOthers restores this view instead of running the preset. If the layout or a
        /// viewport with that label (compared ignoring case) is not found, nothing changes.
        /// </summary>
        private void StorePrint3DSettings()
        {
            vdLayout layout = vdPrint.ActiveDocument.LayOuts.FindName("layout1");

            if (layout != null)
            {
                vdViewport vp = layout.Entities.OfType<vdViewport>().FirstOrDefault(v => v.Label.Equals("viewport1", StringComparison.InvariantCultureIgnoreCase));

                if (vp != null)
                {
                    tcs.project.stair.printSettings3D.newView = false;

                    tcs.project.stair.printSettings3D.viewportCenter = new DrawingLib.tcPoint(vp.ViewCenter.x, vp.ViewCenter.y, vp.ViewCenter.z);

                    // The direction is stored converted by VDmatrix2TCmatrix; PrintAndOthers turns
                    // it back with TCmatrix2VDmatrix.
                    tcs.project.stair.printSettings3D.viewportDir = VDmatrix2TCmatrix(vp.World2ViewMatrix);

                    tcs.project.stair.printSettings3D.viewportSize = vp.ViewSize;
                }
            }
        }

        // Printer

        public void CallPrinterSetup()
        {
            // Opens the printer setup of vdPrint's active layout. When printing, PrintAndOthers
            // replaces a printer or paper that differs from the selected print set.
            vdPrint.ActiveDocument.ActiveLayOut.Printer.PrinterSetup();
        }

        private void buttonPrintViewForward_Click(object sender, RoutedEventArgs e)
        {
            // Moves the on-screen page index forward, stopping at the last page: with 3 pages the
            // index runs 0, 1, 2 and stays at 2.
            if (actualView.actualDrawing_ix < det.GetNumberOfDrawings() - 1)
            {
                actualView.actualDrawing_ix++;
            }

            UpdateViewLayout(true, false);
        }

        private void buttonPrintViewBack_Click(object sender, RoutedEventArgs e)
        {
            // Moves back one page and stops at 0; the view is redrawn even when the index did not
            // change.
            if (actualView.actualDrawing_ix > 0)
            {
                actualView.actualDrawing_ix--;
            }

            UpdateViewLayout(true, false);
        }

        /// <summary>
        /// Each project data checkbox writes its state into gs.projectdata, marks the project data
        /// view as changed and redraws. The stored settings are only written by the save button.
        /// </summary>
        private void checkboxPrintviewProjectdataShowProjectdata_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewProjectdataShowProjectdata.IsChecked == true)
            {
                gs.projectdata.projectData = true;
            }
            else
            {
                gs.projectdata.projectData = false;
            }

            // The flag of the project data print view, the same sub view passed to
            // DrawPrintView for it.
            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewProjectdataShowStairdata_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewProjectdataShowStairdata.IsChecked == true)
            {
                gs.projectdata.stairData = true;
            }
            else
            {
                gs.projectdata.stairData = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewProjectdataShowNormcheck_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewProjectdataShowNormcheck.IsChecked == true)
            {
                gs.projectdata.normCheck = true;
            }
            else
            {
                gs.projectdata.normCheck = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewProjectdataNorm1_Click(object sender, RoutedEventArgs e)
        {
            // The five norm radio buttons set normType to 1 through 5 and mark the project data
            // view as changed.
            gs.projectdata.normType = 1;

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewProjectdataNorm2_Click(object sender, RoutedEventArgs e)
        {
            gs.projectdata.normType = 2;

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewProjectdataNorm3_Click(object sender, RoutedEventArgs e)
        {
            gs.projectdata.normType = 3;

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewProjectdataNorm4_Click(object sender, RoutedEventArgs e)
        {
            gs.projectdata.normType = 4;

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        private void radiobuttonPrintviewProjectdataNorm5_Click(object sender, RoutedEventArgs e)
        {
            gs.projectdata.normType = 5;

            printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = true;

            UpdateViewLayout(true, true);
        }

        /// <summary>
        /// Loads the stored general settings into a fresh object, copies over only the four project
        /// data fields and saves it. The other stored sections stay as loaded instead of taking the
        /// current gs values. A load failure returns with the view still marked as changed, and a
        /// swallowed save failure leaves the mark set too.
        /// </summary>
        private void buttonPrintProjectdataSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            GeneralSettings _gs = new GeneralSettings();

            try
            {
                LoadGeneralSettings(ref _gs);
            }
            catch
            {
                return;
            }

            _gs.projectdata.projectData = gs.projectdata.projectData;
            _gs.projectdata.stairData = gs.projectdata.stairData;
            _gs.projectdata.normCheck = gs.projectdata.normCheck;
            _gs.projectdata.normType = gs.projectdata.normType;

            try
            {
                SaveGeneralSettings(_gs);

                // The changed mark is cleared only once SaveGeneralSettings has returned without
                // an exception.
                printViewSettingsModified[(int)subViews.subViewPrintProjectdata] = false;

                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }


        private void checkboxPrintviewFloorplanStandarddimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanStandarddimension.IsChecked == true)
            {
                gs.floorplan.standardDimension = true;
            }
            else
            {
                gs.floorplan.standardDimension = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanUserdimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanUserdimension.IsChecked == true)
            {
                gs.floorplan.userDimension = true;
            }
            else
            {
                gs.floorplan.userDimension = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanBeamlengths_Click_1(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanBeamlengths.IsChecked == true)
            {
                gs.floorplan.beamLengths = true;
            }
            else
            {
                gs.floorplan.beamLengths = false;
            }

            // Beam lengths, step lengths and the three show options reset the page index to 0
            // before redrawing, so the preview starts again at the first floor plan page. The
            // dimension and position number options keep the current page.
            actualView.actualDrawing_ix = 0;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanSteplengths_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanSteplengths.IsChecked == true)
            {
                gs.floorplan.stepLengths = true;
            }
            else
            {
                gs.floorplan.stepLengths = false;
            }

            actualView.actualDrawing_ix = 0;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanShowSteps_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanShowSteps.IsChecked == true)
            {
                gs.floorplan.showSteps = true;
            }
            else
            {
                gs.floorplan.showSteps = false;
            }

            actualView.actualDrawing_ix = 0;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanShowBeams_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanShowBeams.IsChecked == true)
            {
                gs.floorplan.showBeams = true;
            }
            else
            {
                gs.floorplan.showBeams = false;
            }

            actualView.actualDrawing_ix = 0;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanShowStepmounts_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanShowStepmounts.IsChecked == true)
            {
                gs.floorplan.showStepmounts = true;
            }
            else
            {
                gs.floorplan.showStepmounts = false;
            }

            actualView.actualDrawing_ix = 0;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewFloorplanShowPositionnumbers_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (checkboxPrintviewFloorplanShowPositionnumbers.IsChecked == true)
            {
                gs.floorplan.showPositionNumbers = true;
            }
            else
            {
                gs.floorplan.showPositionNumbers = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void comboboxPrintViewFloorplanScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) return;

            // The scale comes from the selected item's Tag: a Tag of "50" gives 50.
            // Convert.ToInt16 returns 0 for a null Tag.
            ComboBoxItem item = (ComboBoxItem)comboboxPrintViewFloorplanScale.SelectedItem;

            gs.floorplan.scale = Convert.ToInt16(item.Tag);

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void textboxFloorplanScale_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            string value;

            // workaround for "1:50" input

            string[] parts = textboxFloorplanScale.Text.Split(':');

            // Takes the part after the colon when the text has exactly one colon, otherwise the
            // whole text: "1:50" gives "50", "50" gives "50", and "1:2:5" gives "1".
            if (parts.Count() == 2)
            {
                value = parts[1];
            }
            else
            {
                value = parts[0];
            }

            int scale;
            // Text that TryParse rejects, such as "1:abc" or an empty field, leaves the scale and
            // the changed mark untouched. Surrounding white space is accepted, so "1: 50" still
            // yields 50.
            if (!Int32.TryParse(value, out scale)) return;
            gs.floorplan.scale = scale;

            printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = true;

            UpdateViewLayout(true, true);
        }

        private void textboxFloorplanScale_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return applies the typed scale at once, through the same code as leaving the field;
            // Tab leaves it.
            if (e.Key == Key.Return) textboxFloorplanScale_LostFocus(null, null);
        }

        /// <summary>
        /// The same merge as the project data save, for the nine floor plan fields including the
        /// scale.
        /// </summary>
        private void buttonPrintFloorplanSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            GeneralSettings _gs = new GeneralSettings();

            try
            {
                LoadGeneralSettings(ref _gs);
            }
            catch
            {
                return;
            }

            _gs.floorplan.showSteps = gs.floorplan.showSteps;
            _gs.floorplan.showBeams = gs.floorplan.showBeams;
            _gs.floorplan.showStepmounts = gs.floorplan.showStepmounts;
            _gs.floorplan.showPositionNumbers = gs.floorplan.showPositionNumbers;

            _gs.floorplan.standardDimension = gs.floorplan.standardDimension;
            _gs.floorplan.userDimension = gs.floorplan.userDimension;
            _gs.floorplan.beamLengths = gs.floorplan.beamLengths;
            _gs.floorplan.stepLengths = gs.floorplan.stepLengths;

            _gs.floorplan.scale = gs.floorplan.scale;

            try
            {
                SaveGeneralSettings(_gs);

                printViewSettingsModified[(int)subViews.subViewPrintFloorplan] = false;

                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }

        private void checkboxPrintviewStepsStandarddimension_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            // The steps checkboxes read their state from the sender cast to CheckBox, not from a
            // named control, so each handler uses whichever checkbox raised the click.
            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                gs.steps.standardDimension = true;
            }
            else
            {
                gs.steps.standardDimension = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewStepsUserdimensions_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                gs.steps.userDimension = true;
            }
            else
            {
                gs.steps.userDimension = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintviewStepsPositionnumbers_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                gs.steps.positionNumbers = true;
            }
            else
            {
                gs.steps.positionNumbers = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void checkboxPrintViewStepsSingle_Click(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                gs.steps.single = true;
            }
            else
            {
                gs.steps.single = false;
            }

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void comboboxPrintViewStepsScale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit) return;

            // The steps scale is read from the selected item's Tag like the floor plan scale, with
            // 0 for a null Tag.
            ComboBoxItem item = (ComboBoxItem)comboboxPrintViewStepsScale.SelectedItem;

            gs.steps.scale = Convert.ToInt16(item.Tag);

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void textboxStepsScale_LostFocus(object sender, RoutedEventArgs e)
        {
            if (onInit) return;

            string value;

            // workaround for "1:50" input

            string[] parts = textboxStepsScale.Text.Split(':');

            // The same colon handling as the floor plan field: "1:25" gives "25", and a failed
            // parse below changes nothing.
            if (parts.Count() == 2)
            {
                value = parts[1];
            }
            else
            {
                value = parts[0];
            }

            int scale;
            if (!Int32.TryParse(value, out scale)) return;
            gs.steps.scale = scale;

            printViewSettingsModified[(int)subViews.subViewPrintSteps] = true;

            UpdateViewLayout(true, true);
        }

        private void textboxStepsScale_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return applies the steps scale through the LostFocus handler, passing null for
            // sender and arguments, which that handler does not read.
            if (e.Key == Key.Return) textboxStepsScale_LostFocus(null, null);
        }

        private void buttonPrintStepsSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Merges the five steps fields into freshly loaded settings and saves them; load and
            // save failures behave as in the other two save handlers.
            GeneralSettings _gs = new GeneralSettings();

            try
            {
                LoadGeneralSettings(ref _gs);
            }
            catch
            {
                return;
            }

            _gs.steps.positionNumbers = gs.steps.positionNumbers;
            _gs.steps.scale = gs.steps.scale;
            _gs.steps.single = gs.steps.single;
            _gs.steps.standardDimension = gs.steps.standardDimension;
            _gs.steps.userDimension = gs.steps.userDimension;

            try
            {
                SaveGeneralSettings(_gs);

                printViewSettingsModified[(int)subViews.subViewPrintSteps] = false;

                UpdateViewLayout(false, false);
            }
            catch
            {
            }
        }
    }
}
