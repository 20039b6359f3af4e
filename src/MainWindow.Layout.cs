/*
 * Builds the window's whole visual tree in code. LayoutComponent takes controls that already exist
 * as fields, nests them with small helpers that add children and then return the container, and
 * hangs the result under gridMain, which becomes the window content. Because each helper returns
 * its argument, a tab reads as one nested expression that is evaluated from the inside out. That
 * order puts captions set by Text, Directions, SnapBar or ZoomBar in place before Put decides
 * whether a button shows its tool tip instead. A WPF element can have only one parent, so no
 * control may be placed twice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using Xceed.Wpf.Toolkit;

namespace lorlarel
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the layout. gridMain holds the menu and ribbon (row 0),
    /// the work area (row 1: the workflow tabs, the project tree and the messages beside the
    /// drawing tabs) and the small 3D pane (row 2). Each group of radio buttons has a panel of its
    /// own, so the buttons of a group exclude each other.
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Places every control into its tab or panel; called once, after InitializeComponent.
        /// </summary>
        void LayoutComponent()
        {
            // Replaces whatever the window held before with gridMain, so everything built below
            // must hang under gridMain to be shown.
            Content = gridMain;
            // Row 0 sizes to the menu and ribbon, row 2 is fixed at 500, and row 1 keeps the
            // default star height, so it takes whatever space is left.
            rowdefinition0.Height = GridLength.Auto;
            rowdefinition2.Height = new GridLength(500);
            // The rows are added in this order so that their indices match the Grid.SetRow calls
            // at the end: work goes to 1, and the small 3D pane and its splitter go to 2.
            foreach (RowDefinition row in new[] { rowdefinition0, rowdefinition1, rowdefinition2 }) gridMain.RowDefinitions.Add(row);

            cRibbon.QuickAccessToolBar = new RibbonQuickAccessToolBar();
            // Items returns its parent, so this only fills the toolbar that was just created; the
            // five buttons appear in the order listed.
            Items(cRibbon.QuickAccessToolBar, New, Open, Save, Undo, Redo);
            // The quick-access buttons show the captions of the matching menu items and buttons.
            foreach (var (button, source, path) in new (RibbonButton, object, string)[] { (New, menuitemNew, "Header"),
                (Open, menuitemOpen, "Header"), (Save, menuitemSave, "Header"), (Undo, buttonUndo, "ToolTip"), (Redo, buttonRedo, "ToolTip") })
            {
                // Each binding names its source object directly, so the label follows later
                // changes to that menu item's Header or button's ToolTip; for example, Undo takes
                // its label from buttonUndo.ToolTip.
                button.SetBinding(RibbonButton.LabelProperty, new Binding(path) { Source = source });
                button.SetBinding(RibbonButton.ToolTipTitleProperty, new Binding(path) { Source = source });
            }
            // These two headers are literal strings set here in code.
            menuitemLicenceTool.Header = "Licence tool";
            menuitemInstallationManual.Header = "Installation manual";
            // The inner Items calls run first, so each submenu is filled before it is added to
            // menuMain. The outer call then puts File, Settings and Help on the menu bar in that
            // order.
            Items(menuMain, Items(menuitemFile, menuitemNew, menuitemOpen, menuitemSave, menuitemSaveAs, menuitemRecent, menuitemClose),
                Items(menuitemSettings, menuitemOptions, menuitem3D),
                Items(menuitemHelp1, menuitemHelp, menuitemTeamViewer, menuitemSendFileToSupport, menuitemUpdateCheck,
                    menuitemLicenceTool, menuitemInstallationManual, menuitemAbout));
            // Row 0 is the default, so this stack lands in the top row without a Grid.SetRow call.
            // The six view radio buttons share their own WrapPanel, which makes them one group.
            // Any of them, and the Undo and Redo buttons, that still have no content are bound by
            // Put to show their tool tips.
            Put(gridMain, Stack(cRibbon, Wrap(menuMain, buttonUndo, buttonRedo,
                Wrap(radiobuttonConstruction, radiobuttonPrint, radiobuttonExport, radiobutton3D, radiobuttonCAD, radiobuttonDebug))));

            // The drawing tabs, in the order of mainViews.
            tabitemConstruction.Content = View(gridConstructionView, Put(gridConstructionViewLeft, Wrap(labelCoordinatesX, labelCoordinatesY,
                    SnapBar(dockpanelConstructionViewDimension, togglebuttonConstructionViewOrtho, togglebuttonConstructionViewSnapEnds,
                        togglebuttonConstructionViewSnapIntersection, buttonConstructionViewAddDimension, buttonConstructionViewRemoveDimension),
                    ZoomBar(dockpanelConstructionViewZoom, buttonConstructionViewPan, buttonConstructionViewZoomPlus,
                        buttonConstructionViewZoomMinus, buttonConstructionViewZoomWindow, togglebuttonConstructionViewZoomAll))),
                Put(new UniformGrid { Columns = 2 }, host, hostRight));
            // Put appends Move and Rotate to the dock panel that SnapBar has already filled with
            // its five buttons, so they share one bar. The tools and page controls go inside one
            // wrap panel, and hostPrint fills the space below it.
            tabitemPrint.Content = View(gridPrintView, Wrap(Put(SnapBar(dockpanelPrintViewDimension, togglebuttonPrintViewOrtho,
                    togglebuttonPrintViewSnapEnds, togglebuttonPrintViewSnapIntersection, buttonPrintViewAddDimension, buttonPrintViewRemoveDimension),
                    Text(buttonPrintViewMove, "Move"), Text(buttonPrintViewRotate, "Rotate")),
                ZoomBar(dockpanelPrintViewZoom, buttonPrintViewPan, buttonPrintViewZoomPlus, buttonPrintViewZoomMinus,
                    buttonPrintViewZoomWindow, togglebuttonPrintViewZoomAll), labelPrintCoordinatesX, labelPrintCoordinatesY,
                Put(gridPrint, Wrap(comboboxPrintSet, Text(buttonPrintSet, "Print set"), Text(buttonPrint, "Print"), Text(buttonPDF, "PDF"),
                    Text(buttonPrintViewBack, "<"), labelPageNumber, Text(buttonPrintViewForward, ">"), Text(buttonGraphic, "Graphic")))), hostPrint);
            // Built the same way as the print tab, except that the coordinate labels come before
            // the zoom bar and the bottom panel holds the export buttons.
            tabitemExport.Content = View(gridExportView, Wrap(Put(SnapBar(dockpanelExportViewDimension, togglebuttonExportViewOrtho,
                    togglebuttonExportViewSnapEnds, togglebuttonExportViewSnapIntersection, buttonExportViewAddDimension, buttonExportViewRemoveDimension),
                    Text(buttonExportViewMove, "Move"), Text(buttonExportViewRotate, "Rotate")), labelExportCoordinatesX, labelExportCoordinatesY,
                ZoomBar(dockpanelExportViewZoom, buttonExportViewPan, buttonExportViewZoomPlus, buttonExportViewZoomMinus,
                    buttonExportViewZoomWindow, togglebuttonExportViewZoomAll),
                Put(gridExport, Wrap(Text(buttonExport, "Export"), Text(buttonExportMail, "Mail"), Text(buttonExportTenado, "Tenado"),
                    Text(buttonExportMegacad, "MegaCAD")))), hostExport);
            // The 3D tab has no snap bar; its tools are the zoom bar and a dock panel holding the
            // button captioned Decrease.
            tabitem3D.Content = View(grid3D, Wrap(ZoomBar(dockpanel3DViewZoom, button3DViewPan, button3DViewZoomPlus, button3DViewZoomMinus,
                    button3DViewZoomWindow, togglebutton3DViewZoomAll),
                Put(dockpanel3DViewWindow, Text(button3DViewDecreaseWindow, "Decrease"))), host3D);
            // Unlike the first four tabs, this one has no grid of its own: Above docks the buttons
            // on top and lets hostCAD fill the rest.
            tabitemCAD.Content = Above(Wrap(Text(buttonTake2D, "2D"), Text(buttonTake3D, "3D"), Text(buttonTake2DPrint, "2D print"),
                Text(buttonTake2DExport, "2D export")), hostCAD);
            tabitemDebug.Content = Above(Text(buttonDebug, "Debug"), flowreaderOptions);
            // The tab order here sets each drawing tab's index in tabcontrolDrawings.
            Items(tabcontrolDrawings, tabitemConstruction, tabitemPrint, tabitemExport, tabitem3D, tabitemCAD, tabitemDebug);

            // The workflow tabs; the index of each is (int)subView.
            Items(tabcontrolWorkflow, TabItem0, TabItem1, TabItem2, TabItem3, TabItem4, TabItem5, TabItem6, TabItem7, TabItem8,
                TabItem9, TabItem10, TabItem11, TabItem12, TabItem13, TabItem14, TabItem15);
            // Page wraps this content in a ScrollViewer. Columns turns off automatic columns, so
            // only these six bound columns appear, each reading the named property of the row's
            // item.
            Page(TabItem0, Put(gridProject, Stack(labelProjectData, labelProject, textboxProject, labelStreet, textboxStreet,
                labelZIPCity, textboxZIP, textboxCity, labelProjectnumber, textboxProjektnumber, labelEditor, textboxEditor,
                labelDate, textboxDate, labelFloorStairs,
                Columns(datagridProject, Bind(datagridtextcolumnStairname, "stairName"), Bind(datagridtextcolumnFrom, "startPointZ"),
                    Bind(datagridtextcolumnTo, "end"), Bind(datagridtextcolumnHeight, "gh"), Bind(datagridtextcolumnDeltaX, "startPointX"),
                    Bind(datagridtextcolumnDeltaY, "startPointY")),
                Wrap(buttonAddStair, buttonRemoveStair, buttonCopyStair), Wrap(lastEditingTimeLabel, lastEditingTimeText),
                Wrap(totalEditingTimeLabel, totalEditingTimeText))));
            // This tab and tabitemPrototypes are not added to tabcontrolWorkflow. They become the
            // two tabs of the unnamed TabControl at the top of TabItem1.
            tabitemModuls.Content = Stack(labelStairSegments,
                Wrap(buttonLeftBalanced, buttonStraight, buttonRightBalanced, buttonLeftArrow, buttonRightArrow),
                labeIntermediateLandings, Wrap(buttonLeftLanding, buttonStraightLanding, buttonRightLanding, checkboxLandingWithRise));
            tabitemPrototypes.Content = Stack(labelTypeOfStair, Wrap(Pic(buttonTypeStraight, gridTypeStraight),
                Pic(buttonTypeOneTurnBalanced, gridTypeOneTurnBalanced), Pic(buttonTypeTwoTurnsBalanced, gridTypeTwoTurnsBalanced),
                Pic(buttonTypeArrow, gridTypeArrow), Pic(buttonTypeStraightLanding, gridTypeStraightLanding),
                Pic(buttonTypeOneTurnLanding, gridTypeOneTurnLanding), Pic(buttonTypeTwoTurnsTwoLandings, gridTypeTwoTurnsTwoLandings),
                Pic(buttonTypeTwoTurnsOneLanding, gridTypeTwoTurnsOneLanding)));
            // Together with the default Minimum of 0, this lets the start direction slider cover a
            // full turn.
            sliderStartDirection.Maximum = 360;
            // Left and right turn sit in a wrap panel of their own, as do the two ceiling types,
            // so each pair is a separate radio group.
            Page(TabItem1, Put(gridFloorPlan, Stack(Items(new TabControl(), tabitemModuls, tabitemPrototypes),
                labelWalkingDirection, Wrap(radiobuttonLeftTurn, radiobuttonRightTurn),
                labelStoreyCeilings, Wrap(Pic(buttonLeftCeiling, gridCeilingLeft), Pic(buttonStraightCeiling, gridCeilingStraight),
                    Pic(buttonRightCeiling, gridCeilingRight)), Wrap(radiobuttonCeilingType0, radiobuttonCeilingType1),
                labelCornerEditing, Wrap(togglebuttonCornerTriangle, togglebuttonCornerArc, togglebuttonCornerRectangle),
                labelMiscellaneous, labelStartDirection, textboxStartDirection, sliderStartDirection)));
            // The flight grid has one bound text column. The other two columns come from
            // FlightStepsColumn and FlightAutoColumn, which build their cell templates when they
            // are called here.
            Page(TabItem2, Put(gridStepsLayout, Stack(labelStepLayoutGeneral, labelOverlap, textboxOverlap, labelRises,
                Wrap(textboxNumberOfRises, buttonspinnerRises, checkboxStepsAuto), Wrap(radiobuttonStrideCriteria0, radiobuttonStrideCriteria1),
                labelStepLayoutBottomTread, Wrap(labelBT_FFL, labelBTFFL, labelBT_FFL_r), Wrap(radiobuttonFirstStep1, radiobuttonFirstStep0),
                labelStepLayoutTopTread, Wrap(labelTT_FFL, labelTT_FFL_r), Wrap(radiobuttonLastStep1, radiobuttonLastStep0),
                labelStepLayoutStepsInFlight, Columns(datagridFlights, Bind(datagridtextcolumnFlight, "flightName"),
                    FlightStepsColumn(), FlightAutoColumn()),
                labelStepLayoutEditing, Wrap(toggleButtonCornerToCorner, toggleButtonCornerToHalfTurn, toggleButtonEqualStepWidths,
                    toggleButtonCornerToFirstLast, toggleButtonRotateCornerStep, toggleButtonRotateSingleStep))));
            // Types 0 and 2 sit in gridOpen's panel and types 1 and 3 in gridClose's panel.
            // Grouped by parent, one button in each panel could be checked at once; the shared
            // GroupName lets only one of the four be checked.
            foreach (RadioButton type in new[] { radiobuttonConstructionType0, radiobuttonConstructionType1, radiobuttonConstructionType2, radiobuttonConstructionType3 })
                type.GroupName = "constructionType";
            // Each section is a grid holding a stack with a heading label, its controls and, in
            // most cases, a trailing rectangle. The bottom tread pictures go straight into
            // stackBottomTread rather than a new panel.
            Page(TabItem4, Put(gridConstruction, Stack(
                Put(gridOpen, Stack(labelOpen, Wrap(radiobuttonConstructionType0, radiobuttonConstructionType2), rectOpen)),
                Put(gridClose, Stack(labelClosed, Wrap(radiobuttonConstructionType1, radiobuttonConstructionType3), rectClose)),
                Put(gridProfile, Stack(labelProfile, Wrap(Pic(buttonProfileBeam, buttonProfileBeam_grid), labelProfileBeam),
                    Wrap(radiobuttonStringerCriteria0, radiobuttonStringerCriteria1), rectProfile)),
                Put(gridCornerFirst, Stack(labelCornerConnections, Wrap(togglebuttonCornerFirst, togglebuttonCornerSecond, togglebuttonCornerMitter),
                    rectCornerFirst)),
                Put(gridBottomTread, Stack(labelBottomTread, Put(stackBottomTread, Pic(radiobuttonBottom0, gridBottom0),
                    Pic(radiobuttonBottom1, gridBottom1), Pic(radiobuttonBottom2, gridBottom2)), rectBottomTread)),
                Put(gridTopTread, Stack(labelTopTread, Wrap(Pic(radiobuttonTop0, gridTop0), Pic(radiobuttonTop1, gridTop1)), rectTopTread)),
                Put(gridConnectionBeams, Stack(labelConnections, Wrap(connectionStairSupport, connectionLandingSupport,
                    deleteConnectionSupport, editConnectionSupport), rectConnectionBeams)),
                Put(gridColumns, Stack(labelColumns, Wrap(activateColumns, modifyColumns, switchColumnPosition),
                    labelColumnFoundation, columnFoundation, rectColumns)),
                Put(gridDebugConstruction, Stack(labelConstructionEditing, Wrap(Pic(toggleButtonEditStringersL, gridEditStringersL),
                    Pic(toggleButtonEditStringersR, gridEditStringersR)))))));
            // Step type, thicknesses and step mount options are stacked top to bottom in a single
            // column.
            Page(TabItem6, Put(gridStepMounts, Stack(labelSteptype, Wrap(togglebuttonStep0, labelProfileStep,
                    Pic(togglebuttonStep3, buttonProfileStep_grid), labelAutoStep),
                labelStepThickness, textboxStepThickness, checkBoxLastThickness, labelLastStepThickness, textBoxLastStepThickness,
                labelStepmounts, checkBoxStepMountsUse, checkBoxStepMountsEdgesParallel, checkBoxStepMountsPerpendicular,
                checkBoxStepMountsUseDrillings, Wrap(Pic(buttonProfileStepmount, buttonProfileStepmount_grid), labelProfileStepmount),
                checkBoxStepMountsFittedToBeam)));

            // The print views, the export and the 3D settings.
            Page(TabItem7, Put(gridPrintViewProjectdata, Stack(labelPrintviewProjectdataLayout,
                checkboxPrintviewProjectdataShowProjectdata, checkboxPrintviewProjectdataShowStairdata, checkboxPrintviewProjectdataShowNormcheck,
                labelPrintviewProjectdataNormcheck, Stack(labelPrintviewProjectdataNormDetail18065, radiobuttonPrintviewProjectdataNorm1,
                    radiobuttonPrintviewProjectdataNorm2, radiobuttonPrintviewProjectdataNorm3, radiobuttonPrintviewProjectdataNorm4,
                    labelTextblockPrintviewProjectdataNorm18065_1, labelPrintviewProjectdataNorm18065_2,
                    labelPrintviewProjectdataNormDetail14122, radiobuttonPrintviewProjectdataNorm5, labelTextblockPrintviewProjectdataNorm14122),
                Pic(buttonPrintProjectdataSaveSettings, gridPrintProjectdataSaveSettings))));
            // Scale fills the scale combo box with its fixed choices and puts it in a wrap panel
            // beside the free scale text box.
            Page(TabItem8, Put(gridPrintViewFloorplan, Stack(labelPrintviewFloorplanLayout, checkboxPrintviewFloorplanShowSteps,
                checkboxPrintviewFloorplanShowBeams, checkboxPrintviewFloorplanShowStepmounts, checkboxPrintviewFloorplanShowPositionnumbers,
                Scale(comboboxPrintViewFloorplanScale, textboxFloorplanScale), labelPrintviewFloorplanDimensions,
                checkboxPrintviewFloorplanUserdimension, checkboxPrintviewFloorplanStandarddimension, checkboxPrintviewFloorplanBeamlengths,
                checkboxPrintviewFloorplanSteplengths, Pic(buttonPrintFloorplanSaveSettings, gridPrintFloorplanSaveSettings))));
            // Laid out like the floor plan print tab, with its own scale pair and save button.
            Page(TabItem9, Put(gridPrintViewSteps, Stack(labelprintviewStepsLayout, checkboxPrintviewStepsPositionnumbers,
                checkboxPrintViewStepsSingle, Scale(comboboxPrintViewStepsScale, textboxStepsScale), labelPrintviewStepsDimensions,
                checkboxPrintviewStepsUserdimensions, checkboxPrintviewStepsStandarddimension,
                Pic(buttonPrintStepsSaveSettings, gridPrintStepsSaveSettings))));
            // The orientation radio buttons have a wrap panel of their own, so they form one group
            // apart from the other radio buttons on this page.
            Page(TabItem10, Put(gridPrintViewBeams, Stack(labelPrintviewBeamsLayout, Put(gridBeamsPresentation, Stack(
                    Wrap(radiobuttonPrintviewBeamsOrientation_1, radiobuttonPrintviewBeamsOrientation_2),
                    checkboxPrintViewBeamsSingle, checkboxPrintviewBeamsPositionnumbers)),
                labelPrintviewBeamsDimension, Put(gridBeamsDimensioning, Stack(checkboxPrintviewBeamsStandarddimension,
                    checkboxPrintviewBeamsStepdimension, checkBoxUnfoldedStringersPrint, checkBoxSingleStringersPrint)),
                checkboxPrintviewBeamsUserdimensions, Scale(comboboxPrintViewBeamsScale, textboxBeamsScale),
                Pic(buttonPrintBeamsSaveSettings, gridPrintBeamsSaveSettings))));
            // Same pattern as the other print tabs: check boxes, a Scale pair, then the save
            // button.
            Page(TabItem11, Put(gridPrintViewStepmounts, Stack(labelPrintviewStepmountsLayout, checkboxPrintviewStepmountsUserdimensions,
                checkboxPrintviewStepmountsPositionnumbers, checkboxPrintviewStepmountsStandarddimension,
                Scale(comboboxPrintViewStepmountsScale, textboxStepmountsScale),
                Pic(buttonPrintStepmountsSaveSettings, gridPrintStepmountsSaveSettings))));
            // This page has no grid of its own; the stack goes straight into the ScrollViewer.
            // Directions captions the ten view buttons in the order they are passed.
            Page(TabItem12, Stack(labelPrintview3DViews, Directions(buttonPrintview3DViewVRight, buttonPrintview3DViewVBACK,
                    buttonPrintview3DViewVLeft, buttonPrintview3DViewVBOTTOM, buttonPrintview3DViewVTOP, buttonPrintview3DViewVFRONT,
                    buttonPrintview3DViewVINW, buttonPrintview3DViewVISW, buttonPrintview3DViewVISE, buttonPrintview3DViewVINE),
                Wrap(Text(toggleButtonPrintview3DOrbit, "Orbit"), Turn(sliderPrintview3DHorizontal)),
                labelPrintview3DLayout, Wrap(radiobuttonPrintview3DRenderMode0, radiobuttonPrintview3DRenderMode1,
                    radiobuttonPrintview3DRenderMode2, radiobuttonPrintview3DRenderMode3), checkboxPrintview3DSimplified,
                labelPrintview3DMaterial,
                Wrap(checkboxPrintview3DSteps, Texture(comboboxPrintview3DTextureSteps), Swatch(rectanglePrintview3DTextureSteps)),
                Wrap(checkboxPrintview3DBeams, Texture(comboboxPrintview3DTextureBeams), Swatch(rectanglePrintview3DTextureBeams)),
                Wrap(checkboxPrintview3DStepMounts, Texture(comboboxPrintview3DTextureStepMounts), Swatch(rectanglePrintview3DTextureStepMounts)),
                labelPrintview3DBackground, Wrap(Texture(comboboxPrintview3DTextureBackground), Swatch(rectanglePrintview3DTextureBackground)),
                Pic(buttonPrintview3DSaveSettings, gridPrintview3DSaveSettings)));
            // Each setting's radio buttons get their own wrap panel, so sort, precision, length
            // and cut angle are four separate groups.
            Page(TabItem13, Put(gridPrintViewPartslist, Stack(labelPrintviewPartslistSort,
                Wrap(radiobuttonPrintviewSort0, radiobuttonPrintviewSort1, radiobuttonPrintviewSort2),
                labelPrintviewPartslistPrecision, Wrap(radiobuttonPrintviewPrecision0, radiobuttonPrintviewPrecision1),
                labelPrintviewPartslistLengths, Wrap(radiobuttonPrintviewLength0, radiobuttonPrintviewLength1),
                labelPrintviewPartslistCutangle, Wrap(radiobuttonPrintviewCut0, radiobuttonPrintviewCut1),
                Pic(buttonPrintPartslistSaveSettings, gridPrintPartslistSaveSettings))));
            // The export formats sit in four panels and exclude each other across them.
            foreach (RadioButton format in new[] { radiobuttonExportviewFormat_0, radiobuttonExportviewFormat_3, radiobuttonExportviewFormat_6,
                radiobuttonExportviewFormat_7, radiobuttonExportviewFormat_9, radiobuttonExportviewFormat_10, radiobuttonExportviewFormat_11 })
                format.GroupName = "exportFormat";
            // The seven format buttons sit in four different stacks, and only the shared GroupName
            // set just above makes them one group.
            Page(TabItem14, Put(gridExportviewOptions, Stack(checkboxExportviewCAD2DSinglefiles, checkboxExportviewCAD2DNoblocks,
                Put(DXF_2D, Stack(labelExport2D, radiobuttonExportviewFormat_0, checkboxExportviewCAD2DFloorplan, checkboxExportviewCAD2DSteps,
                    checkboxExportviewCAD2DBeams, checkboxExportviewCAD2DStepmounts, checkBoxUnfoldedStringersExport,
                    checkBoxSingleStringersExport, checkboxExportviewCAD2DDimension)),
                Put(DXF_3D, Stack(labelExport3D, radiobuttonExportviewFormat_3, checkboxExportviewCAD3DSimplified)),
                Put(DSTV_3D, Stack(labelExport3DDSTV, radiobuttonExportviewFormat_6, radiobuttonExportviewFormat_7)),
                Put(partListExport, Stack(labelExportPartslist, radiobuttonExportviewFormat_9, radiobuttonExportviewFormat_10,
                    radiobuttonExportviewFormat_11)),
                Put(exportSaveSettings, Pic(buttonExportSaveSettings, gridExportSaveSettings)))));
            // Mirrors the 3D print tab but also has rotate buttons captioned >, || and <, and it
            // uses its own set of controls.
            Page(TabItem15, Put(grid3DView, Stack(label3DViews, Directions(button3DViewVRight_Copy1, button3DViewVBACK_Copy1,
                    button3DViewVLeft_Copy1, button3DViewVBOTTOM_Copy1, button3DViewVTOP_Copy1, button3DViewVFRONT_Copy1,
                    button3DViewVINW_Copy1, button3DViewVISW_Copy1, button3DViewVISE_Copy1, button3DViewVINE_Copy1),
                Wrap(Text(button3DOrbit_Copy1, "Orbit"), Turn(sliderHorizontal_Copy1), Text(buttonRotateRight, ">"),
                    Text(buttonRotateStop, "||"), Text(buttonRotateLeft, "<")),
                label3DLayout, Wrap(radiobutton3DRenderMode0, radiobutton3DRenderMode1, radiobutton3DRenderMode2, radiobutton3DRenderMode3),
                checkbox3DSimplified, labe3DMaterial,
                Wrap(checkbox3DSteps, Texture(combobox3DTextureSteps), Swatch(rectangle3DTextureSteps)),
                Wrap(checkbox3DBeams, Texture(combobox3DTextureBeams), Swatch(rectangle3DTextureBeams)),
                Wrap(checkbox3DStepMounts, Texture(combobox3DTextureStepMounts), Swatch(rectangle3DTextureStepMounts)),
                label3DBackground, Wrap(Texture(combobox3DTextureBackground), Swatch(rectangle3DTextureBackground)),
                Pic(button3DSaveSettings, grid3DSaveSettings))));

            // The work area: the workflow tabs above the project tree and the messages, the drawings
            // beside them.
            scrollviewerInfo.Content = textblockInfo;
            // The chained assignment gives both controls a height of 150.
            scrollviewerInfo.Height = treeviewProject.Height = 150;
            // The order of children matters in a DockPanel. The messages are docked at the bottom
            // first, then the tree above them, and the workflow tabs, added last, fill the
            // remaining height because LastChildFill is true by default.
            DockPanel left = Put(new DockPanel { Width = 420 }, scrollviewerInfo, treeviewProject, tabcontrolWorkflow);
            DockPanel.SetDock(scrollviewerInfo, Dock.Bottom);
            DockPanel.SetDock(treeviewProject, Dock.Bottom);
            // left is docked to the left of work, so tabcontrolDrawings, added after it, fills the
            // rest of the width.
            DockPanel.SetDock(left, Dock.Left);
            DockPanel work = Put(new DockPanel(), left, tabcontrolDrawings);

            // The small 3D pane, below a splitter that sizes it against the work area.
            // The render modes and the views in the order that their handlers read them.
            Items(combobox3DRenderMode, Properties.Resources.loc01274, Properties.Resources.loc01275,
                Properties.Resources.loc01276, Properties.Resources.loc01277);
            // The eleven view names are added in this order, and the handlers depend on that order
            // when they read the selection.
            Items(combobox3DView, "Vrot", "VISW", "VINW", "VINE", "VISE", "VFront", "VLeft", "VBack", "VRight", "VTop", "VBottom");
            // View fills gridSmall3D in place, so its return value is not needed here.
            View(gridSmall3D, Wrap(togglebuttonZoomAll3D, button3DIncrease, combobox3DView, combobox3DRenderMode, combobox3DPartsToShow,
                checkbox3DSteps2, checkbox3DBeams2, checkbox3DAllOrNothing), hostSmall3D);
            // The top margin leaves a 5-pixel strip in row 2 for the splitter, which has the same
            // height and is aligned to the top.
            gridSmall3D.Margin = new Thickness(0, 5, 0, 0);
            gridsplitterTree3D.Height = 5;
            // With a horizontal stretch, the splitter spans the row and resizes rows rather than
            // columns. Dragging it moves height between row 1 and row 2.
            gridsplitterTree3D.HorizontalAlignment = HorizontalAlignment.Stretch;
            gridsplitterTree3D.VerticalAlignment = VerticalAlignment.Top;
            // host_temp is added to the tree but hidden and takes no space; with no row set, it
            // sits in row 0.
            host_temp.Visibility = Visibility.Collapsed;
            // A later child of a Grid is drawn above earlier ones, so adding the splitter after
            // gridSmall3D keeps it on top of the pane's margin strip.
            Put(gridMain, work, gridSmall3D, gridsplitterTree3D, host_temp);
            Grid.SetRow(work, 1);
            Grid.SetRow(gridSmall3D, 2);
            Grid.SetRow(gridsplitterTree3D, 2);
        }

        /// <summary>
        /// Adds the children to the panel. A button that has no content shows its tool tip.
        /// </summary>
        static T Put<T>(T panel, params UIElement[] children) where T : Panel
        {
            // The tool tip fallback is decided when each child is added. A button whose content is
            // set afterwards loses the binding, and one with a caption already set never gets it.
            foreach (UIElement child in children)
            {
                // This applies to every ButtonBase, including radio buttons, toggle buttons and
                // check boxes. Binding Content to the element's own ToolTip through
                // RelativeSource.Self keeps the caption in step with later tool tip changes.
                if (child is ButtonBase button && button.Content == null)
                    button.SetBinding(ContentProperty, new Binding("ToolTip") { RelativeSource = RelativeSource.Self });
                panel.Children.Add(child);
            }
            // Returns the panel with its own type, so calls can be nested and the result passed
            // wherever that type is needed.
            return panel;
        }

        /// <summary>
        /// Adds elements or plain strings to any items control in the order given and returns it
        /// for nesting. An element that already has a parent cannot be added.
        /// </summary>
        static T Items<T>(T parent, params object[] items) where T : ItemsControl
        {
            foreach (object item in items) parent.Items.Add(item);
            return parent;
        }

        /// <summary>
        /// Both shorthands create a new panel, so each call starts a new radio button group for the
        /// radio buttons passed to it.
        /// </summary>
        static StackPanel Stack(params UIElement[] children) => Put(new StackPanel(), children);

        static WrapPanel Wrap(params UIElement[] children) => Put(new WrapPanel(), children);

        /// <summary>
        /// The dock is set before the child is added. fill is added last and takes the remaining
        /// space because a new DockPanel has LastChildFill set to true.
        /// </summary>
        static DockPanel Above(UIElement top, UIElement fill)
        {
            DockPanel.SetDock(top, Dock.Top);
            return Put(new DockPanel(), top, fill);
        }

        /// <summary>
        /// A drawing view: its tools above its drawing.
        /// </summary>
        static Grid View(Grid view, UIElement tools, UIElement drawing) => Put(view, Above(tools, drawing));

        /// <summary>
        /// A workflow tab's page, which scrolls when it is taller than the tab.
        /// </summary>
        static void Page(TabItem tab, UIElement page)
        {
            // With Auto, the vertical bar appears only when the page is taller than the tab.
            tab.Content = new ScrollViewer { Content = page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// Returning the control lets it be captioned inline inside a Put call, and because it then
        /// has content, Put does not bind it to its tool tip.
        /// </summary>
        static T Text<T>(T control, string caption) where T : ContentControl
        {
            control.Content = caption;
            return control;
        }

        /// <summary>
        /// A button whose picture is the background of a grid.
        /// </summary>
        static T Pic<T>(T button, Grid picture) where T : ContentControl
        {
            // The picture grid is sized to 32 by 32 before it becomes the button's only content.
            picture.Width = picture.Height = 32;
            button.Content = picture;
            return button;
        }

        /// <summary>
        /// Sets a fixed 20 by 20 size on the colour or texture preview and returns it as a
        /// UIElement for a Wrap call.
        /// </summary>
        static UIElement Swatch(FrameworkElement texture)
        {
            texture.Width = texture.Height = 20;
            return texture;
        }

        static UIElement Texture(ComboBox textures)
        {
            // Gives every texture combo box the same fixed width of 120.
            textures.Width = 120;
            return textures;
        }

        static UIElement Turn(Slider angle)
        {
            angle.Width = 120;
            // Allows angles from the default Minimum of 0 up to 360, at a fixed width of 120.
            angle.Maximum = 360;
            return angle;
        }

        /// <summary>
        /// A print scale: the common scales to pick, each with its denominator as Tag, and the
        /// box for any other.
        /// </summary>
        static UIElement Scale(ComboBox scales, TextBox scale)
        {
            // Items are appended, so a second call on the same combo box would repeat them. The
            // value is in Tag, not in the text: for example, the item "1:25" has a Tag of 25.
            foreach (int denominator in new[] { 10, 20, 25, 50, 100 })
                scales.Items.Add(new ComboBoxItem { Content = "1:" + denominator, Tag = denominator });
            return Wrap(scales, scale);
        }

        /// <summary>
        /// The captions are set before Put runs, so none of these five buttons falls back to its
        /// tool tip.
        /// </summary>
        static DockPanel SnapBar(DockPanel bar, ToggleButton ortho, ToggleButton ends, ToggleButton intersection, Button add, Button remove)
            => Put(bar, Text(ortho, "Ortho"), Text(ends, "Ends"), Text(intersection, "Intersection"), Text(add, "Dim +"), Text(remove, "Dim -"));

        /// <summary>
        /// Fills one of the zoom bars with five captioned buttons in a fixed order: Pan, +, -,
        /// Window and All.
        /// </summary>
        static DockPanel ZoomBar(DockPanel bar, Button pan, Button plus, Button minus, Button window, ToggleButton all)
            => Put(bar, Text(pan, "Pan"), Text(plus, "+"), Text(minus, "-"), Text(window, "Window"), Text(all, "All"));

        /// <summary>
        /// The ten view buttons of a 3D settings tab, in the order the 3D window shows them.
        /// </summary>
        static WrapPanel Directions(params Button[] buttons)
        {
            // The caption is chosen by position: for example, the seventh button passed, at index
            // 6, gets "NW". More than ten buttons would throw, and fewer would leave captions
            // unused; both callers pass exactly ten.
            string[] captions = { "Right", "Back", "Left", "Bottom", "Top", "Front", "NW", "SW", "SE", "NE" };
            for (int i = 0; i < buttons.Length; i++) buttons[i].Content = captions[i];
            return Wrap(buttons);
        }

        static DataGrid Columns(DataGrid grid, params DataGridColumn[] columns)
        {
            // Without these two settings, the grid would generate a column for each property of
            // the row items and show an empty row for adding new ones.
            grid.AutoGenerateColumns = false;
            grid.CanUserAddRows = false;
            foreach (DataGridColumn column in columns) grid.Columns.Add(column);
            return grid;
        }

        /// <summary>
        /// The binding path is resolved against each row's item, so property must match a property
        /// name on those items as written.
        /// </summary>
        static DataGridColumn Bind(DataGridTextColumn column, string property)
        {
            column.Binding = new Binding(property);
            return column;
        }

        /// <summary>
        /// The steps of a flight: the count in a spinner, with a down and an up button.
        /// </summary>
        DataGridColumn FlightStepsColumn()
        {
            // A factory describes the element rather than creating it, so every cell gets its own
            // spinner whose Content is bound to that row's steps.
            FrameworkElementFactory spinner = new FrameworkElementFactory(typeof(ButtonSpinner));
            spinner.SetBinding(ContentProperty, new Binding("steps"));
            // Spin is a plain event, which a template cannot wire; each spinner is wired once it is loaded.
            spinner.AddHandler(LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                ((ButtonSpinner)sender).Spin -= buttonspinnerFlightRises_Spin;
                ((ButtonSpinner)sender).Spin += buttonspinnerFlightRises_Spin;
            }));
            FrameworkElementFactory cell = new FrameworkElementFactory(typeof(StackPanel));
            // The spinner and the two buttons are laid out side by side in the cell.
            cell.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            cell.AppendChild(spinner);
            foreach (var (caption, click) in new (string, RoutedEventHandler)[] { ("-", buttonFlightRisesDown_Click), ("+", buttonFlightRisesUp_Click) })
            {
                FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));
                button.SetValue(ContentProperty, caption);
                // Click is a routed event, so the factory can attach it directly. Each generated
                // button calls the window's handler for its caption.
                button.AddHandler(ButtonBase.ClickEvent, click);
                cell.AppendChild(button);
            }
            // The template is set on the existing column field and then returned, so the caller
            // adds that same column to datagridFlights.
            datagridtemplatecolumnSteps.CellTemplate = new DataTemplate { VisualTree = cell };
            return datagridtemplatecolumnSteps;
        }

        /// <summary>
        /// Whether the steps of a flight are counted automatically.
        /// </summary>
        DataGridColumn FlightAutoColumn()
        {
            FrameworkElementFactory check = new FrameworkElementFactory(typeof(CheckBox));
            // ToggleButton.IsChecked binds two ways by default, so a click also writes the new
            // value back to the row's auto property.
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("auto"));
            // Click is raised only by user clicks, not by changes that come through the binding,
            // so the handler runs for each click in any row.
            check.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(checkboxStepsInFlightAuto_Click));
            datagridtemplatecolumnAuto.CellTemplate = new DataTemplate { VisualTree = check };
            return datagridtemplatecolumnAuto;
        }
    }
}
