using System;
using System.Collections.Generic;
using DrawingLib;

namespace StairLib
{
    /// <summary>
    /// A project: its stairs (the current one in stair), the project data and the editing time.
    /// </summary>
    [Serializable]
    public class Project
    {
        // program version the project was made with
        public string version = "";
        public List<Stair> stairs = new List<Stair>();
        public Stair stair;
        public ProjectData projectData = new ProjectData();
        public TimeSpan TotalEditingTime;
        public int workflowStep_done;
    }

    [Serializable]
    public class ProjectData
    {
        public string projectname = "";
        public string street = "";
        public string zip = "";
        public string city = "";
        public string number = "";
        public string person = "";
        public DateTime date = DateTime.Today;

        public ProjectData Clone() { return (ProjectData)MemberwiseClone(); }
    }

    [Serializable]
    public class StairData
    {
        public string stairName = "";
        // the centre of the first segment's start edge; z is the lower floor
        public tcPoint startPoint = new tcPoint(0, 0, 0);
    }

    /// <summary>
    /// One stair: the user's input (data, dimensions, shape, profiles, parts options) and what
    /// Main computes from it (sections; the parts' drawings and volume data).
    /// </summary>
    [Serializable]
    public class Stair
    {
        public enum balancingTypes { firstLast, backToCorner, halfTurn, equal }

        public StairData data = new StairData();
        public Dimensions dimensions = new Dimensions();
        public Shape shape = new Shape();
        public Sections sections = new Sections();
        // one beam profile per construction type, and its shift
        public Main.profile[] profileBeams = new Main.profile[4];
        public double[] profileBeamsShift = new double[4];
        public Main.profile profileStepmounts = new Main.profile();
        // per flight; a missing entry is a plain sheet
        public List<Main.profile> profileSteps = new List<Main.profile>();
        public Parts stepmounts = new Parts();
        public Parts beams = new Parts();
        public Parts stringers = new Parts();
        public List<Column> columns = new List<Column>();
        public List<ConnectionBeam> connectionBeams = new List<ConnectionBeam>();
        public PrintSettings3D printSettings3D = new PrintSettings3D();
        public VolumeLib.VolumeData volumeData = new VolumeLib.VolumeData();
        public bool singleStringersPrint;
        public bool singleStringersExport;
        // the stringers unfolded in the print and export views; how deep the columns reach below the lower floor (mm)
        public bool unfoldedStringersPrint;
        public bool unfoldedStringersExport;
        public double columnFoundation;
        // values given to single steps (Main.reservedSegSteps), by label
        public Dictionary<string, double> stepValues = new Dictionary<string, double>();

        public Column GetColumn(int id) { return columns.Find(c => c.ID == id); }

        public ConnectionBeam GetConnectionBeam(int id) { return connectionBeams.Find(c => c.ID == id); }
    }

    [Serializable]
    public class Dimensions
    {
        // storey height, stair width, overlap of a tread over the one below, step thickness
        public double gh = 2800;
        public double width = 1000;
        public double ol = 30;
        public double st = 40;
        // 0: the last step is st thick
        public double lastThickness;
        public double lastStepGoing;
        public int lastStepGoingType;
        public int rises_count;
        // steps_auto: the rise count follows the stride rule; criteria 0: the best stride, else equal goings
        public bool steps_auto = true;
        public int criteria;
        // a tread at the lower floor level / at the upper floor level
        public bool first_steps_on_FF;
        public bool last_steps_on_FF = true;
        // per flight: the step count the user set, -1 automatic
        public List<int> flightSteps = new List<int>();
        // construction type 0-3: beams open, beams closed, stringers open, stringers closed
        public int con_ix;
        public Construction[] construction = { new Construction(), new Construction(), new Construction(), new Construction() };
        public int stringerCriteria;
        public bool stepmounts_use;
        public bool stepmounts_parallel;
        public bool stepmounts_drillings;
        public bool stepmounts_perpendicular;
        public bool stepmounts_fitted;
    }

    [Serializable]
    public class Construction
    {
        public int btmTread_ix;
        public int topTread_ix;
        public bool[] auto = { true, true, true, true };
    }

    [Serializable]
    public class Shape
    {
        // the plan direction of the first segment, radians from +x counter-clockwise
        public double initialDirection;
        public List<Segment> segments = new List<Segment>();
    }

    /// <summary>
    /// A plan segment: the input, then its geometry as Main computes it (mm, plan, the stair's position).
    /// </summary>
    [Serializable]
    public class Segment
    {
        // 0 straight, 1 turning by a quarter (turn 1 left, -1 right)
        public int type;
        public int turn;
        // 0 none, 1 landing, 2 landing one rise above the landing before it, 3 ceiling, 4 ceiling like a landing
        public int landingType;
        // winders fanning over the whole segment to a side exit
        public bool arrow;
        // outer lengths of the legs before and after the turn (straight: l1 the length); a landing's legs are at least the width
        public double l1;
        public double l2;
        public int balancingMode = (int)Stair.balancingTypes.backToCorner;
        public int equalStep = -1;
        public int stepsBeforeCorner = 3;
        public int stepsAfterCorner = 3;
        // turn of the corner step's front edge, degrees
        public double rotation;
        public Main.cornerTypes outerCorner = Main.cornerTypes.cornerStepRectangle;
        public Main.cornerTypes innerCorner = Main.cornerTypes.cornerStepRectangle;
        public Main.cornerConnectionTypes[] leftConnections = new Main.cornerConnectionTypes[7];
        public Main.cornerConnectionTypes[] rightConnections = new Main.cornerConnectionTypes[7];
        public bool extension1;
        public bool extension2;
        // other dimensions by label, and their automatic flags
        public Dictionary<string, double> values = new Dictionary<string, double>();
        public Dictionary<string, bool> autos = new Dictionary<string, bool>();

