/*
 * Keeps one Project in memory and is the path by which the interface changes it. Each setter edits
 * the current stair or a given one, recalculates it with Calc, and records a serialized snapshot
 * of the whole project on a bounded undo stack. Undo, redo and file opening all replace the
 * project with a deserialized copy and recalculate every stair, so computed data is rebuilt rather
 * than read back. Messages live in two parallel lists, and Validate checks typed values against
 * fixed ranges. NewProject or FileOpen has to run first, since project is null until one of them
 * sets it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using DrawingLib;
using VolumeLib;

namespace StairLib
{
    /// <summary>
    /// The program's model and calculator of staircases: the project and its stairs, files,
    /// undo/redo, messages and input checks (this file); the geometry (Main.Geometry.cs); the parts (Main.Parts.cs).
    /// Every change made through Main recalculates its stair and is one step on the undo stack.
    /// </summary>
    public partial class Main
    {
        /// <summary>
        /// A catalogue profile as the stair keeps it. It is serialized with the project, so every
        /// field here is part of each undo state and saved file.
        /// </summary>
        [Serializable]
        public class profile
        {
            public string name;
            public string nameDSTV;
            public string material;
            /// <summary>
            /// The shape's dimension values in catalogue order. DefaultProfile fills them from its
            /// trailing arguments, so the default beam gets 60, 40 and 3.
            /// </summary>
            public List<double> doubles = new List<double>();
            public List<int> integers = new List<int>();
            public List<string> strings = new List<string>();
            public profileTypes type;
            public double weight;
            public double rho;
            public double width;
            public double height;
            public Image picture;
            // degrees
            public int rotation;
            public bool mirrored;
        }

        public enum cornerTypes { cornerStepTriangle, cornerStepRectangle, cornerStepArc }

        // 0: no connection
        public enum cornerConnectionTypes { type1 = 1, type2, type3 }

        public const string labelWidth = "width";
        public const string labelWidth2 = "width2";
        public const string labelString = "string";
        public const string labelStringSurface1 = "stringSurface1";
        public const string labelStringSurface2 = "stringSurface2";
        public const string labelCuvette = "cuvette";
        public const string labelCuvette2 = "cuvette2";
        public const string labelLastStepGoing = "lastStepGoing";
        public const string labelDistanceConcreteLeft = "concreteLeft";
        public const string labelDistanceConcreteLeft2 = "concreteLeft2";
        public const string labelDistanceConcreteRight = "concreteRight";
        public const string labelDistanceConcreteRight2 = "concreteRight2";
        public const string labelDistanceConcrete0 = "concrete0";
        public const string labelRotation = "rotation";
        public const string labelExtension1 = "extension1";
        public const string labelExtension2 = "extension2";
        public const string labelPositive = "+";
        public const string labelNegative = "-";
        public const int firstSeg = 0;
        // the segment index that addresses the single steps (the label is the step number)
        public const int reservedSegSteps = -2;

        // the rise limits of CheckMinAndMaxRises, mm
        public const double minRise = 120;
        public const double maxRise = 250;

        public Project project;
        /// <summary>
        /// The index of project.stair in project.stairs, or -1 when there is none.
        /// SetActualStairIndex and Restore keep the two in step.
        /// </summary>
        public int actualStairIndex = -1;
        // the undo stack: serialized copies of the project, the current one at undo_ix
        public List<byte[]> project_clone = new List<byte[]>();
        private int undo_ix = -1;
        /// <summary>
        /// At most this many states are kept, so at most 99 steps can be undone; the oldest state
        /// is dropped first.
        /// </summary>
        private const int undoMax = 100;
        /// <summary>
        /// Message texts, with each brush's text form at the same index in messageColors.
        /// </summary>
        private List<string> messages = new List<string>();
        private List<string> messageColors = new List<string>();

        #region project and stairs
        public void NewProject(string version)
        {
            project = new Project { version = version };
            // AddStair needs project to exist. ResetStack then makes the new project's state the
            // stack's only entry, so the first stair is not an undoable step.
            AddStair();
            ResetStack();
        }

        public void NewStair()
        {
            AddStair();
            Changed();
        }

        private void AddStair()
        {
            Stair s = new Stair();
            Stair last = project.stairs.LastOrDefault();
            // A later stair starts straight above the last one, one storey height higher, and
            // takes over that height. The first stair keeps the defaults of Stair.
            if (last != null)
            {
                // the next storey: on top of the last stair
                s.data.startPoint = new tcPoint(last.data.startPoint.x, last.data.startPoint.y, last.data.startPoint.z + last.dimensions.gh);
                s.dimensions.gh = last.dimensions.gh;
            }
            // With stairs named "Treppe 1" and "Treppe 2", the new one becomes "Treppe 3".
            s.data.stairName = FreeName("Treppe ");
            // Each construction type slot gets its own profile object: slots 0 and 1 get the same
            // tube, slots 2 and 3 the same flat.
            s.profileBeams[0] = DefaultProfile("RRO60X40X3", profileTypes.T, 40, 60, 0, 60, 40, 3);
            s.profileBeams[1] = DefaultProfile("RRO60X40X3", profileTypes.T, 40, 60, 0, 60, 40, 3);
            s.profileBeams[2] = DefaultProfile("BL15", profileTypes.L60NEG, 15, 0, 0, 15);
            s.profileBeams[3] = DefaultProfile("BL15", profileTypes.L60NEG, 15, 0, 0, 15);
            s.profileStepmounts = DefaultProfile("FL40X6", profileTypes.LP_IPE, 40, 6, 90, 40, 6);
            project.stairs.Add(s);
            SetActualStairIndex(project.stairs.Count - 1);
            // The new stair is computed here even where no Changed follows, as in NewProject.
            Calc(s);
        }

        // the catalogue's profiles of the default project (MainWindow.CreateNewProject sets them from the catalogue)
        private static profile DefaultProfile(string nameDSTV, profileTypes type, double width, double height, int rotation, params double[] doubles)
        {
            return new profile { name = nameDSTV, nameDSTV = nameDSTV, type = type, width = width, height = height, rotation = rotation, doubles = doubles.ToList(), material = "S235JR", rho = 7.85 };
        }

        private string FreeName(string stem)
        {
            // Counts up from 1 until stem plus number is unused, so gaps are filled: after
            // removing "Treppe 1" from "Treppe 1" and "Treppe 2", the next name is "Treppe 1"
            // again.
            int i = 1;
            while (project.stairs.Any(s => s.data.stairName == stem + i)) i++;
            return stem + i;
        }

        public void CopyStair()
        {
            // A serialize/deserialize round trip gives a deep copy, so the copy shares no lists,
            // profiles or segments with its source.
            Stair s = (Stair)Deserialize(Serialize(project.stair));
            // The stem is the source name plus a space, so copying "Treppe 1" gives "Treppe 1 1".
            s.data.stairName = FreeName(project.stair.data.stairName + " ");
            s.data.startPoint.z += s.dimensions.gh;
            project.stairs.Add(s);
            // Changed recalculates project.stair, so the copy has to be made current first.
            SetActualStairIndex(project.stairs.Count - 1);
            Changed();
        }

        public void RemoveActualStair()
        {
            if (project.stair == null) return;
            project.stairs.Remove(project.stair);
            // The same index stays selected unless it ran past the end. Removing index 2 of three
            // stairs selects index 1; removing the only stair gives -1 and a null current stair.
            SetActualStairIndex(Math.Min(actualStairIndex, project.stairs.Count - 1));
            // the last stair: the new stair that takes its place belongs to the same step
            if (project.stairs.Count > 0) Changed();
        }

        public void SetActualStairIndex(int i)
        {
            // An out-of-range index is ignored and leaves the selection as it was; -1 clears it.
            if (i < -1 || i >= project.stairs.Count) return;
            actualStairIndex = i;
            project.stair = i < 0 ? null : project.stairs[i];
        }

        public void ChangeToAnotherStair(string stairName)
        {
            int i = project.stairs.FindIndex(s => s.data.stairName == stairName);
            if (i >= 0) SetActualStairIndex(i);
        }

        public int GetStairsCount() { return project.stairs.Count; }

        // -1: the current stair (here and in every Get…(int stairIx))
        public Stair GetStair(int stairIx = -1) { return stairIx < 0 ? project.stair : project.stairs[stairIx]; }

        public StairData GetStairData(int stairIx = -1) { return GetStair(stairIx).data; }

        public Dimensions GetStairDimensions(int stairIx = -1) { return GetStair(stairIx).dimensions; }

        public VolumeData GetVolumeData(int stairIx = -1) { return GetStair(stairIx).volumeData; }

        /// <summary>
        /// Returns a copy, so edits to the returned object reach the project, and the stack, only
        /// through SetProjectData.
        /// </summary>
        public ProjectData GetProjectData() { return project.projectData.Clone(); }

        public void SetProjectData(ProjectData pd)
        {
            project.projectData = pd.Clone();
            // Nothing is recalculated; only a state is stored.
            Changed(null);
        }

        public void SetStairData_stairName(int stairIx, string name)
        {
            GetStair(stairIx).data.stairName = name;
            // Nothing is recalculated; the rename is stored as a step.
            Changed(null);
        }

        public void SetStairData_startPoint(int stairIx, double x, double y, double z)
        {
            GetStair(stairIx).data.startPoint = new tcPoint(x, y, z);
            // The given stair is recalculated, and it need not be the current one.
            Changed(GetStair(stairIx));
        }

        public void SetStairDimensions_gh(int stairIx, double gh)
        {
            GetStair(stairIx).dimensions.gh = gh;
            Changed(GetStair(stairIx));
        }

        public int GetWorkflowStep_done() { return project.workflowStep_done; }

        /// <summary>
        /// This stores no step of its own. The value goes into the next stored state and into saved
        /// files.
        /// </summary>
        public void SetWorkflowStep_done(int step) { project.workflowStep_done = step; }

        // 0 beginner, 1 professional; neither mode changes what the library computes
        public void SetUserMode(int mode) { }

        public void SetAdminMode(bool admin) { }
        #endregion

        #region construction and profiles
        public int GetStairConstructionType(int stairIx = -1) { return GetStair(stairIx).dimensions.con_ix; }

        public void SetStairConstructionType(int type) { Edit(d => d.con_ix = type); }

        // beamIx -1: the slot of the stair's construction type
        public profile GetProfileBeams(int stairIx = -1, int beamIx = -1)
        {
            Stair s = GetStair(stairIx);
            // With con_ix 2 and beamIx -1, profileBeams[2] is returned; an index above 3 throws.
            return s.profileBeams[beamIx < 0 ? s.dimensions.con_ix : beamIx];
        }

        // the user's choice: one step on the stack
        public void SetProfileBeams(profile p)
        {
            project.stair.profileBeams[project.stair.dimensions.con_ix] = p;
            Changed();
        }

        // profiles handed on to a stair just made belong to the step that made it
        public void SetProfileBeams(profile p, int stairIx, int beamIx)
        {
            Stair s = GetStair(stairIx);
            s.profileBeams[beamIx < 0 ? s.dimensions.con_ix : beamIx] = p;
            Calc(s);
            // Replacing also drops any redo states, since everything from undo_ix on is removed
            // before the new state is added.
            StoreOnStack(true);
        }

        public void SetProfileBeamsShift(double shift)
        {
            project.stair.profileBeamsShift[project.stair.dimensions.con_ix] = shift;
            Changed();
        }

        public profile GetProfileStepmounts(int stairIx = -1) { return GetStair(stairIx).profileStepmounts; }

        public void SetProfileStepmounts(profile p)
        {
            project.stair.profileStepmounts = p;
            Changed();
        }

        public void SetProfileStepmounts(profile p, int stairIx)
        {
            GetStair(stairIx).profileStepmounts = p;
            Calc(GetStair(stairIx));
            StoreOnStack(true);
        }

        public profile GetProfileSteps(int flight)
        {
            List<profile> l = project.stair.profileSteps;
            // A missing or null entry yields a fresh plain sheet on each call, so changing the
            // returned default does not reach the stair.
            return flight >= 0 && flight < l.Count && l[flight] != null ? l[flight] : new profile { type = profileTypes.pltSheet };
        }

        public void SetProfileSteps(int flight, profile p)
        {
            if (flight < 0) return;
            List<profile> l = project.stair.profileSteps;
            while (l.Count <= flight) l.Add(null);
            l[flight] = p;
            Changed();
        }
        #endregion

        #region dimensions of the current stair
        private void Edit(Action<Dimensions> a)
        {
            // Every dimension setter goes through here and acts on the current stair, so a current
            // stair must exist. Bottom and top tread go to the construction of the active con_ix
            // only.
            a(project.stair.dimensions);
            Changed();
        }

        public void SetStairDimensions_first_steps_on_FF(bool b) { Edit(d => d.first_steps_on_FF = b); }
        public void SetStairDimensions_last_steps_on_FF(bool b) { Edit(d => d.last_steps_on_FF = b); }
        public void SetStairDimensions_steps_auto(bool b) { Edit(d => d.steps_auto = b); }
        public void SetStairDimensions_balancing_criteria(int c) { Edit(d => d.criteria = c); }
        public void SetStairDimensions_rises_count(int n) { Edit(d => d.rises_count = n); }
        public void SetStairDimensions_stringerCriteria(int c) { Edit(d => d.stringerCriteria = c); }
        public void SetStairDimensions_bottomTread(int i) { Edit(d => d.construction[d.con_ix].btmTread_ix = i); }
        public void SetStairDimensions_topTread(int i) { Edit(d => d.construction[d.con_ix].topTread_ix = i); }
        public void SetStairDimensions_ol(double ol) { Edit(d => d.ol = ol); }
        public void SetStairDimensions_st(double st) { Edit(d => d.st = st); }
        public void SetStairDimensions_stepmounts_use(bool b) { Edit(d => d.stepmounts_use = b); }
        public void SetStairDimensions_stepmounts_parallel(bool b) { Edit(d => d.stepmounts_parallel = b); }
        public void SetStairDimensions_stepmounts_drillings(bool b) { Edit(d => d.stepmounts_drillings = b); }
        public void SetStairDimensions_stepmounts_perpendicular(bool b) { Edit(d => d.stepmounts_perpendicular = b); }
        public void SetStairDimensions_stepmounts_fitted(bool b) { Edit(d => d.stepmounts_fitted = b); }
        #endregion

        #region files and undo
        public void FileSave(string path)
        {
            // The full project is written with its editing time, unlike the stack states.
            File.WriteAllBytes(path, Serialize(project));
        }

        // throws if the file holds no project
        public void FileOpen(string path)
        {
            Project p = (Project)Deserialize(File.ReadAllBytes(path));
            Restore(p);
            // The loaded project becomes the only state, so no undo leads back to the project that
            // was open before.
            ResetStack();
        }

        // dir -1 undo, +1 redo
        public void UndoRedo(int dir)
        {
            int ix = undo_ix + dir;
            // An out-of-range index leaves everything as it is, so undo at the oldest state and
            // redo at the newest do nothing.
            if (ix < 0 || ix >= project_clone.Count) return;
            // The editing time is kept across the restore, since the stored states hold it as
            // zero.
            TimeSpan time = project.TotalEditingTime;
            undo_ix = ix;
            Restore((Project)Deserialize(project_clone[ix]));
            // the restored state as it now stands (recalculated), to tell later equal states from it
            project_clone[ix] = Serialize(project);
            project.TotalEditingTime = time;
        }

        // the steps that can be undone
        public int GetUndoRedoStackCount() { return project_clone.Count - 1; }

        public int GetUndoRedoStackActual_ix() { return undo_ix; }

        private void Restore(Project p)
        {
            project = p;
            // BinaryFormatter keeps object identity within one graph, so p.stair is found in
            // p.stairs; a null stair gives -1.
            actualStairIndex = p.stairs.IndexOf(p.stair);
            foreach (Stair s in p.stairs)
            {
                // The ID counters are static and so are not part of any stored state. They are
                // raised past every loaded ID so that new beams and columns get IDs no loaded one
                // has.
                foreach (ConnectionBeam cb in s.connectionBeams) ConnectionBeam.nextID = Math.Max(ConnectionBeam.nextID, cb.ID + 1);
                foreach (Column c in s.columns) Column.nextID = Math.Max(Column.nextID, c.ID + 1);
                Calc(s);
            }
        }

        private void ResetStack()
        {
            project_clone.Clear();
            undo_ix = -1;
            // With undo_ix -1 no comparison takes place, and the first state lands at index 0.
            StoreOnStack(false);
        }

        // replace: the change belongs to the step on top of the stack; a state equal to the current one is not stored
        private void StoreOnStack(bool replace)
        {
            TimeSpan time = project.TotalEditingTime;
            // States are serialized with zero editing time, so two states that differ only in
            // elapsed time compare equal, and time passing is not an undo step.
            project.TotalEditingTime = TimeSpan.Zero;
            byte[] state = Serialize(project);
            project.TotalEditingTime = time;
            // A change that leaves the serialized project as it was, such as setting a value it
            // already has, adds no step.
            if (!replace && undo_ix >= 0 && state.SequenceEqual(project_clone[undo_ix])) return;
            // Example with undo_ix 3 and six states: replace removes states 3 to 5 and adds the
            // new state at 3, while a new step removes 4 and 5 and adds at 4. Either way the redo
            // states are gone.
            if (replace && undo_ix >= 0) project_clone.RemoveRange(undo_ix, project_clone.Count - undo_ix);
            else if (undo_ix + 1 < project_clone.Count) project_clone.RemoveRange(undo_ix + 1, project_clone.Count - undo_ix - 1);
            project_clone.Add(state);
            // When a 101st state arrives, the oldest goes, and undo_ix then points at the newest
            // again.
            if (project_clone.Count > undoMax) project_clone.RemoveAt(0);
            undo_ix = project_clone.Count - 1;
        }

        // recalculates the changed stair (the current one by default) and stores the step
        private void Changed() { Changed(project.stair); }

        private void Changed(Stair s)
        {
            // Calc runs before the state is stored, so undo restores input and results that match.
            // Null skips recalculation for changes outside the stairs.
            if (s != null) Calc(s);
            StoreOnStack(false);
        }

        private static byte[] Serialize(object o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // With the Simple assembly style, the reading assembly need not match the writing
                // one's full identity; both directions use this style.
                new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Serialize(ms, o);
                return ms.ToArray();
            }
        }

        private static object Deserialize(byte[] b)
        {
            using (MemoryStream ms = new MemoryStream(b))
                return new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Deserialize(ms);
        }
        #endregion

        #region messages
        public void SetMessage(string text, System.Windows.Media.Brush brush)
        {
            messages.Add(text);
            // Only the brush's text form is stored. GetMessage rebuilds a new brush from it with
            // BrushConverter, so callers never get back the object they passed in.
            messageColors.Add(brush.ToString());
        }

        public int GetMessagesCount() { return messages.Count; }

        public string GetMessage(ref System.Windows.Media.Brush brush, int i)
        {
            brush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString(messageColors[i]);
            return messages[i];
        }

        public void DeleteMessages()
        {
            messages.Clear();
            messageColors.Clear();
        }
        #endregion

        #region validation
        /// <summary>
        /// Checks a typed value against the limits of its key. 0: valid, the value in limit; 1: not
        /// a number; 2: below the minimum, 3: above the maximum, the broken limit in limit.
        /// </summary>
        public int Validate(string text, string key, ref double limit)
        {
            // Parsed with the current culture and Float style, which allows a sign, an exponent
            // and the culture's decimal separator but no group separators. With a point as decimal
            // separator, "1.5e3" gives 1500.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double v)) return 1;
            double min, max;
            switch (key)
            {
                case "id": min = 0; max = 360; break;
                case "ol": min = 0; max = 100; break;
                case "st": min = 2; max = 120; break;
                case "gh": min = 500; max = 10000; break;
                case "start":
                case "end": min = -100000; max = 100000; break;
                default: min = -1000000; max = 1000000; break;
            }
            // Bounds are inclusive. For key "st", "2" and "120" pass, "150" returns 3 with limit
            // 120, and "1" returns 2 with limit 2. An unknown key allows values from -1,000,000 to
            // 1,000,000.
            if (v < min) { limit = min; return 2; }
            if (v > max) { limit = max; return 3; }
            limit = v;
            return 0;
        }
        #endregion
    }
}
