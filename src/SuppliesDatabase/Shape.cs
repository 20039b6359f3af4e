using System.Collections.Generic;
using System.Drawing;

namespace SuppliesDatabase
{
    /// <summary>
    /// A profile shape: its picture, the names of the values its entities hold, and its lists.
    /// </summary>
    public class Shape
    {
        /// <summary>
        /// Indexes into Entity.strings.
        /// </summary>
        public enum StringIndex { Name, DSTV }

        public string name;
        public Image picture;
        public List<EntityList> lists = new List<EntityList>();
        public List<string> stringNames = new List<string>();
        public List<string> doubleNames = new List<string>();
        public List<string> integerNames = new List<string>();
    }

    /// <summary>
    /// A list of entities of one shape, e.g. a standard, or "user" for the profiles the user adds.
    /// </summary>
    public class EntityList
    {
        public string title;
        public string description;
        public List<Entity> entities = new List<Entity>();
    }

    /// <summary>
    /// One profile. type holds a VolumeLib.profileTypes value; the meaning of each double depends
    /// on it. width, height (mm) and area (cm²) are those of the section as drawn at rotation 0.
    /// </summary>
    public class Entity
    {
        public int type;
        public string name;
        public string nameDSTV;
        public List<string> strings = new List<string>();
        public List<double> doubles = new List<double>();
        public List<int> integers = new List<int>();
        public double width;
        public double height;
        public double area;
        public DrawingLib.tcPolyline pl;

        public Entity Clone()
        {
            Entity entity = (Entity)MemberwiseClone();
            entity.strings = new List<string>(strings);
            entity.doubles = new List<double>(doubles);
            entity.integers = new List<int>(integers);
            return entity;
        }
    }
}
