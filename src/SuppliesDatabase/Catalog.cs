using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using VolumeLib;

namespace SuppliesDatabase
{
    /// <summary>
    /// The profile catalogue: categories of shapes, each shape with lists of entities, and the
    /// materials. ReadProfileList fills it from Catalog\profiles.xml in the program's folder.
    /// </summary>
    public class Catalog
    {
        public enum Categories { Profiles, Structural }

        public List<Category> categories = new List<Category>();
        public List<CatalogMaterial> materials = new List<CatalogMaterial>();

        public void ReadProfileList()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(Catalog).Assembly.Location), "Catalog");
            XElement root = XElement.Load(Path.Combine(folder, "profiles.xml"));
            foreach (XElement m in root.Elements("material"))
            {
                materials.Add(new CatalogMaterial { name = (string)m.Attribute("name"), rho = (double)m.Attribute("rho") });
            }
            foreach (XElement c in root.Elements("category"))
            {
                Category category = new Category();
                foreach (XElement s in c.Elements("shape"))
                {
                    string type = (string)s.Attribute("type");
                    Shape shape = new Shape();
                    shape.name = (string)s.Attribute("name");
                    // the stream stays open with the image, as GDI+ needs it
                    shape.picture = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(folder, type + ".png"))));
                    shape.stringNames.AddRange(Enum.GetNames(typeof(Shape.StringIndex)));
                    shape.doubleNames.AddRange(((string)s.Attribute("doubles")).Split(';'));
                    foreach (XElement l in s.Elements("list"))
                    {
                        EntityList list = new EntityList { title = (string)l.Attribute("title"), description = (string)l.Attribute("description") ?? "" };
                        foreach (XElement e in l.Elements("e"))
                        {
                            Entity entity = new Entity();
                            entity.type = (int)Enum.Parse(typeof(profileTypes), type);
                            entity.name = (string)e.Attribute("n");
                            entity.nameDSTV = (string)e.Attribute("k");
                            entity.strings.Add(entity.name);
                            entity.strings.Add(entity.nameDSTV);
                            foreach (string v in ((string)e.Attribute("d")).Split(' '))
                            {
                                entity.doubles.Add(double.Parse(v, CultureInfo.InvariantCulture));
                            }
                            // width, height and area are the doubles the shape points at; 0 where it names none
                            entity.width = ValueAt(entity.doubles, s.Attribute("width"));
                            entity.height = ValueAt(entity.doubles, s.Attribute("height"));
                            entity.area = ValueAt(entity.doubles, s.Attribute("area"));
                            list.entities.Add(entity);
                        }
                        shape.lists.Add(list);
                    }
                    category.shapes.Add(shape);
                }
                categories.Add(category);
            }
        }

        private static double ValueAt(List<double> doubles, XAttribute index)
        {
            return index == null ? 0.0 : doubles[(int)index];
        }

        /// <summary>
        /// Looks for the entity whose DSTV name is key in all categories. When found, the four
        /// indexes are set to it and true is returned; otherwise they are left as they were.
        /// </summary>
        public bool GetEntityByKey(ref int categoryID, ref int shapeID, ref int listID, ref int entityID, string key)
        {
            for (int c = 0; c < categories.Count; c++)
            {
                for (int s = 0; s < categories[c].shapes.Count; s++)
                {
                    for (int l = 0; l < categories[c].shapes[s].lists.Count; l++)
                    {
                        int e = categories[c].shapes[s].lists[l].entities.FindIndex(ent => ent.nameDSTV == key);
                        if (e != -1)
                        {
                            categoryID = c;
                            shapeID = s;
                            listID = l;
                            entityID = e;
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public class Category
    {
        public List<Shape> shapes = new List<Shape>();
    }

    public class CatalogMaterial
    {
        public string name;
        /// <summary>
        /// Density in kg/dm³.
        /// </summary>
        public double rho;
    }

    public static class Profile
    {
        /// <summary>
        /// Indexes into the doubles of a step plate (grating or plate step): its length across
        /// the flight, and the height of its bearing bars or its plate thickness.
        /// </summary>
        public enum Spath { Width = 0, ThiknessWeb = 2 }
    }
}
