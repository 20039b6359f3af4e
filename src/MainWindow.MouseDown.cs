/*
 * Turns a mouse click on a VectorDraw figure into an edit of the stair model reached through tcs.
 * vdMouseDown first finds the MouseObject whose ID equals the clicked figure's Id, choosing the
 * list to search from the vd_ix argument and the current sub-view, and ignores the click when no
 * active entry matches. It then branches on the object's type, together with the window's
 * modifyMode and whichever toggle buttons are checked. These branches change corners, balanced
 * steps, landings, dimensions, step profiles, connection beams and columns, many of them through a
 * modal CatalogWindow or InputWindow. Most branches clear the mode or their toggle button
 * afterwards, and UpdateViewLayout is called once an edit is made so the drawing is rebuilt from
 * the changed model.
 */
using DrawingLib;
using Microsoft.Win32;
using StairLib;
using SuppliesDatabase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Xml.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.ActionUtilities;
using VectorDraw.Professional.Command;
using VectorDraw.Professional.ControlSelection;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.ConstantStructures;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdDelegates;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;
using VectorDraw.Serialize;
using VolumeLib;
using VectorDraw.Professional.vdCommandLine;
using System.Windows.Markup;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Handles one click on fig. When vd_ix is 1, the search runs in the step-mount, beam or
        /// stringer lists; any other value searches con.d. The if/else chain is tested from top to
        /// bottom and the first condition that holds wins. Many tests use HasFlag on the object
        /// type, so an object carrying several flags is handled only by the earliest matching
        /// branch. For example, a mmcMountRotationValue object goes to single-step rotation while
        /// that toggle is checked, even if modifyMode is mmSupportStep.
        /// </summary>
        private void vdMouseDown(System.Windows.Forms.MouseEventArgs e, vdFigure fig, int vd_ix = 0)
        {
            // A null figure ends the handler before any lookup or redraw.
            if (fig == null)
            {
                return;
            }
            MouseObject mobject = new MouseObject();
            // With vd_ix 1, the list depends on the view. The step-construction sub-view searches
            // step mounts. Otherwise the construction type decides: a value numerically below
            // (int)StairSupport.types.Concrete searches beams, and Concrete or any higher value
            // searches stringers.
            if (vd_ix == 1)
            {
                if (actualView.subView == subViews.subViewConSteps)
                    mobject = tcs.project.stair.stepmounts.d.mouseObjects.Find(delegate (MouseObject mob) { return mob.ID == fig.Id; });
                else
                {
                    if (tcs.GetStairConstructionType() < (int)StairSupport.types.Concrete)
                        mobject = tcs.project.stair.beams.d.mouseObjects.Find(delegate (MouseObject mob) { return mob.ID == fig.Id; });
                    else
                        mobject = tcs.project.stair.stringers.d.mouseObjects.Find(delegate (MouseObject mob) { return mob.ID == fig.Id; });
                }
            }
                
            else
                mobject = con.d.mouseObjects.Find(delegate (MouseObject mob) { return mob.ID == fig.Id; });

            // Only an entry that exists and is marked active reacts. An inactive entry is treated
            // like a miss, with no edit and no redraw.
            if (mobject == null || !mobject.active)
                return;

            // A click on a dimension either applies a pending corner shape or, when a step toggle
            // is checked, replaces the flight's step profile. The corner modes are tested with
            // HasFlag in a fixed order. If modifyMode holds several corner bits, triangle beats
            // rectangle and rectangle beats arc. Triangle and rectangle set the segment's outer
            // corner, while arc sets the inner corner.
            if (mobject.type == MouseObject.mouseType.mmcDimension)
            {
                if (modifyMode.HasFlag(modifyModes.mmCornerTriangle))
                {
                    tcs.SetSegmentOuterCorner(mobject.seg, Main.cornerTypes.cornerStepTriangle);
                }
                else if (modifyMode.HasFlag(modifyModes.mmCornerRectangle))
                {
                    tcs.SetSegmentOuterCorner(mobject.seg, Main.cornerTypes.cornerStepRectangle);
                }
                else if (modifyMode.HasFlag(modifyModes.mmCornerArc))
                {
                    tcs.SetSegmentInnerCorner(mobject.seg, Main.cornerTypes.cornerStepArc);
                }
                else if (togglebuttonStep0.IsChecked == true)
                {
                    // Auxiliary step: a new profile carrying only the step_aux type is assigned to
                    // the clicked flight. This path clears the mode, redraws, unchecks its own
                    // toggle and returns, so the shared tail further down never runs for it.
                    Main.profile prof = new Main.profile();
                    prof.type = profileTypes.step_aux;
                    tcs.SetProfileSteps(mobject.fli, prof);
                    modifyMode = modifyModes.mmNone;
                    UpdateViewLayout();
                    togglebuttonStep0.IsChecked = false;
                    return;
                }
                else if (togglebuttonStep3.IsChecked == true)
                {
                    // Start Add Entity
                    CatalogWindow c = new CatalogWindow((int)SuppliesDatabase.Catalog.Categories.Profiles);
                    // The dialog opens on the Profiles category and needs the catalog set before
                    // ShowDialog, because the preselection keys below are looked up in it.
                    c.catalog = catalog;

                    // The dialog is preselected with the flight's current DSTV name and material.
                    // When the flight has no DSTV name, a fixed catalog key is used as the
                    // starting entry instead.
                    c.entityKey = tcs.GetProfileSteps(mobject.fli).nameDSTV;
                    if (c.entityKey == null)
                        c.entityKey = "GIROSTU30-1000X305";
                    c.materialKey = tcs.GetProfileSteps(mobject.fli).material;
                    // ShowDialog blocks until the window closes. A new profile is built only when
                    // DialogResult is true; a cancelled dialog falls through to the shared tail
                    // with the model unchanged.
                    c.ShowDialog();

                    if (c.DialogResult == true)
                    {
                        Main.profile new_profile = new Main.profile();
                        // Every field comes from the entity at actualShape / actualList /
                        // actualEntity inside the Profiles category, except picture, which is
                        // taken from the shape.
                        new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                        new_profile.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                        new_profile.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles;
                        // Height is read from the ThiknessWeb entry of the entity's doubles array,
                        // not from a separate height field.
                        new_profile.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles[(int)Profile.Spath.ThiknessWeb];
                        new_profile.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].integers;
                        new_profile.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings;
                        new_profile.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].width;
                        new_profile.picture = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Profiles].shapes[c.actualShape].picture;
                        // The type is always forced to step_auxPlate rather than taken from the
                        // catalog entity, and the material name comes from the material chosen in
                        // the dialog.
                        new_profile.type = profileTypes.step_auxPlate;
                        new_profile.material = catalog.materials[c.actualMaterial].name;

                        // The plate's Width entry is compared with the flight's current width
                        // dimension. For example, with a plate width of 1000 and a flight width of
                        // 950, the message lists both values followed by " mm" and asks for
                        // confirmation. OK sets the segment width to 1000; Cancel keeps 950. The
                        // comparison is exact, so any difference at all triggers the question.
                        double plateWidth = new_profile.doubles[(int)Profile.Spath.Width];
                        double flightWidth = tcs.GetDimensionValue(mobject.fli, mobject.seg, Main.labelWidth);

                        if (plateWidth != flightWidth)
                        {
                            if (System.Windows.MessageBox.Show(lorlarel.Properties.Resources.loc00163 + " " + plateWidth.ToString() + " mm\n" + lorlarel.Properties.Resources.loc00164 + " " + flightWidth.ToString() + " mm\n\n" + lorlarel.Properties.Resources.loc00165, lorlarel.Properties.Resources.loc00166, System.Windows.MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                tcs.SetDimensionValue(mobject.seg, Main.labelWidth, plateWidth);
                            }
                        }
                        // The plate profile is applied whether or not the width change was
                        // accepted.
                        tcs.SetProfileSteps(mobject.fli, new_profile);
                        // End of Add Entity
                    }
                }

                // Shared tail for dimension clicks. It is reached after a corner mode, after the
                // plate dialog (accepted or cancelled), and when neither a mode nor a toggle
                // applies. It always clears the mode, redraws and unchecks the plate toggle before
                // returning.
                modifyMode = modifyModes.mmNone;
                UpdateViewLayout();
                togglebuttonStep3.IsChecked = false;
                return;
            }
            else if (mobject.type == MouseObject.mouseType.mmcCornerConnection)
            {
                // ct stays 0 when no corner-connection toggle is checked. Otherwise the first
                // checked toggle in the order First, Second, Mitter decides the type.
                Main.cornerConnectionTypes ct = 0;

                if (togglebuttonCornerFirst.IsChecked == true)
                {
                    ct = Main.cornerConnectionTypes.type1;
                }
                else if (togglebuttonCornerSecond.IsChecked == true)
                {
                    ct = Main.cornerConnectionTypes.type2;
                }
                else if (togglebuttonCornerMitter.IsChecked == true)
                {
                    ct = Main.cornerConnectionTypes.type3;
                }

                if (ct != 0)
                {
                    // The label encodes side and index: "conL" or "conR" followed by a digit 0–6.
                    // For example, "conR4" sets right corner connection 4 of the segment to ct.
                    // Only these fourteen labels change the model.
                    if (mobject.label == "conL0")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 0, ct);
                    }
                    else if (mobject.label == "conL1")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 1, ct);
                    }
                    else if (mobject.label == "conL2")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 2, ct);
                    }
                    else if (mobject.label == "conL3")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 3, ct);
                    }
                    else if (mobject.label == "conL4")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 4, ct);
                    }
                    else if (mobject.label == "conL5")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 5, ct);
                    }
                    else if (mobject.label == "conL6")
                    {
                        tcs.SetSegmentLeftCornerConnection(mobject.seg, 6, ct);
                    }
                    else if (mobject.label == "conR0")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 0, ct);
                    }
                    else if (mobject.label == "conR1")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 1, ct);
                    }
                    else if (mobject.label == "conR2")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 2, ct);
                    }
                    else if (mobject.label == "conR3")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 3, ct);
                    }
                    else if (mobject.label == "conR4")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 4, ct);
                    }
                    else if (mobject.label == "conR5")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 5, ct);
                    }
                    else if (mobject.label == "conR6")
                    {
                        tcs.SetSegmentRightCornerConnection(mobject.seg, 6, ct);
                    }
                }
                // The view is redrawn and the handler returns even when no toggle was checked or
                // the label matched nothing.
                UpdateViewLayout();
                return;
            }
            else if (mobject.type == MouseObject.mouseType.mmcChangeSteps)
            {
                if (mobject.label == "first-")
                {
                    // Each label reads the current count of balanced steps before ("first") or
                    // after ("last") the segment's corner and writes it back shifted by one. For
                    // example, "first+" with 3 steps writes 4, and "last-" with 2 writes 1.
                    int i = tcs.GetBalancedStepsBeforeCorner(mobject.seg);
                    tcs.SetBalancedStepsBeforeCorner(mobject.seg, i - 1);
                }
                else if (mobject.label == "first+")
                {
                    int i = tcs.GetBalancedStepsBeforeCorner(mobject.seg);
                    tcs.SetBalancedStepsBeforeCorner(mobject.seg, i + 1);
                }
                else if (mobject.label == "last-")
                {
                    int i = tcs.GetBalancedStepsAfterCorner(mobject.seg);
                    tcs.SetBalancedStepsAfterCorner(mobject.seg, i - 1);
                }
                else if (mobject.label == "last+")
                {
                    int i = tcs.GetBalancedStepsAfterCorner(mobject.seg);
                    tcs.SetBalancedStepsAfterCorner(mobject.seg, i + 1);
                }

                // This branch does not return, so the method's final UpdateViewLayout call runs
                // after this one as well.
                UpdateViewLayout();
            }
            else if (mobject.type == MouseObject.mouseType.mmcChangeLandingPosition)
            {
                // "landing-" moves the landing of the clicked segment down and "landing+" moves it
                // up. Any other label leaves the model unchanged.
                if (mobject.label == "landing-")
                {
                    tcs.MoveLandingDown(mobject.seg);
                }
                else if (mobject.label == "landing+")
                {
                    tcs.MoveLandingUp(mobject.seg);
                }

                UpdateViewLayout();
            }

            else if (mobject.type == MouseObject.mouseType.mmcDoubleDimension)
            {
                // Opens an InputWindow to edit one dimension. The minimum and maximum limits are
                // fetched from tcs for this segment, flight and label before the label-specific
                // setup below, and adminMode is passed on.
                VectorDraw.Professional.vdFigures.vdDimension dim = (VectorDraw.Professional.vdFigures.vdDimension)fig;
                InputWindow iw = new InputWindow(this);
                iw.adminMode = adminMode;
                iw.minimumValue = tcs.GetMinimumInputValue(mobject.seg, mobject.fli, mobject.label);
                iw.maximumValue = tcs.GetMaximumInputValue(mobject.seg, mobject.fli, mobject.label);

                // String and string-surface dimensions edit the stored value with precision 1 and
                // unit 1, and pass flight, segment and label. All other label groups use precision
                // 0.
                if (mobject.label == Main.labelString || mobject.label == Main.labelStringSurface1 || mobject.label == Main.labelStringSurface2)
                {
                    iw.old_dimension = tcs.GetDimensionValue(mobject.fli, mobject.seg, mobject.label);
                    iw.precision = 1;
                    iw.seg = mobject.seg;
                    iw.fli = mobject.fli;
                    iw.label = mobject.label;
                    iw.unit = 1;
                }
                else if (mobject.label.StartsWith("dim_l") || mobject.label.StartsWith("dim_r"))
                {
                    // For dim_l / dim_r labels, the starting value is the one stored on the mouse
                    // object when the drawing was built, not a fresh value fetched from tcs.
                    iw.old_dimension = mobject.dimValue;
                    iw.precision = 0;
                    iw.seg = mobject.seg;
                    iw.fli = mobject.fli;
                    iw.label = mobject.label;
                }
                else if (mobject.label.StartsWith("be_l") || mobject.label.StartsWith("be_r"))
                {
                    iw.old_dimension = tcs.GetDimensionValue(mobject.fli, mobject.seg, mobject.label);
                    iw.precision = 0;
                    iw.seg = mobject.seg;
                    // For be_l / be_r labels, the flight index is the label's last character. For
                    // example, "be_r2" gives fli 2. Convert.ToInt32 throws when that character is
                    // not a digit, and only flights 0–9 can be expressed this way.
                    iw.fli = Convert.ToInt32(mobject.label.Last().ToString());
                    iw.label = mobject.label;
                }
                else
                {
                    // The remaining labels fetch their starting value from tcs. fli is passed only
                    // for step-side labels; the checkbox setup depends on the label.
                    iw.old_dimension = tcs.GetDimensionValue(mobject.fli, mobject.seg, mobject.label);
                    iw.precision = 0;
                    iw.seg = mobject.seg;
                    iw.label = mobject.label;

                    if (mobject.label == Main.labelWidth || mobject.label == Main.labelWidth2)
                    {
                        // Width labels show the first checkbox, ticked by default.
                        iw.checkbox1Visible = true;
                        iw.checkbox1Label = lorlarel.Properties.Resources.loc00111;
                        iw.checkbox1IsChecked = true;
                    }
                    else if(mobject.label == Main.labelCuvette || mobject.label == Main.labelCuvette2)
                    {
                        // Cuvette labels show two boxes. The first starts ticked, and the second
                        // reflects whether tcs marks this dimension as automatic.
                        iw.checkbox1Visible = true;
                        iw.checkbox1Label = lorlarel.Properties.Resources.loc00111;
                        iw.checkbox1IsChecked = true;
                        iw.checkbox2Visible = true;
                        iw.checkbox2Label = lorlarel.Properties.Resources.loc00112;
                        iw.checkbox2IsChecked = tcs.GetDimensionAuto(mobject.seg, mobject.label);
                    }
                    else if (mobject.label == Main.labelLastStepGoing)
                    {
                        iw.checkbox1Visible = true;
                        iw.checkbox1Label = lorlarel.Properties.Resources.loc00113;
                        // lastStepGoingType 1 ticks the first box and 2 ticks the second. Any
                        // other value leaves both boxes in the window's default state.
                        if (tcs.GetStairDimensions().lastStepGoingType == 1)
                        {
                            iw.checkbox1IsChecked = true;
                        }
                        iw.checkbox2Visible = true;
                        iw.checkbox2Label = lorlarel.Properties.Resources.loc00114;
                        if (tcs.GetStairDimensions().lastStepGoingType == 2)
                        {
                            iw.checkbox2IsChecked = true;
                        }
                    }
                    else if (mobject.label == Main.labelDistanceConcreteLeft || mobject.label == Main.labelDistanceConcreteLeft2 || mobject.label == Main.labelDistanceConcreteRight || mobject.label == Main.labelDistanceConcreteRight2)
                    {
                        // For Concrete or Metallic construction, the box is shown and ticked. For
                        // other types it stays hidden, but its checked state is still set to true,
                        // so the window receives a ticked value in every case.
                        if (tcs.GetStairConstructionType() == (int)StairSupport.types.Concrete || tcs.GetStairConstructionType() == (int)StairSupport.types.Metallic)
                        {
                            iw.checkbox1Visible = true;
                            iw.checkbox1Label = lorlarel.Properties.Resources.loc00111;
                            iw.checkbox1IsChecked = true;
                        }
                        else
                        {
                            iw.checkbox1IsChecked = true;
                        }
                    }
                    else if (mobject.label == Main.labelDistanceConcrete0 && mobject.seg == Main.firstSeg)
                    {
                        // Only the first segment's distance-concrete-0 label gets this box, and it
                        // is made visible for every type. Concrete/Metallic and Wooden get
                        // different captions, and both read auto[0] of the construction entry
                        // indexed by the current type. Any other type shows the box with the
                        // window's default caption and state.
                        iw.checkbox1Visible = true;

                        if (tcs.GetStairConstructionType() == (int)StairSupport.types.Concrete || tcs.GetStairConstructionType() == (int)StairSupport.types.Metallic)
                        {
                            iw.checkbox1Label = lorlarel.Properties.Resources.loc00115;
                            iw.checkbox1IsChecked = tcs.GetStairDimensions().construction[tcs.GetStairConstructionType()].auto[0];
                        }
                        if (tcs.GetStairConstructionType() == (int)StairSupport.types.Wooden)
                        {
                            iw.checkbox1Label = lorlarel.Properties.Resources.loc00116;
                            iw.checkbox1IsChecked = tcs.GetStairDimensions().construction[tcs.GetStairConstructionType()].auto[0];
                        }
                    }
                    else if (mobject.label.StartsWith("step_left_") || mobject.label.StartsWith("step_right_"))
                    {
                        // Step-side labels add one checkbox and pass both flight and segment to
                        // the window.
                        iw.checkbox1Visible = true;
                        iw.checkbox1Label = lorlarel.Properties.Resources.loc01413;
                        iw.fli = mobject.fli;
                        iw.seg = mobject.seg;
                    }
                } 
                // The window is shown modally, with this window as its owner. This method reads
                // nothing back from it afterwards.
                if (!iw.IsVisible)
                {
                    iw.ShowDialog();
                }
            }
            else if (mobject.type == MouseObject.mouseType.mmcLeader)
            {
                // Leaders work like a plain dimension but without checkboxes or adminMode. They
                // use precision 0 and do not pass a flight index.
                VectorDraw.Professional.vdFigures.vdLeader dim = (VectorDraw.Professional.vdFigures.vdLeader)fig;
                InputWindow iw = new InputWindow(this);

                iw.minimumValue = tcs.GetMinimumInputValue(mobject.seg, mobject.fli, mobject.label);
                iw.maximumValue = tcs.GetMaximumInputValue(mobject.seg, mobject.fli, mobject.label);
                iw.precision = 0;

                iw.old_dimension = tcs.GetDimensionValue(mobject.fli, mobject.seg, mobject.label);
                iw.seg = mobject.seg;
                iw.label = mobject.label;
                iw.ShowDialog();
            }

            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcMountRotationValue) && toggleButtonRotateSingleStep.IsChecked == true)
            {
                // The label holds a step number as text; for example, "7" sets stepToRotate to 7,
                // which stays on the window after this handler ends. A non-numeric label throws
                // FormatException. The value is read and edited under Main.reservedSegSteps rather
                // than the clicked segment, with precision 1 and unit 1.
                stepToRotate = Convert.ToInt32(mobject.label);
                InputWindow iw = new InputWindow(this);
                iw.old_dimension = tcs.GetDimensionValue(mobject.fli, Main.reservedSegSteps, mobject.label);
                iw.precision = 1;
                iw.fli = mobject.fli;
                iw.seg = Main.reservedSegSteps;
                iw.label = mobject.label;

                iw.unit = 1;
                iw.ShowDialog();
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcMountRotationValue) && modifyMode == modifyModes.mmSupportStep)
            {
                // Support-step mode: the user picks a structural profile. The dialog is
                // preselected with the current beam profile's DSTV name, material, rotation and
                // mirroring, and beam_connection profiles are excluded from the choice.
                CatalogWindow c = new CatalogWindow((int)SuppliesDatabase.Catalog.Categories.Structural);
                c.catalog = catalog;
                c.entityKey = tcs.GetProfileBeams().nameDSTV;
                c.materialKey = tcs.GetProfileBeams().material;
                c.rotation = tcs.GetProfileBeams().rotation;
                c.mirrored = tcs.GetProfileBeams().mirrored;
                c.notAccepted.Add(profileTypes.beam_connection);
                c.ShowDialog();

                if (c.DialogResult == true)
                {
                    Main.profile new_profile = new Main.profile();
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    new_profile.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    new_profile.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles;
                    new_profile.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].integers;
                    new_profile.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings;
                    // This assignment replaces the name taken from the entity's string table two
                    // statements earlier, so the profile ends up with the entity's own name field.
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].name;
                    new_profile.type = (profileTypes)catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].type;
                    // Weight is area × rho / 100 × 10. For example, an area of 20 with rho 7.85
                    // gives 20 × 7.85 / 100 × 10 = 15.7.
                    new_profile.weight = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].area * catalog.materials[c.actualMaterial].rho / 100.0 * 10.0;
                    new_profile.picture = catalog.categories[(int)Catalog.Categories.Structural].shapes[c.actualShape].picture;
                    new_profile.rotation = c.rotation;
                    new_profile.material = catalog.materials[c.actualMaterial].name;
                    new_profile.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].width;
                    new_profile.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].height;

                    // The beam is anchored at the step number parsed from the label, with -1 as
                    // the third argument, and tied to the clicked segment. Stair and landing
                    // connections below instead pass -1 as the second argument and a fixTo
                    // constant as the third.
                    ConnectionBeam beam = new ConnectionBeam(new_profile, Convert.ToInt32(mobject.label), -1);
                    beam.Segment = mobject.seg;
                    tcs.GetStair().connectionBeams.Add(beam);
                }

                // The support toggle is unchecked and the mode cleared whether the dialog was
                // accepted or cancelled.
                connectionStairSupport.IsChecked = false;
                modifyMode = modifyModes.mmNone;
            }
            else if ((mobject.type.HasFlag(MouseObject.mouseType.mmcChangeStairConnectionMaterialAndProfile)
                || mobject.type.HasFlag(MouseObject.mouseType.mmcChangeLandingConnectionMaterialAndProfile)) && modifyMode == modifyModes.mmSupportLanding)

                {
                // Same catalog flow as the support-step branch, entered in support-landing mode
                // for stair or landing connection objects.
                CatalogWindow c = new CatalogWindow((int)SuppliesDatabase.Catalog.Categories.Structural);
                c.catalog = catalog;
                c.entityKey = tcs.GetProfileBeams().nameDSTV;
                c.materialKey = tcs.GetProfileBeams().material;
                c.rotation = tcs.GetProfileBeams().rotation;
                c.mirrored = tcs.GetProfileBeams().mirrored;
                c.notAccepted.Add(profileTypes.beam_connection);
                c.ShowDialog();

                if (c.DialogResult == true)
                {
                    Main.profile new_profile = new Main.profile();
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    new_profile.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    new_profile.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles;
                    new_profile.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].integers;
                    new_profile.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings;
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].name;
                    new_profile.type = (profileTypes)catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].type;
                    new_profile.weight = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].area * catalog.materials[c.actualMaterial].rho / 100.0 * 10.0;
                    new_profile.picture = catalog.categories[(int)Catalog.Categories.Structural].shapes[c.actualShape].picture;
                    new_profile.rotation = c.rotation;
                    new_profile.material = catalog.materials[c.actualMaterial].name;
                    new_profile.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].width;
                    new_profile.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].height;
                    ConnectionBeam beam = null;
                    // Both flag tests run one after the other. If an object carries both flags,
                    // the landing beam replaces the stair beam, because it is assigned later.
                    if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeStairConnectionMaterialAndProfile))
                    {
                        beam = new ConnectionBeam(new_profile, -1, ConnectionBeam.fixTo_Stair);
                        beam.Segment = mobject.seg;
                    }
                    if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeLandingConnectionMaterialAndProfile))
                    {
                        beam = new ConnectionBeam(new_profile, -1, ConnectionBeam.fixTo_Landing);
                        beam.Segment = mobject.seg;
                    }

                    if (beam != null)
                    {
                        tcs.GetStair().connectionBeams.Add(beam);
                    }                    
                }

                // As with step supports, the landing toggle and the mode are reset regardless of
                // the dialog result.
                connectionLandingSupport.IsChecked = false;
                modifyMode = modifyModes.mmNone;
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnConnectionMaterialAndProfile) && modifyMode == modifyModes.mmDeleteConnectionBeam)
            {
                int id = -1;

                // The beam ID is the text before the first underscore of the label. For example,
                // "12_top" gives 12.
                int.TryParse(mobject.label.Split('_')[0], out id);
                if (id == -1)
                {
                    return;
                }

                foreach (ConnectionBeam cb in tcs.GetStair().connectionBeams)
                {
                    if (cb.ID == id)
                    {
                        // Breaking right after Remove stops the foreach before it advances over
                        // the collection it has just modified. Only the first beam with a matching
                        // ID is removed.
                        tcs.GetStair().connectionBeams.Remove(cb);
                        break;
                    }
                }
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnConnectionMaterialAndProfile) && modifyMode == modifyModes.mmEditConnectionBeam)
            {
                int id = -1;

                // Same ID parsing as in delete mode. The handler stops quietly, without a redraw,
                // when the stair or the beam with that ID is missing.
                int.TryParse(mobject.label.Split('_')[0], out id);
                if (id == -1)
                {
                    return;
                }

                Stair stair = tcs.GetStair();

                if (stair == null)
                {
                    return;
                }

                ConnectionBeam conbeam = stair.GetConnectionBeam(id);

                if (conbeam == null)
                {
                    return;
                }

                // Start Add Entity
                CatalogWindow c = new CatalogWindow((int)SuppliesDatabase.Catalog.Categories.Structural);
                c.catalog = catalog;

                // The dialog is preselected from this beam's own profile rather than the stair's
                // default beam profile. An accepted choice replaces the beam's Profile as a whole.
                c.entityKey = conbeam.Profile.nameDSTV; 
                c.materialKey = conbeam.Profile.material; 
                c.rotation = conbeam.Profile.rotation;
                c.mirrored = conbeam.Profile.mirrored;
                c.notAccepted.Add(profileTypes.beam_connection);
                c.ShowDialog();

                if (c.DialogResult == true)
                {
                    Main.profile new_profile = new Main.profile();
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    new_profile.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    new_profile.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles;
                    new_profile.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].integers;
                    new_profile.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings;
                    // As in the other structural branches, the entity's name field overrides the
                    // name taken from its string table.
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].name;
                    new_profile.type = (profileTypes)catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].type;
                    new_profile.weight = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].area * catalog.materials[c.actualMaterial].rho / 100.0 * 10.0;
                    new_profile.picture = catalog.categories[(int)Catalog.Categories.Structural].shapes[c.actualShape].picture;
                    new_profile.rotation = c.rotation;
                    new_profile.material = catalog.materials[c.actualMaterial].name;
                    new_profile.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].width;
                    new_profile.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].height;
                    conbeam.Profile = new_profile;                    
                }               
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnMaterialAndProfile) && modifyMode.HasFlag(modifyModes.mmRotateCornerStep))
            {
                InputWindow iw = new InputWindow(this);
                // Edits the rotation dimension of the clicked segment, with precision 0.
                iw.old_dimension = tcs.GetDimensionValue(mobject.fli, mobject.seg, Main.labelRotation);
                iw.precision = 0;
                iw.seg = mobject.seg;
                iw.label = Main.labelRotation;
                iw.ShowDialog();

                // The mode is tested with HasFlag, so it may also carry mmKeepMode. In that case
                // it stays active for the next click; otherwise it is cleared once the window
                // closes.
                if (!modifyMode.HasFlag(modifyModes.mmKeepMode))
                {
                    modifyMode = modifyModes.mmNone;
                }
            }

            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnMaterialAndProfile) && modifyMode == modifyModes.mmCornerStepToFirstLast)
            {
                // Each of the three corner-step modes writes one balancing type for the clicked
                // flight and segment: firstLast here, backToCorner and halfTurn in the next two
                // branches.
                tcs.SetSegmentBalancingMode(mobject.fli, mobject.seg, (int)Stair.balancingTypes.firstLast);

                if (!modifyMode.HasFlag(modifyModes.mmKeepMode))
                {
                    modifyMode = modifyModes.mmNone;
                }
            }

            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnMaterialAndProfile) && modifyMode == modifyModes.mmCornerStepBackToCorner)
            {
                tcs.SetSegmentBalancingMode(mobject.fli, mobject.seg, (int)Stair.balancingTypes.backToCorner);

                if (!modifyMode.HasFlag(modifyModes.mmKeepMode))
                {
                    modifyMode = modifyModes.mmNone;
                }
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcChangeColumnMaterialAndProfile) && modifyMode == modifyModes.mmCornerStepToHalfTurn)
            {
                tcs.SetSegmentBalancingMode(mobject.fli, mobject.seg, (int)Stair.balancingTypes.halfTurn);

                if (!modifyMode.HasFlag(modifyModes.mmKeepMode))
                {
                    modifyMode = modifyModes.mmNone;
                }
            }
            else if (mobject.type.HasFlag(MouseObject.mouseType.mmcMountRotationValue) && modifyMode == modifyModes.mmEqualSteps)
            {
                // Equal balancing also passes the step number parsed from the label, for example
                // "4" gives 4.
                tcs.SetSegmentBalancingMode(mobject.fli, mobject.seg, (int)Stair.balancingTypes.equal, Convert.ToInt32(mobject.label));

                if (!modifyMode.HasFlag(modifyModes.mmKeepMode))
                {
                    modifyMode = modifyModes.mmNone;
                }
            }

            else if (mobject.type == MouseObject.mouseType.mmcExtensionLanding)
            {
                // The labels are an extension name plus a sign suffix. Positive sets extension 1
                // or 2 on the segment's landing, and negative resets it. Other labels change
                // nothing, and the redraw comes from the method's final call.
                if (mobject.label == Main.labelExtension1 + Main.labelPositive)
                {
                    tcs.SetLandingExtension(mobject.seg, 1);
                }
                else if (mobject.label == Main.labelExtension2 + Main.labelPositive)
                {
                    tcs.SetLandingExtension(mobject.seg, 2);
                }
                else if (mobject.label == Main.labelExtension1 + Main.labelNegative)
                {
                    tcs.ResetLandingExtension(mobject.seg, 1);
                }
                else if (mobject.label == Main.labelExtension2 + Main.labelNegative)
                {
                    tcs.ResetLandingExtension(mobject.seg, 2);
                }
            }
            else if (mobject.type == MouseObject.mouseType.mmcColumn && modifyMode == modifyModes.mmModifyColumn)
            {

                int id = -1;
                // The column ID is parsed from the label prefix as for beams. The handler stops
                // without a redraw if the stair or the column is missing. The dialog is
                // preselected from the column's profile, and an accepted choice replaces that
                // Profile.
                int.TryParse(mobject.label.Split('_')[0], out id);
                if (id == -1)
                {
                    return;
                }

                Stair stair = tcs.GetStair();

                if (stair == null)
                {
                    return;
                }

                Column col = stair.GetColumn(id);

                if (col == null)
                {
                    return;
                }

                // Start Add Entity
                CatalogWindow c = new CatalogWindow((int)SuppliesDatabase.Catalog.Categories.Structural);
                c.catalog = catalog;

                c.entityKey = col.Profile.nameDSTV;
                c.materialKey = col.Profile.material;
                c.rotation = col.Profile.rotation;
                c.mirrored = col.Profile.mirrored;
                c.notAccepted.Add(profileTypes.beam_connection);
                c.ShowDialog();

                if (c.DialogResult == true)
                {
                    Main.profile new_profile = new Main.profile();
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
                    new_profile.nameDSTV = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV];
                    new_profile.doubles = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].doubles;
                    new_profile.integers = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].integers;
                    new_profile.strings = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].strings;
                    new_profile.name = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].name;
                    new_profile.type = (profileTypes)catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].type;
                    // The weight formula matches the beam branches: area × rho / 100 × 10.
                    new_profile.weight = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].area * catalog.materials[c.actualMaterial].rho / 100.0 * 10.0;
                    new_profile.picture = catalog.categories[(int)Catalog.Categories.Structural].shapes[c.actualShape].picture;
                    new_profile.rotation = c.rotation;
                    new_profile.material = catalog.materials[c.actualMaterial].name;
                    new_profile.width = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].width;
                    new_profile.height = catalog.categories[(int)SuppliesDatabase.Catalog.Categories.Structural].shapes[c.actualShape].lists[c.actualList].entities[c.actualEntity].height;
                    col.Profile = new_profile;
                }
            }
            else if (mobject.type == MouseObject.mouseType.mmcColumn && modifyMode == modifyModes.mmSwitchColumnPosition)
            {
                int id = -1;
                // Each click advances the position one step around a fixed cycle:
                // ColumnAndreaAndFinalLanding → FinalLanding → CornerAndreaTop →
                // CornerAndreaBottom → InitialLanding → ColumnAndreaAndFinalLanding. Any other
                // position is left as it is.
                int.TryParse(mobject.label.Split('_')[0], out id);
                if (id == -1)
                {
                    return;
                }

                // The loop does not break, so every column with the parsed ID advances one step.
                foreach (Column col in tcs.GetStair().columns)
                {
                    if (col.ID == id)
                    {
                        switch (col.Position)
                        {
                            case PositionType.ColumnAndreaAndFinalLanding:
                                col.Position = PositionType.FinalLanding;
                                break;
                            case PositionType.FinalLanding:
                                col.Position = PositionType.CornerAndreaTop;
                                break;
                            case PositionType.CornerAndreaTop:
                                col.Position = PositionType.CornerAndreaBottom;
                                break;
                            case PositionType.CornerAndreaBottom:
                                col.Position = PositionType.InitialLanding;
                                break;
                            case PositionType.InitialLanding:
                                col.Position = PositionType.ColumnAndreaAndFinalLanding;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The final redraw runs for every branch that reaches the end of the chain, including
            // clicks where no branch matched.
            UpdateViewLayout();
        }
    }
}
