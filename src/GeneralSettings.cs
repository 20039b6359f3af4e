/*
 * Holds the program's persisted settings as plain serializable data: option structs for each print
 * and CAD export view, small record classes for papers, scales, pen widths, distances, text
 * heights, company data and logo, a PrintSet per print template, and GeneralSettings, which
 * gathers all of them and seeds every default in its constructor. GeneralSettings.Clone makes a
 * deep copy by writing the whole object graph to memory with BinaryFormatter and reading it back.
 * GeneralSettingsBinder is a SerializationBinder that, once built, admits only types reachable
 * through the serializable fields of GeneralSettings and rejects anything else named in a stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using DrawingLib;
 
 
namespace lorlarel
{
    //struct to save the printset
    [Serializable]
    public struct PrintViewProjectdata
    {
        /// <summary>
        /// GeneralSettings keeps this struct and its siblings in public fields, so writes like
        /// projectdata.normType = 1 change the stored value in place; copying the struct into a
        /// local and editing that copy would not change the settings.
        /// </summary>
        public bool projectData { get; set; }
        public bool stairData { get; set; }
        public bool normCheck { get; set; }
        public int normType { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintViewFloorplan
    {
        /// <summary>
        /// GeneralSettings seeds this with 20, the same number the "1:20" entry of its scales list
        /// carries as scaleValue.
        /// </summary>
        public int scale { get; set; }
        public bool standardDimension { get; set; }
        public bool userDimension { get; set; }
        public bool stepLengths { get; set; }
        public bool beamLengths { get; set; }
        public bool showSteps { get; set; }
        public bool showBeams { get; set; }
        public bool showStepmounts { get; set; }
        public bool showPositionNumbers { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintViewSteps
    {
        /// <summary>
        /// The constructor sets single to false for both steps and beams, while scale gets 20 as in
        /// the floor plan.
        /// </summary>
        public bool single { get; set; }
        public int scale { get; set; }
        public bool standardDimension { get; set; }
        public bool userDimension { get; set; }
        public bool positionNumbers { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintViewBeams
    {
        /// <summary>
        /// The GeneralSettings default for orientation is 1, while PrintSet starts its own
        /// orientation at 0.
        /// </summary>
        public int orientation { get; set; }
        public bool single { get; set; }
        public int scale { get; set; }
        public bool standardDimension { get; set; }
        public bool stepDimension { get; set; }
        public bool userDimension { get; set; }
        public bool positionNumbers { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintViewStepmounts
    {
        public int scale { get; set; }
        public bool standardDimension { get; set; }
        public bool userDimension { get; set; }
        public bool positionNumbers { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintView3D
    {
        /// <summary>
        /// Two fields of this type exist in GeneralSettings (threeD and ThreeD); the constructor
        /// fills both with the same colours and materials but gives threeD a scale of 1 and ThreeD
        /// a scale of 20.
        /// </summary>
        public int scale { get; set; }
        public int renderMode { get; set; }
        public int colorMode { get; set; }
        public bool showSimplified { get; set; }
        public System.Drawing.Color colorSteps { get; set; }
        public System.Drawing.Color colorBeams { get; set; }
        public System.Drawing.Color colorStepMounts { get; set; }
        public System.Drawing.Color colorBackground { get; set; }
        /// <summary>
        /// ColorColumns and ColorConnecitonBeams are assigned by neither constructor block, so
        /// after construction they hold default(Color), which is Color.Empty.
        /// </summary>
        public System.Drawing.Color ColorColumns { get; set; }
        public System.Drawing.Color ColorConnecitonBeams { get; set; }
        /// <summary>
        /// Defaults are 0 for materialSteps and -1 for the other three material fields, in both
        /// threeD and ThreeD.
        /// </summary>
        public int materialSteps { get; set; }
        public int materialBeams { get; set; }
        public int materialStepMounts { get; set; }
        public int materialBackground { get; set; }
        public bool showSteps { get; set; }
        public bool showBeams { get; set; }
        public bool showStepMounts { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct PrintViewPartslist
    {
        /// <summary>
        /// The constructor starts sort at 1 and precision, length and cut at 0.
        /// </summary>
        public int sort { get; set; }
        public int precision { get; set; }
        public int length { get; set; }
        public int cut { get; set; }
    }
 
    //struct to save the printset
    [Serializable]
    public struct ExportView2DCAD
    {
        public bool floorplan { get; set; }
        public bool steps { get; set; }
        public bool stepmounts { get; set; }
        public bool beams { get; set; }
        public bool noBlocks { get; set; }
        public bool singleFiles { get; set; }
        public bool dimension { get; set; }
 
        /// <summary>
        /// shade is a plain field while the other members are auto-properties; BinaryFormatter
        /// stores both, because it saves fields and each auto-property is backed by a hidden field.
        /// </summary>
        public int shade;
    }
 
    //struct to save the printset
    [Serializable]
    public struct ExportView3DCAD
    {
        public bool simplified { get; set; }
    }
 
    //class to save the name and the lengthmeasure
    [Serializable]
    public class Scale
    {
        /// <summary>
        /// scaleName is the text label, such as "1:20", and scaleValue the number stored with it,
        /// 20 for that entry.
        /// </summary>
        public string scaleName { get; set; }
        /// <summary>
        /// In the seeded list the "auto" entry carries -1, the only negative value; every other
        /// entry stores the right-hand side of its ratio, 1 through 50.
        /// </summary>
        public double scaleValue { get; set; }
 
        /// <summary>
        /// Leaves scaleName null and scaleValue 0.
        /// </summary>
        public Scale() { }
 
        public Scale(string sName, double sValue)
        {
            this.scaleName = sName;
            this.scaleValue = sValue;
        }
    }
 
    //class to save the papers
    [Serializable]
    public class Paper
    {
        /// <summary>
        /// The seeded DIN entries give width and height in millimetres, for example 210 by 297 for
        /// A4.
        /// </summary>
        public string paperName { get; set; }
        public double paperWidth { get; set; }
        public double paperHeight { get; set; }
 
        /// <summary>
        /// A call written as new Paper() binds here, not to the optional-argument overload below,
        /// because C# prefers the candidate that needs no default arguments; the result has a null
        /// name and 0 by 0 size.
        /// </summary>
        public Paper() { }
 
        /// <summary>
        /// Builds a user paper from a count: new Paper(3) yields "Papier_3" at 500 by 1000, the
        /// same shape as the "Papier_1" entry GeneralSettings adds directly.
        /// </summary>
        public Paper(int userPapersCount = 0)
        {
            this.paperName = "Papier_" + userPapersCount.ToString();
            this.paperWidth = 500;
            this.paperHeight = 1000;
        }
 
        public Paper(string pName, double pWidth, double pHeight)
        {
            this.paperName = pName;
            this.paperWidth = pWidth;
            this.paperHeight = pHeight;
        }
    }
    //class to save the widths
    [Serializable]
    public class PenWidth
    {
        /// <summary>
        /// The name is a display label, while standardWidth and width start equal; GeneralSettings
        /// seeds both from the same PW field, so width can later be edited while standardWidth
        /// keeps the seeded value.
        /// </summary>
        public string penWidthName { get; set; }
        public double standardWidth { get; set; }
        public double width { get; set; }
 
        public PenWidth() { }
 
        public PenWidth(string _penWidthName, double _standardWidth, double _width)
        {
            this.penWidthName = _penWidthName;
            this.standardWidth = _standardWidth;
            this.width = _width;
        }
    }
 
    //class to save the distances
    [Serializable]
    public class DimLineDistance
    {
        /// <summary>
        /// Same name, standard value and current value layout as PenWidth, here for a distance.
        /// </summary>
        public string dimLineDistanceName { get; set; }
        public double standardDistance { get; set; }
        public double distance { get; set; }
 
        public DimLineDistance() { }
 
        public DimLineDistance(string _dimLineDistanceName, double _standardDistance, double _distance)
        {
            this.dimLineDistanceName = _dimLineDistanceName;
            this.standardDistance = _standardDistance;
            this.distance = _distance;
        }
    }
 
    //class to save the text heights
    [Serializable]
    public class TextHeight
    {
        /// <summary>
        /// GeneralSettings fills a list of these with identical standardHeight and height from its
        /// TH fields, labelled "1.3" through "7.0".
        /// </summary>
        public string textHeightName { get; set; }
        public double standardHeight { get; set; }
        public double height { get; set; }
 
        public TextHeight() { }
 
        public TextHeight(string _textHeightName, double _standardHeight, double _height)
        {
            this.textHeightName = _textHeightName;
            this.standardHeight = _standardHeight;
            this.height = _height;
        }
    }
 
    //class to save the company informations
    [Serializable]
    public class CompanyData
    {
        /// <summary>
        /// A bare new CompanyData() leaves every string null; the GeneralSettings constructor
        /// replaces each with "" so the settings start with no null company fields.
        /// </summary>
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string street { get; set; }
        public string zip { get; set; }
        public string city { get; set; }
        public string prefixPhone { get; set; }
        public string prefixFax { get; set; }
        public string phone { get; set; }
        public string fax { get; set; }
        public string mail { get; set; }
        public string web { get; set; }
 
        public CompanyData() { }
    }
 
    [Serializable]
    public class Logo
    {
        public bool use { get; set; }       //bool if the logo will be used
        public double scale { get; set; }   //scalefaktor of the logo
        public string path { get; set; }    //path to the logo
        /// <summary>
        /// The bitmap is itself serialized with the settings and is left null by the
        /// GeneralSettings defaults, which set only use, scale and path.
        /// </summary>
        public Bitmap bmp { get; set; }     //the logo
        public Logo() { }
    }
 
    //class to save the printing prameters
    [Serializable]
    public class PrintSet
    {
        //PrintMode
        public int orientation;
        /// <summary>
        /// PrintSet uses public fields rather than properties; both constructors start orientation,
        /// color and shade at 0.
        /// </summary>
        public int color;
        public int shade;
 
        //other
        public string name;             //name of the printset
        /// <summary>
        /// Both constructors set frame to 1.
        /// </summary>
        public int frame;               //the choosen frame to print
        public double scale;            //the choosen scale to print
        public string printerName;      //name of the printer to print
        public string paperName;        //name of the paper size to print
        /// <summary>
        /// Both constructors set all four margins to 10.
        /// </summary>
        public double leftMargin;       //the left already printable margin
        public double rightMargin;      //the right already printable margin
        public double bottomMargin;     //the bottom already printable margin
        public double topMargin;        //the top already printable margin
        /// <summary>
        /// Against the lists GeneralSettings seeds, paper index 0 is "DIN A4" and scale index 5 is
        /// "1:20", since that list runs auto, 1:1, 1:2, 1:5, 1:10, 1:20, 1:50.
        /// </summary>
        public int actualPaper_ix;      //the index of the actual paper to print
        public int actualScale_ix;      //the index of the actual scale to print
 
 
        /// <summary>
        /// new PrintSet() binds to this parameterless constructor and gets the name "Standard"; the
        /// overload below is chosen only when a count is passed, for example PrintSet(2) gives
        /// "Druckvorlage_2".
        /// </summary>
        public PrintSet()
        {
            this.orientation = 0;
            this.color = 0;
            this.shade = 0;
            this.frame = 1;
            this.name = "Standard";
            this.leftMargin = 10;       //the left already printable margin
            this.rightMargin = 10;      //the right already printable margin
            this.bottomMargin = 10;     //the bottom already printable margin
            this.topMargin = 10;        //the top already printable margin
            this.actualPaper_ix = 0;    //the index of the actual paper to print
            this.actualScale_ix = 5;    //the index of the actual scale to print
 
            // A fresh PrintDocument reports the system default printer in its PrinterSettings, so
            // each new PrintSet starts on whatever printer is the default at construction time; a
            // null name is stored as "".
            PrintDocument pDoc = new PrintDocument();
            string tmp_pName = pDoc.PrinterSettings.PrinterName;
 
            if (tmp_pName != null)
            {
                this.printerName = tmp_pName;
            }
            else
            {
                this.printerName = "";
            }
        }
 
        /// <summary>
        /// Differs from the parameterless constructor only in the name it builds from the count.
        /// </summary>
        public PrintSet(int userPrintSetsCount = 0)
        {
            this.orientation = 0;
            this.color = 0;
            this.shade = 0;
            this.frame = 1;
            this.name = "Druckvorlage_" + userPrintSetsCount.ToString();
            this.leftMargin = 10;       //the left already printable margin
            this.rightMargin = 10;      //the right already printable margin
            this.bottomMargin = 10;     //the bottom already printable margin
            this.topMargin = 10;        //the top already printable margin
            this.actualPaper_ix = 0;    //the index of the actual paper to print
            this.actualScale_ix = 5;    //the index of the actual scale to print
 
            PrintDocument pDoc = new PrintDocument();
            string tmp_pName = pDoc.PrinterSettings.PrinterName;
            if (tmp_pName != null)
            {
                this.printerName = tmp_pName;
            }
            else
            {
                this.printerName = "";
            }
        }
    }
 
    //class to wrap all necessery generalSettings
    [Serializable]
    public class GeneralSettings
    {
        //color of steps areas
        public System.Drawing.Color colorLandings;
        /// <summary>
        /// Display colours for the drawing areas; all are set in the constructor, one of them from
        /// raw ARGB components rather than a named colour.
        /// </summary>
        public System.Drawing.Color colorCeilings;
        public System.Drawing.Color colorCeilingsLikeLandings;
        public System.Drawing.Color colorRectangleSteps;
        public System.Drawing.Color colorBalancedSteps;
        public System.Drawing.Color colorCornerSteps;
        public System.Drawing.Color colorArrowsBalancing;
        public System.Drawing.Color colorArrowsLandings;
        public System.Drawing.Color colorBackground;
        public System.Drawing.Color colorColumns;
        public System.Drawing.Color colorConnectionBeams;
 
        //lists of settings
        public List<PrintSet> printSets = new List<PrintSet>();     //collection of printsets
        /// <summary>
        /// Field initializers run before the constructor body, so these lists already exist when
        /// the body adds the default papers, scales, pens, text heights and layers.
        /// </summary>
        public List<Paper> papers = new List<Paper>();              //collection of papers
        public List<Scale> scales = new List<Scale>();              //collection of scales for printing
        /// <summary>
        /// tcLayer comes from DrawingLib; because this list is a serialized field, its type is also
        /// admitted by GeneralSettingsBinder.
        /// </summary>
        public List<DrawingLib.tcLayer> layers = new List<DrawingLib.tcLayer>();                                     //collection with cad layer information
        public List<PenWidth> penWidths = new List<PenWidth>();     //collection of penWidths
        public List<TextHeight> textHeights = new List<TextHeight>();//collection of textheights
        //indices
        public int actualPrintSet_ix;       //actual set's index of settings collection
 
        //Structs to save the printing settings
        public PrintViewProjectdata projectdata;
        /// <summary>
        /// These struct fields need no initializer; each starts zeroed, and the constructor then
        /// sets the members it cares about.
        /// </summary>
        public PrintViewFloorplan floorplan;
        public PrintViewSteps steps;
        public PrintViewBeams beams;
        public PrintViewStepmounts stepmounts;
        public PrintView3D threeD;
        /// <summary>
        /// ThreeD differs from threeD only by letter case, so edits must pick the intended field;
        /// the constructor treats threeD as the 2D view and ThreeD as the 3D view.
        /// </summary>
        public PrintView3D ThreeD;
        public PrintViewPartslist partslist;
        public ExportView2DCAD CAD2D;
        public ExportView3DCAD CAD3D;
 
 
        /// <summary>
        /// Created inline so the constructor can assign members directly without null checks.
        /// </summary>
        public CompanyData companyData = new CompanyData();
        public Logo logo = new Logo();
        public string language;
 
        /// <summary>
        /// Seed values that the constructor copies into penWidths, textHeights and the layer
        /// widths; since double is a value type, changing a PW or TH field afterwards does not
        /// change entries already created from it.
        /// </summary>
        public double PW18 = 0.18;
        public double PW25 = 0.25;
        public double PW35 = 0.35;
        public double PW50 = 0.50;
        public double PW70 = 0.70;
        public double TH13 = 1.3;
        public double TH18 = 1.8;
        public double TH20 = 2.0;
        public double TH25 = 2.5;
        public double TH35 = 3.5;
        public double TH50 = 5.0;
        public double TH70 = 7.0;
        /// <summary>
        /// Distance values from 5 to 22, kept as serialized fields alongside the pen and text
        /// values.
        /// </summary>
        public double D0 = 5.0;
        public double D1 = 7.0;
        public double D2 = 12.0;
        public double D3 = 17.0;
        public double D4 = 22.0;
 
        /// <summary>
        /// Builds a complete default state in a fixed order: colours, one print set, the view and
        /// export structs, papers, scales, pen widths, text heights, layers, company data, logo and
        /// language. The layer and pen calls can read PW and TH because those field initializers
        /// have already run.
        /// </summary>
        public GeneralSettings()
        {
            //init colors
            this.colorLandings = System.Drawing.Color.LightBlue;
            this.colorCeilings = System.Drawing.Color.LightGray;
            this.colorCeilingsLikeLandings = System.Drawing.Color.Plum;
            this.colorRectangleSteps = System.Drawing.Color.LightYellow;
            this.colorBalancedSteps = System.Drawing.Color.LightSalmon;
            // Opaque colour with full red and half green and blue, given as ARGB components.
            this.colorCornerSteps = System.Drawing.Color.FromArgb(255, 255, 128, 128);
            this.colorArrowsBalancing = System.Drawing.Color.Red;
            this.colorArrowsLandings = System.Drawing.Color.Blue;
            this.colorBackground = System.Drawing.Color.White;
            this.colorColumns = System.Drawing.Color.LightSteelBlue;
            this.colorConnectionBeams = System.Drawing.Color.LightSteelBlue;
 
            this.actualPrintSet_ix = 0;
            // Exactly one print set is added, so the starting actualPrintSet_ix of 0 points at a
            // real entry; this also queries the default printer through PrintSet.
            this.printSets.Add(new PrintSet());
 
            //init printing structs
            this.projectdata.projectData = true;
            this.projectdata.stairData = true;
            this.projectdata.normCheck = true;
            this.projectdata.normType = 1;
            this.beams.orientation = 1;
            this.beams.positionNumbers = true;
            this.beams.scale = 20;
            this.beams.single = false;
            this.beams.standardDimension = true;
            this.beams.stepDimension = true;
            this.beams.userDimension = true;
            this.floorplan.scale = 20;
            this.floorplan.standardDimension = true;
            this.floorplan.userDimension = true;
            this.floorplan.stepLengths = false;
            this.floorplan.beamLengths = false;
            this.floorplan.showSteps = true;
            this.floorplan.showBeams = true;
            this.floorplan.showStepmounts = false;
            this.floorplan.showPositionNumbers = true;
            this.steps.positionNumbers = true;
            this.steps.scale = 20;
            this.steps.single = false;
            this.steps.standardDimension = true;
            this.steps.userDimension = true;
            this.stepmounts.positionNumbers = true;
            this.stepmounts.scale = 20;
            this.stepmounts.standardDimension = true;
            this.stepmounts.userDimension = true;
            //2D
            this.threeD.scale = 1;
            this.threeD.renderMode = 0;
            this.threeD.colorMode = 0;
            this.threeD.showSimplified = false;
            this.threeD.colorSteps = System.Drawing.Color.LightSalmon;
            this.threeD.colorBeams = System.Drawing.Color.LightSteelBlue;
            this.threeD.colorStepMounts = System.Drawing.Color.LightGreen;
            this.threeD.colorBackground = System.Drawing.Color.Gray;
            this.threeD.materialSteps = 0;
            // Beams, step mounts and background start at -1 while steps start at 0, both here and
            // in ThreeD.
            this.threeD.materialBeams = -1;
            this.threeD.materialStepMounts = -1;
            this.threeD.materialBackground = -1;
            this.threeD.showSteps = true;
            this.threeD.showBeams = true;
            this.threeD.showStepMounts = true;
            //3D
            this.ThreeD.scale = 20;
            this.ThreeD.renderMode = 0;
            this.ThreeD.colorMode = 0;
            this.ThreeD.showSimplified = false;
            this.ThreeD.colorSteps = System.Drawing.Color.LightSalmon;
            this.ThreeD.colorBeams = System.Drawing.Color.LightSteelBlue;
            this.ThreeD.colorStepMounts = System.Drawing.Color.LightGreen;
            this.ThreeD.colorBackground = System.Drawing.Color.Gray;
            this.ThreeD.materialSteps = 0;
            this.ThreeD.materialBeams = -1;
            this.ThreeD.materialStepMounts = -1;
            this.ThreeD.materialBackground = -1;
            this.ThreeD.showSteps = true;
            this.ThreeD.showBeams = true;
            this.ThreeD.showStepMounts = true;
            this.partslist.sort = 1;
            this.partslist.precision = 0;
            this.partslist.length = 0;
            this.partslist.cut = 0;
            //2D
            this.CAD2D.floorplan = true;
            this.CAD2D.steps = true;
            this.CAD2D.stepmounts = true;
            this.CAD2D.beams = true;
            this.CAD2D.noBlocks = false;
            this.CAD2D.singleFiles = false;
            this.CAD2D.dimension = true;
            // Assigned directly because shade is a field, not a property, of ExportView2DCAD.
            this.CAD2D.shade = 0;
 
            //3D
            this.CAD3D.simplified = false;
 
            //init prints
            this.papers.Add(new Paper("DIN A4", 210, 297));
            this.papers.Add(new Paper("DIN A3", 297, 420));
            this.papers.Add(new Paper("DIN A2", 420, 594));
            this.papers.Add(new Paper("DIN A1", 594, 840));
            this.papers.Add(new Paper("DIN A0", 840, 1188));
            this.papers.Add(new Paper("Papier_1", 500, 1000));
 
            // Index 5 here is "1:20", matching PrintSet.actualScale_ix = 5 and the scale 20 given
            // to the floor plan, steps, beams, step mounts and ThreeD.
            this.scales.Add(new Scale("auto", -1));
            this.scales.Add(new Scale("1:1", 1));
            this.scales.Add(new Scale("1:2", 2));
            this.scales.Add(new Scale("1:5", 5));
            this.scales.Add(new Scale("1:10", 10));
            this.scales.Add(new Scale("1:20", 20));
            this.scales.Add(new Scale("1:50", 50));
 
            //init penWidth
            this.penWidths.Add(new PenWidth("0.18", this.PW18, PW18));
            this.penWidths.Add(new PenWidth("0.25", this.PW25, PW25));
            this.penWidths.Add(new PenWidth("0.35", this.PW35, PW35));
            this.penWidths.Add(new PenWidth("0.5", this.PW50, PW50));
            this.penWidths.Add(new PenWidth("0.7", this.PW70, PW70));
 
            //init TextHeight
            this.textHeights.Add(new TextHeight("1.3", this.TH13, TH13));
            this.textHeights.Add(new TextHeight("1.8", this.TH18, TH18));
            this.textHeights.Add(new TextHeight("2.0", this.TH20, TH20));
            this.textHeights.Add(new TextHeight("2.5", this.TH25, TH25));
            this.textHeights.Add(new TextHeight("3.5", this.TH35, TH35));
            this.textHeights.Add(new TextHeight("5.0", this.TH50, TH50));
            this.textHeights.Add(new TextHeight("7.0", this.TH70, TH70));
           
            //init layers
            this.layers.Add(new tcLayer("0", "0", "0", Color.Black, Color.LightGray, 0, true));
            this.layers.Add(new tcLayer("Papier", "paper", "paper", Color.Black, System.Drawing.Color.LightGray, this.PW35, true));
            this.layers.Add(new tcLayer("Rahmen und Schriftfeld", "frame", "frame", System.Drawing.Color.Black, System.Drawing.Color.LightGray, this.PW35, true));
            this.layers.Add(new tcLayer("Projektdaten", "projectdata", "projectdata", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
            this.layers.Add(new tcLayer("Grundriss Bemassung", "floorplan_dimensions", "floorplan_dimensions", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Grundriss Umriss", "floorplan_shape", "floorplan_shape", System.Drawing.Color.Black, System.Drawing.Color.LightYellow, this.PW35, true));
            this.layers.Add(new tcLayer("Grundriss Holme", "floorplan_beams", "floorplan_beams", System.Drawing.Color.Blue, System.Drawing.Color.LightBlue, this.PW25, true));
            this.layers.Add(new tcLayer("Grundriss Stufenauflagen", "floorplan_stepmounts", "floorplan_stepmounts", System.Drawing.Color.Green, System.Drawing.Color.LightGreen, this.PW25, true));
            this.layers.Add(new tcLayer("Grundriss Lauflinie", "floorplan_walkingline", "floorplan_walkingline", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Gundriss Positionsnummern", "floorplan_positionnumbers", "floorplan_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Stufen Kontur", "steps_contur", "steps_contur", System.Drawing.Color.Blue, System.Drawing.Color.LightBlue,this.PW50, true));
            this.layers.Add(new tcLayer("Stufen Bemassung", "steps_dimensions", "steps_dimensions", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
            this.layers.Add(new tcLayer("Stufen Positionsnummern", "steps_positionnumbers", "steps_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Stufenauflagen Kontur", "stepmounts_contur", "stepmounts_contur", System.Drawing.Color.Blue, System.Drawing.Color.LightBlue, this.PW50, true));
            this.layers.Add(new tcLayer("Stufenauflagen Bemassung", "stepmounts_dimensions", "stepmounts_dimensions", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
            this.layers.Add(new tcLayer("Stufenauflagen Positionsnummern", "stepmounts_positionnumbers", "stepmounts_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Holme Kontur", "beams_contur", "beams_contur", System.Drawing.Color.Blue, System.Drawing.Color.LightBlue, this.PW50, true));
            this.layers.Add(new tcLayer("Holme Stufen", "beams_steps", "beams_steps", System.Drawing.Color.Green, System.Drawing.Color.LightGreen, this.PW35, true));
            this.layers.Add(new tcLayer("Holme Stufenauflagen", "beams_stepmounts", "beams_stepmounts", System.Drawing.Color.Red, System.Drawing.Color.Salmon, this.PW35, true));
            this.layers.Add(new tcLayer("Holme Bemassung", "beams_dimensions", "beams_dimensions", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
            this.layers.Add(new tcLayer("Holme Positionsnummern", "beams_positionnumbers", "beams_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Stückliste", "partslist", "partslist", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Stufen 3D", "steps_3D", "steps_3D", System.Drawing.Color.Red, System.Drawing.Color.Red, this.PW25, true));
            this.layers.Add(new tcLayer("Podeste 3D", "landings_3D", "landings_3D", System.Drawing.Color.Green, System.Drawing.Color.Green, this.PW25, true));
            this.layers.Add(new tcLayer("Geschossdecken 3D", "ceilings_3D", "ceilings_3D", System.Drawing.Color.Gray, System.Drawing.Color.Gray, this.PW25, true));
            this.layers.Add(new tcLayer("Geschosspodeste 3D", "ceilingslikelandings_3D", "ceilingslikelandings_3D", System.Drawing.Color.Cyan, System.Drawing.Color.Cyan, this.PW25, true));
            this.layers.Add(new tcLayer("Holme 3D", "beams_3D", "beams_3D", System.Drawing.Color.Blue, System.Drawing.Color.Blue, this.PW25, true));
            this.layers.Add(new tcLayer("Stufenauflagen 3D", "stepmounts_3D", "stepmounts_3D", System.Drawing.Color.Magenta, System.Drawing.Color.Magenta, this.PW25, true));
            // The connection beam and column layers share one first string per group of three, and
            // differ only in the later strings, colours and widths.
            this.layers.Add(new tcLayer("Connection Beams", "connectionbeam_contur", "connectionbeam_contur", System.Drawing.Color.Blue, System.Drawing.Color.LightBlue, this.PW50, true));
            this.layers.Add(new tcLayer("Connection Beams", "connectionbeam_positionnumbers", "connectionbeam_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Connection Beams", "connectionbeam_dimensions", "connectionbeam_dimension", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
            this.layers.Add(new tcLayer("Columns", "columns_contur", "columns_contur", System.Drawing.Color.Black, System.Drawing.Color.LightBlue, this.PW50, true));
            this.layers.Add(new tcLayer("Columns", "columns_positionnumbers", "columns_positionnumbers", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW25, true));
            this.layers.Add(new tcLayer("Columns", "columns_dimensions", "columns_dimensions", System.Drawing.Color.Black, System.Drawing.Color.Black, this.PW18, true));
 
            //intit companyDatas
            this.companyData.name1 = "";
            this.companyData.name2 = "";
            this.companyData.street = "";
            this.companyData.zip = "";
            this.companyData.city = "";
            this.companyData.prefixPhone = "";
            this.companyData.prefixFax = "";
            this.companyData.phone = "";
            this.companyData.fax = "";
            this.companyData.mail = "";
            this.companyData.web = "";
 
            //initLogo
            this.logo.use = false;
            // The logo starts unused at scale 1 with an empty path and no bitmap.
            this.logo.scale = 1;
            this.logo.path = "";
 
            //init language
            this.language = "de-DE";
        }//GeneralSettings
 
        /// <summary>
        /// Returns a deep copy: every reachable list, struct, Color and Bitmap is written out and
        /// rebuilt, so the copy shares no references with the original. The first new
        /// GeneralSettings() runs the full constructor, including a default-printer query, before
        /// being replaced by the deserialized result, and the as cast yields null if the stream
        /// does not produce a GeneralSettings.
        /// </summary>
        public GeneralSettings Clone()
        {
            GeneralSettings tmp_generalSettings = new GeneralSettings();
            using (var ms = new MemoryStream())
            {
                // This formatter is given no Binder, so GeneralSettingsBinder does not filter this
                // round trip.
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, this);
                // Rewinds to the start; after Serialize the position is at the end, and
                // Deserialize would find no data there and throw.
                ms.Position = 0;
                tmp_generalSettings = bf.Deserialize(ms) as GeneralSettings;
            }
            return tmp_generalSettings;
        }
    }//GeneralSettings Class

    /// <summary>
    /// Lets the settings file be read back only as the types a GeneralSettings is made of (its
    /// fields, theirs and so on); any other type in the file stops the reading.
    /// </summary>
    public class GeneralSettingsBinder : SerializationBinder
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards by BindToType.
        /// </summary>
        static readonly HashSet<Type> settingsTypes = new HashSet<Type>();

        /// <summary>
        /// Seeds the allowed set from GeneralSettings alone; everything else is reached through
        /// AddType's recursion.
        /// </summary>
        static GeneralSettingsBinder() { AddType(typeof(GeneralSettings)); }

        /// <summary>
        /// The early return on null or an already-present type ends the recursion and keeps
        /// self-referencing or cyclic type graphs from looping. For arrays the element type is
        /// added, for generic types each argument, so List&lt;PrintSet&gt; adds both the list type
        /// and PrintSet. The base-type loop with DeclaredOnly is needed because GetFields does not
        /// return private fields of base classes; walking each level collects them all, including
        /// the hidden backing fields of auto-properties, so the structs' property types are
        /// reached. Fields marked NonSerialized are skipped, since the formatter never writes them.
        /// </summary>
        static void AddType(Type type)
        {
            if (type == null || !settingsTypes.Add(type)) return;
            AddType(type.GetElementType());
            foreach (Type argument in type.GetGenericArguments()) AddType(argument);
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized) AddType(field.FieldType);
        }

        /// <summary>
        /// Type.GetType returns null for a name it cannot load, which is handled the same as a type
        /// outside the set: a SerializationException naming the type stops deserialization.
        /// Matching is by exact Type, so a closed generic such as List&lt;string&gt; is accepted
        /// only if some serializable field reaches that exact type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !settingsTypes.Contains(type)) throw new SerializationException("not a settings type: " + typeName);
            return type;
        }
    }
}//namespace
