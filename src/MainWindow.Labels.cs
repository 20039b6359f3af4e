/*
 * Applies localized text to the main window and hands a fixed series of strings to det. SetLabels
 * first passes strings one at a time to det through SetDetailingResources. It then writes the
 * Header, Content, Text or ToolTip of each control, in order: top menu, view switches,
 * construction and 3D toolbars, undo and redo, input tabs, print tabs, export tab and 3D settings.
 * Each value is read once and assigned, not bound, so the controls keep the resource culture that
 * was in effect when SetLabels ran. CancelAllOperations returns the window's modify mode to
 * mmNone.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms;
using VectorDraw.Geometry;
using VectorDraw.Serialize;

namespace lorlarel
{
    public partial class MainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region Ribbon elements
        /// <summary>
        /// Reads every string through the generated Properties.Resources class, which looks each
        /// one up by the current UI culture. Nothing here reacts to later changes, so after
        /// switching language this method must run again to refresh the texts. Every control field
        /// and det must already be assigned before the call. Otherwise the first null one throws
        /// NullReferenceException, and every assignment after it in this method is skipped, leaving
        /// those controls with their previous text.
        /// </summary>
        private void SetLabels()
        {
            // Each SetDetailingResources call passes only a string and no key, so the calls carry
            // no sign of what each string is for. Keep their count and order as they are unless
            // the receiving code in det has been read first; inserting, removing or reordering a
            // call can shift which string det gets at which step.
            det.SetDetailingResources(Properties.Resources.loc00013);
            det.SetDetailingResources(Properties.Resources.loc00014);
            det.SetDetailingResources(Properties.Resources.loc00015);
            det.SetDetailingResources(Properties.Resources.loc00016);
            det.SetDetailingResources(Properties.Resources.loc00017);
            det.SetDetailingResources(Properties.Resources.loc00018);
            // The resource numbers jump from loc00018 to loc00144 here and later to loc00188; the
            // sequence passed to det follows the order of these calls, not any numeric range.
            det.SetDetailingResources(Properties.Resources.loc00144);
            det.SetDetailingResources(Properties.Resources.loc00145);
            det.SetDetailingResources(Properties.Resources.loc00146);
            det.SetDetailingResources(Properties.Resources.loc00147);
            det.SetDetailingResources(Properties.Resources.loc00148);
            det.SetDetailingResources(Properties.Resources.loc00149);
            det.SetDetailingResources(Properties.Resources.loc00150);
            det.SetDetailingResources(Properties.Resources.loc00151);
            det.SetDetailingResources(Properties.Resources.loc00152);
            det.SetDetailingResources(Properties.Resources.loc00153);
            det.SetDetailingResources(Properties.Resources.loc00154);
            det.SetDetailingResources(Properties.Resources.loc00155);
            det.SetDetailingResources(Properties.Resources.loc00156);
            det.SetDetailingResources(String.Format("LORLAREL {0} - www.welvidex.com", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            det.SetDetailingResources(Properties.Resources.loc00158);
            det.SetDetailingResources(Properties.Resources.loc00159);
            det.SetDetailingResources(Properties.Resources.loc00160);
            det.SetDetailingResources(Properties.Resources.loc00161);
            det.SetDetailingResources(Properties.Resources.loc00162);
            det.SetDetailingResources(Properties.Resources.loc00188);
            det.SetDetailingResources(Properties.Resources.loc00189);
            det.SetDetailingResources(Properties.Resources.loc00190);
            det.SetDetailingResources(Properties.Resources.loc00191);
            det.SetDetailingResources(Properties.Resources.loc00192);
            det.SetDetailingResources(Properties.Resources.loc00193);
            det.SetDetailingResources(Properties.Resources.loc00194);
            det.SetDetailingResources(Properties.Resources.loc00195);
            det.SetDetailingResources(Properties.Resources.loc00196);
            det.SetDetailingResources(Properties.Resources.loc00197);
            det.SetDetailingResources(Properties.Resources.loc00198);
            det.SetDetailingResources(Properties.Resources.loc00199);
            det.SetDetailingResources(Properties.Resources.loc00200);
            det.SetDetailingResources(Properties.Resources.loc00201);
            det.SetDetailingResources(Properties.Resources.loc00202);
            det.SetDetailingResources(Properties.Resources.loc00203);
            det.SetDetailingResources(Properties.Resources.loc00204);
            det.SetDetailingResources(Properties.Resources.loc00205);
            det.SetDetailingResources(Properties.Resources.loc00206);
            det.SetDetailingResources(Properties.Resources.loc00207);
            det.SetDetailingResources(Properties.Resources.loc00208);
            det.SetDetailingResources(Properties.Resources.loc00209);
            det.SetDetailingResources(Properties.Resources.loc00210);
            det.SetDetailingResources(Properties.Resources.loc00211);

            // Three more strings from the loc014xx range are appended after the loc002xx block.
            // Any further string for det belongs after these, to leave the earlier positions
            // unchanged.
            det.SetDetailingResources(Properties.Resources.loc01401);
            det.SetDetailingResources(Properties.Resources.loc01402);
            det.SetDetailingResources(Properties.Resources.loc01403);

            // Top menu
            menuitemFile.Header = Properties.Resources.loc01000;
            // Menu items take their caption through Header. Content or ToolTip would not replace
            // the visible menu text.
            menuitemSettings.Header = Properties.Resources.loc01001;
            menuitemHelp1.Header = Properties.Resources.loc01002;

            // Entries of the File menu, assigned in the order they are listed. The order of the
            // assignments has no effect on the menu layout.
            menuitemNew.Header = Properties.Resources.loc01003;
            menuitemOpen.Header = Properties.Resources.loc01004;
            menuitemSave.Header = Properties.Resources.loc01005;
            menuitemSaveAs.Header = Properties.Resources.loc01006;
            menuitemRecent.Header = Properties.Resources.loc01007;
            menuitemClose.Header = Properties.Resources.loc01008;

            menuitemOptions.Header = Properties.Resources.loc01009;
            menuitem3D.Header = Properties.Resources.loc01010;

            menuitemHelp.Header = Properties.Resources.loc01011;
            menuitemTeamViewer.Header = Properties.Resources.loc01012;
            menuitemSendFileToSupport.Header = Properties.Resources.loc01013;
            menuitemUpdateCheck.Header = Properties.Resources.loc01014;
            menuitemAbout.Header = Properties.Resources.loc01015;

            // Views
            radiobuttonConstruction.Content = Properties.Resources.loc01017;
            // The view switches are radio buttons, so their caption goes into Content.
            radiobuttonPrint.Content = Properties.Resources.loc01018;
            radiobuttonExport.Content = Properties.Resources.loc01019;
            radiobutton3D.Content = Properties.Resources.loc01020;

            // Construction view
            togglebuttonConstructionViewOrtho.ToolTip = Properties.Resources.loc01021;
            // These construction toolbar controls receive only a ToolTip, so this method sets no
            // visible caption for them.
            togglebuttonConstructionViewSnapEnds.ToolTip = Properties.Resources.loc01022;
            togglebuttonConstructionViewSnapIntersection.ToolTip = Properties.Resources.loc01023;
            buttonConstructionViewAddDimension.ToolTip = Properties.Resources.loc01024;
            buttonConstructionViewRemoveDimension.ToolTip = Properties.Resources.loc01025;
            buttonConstructionViewPan.ToolTip = Properties.Resources.loc01026;
            buttonConstructionViewZoomPlus.ToolTip = Properties.Resources.loc01027;
            buttonConstructionViewZoomMinus.ToolTip = Properties.Resources.loc01028;
            buttonConstructionViewZoomWindow.ToolTip = Properties.Resources.loc01029;
            togglebuttonConstructionViewZoomAll.ToolTip = Properties.Resources.loc01030;

            // 3D view
            combobox3DView.ToolTip = Properties.Resources.loc01031;
            // The 3D toolbar controls, like the construction ones, get only tooltips.
            combobox3DRenderMode.ToolTip = Properties.Resources.loc01032;
            combobox3DPartsToShow.ToolTip = Properties.Resources.loc01033;
            togglebuttonZoomAll3D.ToolTip = Properties.Resources.loc01034;
            button3DIncrease.ToolTip = Properties.Resources.loc01035;

            // Undo / Redo
            buttonUndo.ToolTip = Properties.Resources.loc01036;
            // Redo takes loc01037, right after loc01036 for Undo.
            buttonRedo.ToolTip = Properties.Resources.loc01037;

            // Input view

            //TabItem 0 - Dimension
            TabItem0.Header = Properties.Resources.loc01039;
            labelProject.Content = Properties.Resources.loc01040;

            //Projektdaten
            labelProject.Content = Properties.Resources.loc01041;
            labelStreet.Content = Properties.Resources.loc01042;
            labelZIPCity.Content = Properties.Resources.loc01043;
            labelProjectnumber.Content = Properties.Resources.loc01044;
            labelEditor.Content = Properties.Resources.loc01045;
            labelDate.Content = Properties.Resources.loc01046;

            //Geschosstreppen
            labelProjectData.Content = Properties.Resources.loc01047;
            labelFloorStairs.Content = Properties.Resources.loc01048;
            // DataGrid column captions are set through the column's Header; the column objects are
            // not visual elements, so they have no Content.
            datagridtextcolumnStairname.Header = Properties.Resources.loc01049;
            datagridtextcolumnFrom.Header = Properties.Resources.loc01050;
            datagridtextcolumnTo.Header = Properties.Resources.loc01051;
            datagridtextcolumnHeight.Header = Properties.Resources.loc01052;
            buttonAddStair.ToolTip = Properties.Resources.loc01053;
            buttonCopyStair.ToolTip = Properties.Resources.loc01054;
            buttonRemoveStair.ToolTip = Properties.Resources.loc01055;
            // The tooltip for lastEditingTimeText comes from loc01414. The nearby stair controls
            // use the loc010xx range instead.
            lastEditingTimeText.ToolTip = Properties.Resources.loc01414;

            //TabItem 1 - Grundform
            TabItem1.Header = Properties.Resources.loc01057;

            //Modul-/Prototypauswahl
            tabitemModuls.Header = Properties.Resources.loc01058;
            // The tabs take their Header here and get their ToolTip further down, at the button
            // descriptions. Both must be set for a tab to show its full text.
            tabitemPrototypes.Header = Properties.Resources.loc01059;

            //Treppenart
            labelTypeOfStair.Content = Properties.Resources.loc01060;

            //Laufrichtung
            labelWalkingDirection.Content = Properties.Resources.loc01061;

            //Deckentypen
            labelStoreyCeilings.Content = Properties.Resources.loc01062;

            //Ecken editieren
            labelCornerEditing.Content = Properties.Resources.loc01063;

            //Sonstiges
            labelMiscellaneous.Content = Properties.Resources.loc01064;

            //Startrichtung in Grad
            labelStartDirection.Content = Properties.Resources.loc01065;

            //TreppenlÑufe
            labelStairSegments.Content = Properties.Resources.loc01066;

            //Zwischenpodeste
            labeIntermediateLandings.Content = Properties.Resources.loc01067;

            //Podest mit Blockrichtung am 1. Lauf 
            checkboxLandingWithRise.Content = Properties.Resources.loc01068;

            //Decke ohne Lauf
            radiobuttonCeilingType0.Content = Properties.Resources.loc01069;

            //Decke am Lauf
            radiobuttonCeilingType1.Content = Properties.Resources.loc01070;

            // Button descriptions
            tabitemPrototypes.ToolTip = Properties.Resources.loc01071;
            // Tooltips for the tab items and stair type buttons whose headers or labels were set
            // above. A control can get both a caption and a tooltip, as checkboxLandingWithRise
            // and the ceiling type radio buttons do.
            tabitemModuls.ToolTip = Properties.Resources.loc01072;
            buttonTypeStraight.ToolTip = Properties.Resources.loc01073;
            buttonTypeOneTurnBalanced.ToolTip = Properties.Resources.loc01074;
            buttonTypeTwoTurnsBalanced.ToolTip = Properties.Resources.loc01075;
            buttonTypeArrow.ToolTip = Properties.Resources.loc01076;
            buttonTypeStraightLanding.ToolTip = Properties.Resources.loc01077;
            buttonTypeOneTurnLanding.ToolTip = Properties.Resources.loc01078;
            buttonTypeTwoTurnsTwoLandings.ToolTip = Properties.Resources.loc01079;
            buttonTypeTwoTurnsOneLanding.ToolTip = Properties.Resources.loc01080;
            radiobuttonLeftTurn.ToolTip = Properties.Resources.loc01081;
            radiobuttonRightTurn.ToolTip = Properties.Resources.loc01082;
            buttonLeftBalanced.ToolTip = Properties.Resources.loc01083;
            buttonStraight.ToolTip = Properties.Resources.loc01084;
            buttonRightBalanced.ToolTip = Properties.Resources.loc01085;
            buttonLeftArrow.ToolTip = Properties.Resources.loc01086;
            buttonRightArrow.ToolTip = Properties.Resources.loc01087;
            buttonLeftLanding.ToolTip = Properties.Resources.loc01088;
            buttonStraightLanding.ToolTip = Properties.Resources.loc01089;
            buttonRightLanding.ToolTip = Properties.Resources.loc01090;
            buttonLeftCeiling.ToolTip = Properties.Resources.loc01091;
            buttonStraightCeiling.ToolTip = Properties.Resources.loc01092;
            buttonRightCeiling.ToolTip = Properties.Resources.loc01093;
            togglebuttonCornerTriangle.ToolTip = Properties.Resources.loc01094;
            togglebuttonCornerRectangle.ToolTip = Properties.Resources.loc01095;
            togglebuttonCornerArc.ToolTip = Properties.Resources.loc01096;
            // The start direction slider has no caption of its own; its text comes from this
            // tooltip and from labelStartDirection.
            sliderStartDirection.ToolTip = Properties.Resources.loc01097;
            checkboxLandingWithRise.ToolTip = Properties.Resources.loc01098;
            // The same two ceiling type radio buttons got their Content above; here they get the
            // matching tooltip text.
            radiobuttonCeilingType0.ToolTip = Properties.Resources.loc01099;
            radiobuttonCeilingType1.ToolTip = Properties.Resources.loc01100;

            //TabItem 2 - Stufenauslegung -
            TabItem2.Header = Properties.Resources.loc01102;

            //Stufenauslegung
            labelStepLayoutGeneral.Content = Properties.Resources.loc01103;

            //Unterer Austritt [mm]
            labelStepLayoutBottomTread.Content = Properties.Resources.loc01104;

            //Oberer Austritt [mm]
            labelStepLayoutTopTread.Content = Properties.Resources.loc01105;

            //Stufen im Treppenlauf
            labelStepLayoutStepsInFlight.Content = Properties.Resources.loc01106;

            //Ecken editieren
            labelStepLayoutEditing.Content = Properties.Resources.loc01107;

            //קberstand
            labelOverlap.Content = Properties.Resources.loc01108;

            //Steigungen
            labelRises.Content = Properties.Resources.loc01109;

            //Manuelle Geometrieberechnung
            checkboxStepsAuto.Content = Properties.Resources.loc01110;

            //Weite Stufen bevorzugen
            radiobuttonStrideCriteria0.Content = Properties.Resources.loc01111;

            //Genaue UFFs bevorzugen
            radiobuttonStrideCriteria1.Content = Properties.Resources.loc01112;

            //OFF r√ľckw√§rts
            labelBT_FFL_r.Content = Properties.Resources.loc01113;

            //UFF
            labelBT_FFL.Content = Properties.Resources.loc01114;

            //OFF
            labelTT_FFL.Content = Properties.Resources.loc01115;

            //OFF r√ľckw√§rts
            labelTT_FFL_r.Content = Properties.Resources.loc01116;

            //Lauf
            datagridtextcolumnFlight.Header = Properties.Resources.loc01117;

            //Stufen
            datagridtemplatecolumnSteps.Header = Properties.Resources.loc01118;

            //A
            datagridtemplatecolumnAuto.Header = Properties.Resources.loc01119;

            //Blockrichtung an Stufen ausrichten
            checkboxStepsAuto.ToolTip = Properties.Resources.loc01120;

            //Kriterium 1: Weite Stufen bevorzugen
            radiobuttonStrideCriteria0.ToolTip = Properties.Resources.loc01121;

            //Kriterium 2: Genaue UFFs bevorzugen
            radiobuttonStrideCriteria1.ToolTip = Properties.Resources.loc01122;

            //Austrittsstufe an StufenerhŲhung anpassen
            radiobuttonFirstStep1.ToolTip = Properties.Resources.loc01123;

            //Austrittsstufe an Stufenbreite anpassen
            radiobuttonFirstStep0.ToolTip = Properties.Resources.loc01124;

            //Antrittsstufe an StufenerhŲhung anpassen
            radiobuttonLastStep1.ToolTip = Properties.Resources.loc01125;

            //Antrittsstufe an Stufenbreite anpassen
            radiobuttonLastStep0.ToolTip = Properties.Resources.loc01126;

            //RadianZielwendelung
            toggleButtonCornerToCorner.ToolTip = Properties.Resources.loc01127;

            //Stufen im kleineren Winkelbereich drehen
            toggleButtonCornerToHalfTurn.ToolTip = Properties.Resources.loc01128;

            //Ecken x‰hlen
            toggleButtonCornerToFirstLast.ToolTip = Properties.Resources.loc01129;

            //Ecken drehen
            toggleButtonRotateCornerStep.ToolTip = Properties.Resources.loc01130;

            //Stufe drehen
            toggleButtonRotateSingleStep.ToolTip = Properties.Resources.loc01131;

            //StufenerhŲhungen und Stufenbreiten angleichen
            toggleButtonEqualStepWidths.ToolTip = Properties.Resources.loc01132;


            // TabItem 4 - Konstruktion - //
            TabItem4.Header = Properties.Resources.loc01134;

            //Offene Treppe
            labelOpen.Content = Properties.Resources.loc01135;

            //Geschlossene Treppe
            labelClosed.Content = Properties.Resources.loc01136;

            //Konstruktion > Profil
            labelProfile.Content = Properties.Resources.loc01137;

            //Konstruktion > Ecken
            labelCornerConnections.Content = Properties.Resources.loc01138;

            //Konstruktion > Unterer Austritt
            labelBottomTread.Content = Properties.Resources.loc01139;

            //Konstruktion > Oberer Austritt
            labelTopTread.Content = Properties.Resources.loc01140;

            //Konstruktion - Editieren
            labelConstructionEditing.Content = Properties.Resources.loc01141;

            //Konstruktion > Profil > Offene Treppe
            radiobuttonConstructionType0.ToolTip = Properties.Resources.loc01142;

            //Konstruktion > Profil > Geschlossene Treppe
            radiobuttonConstructionType1.ToolTip = Properties.Resources.loc01143;

            //Konstruktion > Profil > Mittelholmtreppe auÁen
            radiobuttonConstructionType2.ToolTip = Properties.Resources.loc01144;

            //Konstruktion > Profil > Einholmtreppe
            radiobuttonConstructionType3.ToolTip = Properties.Resources.loc01145;

            //Bauteil anpassen
            buttonProfileBeam.ToolTip = Properties.Resources.loc01146;

            //Konstruktion > Ecken > 1. Ecke
            togglebuttonCornerFirst.ToolTip = Properties.Resources.loc01147;
            
            //Konstruktion > Ecken > 2. Ecke
            togglebuttonCornerSecond.ToolTip = Properties.Resources.loc01148;
            
            //Konstruktion > Ecken > Gehrung
            togglebuttonCornerMitter.ToolTip = Properties.Resources.loc01149;

            //Holm
            radiobuttonBottom0.ToolTip = Properties.Resources.loc01150;

            //Tritt
            radiobuttonBottom1.ToolTip = Properties.Resources.loc01151;

            //Fußplatte
            radiobuttonBottom2.ToolTip = Properties.Resources.loc01152;

            //Holm
            radiobuttonTop0.ToolTip = Properties.Resources.loc01153;

            //Tritt
            radiobuttonTop1.ToolTip = Properties.Resources.loc01154;

            //toggleButtonEditStringersL
            toggleButtonEditStringersL.ToolTip = Properties.Resources.loc01155;

            //toggleButtonEditStringersR
            toggleButtonEditStringersR.ToolTip = Properties.Resources.loc01156;

            // Tooltips for connection, support and column buttons are drawn from the loc014xx
            // range. They are assigned within the construction tab block, after the stringer
            // editing buttons.
            connectionStairSupport.ToolTip = Properties.Resources.loc01406;
            connectionLandingSupport.ToolTip = Properties.Resources.loc01407;
            deleteConnectionSupport.ToolTip = Properties.Resources.loc01408;
            editConnectionSupport.ToolTip = Properties.Resources.loc01409;
            activateColumns.ToolTip = Properties.Resources.loc01410;
            modifyColumns.ToolTip = Properties.Resources.loc01411;
            switchColumnPosition.ToolTip = Properties.Resources.loc01412;


            //TabItem 6 - Stufe
            TabItem6.Header = Properties.Resources.loc01158;
            // StufeneinstellungTab
            labelProfileStep.Content = Properties.Resources.loc01159;
            // Check boxes take their caption through Content. The step tab mixes checkbox
            // captions, label texts and toggle button tooltips.
            checkBoxStepMountsUse.Content = Properties.Resources.loc01160;
            checkBoxStepMountsEdgesParallel.Content = Properties.Resources.loc01161;
            checkBoxStepMountsUseDrillings.Content = Properties.Resources.loc01162;
            labelSteptype.Content = Properties.Resources.loc01163;
            labelStepmounts.Content = Properties.Resources.loc01164;
            togglebuttonStep0.ToolTip = Properties.Resources.loc01165;
            togglebuttonStep3.ToolTip = Properties.Resources.loc01166;


            // TabItem 7 - Druckview Projektdaten
            TabItem7.Header = Properties.Resources.loc01168;
            // First of the print view tabs. Each print tab sets its own Header first, then its
            // checkboxes and radio buttons, then its section labels.
            checkboxPrintviewProjectdataShowProjectdata.Content = Properties.Resources.loc01169;
            checkboxPrintviewProjectdataShowStairdata.Content = Properties.Resources.loc01170;
            checkboxPrintviewProjectdataShowNormcheck.Content = Properties.Resources.loc01171;
            radiobuttonPrintviewProjectdataNorm1.Content = Properties.Resources.loc01172;
            radiobuttonPrintviewProjectdataNorm2.Content = Properties.Resources.loc01173;
            radiobuttonPrintviewProjectdataNorm3.Content = Properties.Resources.loc01174;
            radiobuttonPrintviewProjectdataNorm4.Content = Properties.Resources.loc01175;
            radiobuttonPrintviewProjectdataNorm5.Content = Properties.Resources.loc01176;
            labelPrintviewProjectdataLayout.Content = Properties.Resources.loc01177;
            labelPrintviewProjectdataNormcheck.Content = Properties.Resources.loc01178;
            // Each norm detail label gets its own resource, loc01179 or loc01180.
            labelPrintviewProjectdataNormDetail18065.Content = Properties.Resources.loc01179;
            labelPrintviewProjectdataNormDetail14122.Content = Properties.Resources.loc01180;
            // This control and the one two lines down are written through Text, not Content, so
            // they must be TextBlock-like elements. Assigning Content to them would not compile.
            labelTextblockPrintviewProjectdataNorm18065_1.Text = Properties.Resources.loc01181;
            labelPrintviewProjectdataNorm18065_2.Content = Properties.Resources.loc01182;
            labelTextblockPrintviewProjectdataNorm14122.Text = Properties.Resources.loc01183;


            // TabItem 8 - Druckview Grundriss
            TabItem8.Header = Properties.Resources.loc01185;
            // Options for the floor plan print tab, with captions running from loc01186 to
            // loc01193 and the two section labels after them.
            checkboxPrintviewFloorplanShowSteps.Content = Properties.Resources.loc01186;
            checkboxPrintviewFloorplanShowBeams.Content = Properties.Resources.loc01187;
            checkboxPrintviewFloorplanShowStepmounts.Content = Properties.Resources.loc01188;
            checkboxPrintviewFloorplanUserdimension.Content = Properties.Resources.loc01189;
            checkboxPrintviewFloorplanShowPositionnumbers.Content = Properties.Resources.loc01190;
            checkboxPrintviewFloorplanStandarddimension.Content = Properties.Resources.loc01191;
            checkboxPrintviewFloorplanSteplengths.Content = Properties.Resources.loc01192;
            checkboxPrintviewFloorplanBeamlengths.Content = Properties.Resources.loc01193;
            labelPrintviewFloorplanLayout.Content = Properties.Resources.loc01194;
            labelPrintviewFloorplanDimensions.Content = Properties.Resources.loc01195;


            // TabItem 9 - Druckview Stufe
            TabItem9.Header = Properties.Resources.loc01197;
            // Print options for steps; the same pattern of user dimensions, position numbers and
            // standard dimension as the beams and step mounts tabs below, each with its own
            // resources.
            checkboxPrintviewStepsUserdimensions.Content = Properties.Resources.loc01198;
            checkboxPrintviewStepsPositionnumbers.Content = Properties.Resources.loc01199;
            checkboxPrintviewStepsStandarddimension.Content = Properties.Resources.loc01200;
            checkboxPrintViewStepsSingle.Content = Properties.Resources.loc01201;
            labelprintviewStepsLayout.Content = Properties.Resources.loc01202;
            labelPrintviewStepsDimensions.Content = Properties.Resources.loc01203;


            // TabItem 10 - Druckview Bauauslegung
            TabItem10.Header = Properties.Resources.loc01205;
            // Both orientation radio buttons of the beams print tab get separate captions,
            // loc01209 and loc01210.
            checkboxPrintviewBeamsUserdimensions.Content = Properties.Resources.loc01206;
            checkboxPrintviewBeamsPositionnumbers.Content = Properties.Resources.loc01207;
            checkboxPrintviewBeamsStandarddimension.Content = Properties.Resources.loc01208;
            radiobuttonPrintviewBeamsOrientation_1.Content = Properties.Resources.loc01209;
            radiobuttonPrintviewBeamsOrientation_2.Content = Properties.Resources.loc01210;
            checkboxPrintViewBeamsSingle.Content = Properties.Resources.loc01211;
            labelPrintviewBeamsDimension.Content = Properties.Resources.loc01212;
            labelPrintviewBeamsLayout.Content = Properties.Resources.loc01213;


            //TabItem 11 - Druckview Stufenbefestigung
            TabItem11.Header = Properties.Resources.loc01215;
            // The step mounts print tab has only one section label, for its layout.
            checkboxPrintviewStepmountsUserdimensions.Content = Properties.Resources.loc01216;
            checkboxPrintviewStepmountsPositionnumbers.Content = Properties.Resources.loc01217;
            checkboxPrintviewStepmountsStandarddimension.Content = Properties.Resources.loc01218;
            labelPrintviewStepmountsLayout.Content = Properties.Resources.loc01219;


            //TabItem 12 - Druckview 3D
            TabItem12.Header = Properties.Resources.loc01221;
            // The four 3D render mode captions for printing use loc01222 to loc01225. The
            // on-screen 3D settings further down use their own range, loc01274 to loc01277, so the
            // two sets can be changed separately.
            radiobuttonPrintview3DRenderMode0.Content = Properties.Resources.loc01222;
            radiobuttonPrintview3DRenderMode1.Content = Properties.Resources.loc01223;
            radiobuttonPrintview3DRenderMode2.Content = Properties.Resources.loc01224;
            radiobuttonPrintview3DRenderMode3.Content = Properties.Resources.loc01225;
            // The numbering continues at loc01228 after loc01225; the checkbox and label captions
            // follow in order to loc01235.
            checkboxPrintview3DSimplified.Content = Properties.Resources.loc01228;
            checkboxPrintview3DSteps.Content = Properties.Resources.loc01229;
            checkboxPrintview3DBeams.Content = Properties.Resources.loc01230;
            checkboxPrintview3DStepMounts.Content = Properties.Resources.loc01231;
            labelPrintview3DBackground.Content = Properties.Resources.loc01232;
            labelPrintview3DViews.Content = Properties.Resources.loc01233;
            labelPrintview3DLayout.Content = Properties.Resources.loc01234;
            labelPrintview3DMaterial.Content = Properties.Resources.loc01235;


            //TabItem 13 - Druckview Stückliste
            TabItem13.Header = Properties.Resources.loc01237;
            // Each parts list option group has two or three radio buttons, followed by one section
            // label per group from loc01247 to loc01250.
            radiobuttonPrintviewSort0.Content = Properties.Resources.loc01238;
            radiobuttonPrintviewSort1.Content = Properties.Resources.loc01239;
            radiobuttonPrintviewSort2.Content = Properties.Resources.loc01240;
            radiobuttonPrintviewPrecision0.Content = Properties.Resources.loc01241;
            radiobuttonPrintviewPrecision1.Content = Properties.Resources.loc01242;
            radiobuttonPrintviewLength0.Content = Properties.Resources.loc01243;
            radiobuttonPrintviewLength1.Content = Properties.Resources.loc01244;
            radiobuttonPrintviewCut0.Content = Properties.Resources.loc01245;
            radiobuttonPrintviewCut1.Content = Properties.Resources.loc01246;
            labelPrintviewPartslistSort.Content = Properties.Resources.loc01247;
            labelPrintviewPartslistPrecision.Content = Properties.Resources.loc01248;
            labelPrintviewPartslistLengths.Content = Properties.Resources.loc01249;
            labelPrintviewPartslistCutangle.Content = Properties.Resources.loc01250;


            //TabItem 14 - Exportview
            TabItem14.Header = Properties.Resources.loc01252;
            // Export format radio buttons are named by number (_0, _3, _6, _7, _9, _10, _11). The
            // 2D and 3D option checkboxes are placed right after the format they belong to.
            radiobuttonExportviewFormat_0.Content = Properties.Resources.loc01253;
            checkboxExportviewCAD2DFloorplan.Content = Properties.Resources.loc01254;
            checkboxExportviewCAD2DSteps.Content = Properties.Resources.loc01255;
            checkboxExportviewCAD2DBeams.Content = Properties.Resources.loc01256;
            checkboxExportviewCAD2DSinglefiles.Content = Properties.Resources.loc01257;
            checkboxExportviewCAD2DNoblocks.Content = Properties.Resources.loc01258;
            checkboxExportviewCAD2DDimension.Content = Properties.Resources.loc01259;
            radiobuttonExportviewFormat_3.Content = Properties.Resources.loc01260;
            checkboxExportviewCAD3DSimplified.Content = Properties.Resources.loc01261;
            radiobuttonExportviewFormat_6.Content = Properties.Resources.loc01262;
            radiobuttonExportviewFormat_7.Content = Properties.Resources.loc01263;
            radiobuttonExportviewFormat_9.Content = Properties.Resources.loc01264;
            radiobuttonExportviewFormat_10.Content = Properties.Resources.loc01265;
            radiobuttonExportviewFormat_11.Content = Properties.Resources.loc01266;
            labelExport2D.Content = Properties.Resources.loc01267;
            labelExport3D.Content = Properties.Resources.loc01268;
            labelExport3DDSTV.Content = Properties.Resources.loc01269;
            labelExportPartslist.Content = Properties.Resources.loc01270;



            //TabItem 15 - Konfiguration 3D
            TabItem15.Header = Properties.Resources.loc01273;
            // The on-screen 3D configuration mirrors the 3D print tab: four render modes, four
            // checkboxes and four labels.
            radiobutton3DRenderMode0.Content = Properties.Resources.loc01274;
            radiobutton3DRenderMode1.Content = Properties.Resources.loc01275;
            radiobutton3DRenderMode2.Content = Properties.Resources.loc01276;
            radiobutton3DRenderMode3.Content = Properties.Resources.loc01277;
            checkbox3DSimplified.Content = Properties.Resources.loc01280;
            checkbox3DSteps.Content = Properties.Resources.loc01281;
            checkbox3DBeams.Content = Properties.Resources.loc01282;
            checkbox3DStepMounts.Content = Properties.Resources.loc01283;
            label3DBackground.Content = Properties.Resources.loc01284;
            label3DViews.Content = Properties.Resources.loc01285;
            label3DLayout.Content = Properties.Resources.loc01286;
            labe3DMaterial.Content = Properties.Resources.loc01287;

            //Anschltisse
            labelColumnFoundation.Content = Properties.Resources.loc01415;
            // These labels use the loc014xx range.
            labelConnections.Content = Properties.Resources.loc01416;
            labelColumns.Content = Properties.Resources.loc01417;
            labelLastStepThickness.Content = Properties.Resources.loc01418;

            //StepMountSide
            checkBoxUnfoldedStringersExport.Content = Properties.Resources.loc01419;
            // Export and print share one resource for each checkbox pair, loc01419 and loc01420.
            // Editing one of those strings changes both tabs at once.
            checkBoxUnfoldedStringersPrint.Content = Properties.Resources.loc01419;
            checkBoxSingleStringersExport.Content = Properties.Resources.loc01420;
            checkBoxSingleStringersPrint.Content = Properties.Resources.loc01420;

            //Time tracking
            lastEditingTimeLabel.Content = Properties.Resources.loc01421;
            // Time tracking captions come last; the tooltip for the last editing time text was set
            // earlier in the project data block.
            totalEditingTimeLabel.Content = Properties.Resources.loc01422;
        }

        #endregion

        #region UI Event Handler and Functions

        private void togglebuttonConstructionViewOrtho_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// In the code here it only resets modifyMode. No other field or control is touched, so
        /// anything else an operation changed stays as it was.
        /// </summary>
        private void CancelAllOperations()
        {
            // mmNone is the mode this method restores.
            modifyMode = modifyModes.mmNone;
        }

        #endregion
    }
}