        // computed: closed outline; left and right sides and walking line from the start edge to the end edge
        public List<tcPoint> outline = new List<tcPoint>();
        public List<tcPoint> left = new List<tcPoint>();
        public List<tcPoint> right = new List<tcPoint>();
        public List<tcPoint> walk = new List<tcPoint>();
        // centres of the start and end edges and the directions there (radians)
        public tcPoint start = new tcPoint();
        public tcPoint end = new tcPoint();
        public double startDir;
        public double endDir;
        // the flight it belongs to, -1 for landings and ceilings
        public int flight = -1;
    }

    /// <summary>
    /// The computed stair: rises, flights, every step in walking order, the walking line.
    /// </summary>
    [Serializable]
    public class Sections
    {
        public int rises;
        public double rise;
        public List<Solution> allSolutions = new List<Solution>();
        public List<Flight> flights = new List<Flight>();
        public List<Step> steps = new List<Step>();
        public List<tcPoint> walkingLine = new List<tcPoint>();
    }

    [Serializable]
    public class Solution
    {
        public int n_rises;
        public List<int> stepsInFlight = new List<int>();
        public List<double> goingsInFlight = new List<double>();
        // going: mean going; stride 2 rise + going; rest: stride - 630
        public double rise;
        public double going;
        public double stride;
        public double rest;
    }

    [Serializable]
    public class Flight
    {
        public int firstSeg;
        public int lastSeg;
        public int steps;
        public bool auto = true;
        // index of its first step in Sections.steps and the level of that step
        public int firstStep;
        public int level;
        // length of its walking line
        public double length;
        public double rise;
        public double going;
        public double stride;
        public double qote;
        public double pitch;
        public double secure;
        public double comfort;
        public List<tcPoint> left = new List<tcPoint>();
        public List<tcPoint> right = new List<tcPoint>();
        public List<tcPoint> walk = new List<tcPoint>();
    }

    [Serializable]
    public class Step
    {
        public enum kinds { rectangular, balanced, corner, landing, ceiling, ceilingLanding }

        public kinds kind;
        public int flight = -1;
        public int seg;
        // z = start z + level * rise: the top of the tread
        public int level;
        public double z;
        public double going;
        public double thickness;
        // counter-clockwise from the front right corner; the front edge lies ol over the step below
        public List<tcPoint> outline = new List<tcPoint>();
        public tcPoint frontLeft;
        public tcPoint frontRight;
        public tcPoint backLeft;
        public tcPoint backRight;
        // the front edge on the walking line
        public tcPoint walkFront;
    }

    /// <summary>
    /// A group of parts of the stair (beams, stringers, step mounts) and their drawing.
    /// </summary>
    [Serializable]
    public class Parts
    {
        public Drawing d = new Drawing();
    }

    [Serializable]
    public class PrintSettings3D
    {
        public bool newView = true;
        public tcPoint viewportCenter = new tcPoint(0, 0, 0);
        public tcMatrix viewportDir = new tcMatrix();
        public double viewportSize = 5000;
    }

    [Serializable]
    public class ConnectionBeam
    {
        public static int fixTo_Stair = 1;
        public static int fixTo_Landing = 2;
        // the next free ID; Main raises it past the IDs of a project it loads
        public static int nextID = 1;

        public int ID;
        public Main.profile Profile;
        // the step it holds, or -1
        public int stepNo;
        // fixTo_Stair, fixTo_Landing, or -1: fixed to the step
        public int fixTo;
        public int Segment;

        public ConnectionBeam(Main.profile profile, int stepNo, int fixTo)
        {
            ID = nextID++;
            Profile = profile;
            this.stepNo = stepNo;
            this.fixTo = fixTo;
        }
    }

    public enum PositionType { ColumnAndreaAndFinalLanding, FinalLanding, CornerAndreaTop, CornerAndreaBottom, InitialLanding }

    [Serializable]
    public class Column
    {
        public static int nextID = 1;

        public int ID;
        public Main.profile Profile;
        public PositionType Position;

        public Column(Main.profile profile, PositionType position)
        {
            ID = nextID++;
            Profile = profile;
            Position = position;
        }
    }

    public static class StairSupport
    {
        // the construction types (Stair.dimensions.con_ix) the supports belong to
        public enum types { Wooden = 1, Concrete = 2, Metallic = 3 }
    }
}
