using System;
using System.Collections.Generic;
using DrawingLib;

namespace VolumeLib
{
    /// <summary>
    /// The 3D model of one stair (mm): members with their cross sections and cut-outs, and the
    /// places where they stand. DrawIF3D turns it into solids.
    /// </summary>
    [Serializable]
    public class VolumeData
    {
        public List<MemerLocation> memberLocations = new List<MemerLocation>();
        public List<Member> members = new List<Member>();
        public List<CrossSection> crosssections = new List<CrossSection>();
        public List<CutOut> cutOuts = new List<CutOut>();
    }

    /// <summary>
    /// One placement of a member: local +X runs from ki to kj, kr fixes the roll.
    /// </summary>
    [Serializable]
    public class MemerLocation
    {
        public int member_ix;
        // block name suffix, unique within the stair
        public string title = "";
        public bool mirrored;
        // roll about the local X axis, radians
        public double alphaX;
        public tcPoint ki = new tcPoint(0, 0, 0);
        public tcPoint kj = new tcPoint(0, 0, 0);
        public tcPoint kr = new tcPoint(0, 0, 0);
    }

    [Serializable]
    public struct Vec3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vec3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    [Serializable]
    public class Member
    {
        [Flags]
        public enum memTypes { support = 1, beam = 2, stepmount = 4, stair = 8 }

        public memTypes memType;
        // the name's prefix picks the 3D layer: "stringer", "st", "ln", "cl", "ce"
        public string name = "";
        public int crossSection_ix;
        // 0: straight along local X from 0 to length; else a plan arc of included angle 4 atan(bulge)
        public double bulge;
        public double length;
        // normals of the end planes at x = 0 and x = length
        public Vec3D startVector;
        public Vec3D endVector;
        public List<int> cutout_ixs = new List<int>();
    }

    [Serializable]
    public class CrossSection
    {
        public profileTypes type;
        // extrusion depth of a polyline profile; radial width of a curved member
        public double width;
        // sizes of the section, their meaning set by type
        public List<double> doubles = new List<double>();
        // outline in the member's plane (x along the member, y up) for polyline profiles
        public tcPolyline pl;
        // the profile's DSTV name and material, for the parts list and the PSS export
        public string name = "";
        public string material = "";
    }

    [Serializable]
    public class CutOut
    {
        // outline of the cut in the member's XY plane; label "leftLine" cuts from the +X side
        public tcPolyline pl;
        // ki.x: offset along the member
        public tcPoint ki = new tcPoint(0, 0, 0);
    }
}
