// Stands in for the VectorDraw CAD component: the collections of a document (figures and the
// named tables of layers, blocks, images, line types, dimension styles and layouts).
using System;
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdCollections
{
    public class vdEntities : IEnumerable<vdFigure>
    {
        readonly List<vdFigure> items = new List<vdFigure>();
        internal vdDocument doc;

        public int Count => items.Count;
        public vdFigure this[int index] => items[index];
        public vdFigure Last => items.Count > 0 ? items[items.Count - 1] : null;

        /// <summary>A figure added to a document's collection gets that document and its Id.</summary>
        public void AddItem(vdFigure figure)
        {
            if (figure.doc == null && doc != null) figure.SetUnRegisterDocument(doc);
            items.Add(figure);
        }

        public void Add(vdFigure figure) { AddItem(figure); }
        public void RemoveAll() { items.Clear(); }
        public void EraseAll() { items.Clear(); }
        /// <summary>FindFromId searches the list itself, so there is no index to clear.</summary>
        public void ClearIndexDictionary() { }
        public vdFigure FindFromId(int id) { return items.Find(f => f.Id == id); }

        internal void bind(vdDocument document)
        {
            doc = document;
            foreach (vdFigure f in items)
                if (f.doc == null) f.SetUnRegisterDocument(document);
        }

        public IEnumerator<vdFigure> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// A table of named objects. The name is the key (in any case): an object added under a name
    /// the table holds already takes the older one's place.
    /// </summary>
    public class vdTable<T> : IEnumerable<T> where T : vdTableItem
    {
        readonly List<T> items = new List<T>();
        internal vdDocument doc;

        public int Count => items.Count;
        public T this[int index] => items[index];

        public void AddItem(T item)
        {
            if (item.doc == null && doc != null) item.SetUnRegisterDocument(doc);
            int i = items.FindIndex(x => string.Equals(x.Name, item.Name, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) items[i] = item;
            else items.Add(item);
        }

        public void Add(T item) { AddItem(item); }
        public T FindName(string name) { return items.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)); }
        public void RemoveAll() { items.Clear(); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class vdLayers : vdTable<vdLayer>
    {
        /// <summary>The layer of that name, made and added if the table has none.</summary>
        public vdLayer Add(string name)
        {
            vdLayer layer = FindName(name);
            if (layer == null) AddItem(layer = new vdLayer { Name = name });
            return layer;
        }
    }

    public class vdImages : vdTable<vdImageDef>
    {
        /// <summary>An image definition for the file, named by its path, added to the table.</summary>
        public vdImageDef Add(string fileName)
        {
            vdImageDef def = new vdImageDef(doc, fileName) { FileName = fileName };
            AddItem(def);
            return def;
        }
    }

    public class vdDimstyles : vdTable<vdDimstyle>
    {
        public vdDimstyle Standard => FindName("Standard");
    }
}
