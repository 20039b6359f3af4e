/*
 * Declares every control of the ribbon window as an internal field and connects the controls to
 * the window's event handlers. Each field is created by its own initializer, and field
 * initializers run before any constructor body, so every control already exists and is non-null
 * when InitializeComponent subscribes to it. User input travels from a control's event straight to
 * a handler method on the same window instance, and that instance is the only state these members
 * share. Many handlers are attached to several controls across the views, so one handler can be
 * reached from many senders.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace lorlarel
{
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow, INotifyPropertyChanged
    {
        #region Layout

        /// <summary>
        /// Every field in this region holds one element instance. A WPF element can have only one
        /// logical parent, and adding an element that already has a parent throws
        /// InvalidOperationException. Each field therefore stands for exactly one place in the
        /// layout, and the views below each declare their own zoom and pan buttons.
        /// </summary>
        internal Ribbon cRibbon = new Ribbon();
        /// <summary>
        /// The five ribbon buttons attach the same handlers as menuitemNew, menuitemOpen,
        /// menuitemSave, buttonUndo and buttonRedo. A change to any of those handlers affects the
        /// ribbon and the menu or toolbar alike.
        /// </summary>
        internal RibbonButton New = new RibbonButton();
        internal RibbonButton Open = new RibbonButton();
        internal RibbonButton Save = new RibbonButton();
        internal RibbonButton Undo = new RibbonButton();
        internal RibbonButton Redo = new RibbonButton();
        internal Grid gridMain = new Grid();
        internal RowDefinition rowdefinition0 = new RowDefinition();
        internal RowDefinition rowdefinition1 = new RowDefinition();
        internal RowDefinition rowdefinition2 = new RowDefinition();
        /// <summary>
        /// SelectionChanged is a bubbling routed event raised by every Selector. A ComboBox,
        /// ListBox or DataGrid anywhere inside this tab control raises it too, and
        /// tabcontrolDrawings_SelectionChanged receives it with the tab control as sender. Only
        /// e.OriginalSource tells a tab switch apart from a selection made inside a tab page.
        /// </summary>
        internal TabControl tabcontrolDrawings = new TabControl();

        internal TabItem tabitemConstruction = new TabItem();
        internal Grid gridConstructionView = new Grid();
        /// <summary>
        /// WindowsFormsHost embeds a Windows Forms control in the WPF tree, drawn in its own window
        /// region. WPF elements such as adorners or overlapping panels cannot appear on top of it,
        /// so WPF controls laid over this host or the other hosts below are hidden wherever they
        /// overlap.
        /// </summary>
        internal WindowsFormsHost host = new WindowsFormsHost();
        internal WindowsFormsHost hostRight = new WindowsFormsHost();
        internal Grid gridConstructionViewLeft = new Grid();
        internal Label labelCoordinatesX = new Label();
        internal Label labelCoordinatesY = new Label();
        internal DockPanel dockpanelConstructionViewDimension = new DockPanel();
        /// <summary>
        /// The ortho, snap, dimension, pan and zoom controls of the construction, print and export
        /// views attach the same ten handlers. Each handler therefore serves three views and can
        /// tell them apart only by its sender argument or by window state such as the selected tab.
        /// </summary>
        internal ToggleButton togglebuttonConstructionViewOrtho = new ToggleButton();
        internal ToggleButton togglebuttonConstructionViewSnapEnds = new ToggleButton();
        internal ToggleButton togglebuttonConstructionViewSnapIntersection = new ToggleButton();
        internal Button buttonConstructionViewAddDimension = new Button();
        internal Button buttonConstructionViewRemoveDimension = new Button();
        internal DockPanel dockpanelConstructionViewZoom = new DockPanel();
        internal Button buttonConstructionViewPan = new Button();
        internal Button buttonConstructionViewZoomPlus = new Button();
        internal Button buttonConstructionViewZoomMinus = new Button();
        internal Button buttonConstructionViewZoomWindow = new Button();
        /// <summary>
        /// ZoomAll is a ToggleButton while its neighbours are plain Buttons. A ToggleButton flips
        /// IsChecked before raising Click, so togglebuttonZoomAll_Click reads the new state. The
        /// same handler is also attached to the 3D tab's zoom-all toggle and to
        /// togglebuttonZoomAll3D in the small 3D panel.
        /// </summary>
        internal ToggleButton togglebuttonConstructionViewZoomAll = new ToggleButton();

        internal TabItem tabitemPrint = new TabItem();
        internal Grid gridPrintView = new Grid();
        internal WindowsFormsHost hostPrint = new WindowsFormsHost();
        internal DockPanel dockpanelPrintViewDimension = new DockPanel();
        internal ToggleButton togglebuttonPrintViewOrtho = new ToggleButton();
        internal ToggleButton togglebuttonPrintViewSnapEnds = new ToggleButton();
        internal ToggleButton togglebuttonPrintViewSnapIntersection = new ToggleButton();
        internal Button buttonPrintViewAddDimension = new Button();
        internal Button buttonPrintViewRemoveDimension = new Button();
        internal Button buttonPrintViewMove = new Button();
        internal Button buttonPrintViewRotate = new Button();
        internal DockPanel dockpanelPrintViewZoom = new DockPanel();
        internal Button buttonPrintViewPan = new Button();
        internal Button buttonPrintViewZoomPlus = new Button();
        internal Button buttonPrintViewZoomMinus = new Button();
        internal Button buttonPrintViewZoomWindow = new Button();
        internal ToggleButton togglebuttonPrintViewZoomAll = new ToggleButton();
        internal Label labelPrintCoordinatesX = new Label();
        internal Label labelPrintCoordinatesY = new Label();

        internal TabItem tabitemExport = new TabItem();
        internal Grid gridExportView = new Grid();
        internal WindowsFormsHost hostExport = new WindowsFormsHost();
        internal DockPanel dockpanelExportViewDimension = new DockPanel();
        internal ToggleButton togglebuttonExportViewOrtho = new ToggleButton();
        internal ToggleButton togglebuttonExportViewSnapEnds = new ToggleButton();
        internal ToggleButton togglebuttonExportViewSnapIntersection = new ToggleButton();
        internal Button buttonExportViewAddDimension = new Button();
        internal Button buttonExportViewRemoveDimension = new Button();
        internal Button buttonExportViewMove = new Button();
        internal Button buttonExportViewRotate = new Button();
        internal Label labelExportCoordinatesX = new Label();
        internal Label labelExportCoordinatesY = new Label();
        internal DockPanel dockpanelExportViewZoom = new DockPanel();
        /// <summary>
        /// The export view's pan button. It shares buttonPan_Click with the pan buttons of the
        /// other views.
        /// </summary>
        internal Button buttonExportViewPan = new Button();
        internal Button buttonExportViewZoomPlus = new Button();
        internal Button buttonExportViewZoomMinus = new Button();
        internal Button buttonExportViewZoomWindow = new Button();
        internal ToggleButton togglebuttonExportViewZoomAll = new ToggleButton();

        /// <summary>
        /// The 3D tab reuses the pan and zoom handlers of the 2D views but has no ortho, snap or
        /// dimension controls. The shared pan and zoom handlers must therefore cope with a 3D
        /// sender as well as 2D ones. button3DViewDecreaseWindow is the one control here with a
        /// handler of its own.
        /// </summary>
        internal TabItem tabitem3D = new TabItem();
        internal Grid grid3D = new Grid();
        internal WindowsFormsHost host3D = new WindowsFormsHost();
        internal DockPanel dockpanel3DViewZoom = new DockPanel();
        internal Button button3DViewPan = new Button();
        internal Button button3DViewZoomPlus = new Button();
        internal Button button3DViewZoomMinus = new Button();
        internal Button button3DViewZoomWindow = new Button();
        internal ToggleButton togglebutton3DViewZoomAll = new ToggleButton();
        internal DockPanel dockpanel3DViewWindow = new DockPanel();
        internal Button button3DViewDecreaseWindow = new Button();

        internal TabItem tabitemCAD = new TabItem();
        internal WindowsFormsHost hostCAD = new WindowsFormsHost();
        /// <summary>
        /// Each take button has its own handler: buttonTake2D_Click, buttonTake3D_Click,
        /// buttonTake2DPrint_Click and buttonTake2DExport_Click.
        /// </summary>
        internal Button buttonTake2D = new Button();
        internal Button buttonTake3D = new Button();
        internal Button buttonTake2DPrint = new Button();
        internal Button buttonTake2DExport = new Button();

        internal TabItem tabitemDebug = new TabItem();
        internal Button buttonDebug = new Button();
        internal FlowDocumentReader flowreaderOptions = new FlowDocumentReader();
        /// <summary>
        /// SelectedItemChanged delivers the old and new item in
        /// RoutedPropertyChangedEventArgs&lt;object&gt;. NewValue is null when no item is selected
        /// after the change, so treeviewProject_SelectedItemChanged sees that case as well as real
        /// selections.
        /// </summary>
        internal TreeView treeviewProject = new TreeView();
        /// <summary>
        /// tabcontrolWorkflow is subject to the same bubbling as tabcontrolDrawings. Any ComboBox
        /// or DataGrid inside a workflow page raises tabcontrolWorkflow_SelectionChanged after its
        /// own handler has run.
        /// </summary>
        internal TabControl tabcontrolWorkflow = new TabControl();

        internal TabItem TabItem0 = new TabItem();
        internal Grid gridProject = new Grid();
        internal Label labelProject = new Label();
        internal Label labelStreet = new Label();
        internal Label labelZIPCity = new Label();
        internal Label labelProjectnumber = new Label();
        internal Label labelEditor = new Label();
        internal Label labelDate = new Label();
        /// <summary>
        /// The seven project text boxes have only LostFocus handlers, so those handlers run only
        /// when focus leaves the box. Pressing Enter in a single-line box does not move focus. None
        /// of these boxes uses the numeric filter, so any characters reach the handlers, including
        /// letters in textboxZIP.
        /// </summary>
        internal TextBox textboxProject = new TextBox();
        internal TextBox textboxZIP = new TextBox();
        internal TextBox textboxStreet = new TextBox();
        internal TextBox textboxCity = new TextBox();
        internal TextBox textboxDate = new TextBox();
        internal TextBox textboxEditor = new TextBox();
        internal TextBox textboxProjektnumber = new TextBox();
        internal Label labelProjectData = new Label();
        /// <summary>
        /// CellEditEnding fires before the edited value is written to the row's item, and it also
        /// fires when an edit is cancelled. The handler finds the new text in e.EditingElement and
        /// whether the edit is committed or cancelled in e.EditAction, not in the bound data. This
        /// grid's SelectionChanged also bubbles up to any enclosing tab control.
        /// </summary>
        internal DataGrid datagridProject = new DataGrid();
        internal DataGridTextColumn datagridtextcolumnStairname = new DataGridTextColumn();
        internal DataGridTextColumn datagridtextcolumnFrom = new DataGridTextColumn();
        internal DataGridTextColumn datagridtextcolumnTo = new DataGridTextColumn();
        internal DataGridTextColumn datagridtextcolumnHeight = new DataGridTextColumn();
        internal DataGridTextColumn datagridtextcolumnDeltaX = new DataGridTextColumn();
        internal DataGridTextColumn datagridtextcolumnDeltaY = new DataGridTextColumn();
        internal Button buttonAddStair = new Button();
        internal Button buttonRemoveStair = new Button();
        internal Button buttonCopyStair = new Button();
        internal Label labelFloorStairs = new Label();
        internal Label lastEditingTimeLabel = new Label();
        internal Label totalEditingTimeLabel = new Label();
        internal Label lastEditingTimeText = new Label();
        internal Label totalEditingTimeText = new Label();

        internal TabItem TabItem1 = new TabItem();
        internal Grid gridFloorPlan = new Grid();
        internal TabItem tabitemModuls = new TabItem();
        /// <summary>
        /// Every segment and landing button, every stair type button and each ceiling button below
        /// has its own handler, named after the button. Unlike the view tool buttons, none of them
        /// share a handler.
        /// </summary>
        internal Button buttonLeftBalanced = new Button();
        internal Button buttonStraight = new Button();
        internal Button buttonRightBalanced = new Button();
        internal Button buttonLeftArrow = new Button();
        internal Button buttonRightArrow = new Button();
        internal Label labelStairSegments = new Label();
        internal Button buttonLeftLanding = new Button();
        internal Button buttonStraightLanding = new Button();
        internal Button buttonRightLanding = new Button();
        internal CheckBox checkboxLandingWithRise = new CheckBox();
        internal Label labeIntermediateLandings = new Label();
        internal TabItem tabitemPrototypes = new TabItem();
        internal Button buttonTypeStraight = new Button();
        internal Grid gridTypeStraight = new Grid();
        internal Button buttonTypeOneTurnBalanced = new Button();
        internal Grid gridTypeOneTurnBalanced = new Grid();
        internal Button buttonTypeTwoTurnsBalanced = new Button();
        internal Grid gridTypeTwoTurnsBalanced = new Grid();
        internal Button buttonTypeArrow = new Button();
        internal Grid gridTypeArrow = new Grid();
        internal Button buttonTypeStraightLanding = new Button();
        internal Grid gridTypeStraightLanding = new Grid();
        internal Button buttonTypeOneTurnLanding = new Button();
        internal Grid gridTypeOneTurnLanding = new Grid();
        internal Button buttonTypeTwoTurnsTwoLandings = new Button();
        internal Grid gridTypeTwoTurnsTwoLandings = new Grid();
        internal Button buttonTypeTwoTurnsOneLanding = new Button();
        internal Grid gridTypeTwoTurnsOneLanding = new Grid();
        internal Label labelTypeOfStair = new Label();
        /// <summary>
        /// The turn radio buttons use Click rather than Checked. Click is raised only by user
        /// action or automation, not when code sets IsChecked. It is also raised when the user
        /// clicks the option that is already selected, so radiobuttonLeftTurn_Click can run without
        /// any change of state.
        /// </summary>
        internal RadioButton radiobuttonLeftTurn = new RadioButton();
        internal RadioButton radiobuttonRightTurn = new RadioButton();
        internal Label labelWalkingDirection = new Label();
        internal Button buttonLeftCeiling = new Button();
        internal Grid gridCeilingLeft = new Grid();
        internal Button buttonStraightCeiling = new Button();
        internal Grid gridCeilingStraight = new Grid();
        internal Button buttonRightCeiling = new Button();
        internal Grid gridCeilingRight = new Grid();
        /// <summary>
        /// The ceiling type radio buttons follow the same Click rule as the turn buttons, so
        /// setting their IsChecked from code runs no handler.
        /// </summary>
        internal RadioButton radiobuttonCeilingType0 = new RadioButton();
        internal RadioButton radiobuttonCeilingType1 = new RadioButton();
        internal Label labelStoreyCeilings = new Label();
        /// <summary>
        /// The three corner shapes are independent ToggleButtons with no grouping of their own.
        /// Each flips IsChecked before its Click handler runs. Any rule that only one shape may be
        /// active has to be enforced by the handlers.
        /// </summary>
        internal ToggleButton togglebuttonCornerTriangle = new ToggleButton();
        internal ToggleButton togglebuttonCornerArc = new ToggleButton();
        internal ToggleButton togglebuttonCornerRectangle = new ToggleButton();
        internal Label labelCornerEditing = new Label();
        internal Label labelStartDirection = new Label();
        /// <summary>
        /// The text box has a key handler and a LostFocus handler. A Slider raises ValueChanged for
        /// any change of Value, including one made in code. If the text box handlers set
        /// sliderStartDirection.Value, sliderStartDirection_ValueChanged runs as well. ValueChanged
        /// is not raised when the new value equals the old one, which ends any back-and-forth
        /// between the two once they agree.
        /// </summary>
        internal TextBox textboxStartDirection = new TextBox();
        internal Slider sliderStartDirection = new Slider();
        internal Label labelMiscellaneous = new Label();

        internal TabItem TabItem2 = new TabItem();
        internal Grid gridStepsLayout = new Grid();
        internal Label labelOverlap = new Label();
        /// <summary>
        /// textboxNumber_PreviewTextInput is shared by five boxes: textboxStartDirection,
        /// textboxOverlap, columnFoundation, textboxStepThickness and textBoxLastStepThickness. It
        /// sees typed characters only. Text pasted from the clipboard does not pass through
        /// PreviewTextInput, so the key and LostFocus handlers of these boxes may still receive
        /// text the filter would have refused.
        /// </summary>
        internal TextBox textboxOverlap = new TextBox();
        internal Label labelRises = new Label();
        internal TextBox textboxNumberOfRises = new TextBox();
        /// <summary>
        /// ButtonSpinner raises Spin with a SpinEventArgs whose Direction is Increase or Decrease,
        /// and changes no number by itself. Any change to the rise count has to be made by
        /// buttonspinnerRises_Spin.
        /// </summary>
        internal Xceed.Wpf.Toolkit.ButtonSpinner buttonspinnerRises = new Xceed.Wpf.Toolkit.ButtonSpinner();
        /// <summary>
        /// Checked and Unchecked fire whenever IsChecked changes, including changes made in code. A
        /// handler that sets IsChecked on this box therefore re-enters the opposite handler.
        /// Setting IsChecked to null would raise Indeterminate, which is not subscribed.
        /// </summary>
        internal CheckBox checkboxStepsAuto = new CheckBox();
        /// <summary>
        /// The stride criteria buttons use Click, so only user choices reach their handlers.
        /// </summary>
        internal RadioButton radiobuttonStrideCriteria0 = new RadioButton();
        internal RadioButton radiobuttonStrideCriteria1 = new RadioButton();
        internal Label labelStepLayoutGeneral = new Label();
        internal Label labelBT_FFL_r = new Label();
        internal Label labelBT_FFL = new Label();
        internal TextBlock labelBTFFL = new TextBlock();
        /// <summary>
        /// The first and last step radio buttons subscribe to Checked only. Checking one raises
        /// Checked on it and Unchecked on the option it replaces, so one handler runs per change,
        /// also when IsChecked is set from code. Clicking the option that is already selected
        /// raises neither event.
        /// </summary>
        internal RadioButton radiobuttonFirstStep1 = new RadioButton();
        internal RadioButton radiobuttonFirstStep0 = new RadioButton();
        internal Label labelStepLayoutBottomTread = new Label();
        internal Label labelTT_FFL = new Label();
        internal Label labelTT_FFL_r = new Label();
        internal RadioButton radiobuttonLastStep1 = new RadioButton();
        internal RadioButton radiobuttonLastStep0 = new RadioButton();
        internal Label labelStepLayoutTopTread = new Label();
        internal DataGrid datagridFlights = new DataGrid();
        internal DataGridTextColumn datagridtextcolumnFlight = new DataGridTextColumn();
        internal DataGridTemplateColumn datagridtemplatecolumnSteps = new DataGridTemplateColumn();
        internal DataGridTemplateColumn datagridtemplatecolumnAuto = new DataGridTemplateColumn();
        internal Label labelStepLayoutStepsInFlight = new Label();
        /// <summary>
        /// Most of these editing toggles have both a Click and a MouseDoubleClick handler. A double
        /// click also raises Click twice first, toggling the state twice before the double click
        /// handler runs.
        /// </summary>
        internal ToggleButton toggleButtonCornerToCorner = new ToggleButton();
        internal ToggleButton toggleButtonCornerToHalfTurn = new ToggleButton();
        internal ToggleButton toggleButtonEqualStepWidths = new ToggleButton();
        internal ToggleButton toggleButtonCornerToFirstLast = new ToggleButton();
        internal ToggleButton toggleButtonRotateCornerStep = new ToggleButton();
        internal ToggleButton toggleButtonRotateSingleStep = new ToggleButton();
        internal Label labelStepLayoutEditing = new Label();

        internal TabItem TabItem3 = new TabItem();
        internal TabItem TabItem4 = new TabItem();
        internal Grid gridConstruction = new Grid();
        internal Grid gridOpen = new Grid();
        /// <summary>
        /// The four construction type buttons follow the Checked-only pattern. Each has one
        /// handler, which runs when that button becomes checked, whether by a click or by code.
        /// </summary>
        internal RadioButton radiobuttonConstructionType0 = new RadioButton();
        internal RadioButton radiobuttonConstructionType2 = new RadioButton();
        internal Label labelOpen = new Label();
        internal Rectangle rectOpen = new Rectangle();
        internal Grid gridClose = new Grid();
        internal RadioButton radiobuttonConstructionType1 = new RadioButton();
        internal RadioButton radiobuttonConstructionType3 = new RadioButton();
        internal Label labelClosed = new Label();
        internal Rectangle rectClose = new Rectangle();
        internal Grid gridProfile = new Grid();
        internal Button buttonProfileBeam = new Button();
        internal Grid buttonProfileBeam_grid = new Grid();
        internal Label labelProfileBeam = new Label();
        /// <summary>
        /// The stringer criteria buttons use Click, like the stride criteria buttons.
        /// </summary>
        internal RadioButton radiobuttonStringerCriteria0 = new RadioButton();
        internal RadioButton radiobuttonStringerCriteria1 = new RadioButton();
        internal Label labelProfile = new Label();
        internal Rectangle rectProfile = new Rectangle();
        internal Grid gridCornerFirst = new Grid();
        /// <summary>
        /// togglebuttonCornerFirst, togglebuttonCornerSecond and togglebuttonCornerMitter are
        /// ToggleButtons with separate Click handlers. As with the corner shape toggles, nothing in
        /// the controls themselves keeps only one of them checked.
        /// </summary>
        internal ToggleButton togglebuttonCornerFirst = new ToggleButton();
        internal ToggleButton togglebuttonCornerSecond = new ToggleButton();
        internal ToggleButton togglebuttonCornerMitter = new ToggleButton();
        internal Label labelCornerConnections = new Label();
        internal Rectangle rectCornerFirst = new Rectangle();
        internal Grid gridBottomTread = new Grid();
        internal StackPanel stackBottomTread = new StackPanel();
        /// <summary>
        /// The bottom and top tread choices subscribe to Checked. Their handlers run when the
        /// selection is set from code as well as on a click.
        /// </summary>
        internal RadioButton radiobuttonBottom0 = new RadioButton();
        internal Grid gridBottom0 = new Grid();
        internal RadioButton radiobuttonBottom1 = new RadioButton();
        internal Grid gridBottom1 = new Grid();
        internal RadioButton radiobuttonBottom2 = new RadioButton();
        internal Grid gridBottom2 = new Grid();
        internal Label labelBottomTread = new Label();
        internal Rectangle rectBottomTread = new Rectangle();
        internal Grid gridTopTread = new Grid();
        internal RadioButton radiobuttonTop0 = new RadioButton();
        internal Grid gridTop0 = new Grid();
        internal RadioButton radiobuttonTop1 = new RadioButton();
        internal Grid gridTop1 = new Grid();
        internal Label labelTopTread = new Label();
        internal Rectangle rectTopTread = new Rectangle();
        internal Grid gridConnectionBeams = new Grid();
        /// <summary>
        /// These four CheckBoxes attach handlers ending in _Clicked to the Click event. A CheckBox
        /// toggles IsChecked before raising Click, so each handler reads the state just chosen.
        /// Setting IsChecked in code does not raise Click.
        /// </summary>
        internal CheckBox connectionStairSupport = new CheckBox();
        internal CheckBox connectionLandingSupport = new CheckBox();
        internal CheckBox deleteConnectionSupport = new CheckBox();
        internal CheckBox editConnectionSupport = new CheckBox();
        internal Label labelConnections = new Label();
        internal Rectangle rectConnectionBeams = new Rectangle();
        internal Grid gridColumns = new Grid();
        /// <summary>
        /// The column check boxes also use Click. columnFoundation takes the shared numeric filter
        /// and has its own key and focus-loss handlers.
        /// </summary>
        internal CheckBox activateColumns = new CheckBox();
        internal CheckBox modifyColumns = new CheckBox();
        internal CheckBox switchColumnPosition = new CheckBox();
        internal ImageBrush switchPositionIcon = new ImageBrush();
        internal Label labelColumnFoundation = new Label();
        internal TextBox columnFoundation = new TextBox();
        internal Label labelColumns = new Label();
        internal Rectangle rectColumns = new Rectangle();
        internal Grid gridDebugConstruction = new Grid();
        internal ToggleButton toggleButtonEditStringersL = new ToggleButton();
        internal Grid gridEditStringersL = new Grid();
        internal ToggleButton toggleButtonEditStringersR = new ToggleButton();
        internal Grid gridEditStringersR = new Grid();
        internal Label labelConstructionEditing = new Label();

        internal TabItem TabItem5 = new TabItem();
        internal TabItem TabItem6 = new TabItem();
        internal Grid gridStepMounts = new Grid();
        internal ToggleButton togglebuttonStep0 = new ToggleButton();
        internal Label labelProfileStep = new Label();
        internal ToggleButton togglebuttonStep3 = new ToggleButton();
        internal Grid buttonProfileStep_grid = new Grid();
        internal Label labelAutoStep = new Label();
        internal Label labelStepThickness = new Label();
        /// <summary>
        /// Both thickness boxes share the numeric filter and have PreviewKeyDown and LostFocus
        /// handlers. PreviewKeyDown tunnels, so those handlers see a key before the TextBox
        /// processes it and can set e.Handled to withhold it. checkBoxLastThickness reacts only to
        /// clicks. togglebuttonStep0 and togglebuttonStep3 have already flipped IsChecked when
        /// their handlers run.
        /// </summary>
        internal TextBox textboxStepThickness = new TextBox();
        internal CheckBox checkBoxLastThickness = new CheckBox();
        internal Label labelLastStepThickness = new Label();
        internal TextBox textBoxLastStepThickness = new TextBox();
        internal Label labelSteptype = new Label();
        /// <summary>
        /// The five step mount check boxes pair a Checked handler with an Unchecked handler. Both
        /// directions of change reach the code, including changes made by setting IsChecked in
        /// code. Indeterminate is not subscribed.
        /// </summary>
        internal CheckBox checkBoxStepMountsUse = new CheckBox();
        internal CheckBox checkBoxStepMountsEdgesParallel = new CheckBox();
        internal CheckBox checkBoxStepMountsPerpendicular = new CheckBox();
        internal CheckBox checkBoxStepMountsUseDrillings = new CheckBox();
        internal Button buttonProfileStepmount = new Button();
        internal Grid buttonProfileStepmount_grid = new Grid();
        internal Label labelProfileStepmount = new Label();
        internal CheckBox checkBoxStepMountsFittedToBeam = new CheckBox();
        internal Label labelStepmounts = new Label();

        internal TabItem TabItem7 = new TabItem();
        internal Grid gridPrintViewProjectdata = new Grid();
        /// <summary>
        /// The print option check boxes and norm radio buttons use Click, so setting IsChecked from
        /// code runs none of these handlers. Each print settings page has its own save button with
        /// its own handler.
        /// </summary>
        internal CheckBox checkboxPrintviewProjectdataShowProjectdata = new CheckBox();
        internal CheckBox checkboxPrintviewProjectdataShowStairdata = new CheckBox();
        internal CheckBox checkboxPrintviewProjectdataShowNormcheck = new CheckBox();
        internal Button buttonPrintProjectdataSaveSettings = new Button();
        internal Grid gridPrintProjectdataSaveSettings = new Grid();
        internal Label labelPrintviewProjectdataLayout = new Label();
        internal Label labelPrintviewProjectdataNormDetail18065 = new Label();
        internal RadioButton radiobuttonPrintviewProjectdataNorm1 = new RadioButton();
        internal RadioButton radiobuttonPrintviewProjectdataNorm2 = new RadioButton();
        internal RadioButton radiobuttonPrintviewProjectdataNorm3 = new RadioButton();
        internal RadioButton radiobuttonPrintviewProjectdataNorm4 = new RadioButton();
        internal TextBlock labelTextblockPrintviewProjectdataNorm18065_1 = new TextBlock();
        internal Label labelPrintviewProjectdataNorm18065_2 = new Label();
        internal RadioButton radiobuttonPrintviewProjectdataNorm5 = new RadioButton();
        internal Label labelPrintviewProjectdataNormDetail14122 = new Label();
        internal Label labelPrintviewProjectdataNormcheck = new Label();
        internal TextBlock labelTextblockPrintviewProjectdataNorm14122 = new TextBlock();

        internal TabItem TabItem8 = new TabItem();
        internal Grid gridPrintViewFloorplan = new Grid();
        internal CheckBox checkboxPrintviewFloorplanShowSteps = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanShowBeams = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanShowStepmounts = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanUserdimension = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanShowPositionnumbers = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanStandarddimension = new CheckBox();
        /// <summary>
        /// Each print page below pairs a scale ComboBox with a scale text box. The ComboBox raises
        /// SelectionChanged both for user choices and when SelectedIndex or SelectedItem is set in
        /// code, and the event then bubbles on. The scale text boxes have LostFocus and
        /// PreviewKeyDown handlers but no numeric filter, so those handlers can receive any text.
        /// </summary>
        internal ComboBox comboboxPrintViewFloorplanScale = new ComboBox();
        internal CheckBox checkboxPrintviewFloorplanBeamlengths = new CheckBox();
        internal CheckBox checkboxPrintviewFloorplanSteplengths = new CheckBox();
        internal Button buttonPrintFloorplanSaveSettings = new Button();
        internal Grid gridPrintFloorplanSaveSettings = new Grid();
        internal Label labelPrintviewFloorplanLayout = new Label();
        internal Label labelPrintviewFloorplanDimensions = new Label();
        internal TextBox textboxFloorplanScale = new TextBox();

        internal TabItem TabItem9 = new TabItem();
        internal Grid gridPrintViewSteps = new Grid();
        internal CheckBox checkboxPrintviewStepsUserdimensions = new CheckBox();
        internal CheckBox checkboxPrintviewStepsPositionnumbers = new CheckBox();
        internal CheckBox checkboxPrintviewStepsStandarddimension = new CheckBox();
        internal CheckBox checkboxPrintViewStepsSingle = new CheckBox();
        internal ComboBox comboboxPrintViewStepsScale = new ComboBox();
        internal Button buttonPrintStepsSaveSettings = new Button();
        internal Grid gridPrintStepsSaveSettings = new Grid();
        internal Label labelprintviewStepsLayout = new Label();
        internal TextBox textboxStepsScale = new TextBox();
        internal Label labelPrintviewStepsDimensions = new Label();

        internal TabItem TabItem10 = new TabItem();
        internal Grid gridPrintViewBeams = new Grid();
        internal Grid gridBeamsPresentation = new Grid();
        /// <summary>
        /// The beam orientation radio buttons use Click. They run on user action only, including a
        /// click on the option already selected.
        /// </summary>
        internal RadioButton radiobuttonPrintviewBeamsOrientation_1 = new RadioButton();
        internal RadioButton radiobuttonPrintviewBeamsOrientation_2 = new RadioButton();
        internal CheckBox checkboxPrintViewBeamsSingle = new CheckBox();
        internal CheckBox checkboxPrintviewBeamsPositionnumbers = new CheckBox();
        internal Label labelPrintviewBeamsDimension = new Label();
        internal Grid gridBeamsDimensioning = new Grid();
        internal CheckBox checkboxPrintviewBeamsStandarddimension = new CheckBox();
        internal CheckBox checkboxPrintviewBeamsStepdimension = new CheckBox();
        /// <summary>
        /// The unfolded and single stringer options appear twice, here and in the export options,
        /// and each copy has its own handler ending in Print_Click or Export_Click. The wiring
        /// itself does not link the print pair with the export pair.
        /// </summary>
        internal CheckBox checkBoxUnfoldedStringersPrint = new CheckBox();
        internal CheckBox checkBoxSingleStringersPrint = new CheckBox();
        internal Label labelPrintviewBeamsLayout = new Label();
        internal CheckBox checkboxPrintviewBeamsUserdimensions = new CheckBox();
        internal ComboBox comboboxPrintViewBeamsScale = new ComboBox();
        internal Button buttonPrintBeamsSaveSettings = new Button();
        internal Grid gridPrintBeamsSaveSettings = new Grid();
        internal TextBox textboxBeamsScale = new TextBox();

        internal TabItem TabItem11 = new TabItem();
        internal Grid gridPrintViewStepmounts = new Grid();
        internal CheckBox checkboxPrintviewStepmountsUserdimensions = new CheckBox();
        internal CheckBox checkboxPrintviewStepmountsPositionnumbers = new CheckBox();
        internal CheckBox checkboxPrintviewStepmountsStandarddimension = new CheckBox();
        internal ComboBox comboboxPrintViewStepmountsScale = new ComboBox();
        internal Button buttonPrintStepmountsSaveSettings = new Button();
        internal Grid gridPrintStepmountsSaveSettings = new Grid();
        internal Label labelPrintviewStepmountsLayout = new Label();
        internal TextBox textboxStepmountsScale = new TextBox();

        internal TabItem TabItem12 = new TabItem();
        /// <summary>
        /// The ten print-view 3D direction buttons have their own handlers. The ten _Copy1 buttons
        /// on the 3D page attach separate handlers without the _Copy1 suffix, such as
        /// button3DViewVRight_Click.
        /// </summary>
        internal Button buttonPrintview3DViewVRight = new Button();
        internal Button buttonPrintview3DViewVBACK = new Button();
        internal Button buttonPrintview3DViewVLeft = new Button();
        internal Button buttonPrintview3DViewVBOTTOM = new Button();
        internal Button buttonPrintview3DViewVTOP = new Button();
        internal Button buttonPrintview3DViewVFRONT = new Button();
        internal Button buttonPrintview3DViewVINW = new Button();
        internal Button buttonPrintview3DViewVISW = new Button();
        internal Button buttonPrintview3DViewVISE = new Button();
        internal Button buttonPrintview3DViewVINE = new Button();
        internal Label labelPrintview3DViews = new Label();
        internal Label labelPrintview3DLayout = new Label();
        /// <summary>
        /// The render mode radio buttons subscribe to Checked, so the handler of the newly checked
        /// mode runs whether the user picks it or code sets IsChecked.
        /// </summary>
        internal RadioButton radiobuttonPrintview3DRenderMode0 = new RadioButton();
        internal RadioButton radiobuttonPrintview3DRenderMode1 = new RadioButton();
        internal RadioButton radiobuttonPrintview3DRenderMode2 = new RadioButton();
        internal RadioButton radiobuttonPrintview3DRenderMode3 = new RadioButton();
        internal CheckBox checkboxPrintview3DSteps = new CheckBox();
        internal CheckBox checkboxPrintview3DBeams = new CheckBox();
        internal Label labelPrintview3DBackground = new Label();
        internal Label labelPrintview3DMaterial = new Label();
        internal CheckBox checkboxPrintview3DSimplified = new CheckBox();
        /// <summary>
        /// toggleButtonPrintview3DOrbit is a ToggleButton and keeps a checked state. The 3D page's
        /// button3DOrbit_Copy1 is a plain Button and keeps none. The two have separate handlers.
        /// </summary>
        internal ToggleButton toggleButtonPrintview3DOrbit = new ToggleButton();
        /// <summary>
        /// sliderPrintview3DHorizontal_ValueChanged runs for every change of Value, including
        /// changes made in code. It receives the old and new values in
        /// RoutedPropertyChangedEventArgs&lt;double&gt;.
        /// </summary>
        internal Slider sliderPrintview3DHorizontal = new Slider();
        internal Button buttonPrintview3DSaveSettings = new Button();
        internal Grid gridPrintview3DSaveSettings = new Grid();
        /// <summary>
        /// The texture ComboBoxes raise SelectionChanged for selections made in code too, and the
        /// event bubbles on to any enclosing Selector.
        /// </summary>
        internal ComboBox comboboxPrintview3DTextureSteps = new ComboBox();
        internal ComboBox comboboxPrintview3DTextureBeams = new ComboBox();
        internal CheckBox checkboxPrintview3DStepMounts = new CheckBox();
        internal ComboBox comboboxPrintview3DTextureStepMounts = new ComboBox();
        internal Rectangle rectanglePrintview3DTextureSteps = new Rectangle();
        internal Rectangle rectanglePrintview3DTextureBeams = new Rectangle();
        internal Rectangle rectanglePrintview3DTextureStepMounts = new Rectangle();
        internal Rectangle rectanglePrintview3DTextureBackground = new Rectangle();
        internal ComboBox comboboxPrintview3DTextureBackground = new ComboBox();

        internal TabItem TabItem13 = new TabItem();
        internal Grid gridPrintViewPartslist = new Grid();
        internal Label labelPrintviewPartslistSort = new Label();
        internal Label labelPrintviewPartslistPrecision = new Label();
        /// <summary>
        /// The parts list sort, precision, length and cut options have nine radio buttons in all,
        /// each with its own Click handler.
        /// </summary>
        internal RadioButton radiobuttonPrintviewSort0 = new RadioButton();
        internal RadioButton radiobuttonPrintviewSort1 = new RadioButton();
        internal RadioButton radiobuttonPrintviewSort2 = new RadioButton();
        internal RadioButton radiobuttonPrintviewPrecision0 = new RadioButton();
        internal RadioButton radiobuttonPrintviewPrecision1 = new RadioButton();
        internal RadioButton radiobuttonPrintviewLength0 = new RadioButton();
        internal RadioButton radiobuttonPrintviewLength1 = new RadioButton();
        internal RadioButton radiobuttonPrintviewCut0 = new RadioButton();
        internal RadioButton radiobuttonPrintviewCut1 = new RadioButton();
        internal Label labelPrintviewPartslistLengths = new Label();
        internal Label labelPrintviewPartslistCutangle = new Label();
        internal Button buttonPrintPartslistSaveSettings = new Button();
        internal Grid gridPrintPartslistSaveSettings = new Grid();

        internal TabItem TabItem14 = new TabItem();
        internal Grid gridExportviewOptions = new Grid();
        internal CheckBox checkboxExportviewCAD2DSinglefiles = new CheckBox();
        internal CheckBox checkboxExportviewCAD2DNoblocks = new CheckBox();
        internal Grid DXF_2D = new Grid();
        /// <summary>
        /// Format field numbers do not match handler names. radiobuttonExportviewFormat_0 goes to
        /// radiobuttonExportviewFormat_0_Click, but _3 goes to radiobuttonExportview3D_0_Click. _6
        /// and _7 go to radiobuttonExportviewPSS_0_Click and radiobuttonExportviewPSS_1_Click. _9,
        /// _10 and _11 go to radiobuttonExportviewParts_0_Click, _1_Click and _2_Click.
        /// </summary>
        internal RadioButton radiobuttonExportviewFormat_0 = new RadioButton();
        internal CheckBox checkboxExportviewCAD2DFloorplan = new CheckBox();
        internal CheckBox checkboxExportviewCAD2DSteps = new CheckBox();
        internal CheckBox checkboxExportviewCAD2DBeams = new CheckBox();
        internal CheckBox checkboxExportviewCAD2DStepmounts = new CheckBox();
        internal CheckBox checkBoxUnfoldedStringersExport = new CheckBox();
        internal CheckBox checkBoxSingleStringersExport = new CheckBox();
        internal CheckBox checkboxExportviewCAD2DDimension = new CheckBox();
        internal Label labelExport2D = new Label();
        internal Grid DXF_3D = new Grid();
        internal RadioButton radiobuttonExportviewFormat_3 = new RadioButton();
        internal CheckBox checkboxExportviewCAD3DSimplified = new CheckBox();
        internal Label labelExport3D = new Label();
        internal Grid DSTV_3D = new Grid();
        internal RadioButton radiobuttonExportviewFormat_6 = new RadioButton();
        internal RadioButton radiobuttonExportviewFormat_7 = new RadioButton();
        internal Label labelExport3DDSTV = new Label();
        internal Grid partListExport = new Grid();
        internal RadioButton radiobuttonExportviewFormat_9 = new RadioButton();
        internal RadioButton radiobuttonExportviewFormat_10 = new RadioButton();
        internal RadioButton radiobuttonExportviewFormat_11 = new RadioButton();
        internal Label labelExportPartslist = new Label();
        internal Grid exportSaveSettings = new Grid();
        internal Button buttonExportSaveSettings = new Button();
        internal Grid gridExportSaveSettings = new Grid();

        internal TabItem TabItem15 = new TabItem();
        internal Grid grid3DView = new Grid();
        internal Button buttonRotateRight = new Button();
        internal Button buttonRotateStop = new Button();
        internal Button buttonRotateLeft = new Button();
        internal Button button3DViewVRight_Copy1 = new Button();
        internal Button button3DViewVBACK_Copy1 = new Button();
        internal Button button3DViewVLeft_Copy1 = new Button();
        internal Button button3DViewVBOTTOM_Copy1 = new Button();
        internal Button button3DViewVTOP_Copy1 = new Button();
        internal Button button3DViewVFRONT_Copy1 = new Button();
        internal Button button3DViewVINW_Copy1 = new Button();
        internal Button button3DViewVISW_Copy1 = new Button();
        internal Button button3DViewVISE_Copy1 = new Button();
        internal Button button3DViewVINE_Copy1 = new Button();
        internal Label label3DViews = new Label();
        internal Label label3DLayout = new Label();
        internal RadioButton radiobutton3DRenderMode0 = new RadioButton();
        internal RadioButton radiobutton3DRenderMode1 = new RadioButton();
        internal RadioButton radiobutton3DRenderMode2 = new RadioButton();
        internal RadioButton radiobutton3DRenderMode3 = new RadioButton();
        internal CheckBox checkbox3DSteps = new CheckBox();
        internal CheckBox checkbox3DBeams = new CheckBox();
        internal Label label3DBackground = new Label();
        internal Label labe3DMaterial = new Label();
        internal CheckBox checkbox3DSimplified = new CheckBox();
        internal Button button3DOrbit_Copy1 = new Button();
        internal Slider sliderHorizontal_Copy1 = new Slider();
        internal Button button3DSaveSettings = new Button();
        internal Grid grid3DSaveSettings = new Grid();
        internal ComboBox combobox3DTextureSteps = new ComboBox();
        internal Rectangle rectangle3DTextureSteps = new Rectangle();
        internal ComboBox combobox3DTextureBeams = new ComboBox();
        internal Rectangle rectangle3DTextureBeams = new Rectangle();
        internal CheckBox checkbox3DStepMounts = new CheckBox();
        internal ComboBox combobox3DTextureStepMounts = new ComboBox();
        internal Rectangle rectangle3DTextureStepMounts = new Rectangle();
        internal ComboBox combobox3DTextureBackground = new ComboBox();
        internal Rectangle rectangle3DTextureBackground = new Rectangle();

        /// <summary>
        /// menuitemNew, menuitemOpen and menuitemSave share their handlers with the ribbon's New,
        /// Open and Save buttons. menuitemSaveAs, menuitemClose, menuitemOptions, menuitem3D and
        /// the help items from menuitemTeamViewer to menuitemAbout have their own handlers.
        /// </summary>
        internal Menu menuMain = new Menu();
        internal MenuItem menuitemFile = new MenuItem();
        internal MenuItem menuitemNew = new MenuItem();
        internal MenuItem menuitemOpen = new MenuItem();
        internal MenuItem menuitemSave = new MenuItem();
        internal MenuItem menuitemSaveAs = new MenuItem();
        internal MenuItem menuitemRecent = new MenuItem();
        internal MenuItem menuitemClose = new MenuItem();
        internal MenuItem menuitemSettings = new MenuItem();
        internal MenuItem menuitemOptions = new MenuItem();
        internal MenuItem menuitem3D = new MenuItem();
        internal MenuItem menuitemHelp1 = new MenuItem();
        internal MenuItem menuitemHelp = new MenuItem();
        internal MenuItem menuitemTeamViewer = new MenuItem();
        internal MenuItem menuitemSendFileToSupport = new MenuItem();
        internal MenuItem menuitemUpdateCheck = new MenuItem();
        internal MenuItem menuitemLicenceTool = new MenuItem();
        internal MenuItem menuitemInstallationManual = new MenuItem();
        internal MenuItem menuitemAbout = new MenuItem();
        internal Button buttonUndo = new Button();
        internal Button buttonRedo = new Button();
        /// <summary>
        /// The six view radio buttons use Click, one handler each. Because Click is not raised when
        /// IsChecked is set in code, checking one of them from code runs none of these handlers.
        /// </summary>
        internal RadioButton radiobuttonConstruction = new RadioButton();
        internal RadioButton radiobuttonPrint = new RadioButton();
        internal RadioButton radiobuttonExport = new RadioButton();
        internal RadioButton radiobutton3D = new RadioButton();
        internal RadioButton radiobuttonCAD = new RadioButton();
        internal RadioButton radiobuttonDebug = new RadioButton();
        internal ScrollViewer scrollviewerInfo = new ScrollViewer();
        internal TextBlock textblockInfo = new TextBlock();

        /// <summary>
        /// The small 3D panel reuses handlers from the larger views. togglebuttonZoomAll3D goes to
        /// togglebuttonZoomAll_Click. checkbox3DSteps2 and checkbox3DBeams2 go to
        /// checkbox3DSteps_Click and checkbox3DBeams_Click, the handlers of checkbox3DSteps and
        /// checkbox3DBeams. A handler that reads one named check box instead of its sender would
        /// read the box that was not clicked.
        /// </summary>
        internal Grid gridSmall3D = new Grid();
        internal WindowsFormsHost hostSmall3D = new WindowsFormsHost();
        internal ToggleButton togglebuttonZoomAll3D = new ToggleButton();
        internal Button button3DIncrease = new Button();
        internal ComboBox combobox3DView = new ComboBox();
        internal ComboBox combobox3DRenderMode = new ComboBox();
        internal ComboBox combobox3DPartsToShow = new ComboBox();
        internal CheckBox checkbox3DSteps2 = new CheckBox();
        internal CheckBox checkbox3DBeams2 = new CheckBox();
        internal CheckBox checkbox3DAllOrNothing = new CheckBox();
        internal GridSplitter gridsplitterTree3D = new GridSplitter();
        internal WindowsFormsHost host_temp = new WindowsFormsHost();

        internal Grid gridPrint = new Grid();
        internal ComboBox comboboxPrintSet = new ComboBox();
        internal Button buttonPrintSet = new Button();
        internal Button buttonPrint = new Button();
        internal Button buttonPDF = new Button();
        internal Button buttonPrintViewBack = new Button();
        internal Button buttonPrintViewForward = new Button();
        internal Label labelPageNumber = new Label();
        internal Button buttonGraphic = new Button();

        internal Grid gridExport = new Grid();
        internal Button buttonExport = new Button();
        internal Button buttonExportMail = new Button();
        internal Button buttonExportTenado = new Button();
        internal Button buttonExportMegacad = new Button();

        #endregion

        #region Event wiring

        /// <summary>
        /// Attaches the handlers with +=, and removes no subscription. Each += adds one more
        /// delegate, so a second call would make every event run its handler twice. Window_Closing
        /// can cancel closing through CancelEventArgs. KeyDown bubbles, so Window_KeyDown sees only
        /// keys that the focused WPF element and its ancestors left unhandled.
        /// </summary>
        void InitializeComponent()
        {
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            KeyDown += Window_KeyDown;

            New.Click += menuitemNew_Click;
            Open.Click += menuitemOpen_Click;
            Save.Click += menuitemSave_Click;
            Undo.Click += buttonUndo_Click;
            Redo.Click += buttonRedo_Click;
            tabcontrolDrawings.SelectionChanged += tabcontrolDrawings_SelectionChanged;

            togglebuttonConstructionViewOrtho.Click += togglebuttonOrtho_Click;
            togglebuttonConstructionViewSnapEnds.Click += togglebuttonSnapEnds_Click;
            togglebuttonConstructionViewSnapIntersection.Click += togglebuttonSnapIntersection_Click;
            buttonConstructionViewAddDimension.Click += buttonAddDimension_Click;
            buttonConstructionViewRemoveDimension.Click += buttonDimErase_Click;
            buttonConstructionViewPan.Click += buttonPan_Click;
            buttonConstructionViewZoomPlus.Click += buttonZoomPlus_Click;
            buttonConstructionViewZoomMinus.Click += buttonZoomMinus_Click;
            buttonConstructionViewZoomWindow.Click += buttonZoomWindow_Click;
            togglebuttonConstructionViewZoomAll.Click += togglebuttonZoomAll_Click;

            togglebuttonPrintViewOrtho.Click += togglebuttonOrtho_Click;
            togglebuttonPrintViewSnapEnds.Click += togglebuttonSnapEnds_Click;
            togglebuttonPrintViewSnapIntersection.Click += togglebuttonSnapIntersection_Click;
            buttonPrintViewAddDimension.Click += buttonAddDimension_Click;
            buttonPrintViewRemoveDimension.Click += buttonDimErase_Click;
            buttonPrintViewPan.Click += buttonPan_Click;
            buttonPrintViewZoomPlus.Click += buttonZoomPlus_Click;
            buttonPrintViewZoomMinus.Click += buttonZoomMinus_Click;
            buttonPrintViewZoomWindow.Click += buttonZoomWindow_Click;
            togglebuttonPrintViewZoomAll.Click += togglebuttonZoomAll_Click;

            togglebuttonExportViewOrtho.Click += togglebuttonOrtho_Click;
            togglebuttonExportViewSnapEnds.Click += togglebuttonSnapEnds_Click;
            togglebuttonExportViewSnapIntersection.Click += togglebuttonSnapIntersection_Click;
            buttonExportViewAddDimension.Click += buttonAddDimension_Click;
            buttonExportViewRemoveDimension.Click += buttonDimErase_Click;
            buttonExportViewPan.Click += buttonPan_Click;
            buttonExportViewZoomPlus.Click += buttonZoomPlus_Click;
            buttonExportViewZoomMinus.Click += buttonZoomMinus_Click;
            buttonExportViewZoomWindow.Click += buttonZoomWindow_Click;
            togglebuttonExportViewZoomAll.Click += togglebuttonZoomAll_Click;

            button3DViewPan.Click += buttonPan_Click;
            button3DViewZoomPlus.Click += buttonZoomPlus_Click;
            button3DViewZoomMinus.Click += buttonZoomMinus_Click;
            button3DViewZoomWindow.Click += buttonZoomWindow_Click;
            togglebutton3DViewZoomAll.Click += togglebuttonZoomAll_Click;
            button3DViewDecreaseWindow.Click += button3DViewDecreaseWindow_Click;

            buttonTake2D.Click += buttonTake2D_Click;
            buttonTake3D.Click += buttonTake3D_Click;
            buttonTake2DPrint.Click += buttonTake2DPrint_Click;
            buttonTake2DExport.Click += buttonTake2DExport_Click;
            buttonDebug.Click += buttonDebug_Click;
            treeviewProject.SelectedItemChanged += treeviewProject_SelectedItemChanged;
            tabcontrolWorkflow.SelectionChanged += tabcontrolWorkflow_SelectionChanged;

            textboxProject.LostFocus += textboxProject_LostFocus;
            textboxZIP.LostFocus += textboxZIP_LostFocus;
            textboxStreet.LostFocus += textboxStreet_LostFocus;
            textboxCity.LostFocus += textboxCity_LostFocus;
            textboxDate.LostFocus += textboxDate_LostFocus;
            textboxEditor.LostFocus += textboxEditor_LostFocus;
            textboxProjektnumber.LostFocus += textboxProjektnumber_LostFocus;
            datagridProject.CellEditEnding += datagridProject_CellEditEnding;
            datagridProject.SelectionChanged += datagridProject_SelectionChanged;
            buttonAddStair.Click += buttonAddStair_Click;
            buttonRemoveStair.Click += buttonRemoveStair_Click;
            buttonCopyStair.Click += buttonCopyStair_Click;

            buttonLeftBalanced.Click += buttonLeftBalanced_Click;
            buttonStraight.Click += buttonStraight_Click;
            buttonRightBalanced.Click += buttonRightBalanced_Click;
            buttonLeftArrow.Click += buttonLeftArrow_Click;
            buttonRightArrow.Click += buttonRightArrow_Click;
            buttonLeftLanding.Click += buttonLeftLanding_Click;
            buttonStraightLanding.Click += buttonStraightLanding_Click;
            buttonRightLanding.Click += buttonRightLanding_Click;
            buttonTypeStraight.Click += buttonTypeStraight_Click;
            buttonTypeOneTurnBalanced.Click += buttonTypeOneTurnBalanced_Click;
            buttonTypeTwoTurnsBalanced.Click += buttonTypeTwoTurnsBalanced_Click;
            buttonTypeArrow.Click += buttonTypeArrow_Click;
            buttonTypeStraightLanding.Click += buttonTypeStraightLanding_Click;
            buttonTypeOneTurnLanding.Click += buttonTypeOneTurnLanding_Click;
            buttonTypeTwoTurnsTwoLandings.Click += buttonTypeTwoTurnsTwoLandings_Click;
            buttonTypeTwoTurnsOneLanding.Click += buttonTypeTwoTurnsOneLanding_Click;
            radiobuttonLeftTurn.Click += radiobuttonLeftTurn_Click;
            radiobuttonRightTurn.Click += radiobuttonRightTurn_Click;
            buttonLeftCeiling.Click += buttonLeftCeiling_Click;
            buttonStraightCeiling.Click += buttonStraightCeiling_Click;
            buttonRightCeiling.Click += buttonRightCeiling_Click;
            radiobuttonCeilingType0.Click += radiobuttonCeilingType0_Click;
            radiobuttonCeilingType1.Click += radiobuttonCeilingType1_Click;
            togglebuttonCornerTriangle.Click += togglebuttonCornerTriangle_Click;
            togglebuttonCornerArc.Click += togglebuttonCornerArc_Click;
            togglebuttonCornerRectangle.Click += togglebuttonCornerRectangle_Click;
            textboxStartDirection.PreviewTextInput += textboxNumber_PreviewTextInput;
            textboxStartDirection.PreviewKeyDown += textboxStartDirection_PreviewKeyDown;
            textboxStartDirection.LostFocus += textboxStartDirection_LostFocus;
            sliderStartDirection.ValueChanged += sliderStartDirection_ValueChanged;

            textboxOverlap.PreviewTextInput += textboxNumber_PreviewTextInput;
            textboxOverlap.LostFocus += textboxOverlap_LostFocus;
            textboxOverlap.PreviewKeyDown += textboxOverlap_PreviewKeyDown;
            buttonspinnerRises.Spin += buttonspinnerRises_Spin;
            checkboxStepsAuto.Checked += checkboxStepsAuto_Checked;
            checkboxStepsAuto.Unchecked += checkboxStepsAuto_Unchecked;
            radiobuttonStrideCriteria0.Click += radiobuttonStrideCriteria0_Click;
            radiobuttonStrideCriteria1.Click += radiobuttonStrideCriteria1_Click;
            radiobuttonFirstStep1.Checked += radiobuttonFirstStep1_Checked;
            radiobuttonFirstStep0.Checked += radiobuttonFirstStep0_Checked;
            radiobuttonLastStep1.Checked += radiobuttonLastStep1_Checked;
            radiobuttonLastStep0.Checked += radiobuttonLastStep0_Checked;
            toggleButtonCornerToCorner.Click += toggleButtonCornerToCorner_Click;
            toggleButtonCornerToCorner.MouseDoubleClick += toggleButtonCornerToCorner_MouseDoubleClick;
            toggleButtonCornerToHalfTurn.Click += toggleButtonCornerToHalfTurn_Click;
            toggleButtonCornerToHalfTurn.MouseDoubleClick += toggleButtonCornerToHalfTurn_MouseDoubleClick;
            toggleButtonEqualStepWidths.Click += toggleButtonEqualStepWidths_Click;
            toggleButtonEqualStepWidths.MouseDoubleClick += toggleButtonEqualStepWidths_MouseDoubleClick;
            toggleButtonCornerToFirstLast.Click += toggleButtonCornerToFirstLast_Click;
            toggleButtonCornerToFirstLast.MouseDoubleClick += toggleButtonCornerToFirstLast_MouseDoubleClick;
            toggleButtonRotateCornerStep.Click += toggleButtonRotateCornerStep_Click;
            toggleButtonRotateCornerStep.MouseDoubleClick += toggleButtonRotateCornerStep_MouseDoubleClick;
            var stepEditingGrid = new Grid();
            stepEditingGrid.MouseDown += Grid_MouseDown;
            toggleButtonRotateSingleStep.Click += toggleButtonRotateSingleStep_Click;
            toggleButtonRotateSingleStep.MouseDoubleClick += toggleButtonRotateSingleStep_MouseDoubleClick;

            radiobuttonConstructionType0.Checked += radiobuttonConstructionType0_Checked;
            radiobuttonConstructionType2.Checked += radiobuttonConstructionType2_Checked;
            radiobuttonConstructionType1.Checked += radiobuttonConstructionType1_Checked;
            radiobuttonConstructionType3.Checked += radiobuttonConstructionType3_Checked;
            buttonProfileBeam.Click += buttonProfileBeam_Click;
            radiobuttonStringerCriteria0.Click += radiobuttonStringerCriteria0_Click;
            radiobuttonStringerCriteria1.Click += radiobuttonStringerCriteria1_Click;
            togglebuttonCornerFirst.Click += togglebuttonCornerFirst_Click;
            togglebuttonCornerSecond.Click += togglebuttonCornerSecond_Click;
            togglebuttonCornerMitter.Click += togglebuttonCornerMitter_Click;
            radiobuttonBottom0.Checked += radiobuttonBottom0_Checked;
            radiobuttonBottom1.Checked += radiobuttonBottom1_Checked;
            radiobuttonBottom2.Checked += radiobuttonBottom2_Checked;
            radiobuttonTop0.Checked += radiobuttonTop0_Checked;
            radiobuttonTop1.Checked += radiobuttonTop1_Checked;
            connectionStairSupport.Click += connectionStairSupport_Clicked;
            connectionLandingSupport.Click += connectionLandingSupport_Clicked;
            deleteConnectionSupport.Click += deleteConnectionSupport_Clicked;
            editConnectionSupport.Click += editConnectionSupport_Clicked;
            activateColumns.Click += activateColumns_Click;
            modifyColumns.Click += modifyColumns_Click;
            switchColumnPosition.Click += switchColumnPosition_Click;
            columnFoundation.PreviewTextInput += textboxNumber_PreviewTextInput;
            columnFoundation.PreviewKeyDown += columnFoundation_PreviewKeyDown;
            columnFoundation.LostFocus += columnFoundation_LostFocus;
            toggleButtonEditStringersL.Click += toggleButtonEditStringersL_Click;
            toggleButtonEditStringersR.Click += toggleButtonEditStringersR_Click;

            togglebuttonStep0.Click += togglebuttonStep0_Click;
            togglebuttonStep3.Click += togglebuttonStep3_Click;
            textboxStepThickness.PreviewKeyDown += textboxStepThickness_PreviewKeyDown;
            textboxStepThickness.LostFocus += textboxStepThickness_LostFocus;
            textboxStepThickness.PreviewTextInput += textboxNumber_PreviewTextInput;
            checkBoxLastThickness.Click += checkBoxLastThickness_Click;
            textBoxLastStepThickness.LostFocus += textBoxLastStepThickness_LostFocus;
            textBoxLastStepThickness.PreviewKeyDown += textBoxLastStepThickness_PreviewKeyDown;
            textBoxLastStepThickness.PreviewTextInput += textboxNumber_PreviewTextInput;
            checkBoxStepMountsUse.Checked += checkBoxStepMountsUse_Checked;
            checkBoxStepMountsUse.Unchecked += checkBoxStepMountsUse_Unchecked;
            checkBoxStepMountsEdgesParallel.Unchecked += checkBoxStepMountsEdgesParallel_Unchecked;
            checkBoxStepMountsEdgesParallel.Checked += checkBoxStepMountsEdgesParallel_Checked;
            checkBoxStepMountsPerpendicular.Unchecked += checkBoxStepMountsPerpendicular_Unchecked;
            checkBoxStepMountsPerpendicular.Checked += checkBoxStepMountsPerpendicular_Checked;
            checkBoxStepMountsUseDrillings.Checked += checkBoxStepMountsUseDrillings_Checked;
            checkBoxStepMountsUseDrillings.Unchecked += checkBoxStepMountsUseDrillings_Unchecked;
            buttonProfileStepmount.Click += buttonProfileStepmount_Click;
            checkBoxStepMountsFittedToBeam.Checked += checkBoxStepMountsFittedToBeam_Checked;
            checkBoxStepMountsFittedToBeam.Unchecked += checkBoxStepMountsFittedToBeam_Unchecked;

            checkboxPrintviewProjectdataShowProjectdata.Click += checkboxPrintviewProjectdataShowProjectdata_Click;
            checkboxPrintviewProjectdataShowStairdata.Click += checkboxPrintviewProjectdataShowStairdata_Click;
            checkboxPrintviewProjectdataShowNormcheck.Click += checkboxPrintviewProjectdataShowNormcheck_Click;
            buttonPrintProjectdataSaveSettings.Click += buttonPrintProjectdataSaveSettings_Click;
            radiobuttonPrintviewProjectdataNorm1.Click += radiobuttonPrintviewProjectdataNorm1_Click;
            radiobuttonPrintviewProjectdataNorm2.Click += radiobuttonPrintviewProjectdataNorm2_Click;
            radiobuttonPrintviewProjectdataNorm3.Click += radiobuttonPrintviewProjectdataNorm3_Click;
            radiobuttonPrintviewProjectdataNorm4.Click += radiobuttonPrintviewProjectdataNorm4_Click;
            radiobuttonPrintviewProjectdataNorm5.Click += radiobuttonPrintviewProjectdataNorm5_Click;

            checkboxPrintviewFloorplanShowSteps.Click += checkboxPrintviewFloorplanShowSteps_Click;
            checkboxPrintviewFloorplanShowBeams.Click += checkboxPrintviewFloorplanShowBeams_Click;
            checkboxPrintviewFloorplanShowStepmounts.Click += checkboxPrintviewFloorplanShowStepmounts_Click;
            checkboxPrintviewFloorplanUserdimension.Click += checkboxPrintviewFloorplanUserdimension_Click;
            checkboxPrintviewFloorplanShowPositionnumbers.Click += checkboxPrintviewFloorplanShowPositionnumbers_Click;
            checkboxPrintviewFloorplanStandarddimension.Click += checkboxPrintviewFloorplanStandarddimension_Click;
            comboboxPrintViewFloorplanScale.SelectionChanged += comboboxPrintViewFloorplanScale_SelectionChanged;
            checkboxPrintviewFloorplanBeamlengths.Click += checkboxPrintviewFloorplanBeamlengths_Click_1;
            checkboxPrintviewFloorplanSteplengths.Click += checkboxPrintviewFloorplanSteplengths_Click;
            buttonPrintFloorplanSaveSettings.Click += buttonPrintFloorplanSaveSettings_Click;
            textboxFloorplanScale.LostFocus += textboxFloorplanScale_LostFocus;
            textboxFloorplanScale.PreviewKeyDown += textboxFloorplanScale_PreviewKeyDown;

            checkboxPrintviewStepsUserdimensions.Click += checkboxPrintviewStepsUserdimensions_Click;
            checkboxPrintviewStepsPositionnumbers.Click += checkboxPrintviewStepsPositionnumbers_Click;
            checkboxPrintviewStepsStandarddimension.Click += checkboxPrintviewStepsStandarddimension_Click;
            checkboxPrintViewStepsSingle.Click += checkboxPrintViewStepsSingle_Click;
            comboboxPrintViewStepsScale.SelectionChanged += comboboxPrintViewStepsScale_SelectionChanged;
            buttonPrintStepsSaveSettings.Click += buttonPrintStepsSaveSettings_Click;
            textboxStepsScale.LostFocus += textboxStepsScale_LostFocus;
            textboxStepsScale.PreviewKeyDown += textboxStepsScale_PreviewKeyDown;

            radiobuttonPrintviewBeamsOrientation_1.Click += radiobuttonPrintviewBeamsOrientation_1_Click;
            radiobuttonPrintviewBeamsOrientation_2.Click += radiobuttonPrintviewBeamsOrientation_2_Click;
            checkboxPrintViewBeamsSingle.Click += checkboxPrintViewBeamsSingle_Click;
            checkboxPrintviewBeamsPositionnumbers.Click += checkboxPrintviewBeamsPositionnumbers_Click;
            checkboxPrintviewBeamsStandarddimension.Click += checkboxPrintviewBeamsStandarddimension_Click;
            checkboxPrintviewBeamsStepdimension.Click += checkboxPrintviewBeamsStepdimension_Click;
            checkBoxUnfoldedStringersPrint.Click += checkBoxUnfoldedStringersPrint_Click;
            checkBoxSingleStringersPrint.Click += checkBoxSingleStringersPrint_Click;
            checkboxPrintviewBeamsUserdimensions.Click += checkboxPrintviewBeamsUserdimensions_Click;
            comboboxPrintViewBeamsScale.SelectionChanged += comboboxPrintViewBeamsScale_SelectionChanged;
            buttonPrintBeamsSaveSettings.Click += buttonPrintBeamsSaveSettings_Click;
            textboxBeamsScale.LostFocus += textboxBeamsScale_LostFocus;
            textboxBeamsScale.PreviewKeyDown += textboxBeamsScale_PreviewKeyDown;

            checkboxPrintviewStepmountsUserdimensions.Click += checkboxPrintviewStepmountsUserdimensions_Click;
            checkboxPrintviewStepmountsPositionnumbers.Click += checkboxPrintviewStepmountsPositionnumbers_Click;
            checkboxPrintviewStepmountsStandarddimension.Click += checkboxPrintviewStepmountsStandarddimension_Click;
            comboboxPrintViewStepmountsScale.SelectionChanged += comboboxPrintViewStepmountsScale_SelectionChanged;
            buttonPrintStepmountsSaveSettings.Click += buttonPrintStepmountsSaveSettings_Click;
            textboxStepmountsScale.LostFocus += textboxStepmountsScale_LostFocus;
            textboxStepmountsScale.PreviewKeyDown += textboxStepmountsScale_PreviewKeyDown;

            buttonPrintview3DViewVRight.Click += buttonPrintview3DViewVRight_Click;
            buttonPrintview3DViewVBACK.Click += buttonPrintview3DViewVBACK_Click;
            buttonPrintview3DViewVLeft.Click += buttonPrintview3DViewVLeft_Click;
            buttonPrintview3DViewVBOTTOM.Click += buttonPrintview3DViewVBOTTOM_Click;
            buttonPrintview3DViewVTOP.Click += buttonPrintview3DViewVTOP_Click;
            buttonPrintview3DViewVFRONT.Click += buttonPrintview3DViewVFRONT_Click;
            buttonPrintview3DViewVINW.Click += buttonPrintview3DViewVINW_Click;
            buttonPrintview3DViewVISW.Click += buttonPrintview3DViewVISW_Click;
            buttonPrintview3DViewVISE.Click += buttonPrintview3DViewVISE_Click;
            buttonPrintview3DViewVINE.Click += buttonPrintview3DViewVINE_Click;
            radiobuttonPrintview3DRenderMode0.Checked += radiobuttonPrintview3DRenderMode0_Checked;
            radiobuttonPrintview3DRenderMode1.Checked += radiobuttonPrintview3DRenderMode1_Checked;
            radiobuttonPrintview3DRenderMode2.Checked += radiobuttonPrintview3DRenderMode2_Checked;
            radiobuttonPrintview3DRenderMode3.Checked += radiobuttonPrintview3DRenderMode3_Checked;
            checkboxPrintview3DSteps.Click += checkboxPrintview3DSteps_Click;
            checkboxPrintview3DBeams.Click += checkboxPrintview3DBeams_Click;
            checkboxPrintview3DSimplified.Click += checkboxPrintview3DSimplified_Click;
            toggleButtonPrintview3DOrbit.Click += toggleButtonPrintview3DOrbit_Click;
            sliderPrintview3DHorizontal.ValueChanged += sliderPrintview3DHorizontal_ValueChanged;
            buttonPrintview3DSaveSettings.Click += buttonPrint3DSaveSettings_Click;
            comboboxPrintview3DTextureSteps.SelectionChanged += comboboxPrintview3DTextureSteps_SelectionChanged;
            comboboxPrintview3DTextureBeams.SelectionChanged += comboboxPrintview3DTextureBeams_SelectionChanged;
            checkboxPrintview3DStepMounts.Click += checkboxPrintview3DStepMounts_Click;
            comboboxPrintview3DTextureStepMounts.SelectionChanged += comboboxPrintview3DTextureStepMounts_SelectionChanged;
            comboboxPrintview3DTextureBackground.SelectionChanged += comboboxPrintview3DTextureBackground_SelectionChanged;

            radiobuttonPrintviewSort0.Click += radiobuttonPrintviewSort0_Click;
            radiobuttonPrintviewSort1.Click += radiobuttonPrintviewSort1_Click;
            radiobuttonPrintviewSort2.Click += radiobuttonPrintviewSort2_Click;
            radiobuttonPrintviewPrecision0.Click += radiobuttonPrintviewPrecision0_Click;
            radiobuttonPrintviewPrecision1.Click += radiobuttonPrintviewPrecision1_Click;
            radiobuttonPrintviewLength0.Click += radiobuttonPrintviewLength0_Click;
            radiobuttonPrintviewLength1.Click += radiobuttonPrintviewLength1_Click;
            radiobuttonPrintviewCut0.Click += radiobuttonPrintviewCut0_Click;
            radiobuttonPrintviewCut1.Click += radiobuttonPrintviewCut1_Click;
            buttonPrintPartslistSaveSettings.Click += buttonPrintPartslistSaveSettings_Click;

            checkboxExportviewCAD2DSinglefiles.Click += checkboxExportviewCAD2DSinglefiles_Click;
            checkboxExportviewCAD2DNoblocks.Click += checkboxExportviewCAD2DNoblocks_Click;
            radiobuttonExportviewFormat_0.Click += radiobuttonExportviewFormat_0_Click;
            checkboxExportviewCAD2DFloorplan.Click += checkboxExportviewCAD2DFloorplan_Click;
            checkboxExportviewCAD2DSteps.Click += checkboxExportviewCAD2DSteps_Click;
            checkboxExportviewCAD2DBeams.Click += checkboxExportviewCAD2DBeams_Click;
            checkboxExportviewCAD2DStepmounts.Click += checkboxExportviewCAD2DStepmounts_Click;
            checkBoxUnfoldedStringersExport.Click += checkBoxUnfoldedStringersExport_Click;
            checkBoxSingleStringersExport.Click += checkBoxSingleStringersExport_Click;
            checkboxExportviewCAD2DDimension.Click += checkboxExportviewCAD2DDimension_Click;
            radiobuttonExportviewFormat_3.Click += radiobuttonExportview3D_0_Click;
            checkboxExportviewCAD3DSimplified.Click += checkboxExportviewCAD3DSimplified_Click;
            radiobuttonExportviewFormat_6.Click += radiobuttonExportviewPSS_0_Click;
            radiobuttonExportviewFormat_7.Click += radiobuttonExportviewPSS_1_Click;
            radiobuttonExportviewFormat_9.Click += radiobuttonExportviewParts_0_Click;
            radiobuttonExportviewFormat_10.Click += radiobuttonExportviewParts_1_Click;
            radiobuttonExportviewFormat_11.Click += radiobuttonExportviewParts_2_Click;
            buttonExportSaveSettings.Click += buttonExportSaveSettings_Click;

            buttonRotateRight.Click += buttonRotateRight_Click;
            buttonRotateStop.Click += buttonRotateStop_Click;
            buttonRotateLeft.Click += buttonRotateLeft_Click;
            button3DViewVRight_Copy1.Click += button3DViewVRight_Click;
            button3DViewVBACK_Copy1.Click += button3DViewVBACK_Click;
            button3DViewVLeft_Copy1.Click += button3DViewVLeft_Click;
            button3DViewVBOTTOM_Copy1.Click += button3DViewVBOTTOM_Click;
            button3DViewVTOP_Copy1.Click += button3DViewVTOP_Click;
            button3DViewVFRONT_Copy1.Click += button3DViewVFRONT_Click;
            button3DViewVINW_Copy1.Click += button3DViewVINW_Click;
            button3DViewVISW_Copy1.Click += button3DViewVISW_Click;
            button3DViewVISE_Copy1.Click += button3DViewVISE_Click;
            button3DViewVINE_Copy1.Click += button3DViewVINE_Click;
            radiobutton3DRenderMode0.Checked += radiobutton3DRenderMode0_Checked;
            radiobutton3DRenderMode1.Checked += radiobutton3DRenderMode1_Checked;
            radiobutton3DRenderMode2.Checked += radiobutton3DRenderMode2_Checked;
            radiobutton3DRenderMode3.Checked += radiobutton3DRenderMode3_Checked;
            checkbox3DSteps.Click += checkbox3DSteps_Click;
            checkbox3DBeams.Click += checkbox3DBeams_Click;
            checkbox3DSimplified.Click += checkbox3DSimplified_Click;
            button3DOrbit_Copy1.Click += button3DOrbit_Click;
            sliderHorizontal_Copy1.ValueChanged += sliderHorizontal_ValueChanged;
            button3DSaveSettings.Click += button3DSaveSettings_Click;
            combobox3DTextureSteps.SelectionChanged += combobox3DTextureSteps_SelectionChanged;
            combobox3DTextureBeams.SelectionChanged += combobox3DTextureBeams_SelectionChanged;
            checkbox3DStepMounts.Click += checkbox3DStepMounts_Click;
            combobox3DTextureStepMounts.SelectionChanged += combobox3DTextureStepMounts_SelectionChanged;
            combobox3DTextureBackground.SelectionChanged += combobox3DTextureBackground_SelectionChanged;

            menuitemNew.Click += menuitemNew_Click;
            menuitemOpen.Click += menuitemOpen_Click;
            menuitemSave.Click += menuitemSave_Click;
            menuitemSaveAs.Click += menuitemSaveAs_Click;
            menuitemClose.Click += menuitemClose_Click;
            menuitemOptions.Click += menuitemOptions_Click;
            menuitem3D.Click += menuitem3D_Click;
            menuitemTeamViewer.Click += menuitemTeamViewer_Click;
            menuitemSendFileToSupport.Click += menuitemSendFileToSupport_Click;
            menuitemUpdateCheck.Click += menuitemUpdateCheck_Click;
            menuitemLicenceTool.Click += menuitemLicenceTool_Click;
            menuitemInstallationManual.Click += menuitemInstallationManual_Click;
            menuitemAbout.Click += menuitemAbout_Click;
            buttonUndo.Click += buttonUndo_Click;
            buttonRedo.Click += buttonRedo_Click;
            radiobuttonConstruction.Click += radiobuttonConstruction_Click;
            radiobuttonPrint.Click += radiobuttonPrint_Click;
            radiobuttonExport.Click += radiobuttonExport_Click;
            radiobutton3D.Click += radiobutton3D_Click;
            radiobuttonCAD.Click += radiobuttonCAD_Click;
            radiobuttonDebug.Click += radiobuttonDebug_Click;

            togglebuttonZoomAll3D.Click += togglebuttonZoomAll_Click;
            button3DIncrease.Click += button3DIncrease_Click;
            combobox3DView.SelectionChanged += combobox3DView_SelectionChanged;
            combobox3DRenderMode.SelectionChanged += combobox3DRenderMode_SelectionChanged;
            combobox3DPartsToShow.SelectionChanged += combobox3DPartsToShow_SelectionChanged;
            checkbox3DSteps2.Click += checkbox3DSteps_Click;
            checkbox3DBeams2.Click += checkbox3DBeams_Click;
            checkbox3DAllOrNothing.Click += checkbox3DAllOrNothing_Click;

            comboboxPrintSet.SelectionChanged += comboboxPrintSet_SelectionChanged;
            buttonPrintSet.Click += buttonPrintSet_Click;
            buttonPrint.Click += buttonPrint_Click;
            buttonPDF.Click += buttonPDF_Click;
            buttonPrintViewBack.Click += buttonPrintViewBack_Click;
            buttonPrintViewForward.Click += buttonPrintViewForward_Click;
            buttonGraphic.Click += buttonGraphic_Click;

            buttonExport.Click += buttonExport_Click;
            buttonExportMail.Click += buttonExportMail_Click;
            buttonExportTenado.Click += buttonExportTenado_Click;
            buttonExportMegacad.Click += buttonExportMegacad_Click;
        }

        #endregion
    }
}
