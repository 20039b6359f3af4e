using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DrawingLib;
using StairLib;
using VolumeLib;

namespace lorlarel.Detailing
{
    // the parts list (page, table for Excel) and the DSTV PSS file, both from the volume data
    public partial class Main
    {
        // one row of the parts list: the members alike in name (up to its number), profile, material, length (and cuts)
        private class Kind
        {
            public string name, profile, material;
            public double length, cut1, cut2;
            public int count;
            public List<int> members = new List<int>();
        }

        // the angle (degrees) between an end plane and the square cut; its normal lies along local x
        private static double CutAngle(Vec3D v)
        {
            double l = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            return l == 0 ? 0 : Math.Acos(Math.Min(1, Math.Abs(v.X) / l)) * 180 / Math.PI;
        }

        // the profile (its DSTV name, else the cross section's type and sizes) and material of a member
        private static void Describe(VolumeData vd, Member m, out string profile, out string material)
        {
            CrossSection c = m.crossSection_ix >= 0 && m.crossSection_ix < vd.crosssections.Count ? vd.crosssections[m.crossSection_ix] : new CrossSection();
            profile = !string.IsNullOrEmpty(c.name) ? c.name : (c.type + " " + string.Join("x", c.doubles.Select(v => F(v, 1)))).Trim();
            material = c.material ?? "";
        }

        /// <summary>
        /// The parts list: members with placements grouped into kinds, lengths rounded to
        /// partslist.precision (0: mm, 1: 0.1 mm), the end cuts told apart if partslist.cut is 1;
        /// sorted by partslist.sort: 0 as the volume data holds them, 1 by profile then longest
        /// first, 2 longest first.
        /// </summary>
        private List<Kind> Kinds(VolumeData vd)
        {
            PrintViewSettings.PrintViewPartslist o = ds.partslist;
            List<Kind> kinds = new List<Kind>();
            for (int i = 0; vd != null && i < vd.members.Count; i++)
            {
                Member m = vd.members[i];
                int n = vd.memberLocations.Count(l => l.member_ix == i);
                if (n == 0) continue;
                Kind k = new Kind { name = new string(m.name.TakeWhile(ch => !char.IsDigit(ch)).ToArray()), length = Math.Round(m.length, o.precision == 1 ? 1 : 0) };
                Describe(vd, m, out k.profile, out k.material);
                if (o.cut == 1)
                {
                    k.cut1 = Math.Round(CutAngle(m.startVector), 1);
                    k.cut2 = Math.Round(CutAngle(m.endVector), 1);
                }
                Kind same = kinds.Find(q => q.name == k.name && q.profile == k.profile && q.material == k.material && q.length == k.length && q.cut1 == k.cut1 && q.cut2 == k.cut2) ?? k;
                if (same == k) kinds.Add(k);
                same.count += n;
                same.members.Add(i);
            }
            if (o.sort == 1) return kinds.OrderBy(k => k.profile).ThenByDescending(k => k.length).ToList();
            if (o.sort == 2) return kinds.OrderByDescending(k => k.length).ToList();
            return kinds;
        }

        // the columns: position, count, name, profile, material, length; the total length if
        // partslist.length is 1; the two end cuts if partslist.cut is 1
        private List<T> Columns()
        {
            List<T> c = new List<T> { T.pos, T.count, T.name, T.profile, T.material, T.length };
            if (ds.partslist.length == 1) c.Add(T.total);
            if (ds.partslist.cut == 1) c.AddRange(new[] { T.cut, T.cut });
            return c;
        }

        private List<object[]> PartsRows(List<Kind> kinds)
        {
            List<T> cols = Columns();
            return kinds.Select((k, i) => cols.Select((c, j) => c == T.pos ? i + 1 : c == T.count ? k.count : c == T.name ? k.name : c == T.profile ? k.profile
                : c == T.material ? k.material : c == T.length ? k.length : c == T.total ? k.length * k.count : (object)(cols[j - 1] == T.cut ? k.cut2 : k.cut1)).ToArray()).ToList();
        }

        private List<Drawing> PartsListPages(VolumeData vd, double sc)
        {
            int dec = ds.partslist.precision == 1 ? 1 : 0;
            List<string[]> rows = new List<string[]> { new[] { null, Tx(T.partslist) }, Columns().Select(c => Tx(c)).ToArray() };
            rows.AddRange(PartsRows(Kinds(vd)).Select(r => r.Select(v => v is double ? F((double)v, dec) : v.ToString()).ToArray()));
            return Table(rows, new double[] { 12, 12, 30, 35, 25, 22, 25, 20 }, sc, "partslist");
        }

        /// <summary>
        /// The parts list as a table for ExportToExcel (named after the file): a column per
        /// parts-list column, a row per kind of part.
        /// </summary>
        public DataTable WritePartslistExcel(VolumeData vd, string path)
        {
            DataTable t = new DataTable(Path.GetFileNameWithoutExtension(path));
            List<T> cols = Columns();
            for (int j = 0; j < cols.Count; j++)
            {
                string name = Tx(cols[j]) + (cols[j] == T.cut ? " " + (cols[j - 1] == T.cut ? 2 : 1) : "");
                t.Columns.Add(name.Trim() == "" || t.Columns.Contains(name) ? "" : name, cols[j] == T.pos || cols[j] == T.count ? typeof(int) : cols[j] == T.name || cols[j] == T.profile || cols[j] == T.material ? typeof(string) : typeof(double));
            }
            foreach (object[] r in PartsRows(Kinds(vd))) t.Rows.Add(r);
            return t;
        }

        /// <summary>
        /// The DSTV product interface file (.stp): an ISO 10303-21 exchange file whose data
        /// section holds one PART per placed member: its position in the parts list, name, profile,
        /// material, length (mm) and its start, end and roll nodes (mm).
        /// </summary>
        public void WritePSSData(VolumeData vd, string path)
        {
            List<Kind> kinds = Kinds(vd);
            Func<string, string> S = s => "'" + (s ?? "").Replace("'", "''") + "'";
            Func<DrawingLib.tcPoint, string> Pt = p => "(" + F(p.x, 3) + "," + F(p.y, 3) + "," + F(p.z, 3) + ")";
            StringBuilder b = new StringBuilder();
            b.AppendLine("ISO-10303-21;");
            b.AppendLine("HEADER;");
            b.AppendLine("FILE_DESCRIPTION(('DSTV product interface'),'2;1');");
            b.AppendLine("FILE_NAME(" + S(Path.GetFileName(path)) + "," + S(DateTime.Now.ToString("s")) + ",(''),(''),'','lorlarel','');");
            b.AppendLine("FILE_SCHEMA(('DSTV_PSS'));");
            b.AppendLine("ENDSEC;");
            b.AppendLine("DATA;");
            int n = 0;
            foreach (MemerLocation l in vd.memberLocations)
            {
                Member m = vd.members[l.member_ix];
                int pos = kinds.FindIndex(k => k.members.Contains(l.member_ix)) + 1;
                string profile, material;
                Describe(vd, m, out profile, out material);
                b.AppendLine("#" + (++n) + "=PART(" + S(pos.ToString()) + "," + S(m.name) + "," + S(profile) + "," + S(material) + "," + F(m.length, 3) + "," + Pt(l.ki) + "," + Pt(l.kj) + "," + Pt(l.kr) + ");");
            }
            b.AppendLine("ENDSEC;");
            b.AppendLine("END-ISO-10303-21;");
            File.WriteAllText(path, b.ToString(), Encoding.ASCII);
        }
    }
}
