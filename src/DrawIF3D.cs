/*
 * Turns a stair's VolumeData into VectorDraw 3D geometry. DrawAll walks every member location,
 * skips members hidden by the show flags, and builds one block per location. Straight members get
 * their block from GetVDPartBlock, which sweeps a 2D cross-section along X from −1000 to
 * length+1000; DrawAll then rolls, mirrors, end-slices and cuts that solid. Curved members are
 * built in DrawAll as a chain of 1° polyface segments. Each block is added to the document's
 * Blocks first and then referenced by a new insert, placed by a rotation-and-translation matrix
 * built from the location points ki, kj and kr, and added to the given entity collection.
 */
using DrawingLib;
using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VolumeLib;

namespace lorlarel
{
    /// <summary>
    /// Holds a copy of the project's layer list and builds blocks and inserts for a VolumeData in a
    /// given vdDocument.
    /// </summary>
    [Serializable]
    public class DrawIF3D
    {
        /// <summary>
        /// InitializeLayers only appends to this list and nothing in this class clears it, so a
        /// second call adds every layer again.
        /// </summary>
        public List<tcLayer> layers = new List<tcLayer>(); // contains all project (ifcspace) layers.

        public DrawIF3D() { }

        /// <summary>
        /// Copies the layer references one by one, in order, onto the end of the layers field. A
        /// null list throws, and an empty list changes nothing.
        /// </summary>
        public void InitializeLayers(List<tcLayer> _layers)
        {
            for (int i = 0; i < _layers.Count; i++)
            {
                layers.Add(_layers[i]);
            }
        }

        /// <summary>
        /// erases the document, creates new figures and appends them to the document and entities given
        /// </summary>
      
        public void DrawAll(ref VolumeData vdata, vdDocument ad, vdEntities en, int stair_ix, bool erase = true, bool showSteps = true, bool showBeams = true, bool showStepMounts = true, bool showSimplified = false, int colorMode = 0)
        {
            // Only the active layout's entities are removed; blocks already in ad.Blocks are kept,
            // and new blocks with the same name are added next to them. Each insert takes the
            // block just built, not an older one of the same name.
            if (erase) ad.ActiveLayOut.Entities.RemoveAll();

            // Each member location is one placed instance of a member. Its member and
            // cross-section are looked up by index, so an index out of range throws here.
            foreach (MemerLocation memloc in vdata.memberLocations)
            {
                Member mem = vdata.members[memloc.member_ix];
                CrossSection cs = vdata.crosssections[mem.crossSection_ix];

                // Supports are matched by equality, while beams and stepmounts are matched with
                // HasFlag. So showSteps hides only members whose type is exactly support, and a
                // member with both beam and stepmount flags is hidden if either flag is off.
                if (mem.memType == Member.memTypes.support && !showSteps) continue;
                if (mem.memType.HasFlag(Member.memTypes.beam) && !showBeams) continue;
                if (mem.memType.HasFlag(Member.memTypes.stepmount) && !showStepMounts) continue;
                
                // The straight branch replaces this block with GetVDPartBlock's result. The arc
                // branch fills this instance directly.
                vdBlock block = new vdBlock();
                vdInsert insert = new vdInsert();

                // A zero bulge means a straight member. A nonzero bulge is drawn as an arc only
                // when the cross-section has a polyline with vertices; otherwise nothing is drawn
                // for this location.
                if (mem.bulge == 0) { 
                    block = GetVDPartBlock(mem, cs, ad, showSimplified,memloc.mirrored,colorMode);
                    
                    // GetVDPartBlock returns null only for a polyline profile whose polyline is
                    // missing or empty, so such a location is skipped without a block or insert.
                    if (block == null) continue;

                    // The stair index prefix keeps block names from different stairs apart.
                    block.Name = stair_ix.ToString() + memloc.title;

                    // Only non-support members with non-polyline profiles are rolled, mirrored,
                    // sliced and cut. Polyline profiles are placed as extruded, and supports keep
                    // the 1000 overshoot that GetVDPartBlock sweeps past each end.
                    if ((mem.memType != Member.memTypes.support) && cs.type!=profileTypes.polyline)                    
                    {
                        // The figure appended last by GetVDPartBlock: for most profile types this
                        // is the swept profile added at the end of that method.
                        VectorDraw.Professional.vdPrimaries.vdFigure fig = block.Entities.Last;

                        // The type-name check guards the cast below. If the last figure is not a
                        // polyface, none of the roll, slice or cut steps run.
                        if (fig._TypeName == "vdPolyface")
                        {
                            vdPolyface pf = (vdPolyface)fig;


                            VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
                            // The profile is swept along X, so rotating about X by alphaX rolls
                            // the cross-section about the member's own axis before the ends are
                            // sliced.
                            m.RotateXMatrix(memloc.alphaX); pf.Transformby(m);

                            // Rotating π about Z maps (x, y, z) to (−x, −y, z), and the
                            // translation then adds length to x. A point at x therefore lands at
                            // length − x: for length 1200, x = 0 goes to 1200 and x = 1200 goes to
                            // 0. The mirrored part covers the same span, so the end slices below
                            // still apply.
                            if (memloc.mirrored)
                            {
                                m = new VectorDraw.Geometry.Matrix();
                                m.RotateZMatrix(Math.PI);
                                m.TranslateMatrix(mem.length, 0, 0); // dont know why but this is needed
                                pf.Transformby(m);
                            }

                            // slice polyface
                            pf.Slice(new gPoint(0, 0, 0), new VectorDraw.Geometry.Vector(mem.startVector.X, mem.startVector.Y, mem.startVector.Z), true, true);
                            // Together with the slice at the origin, this plane through x =
                            // length, oriented by endVector, trims the ±1000 overshoot of the
                            // sweep down to the member's two end cuts.
                            pf.Slice(new gPoint(mem.length, 0, 0), new VectorDraw.Geometry.Vector(mem.endVector.X, mem.endVector.Y, mem.endVector.Z), true, true);


                            // cut out elements that are cut out
                            if (mem.cutout_ixs.Count > 0)
                            {
                                // The part is turned a quarter turn about X so the cutout
                                // outlines, which are built in the XY plane, cut through it. It is
                                // turned back by +π/2 after the loop, so its net orientation is
                                // unchanged. Moving either rotation to a different place in this
                                // sequence would cut in the wrong plane.
                                VectorDraw.Geometry.Matrix m2 = new VectorDraw.Geometry.Matrix();
                                m2.RotateXMatrix(-Math.PI / 2);
                                pf.Transformby(m2);

                                foreach (int cutout_ix in mem.cutout_ixs)
                                {
                                    CutOut cutOut = vdata.cutOuts[cutout_ix];
                                    // Cutouts without a polyline are skipped, but their indices
                                    // are still consumed.
                                    if (cutOut.pl != null)
                                    {
                                        vdPolyline pl = new vdPolyline();
                                        pl.SetUnRegisterDocument(ad);
                                        pl.setDocumentDefaults();
                                        foreach (tcVertex v in cutOut.pl.vertexlist)
                                        {
                                            // Each vertex is shifted along X by the cutout's ki.x
                                            // to place the outline at the cutout's position along
                                            // the member. z is fixed at 500 for every vertex, and
                                            // bulges are kept, so arcs in the outline survive.
                                            pl.VertexList.Add(v.x + cutOut.ki.x, v.y, 500, v.bulge);
                                        }

                                        // Only the direction point passed to Cut differs between
                                        // the two cases: +100 on X for an outline labelled
                                        // leftLine, and −100 on X for any other label.
                                        if (cutOut.pl.label == "leftLine")
                                        {
                                            pf.Cut(pl, new gPoint(100, 0, 0), true, true, true);
                                        }
                                        else
                                        {
                                            pf.Cut(pl, new gPoint(-100, 0, 0), true, true, true);
                                        }
                                    }
                                }
                                VectorDraw.Geometry.Matrix Mtr = new VectorDraw.Geometry.Matrix();
                                Mtr.RotateXMatrix(Math.PI / 2);
                                pf.Transformby(Mtr);
                            }
                        }

                    }

                    // The block is registered in the document before the insert that references it
                    // is created.
                    ad.Blocks.AddItem(block);

                    insert = new vdInsert();
                    insert.SetUnRegisterDocument(ad);
                    insert.setDocumentDefaults();
                    
                    // The placement matrix applies its rotations first and then translates to ki,
                    // so the block's local origin ends up at ki. Each profile family below uses a
                    // different rotation set and a different insertion offset.
                    if (cs.type == profileTypes.polyline)
                    {
                        VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
                        // Non-supports get an extra π about X, which turns the polyline profile
                        // over compared with supports.
                        if (mem.memType != Member.memTypes.support)
                        {
                            m.RotateXMatrix(Lib.Get_TZ_AngleOfTwo3DPoints(memloc.ki,memloc.kr)+Math.PI);
                        }
                        else
                        {
                            m.RotateXMatrix(Lib.Get_TZ_AngleOfTwo3DPoints(memloc.ki, memloc.kr));
                        }
                        // Tilt about Y uses the negated angle Lib returns for ki→kj, and the
                        // heading about Z uses the Z angle of ki→kj.
                        m.RotateYMatrix(-Lib.Get_TZ_AngleOfTwo3DPoints(memloc.ki, memloc.kj));
                        m.RotateZMatrix(Lib.Get_Z_AngleOfTwo3DPoints(memloc.ki, memloc.kj));
                        m.TranslateMatrix(new gPoint(memloc.ki.x, memloc.ki.y, memloc.ki.z));

                        // GetVDPartBlock sweeps the polyline profile from z = 0 to z = width.
                        // Inserting at −width/2 centres that thickness on the location: for width
                        // 40, the solid spans −20 to 20 before rotation.
                        insert.InsertionPoint = new gPoint(0, 0, -cs.width / 2);
                        insert.Transformby(m);
                    }
                    else if (cs.type == profileTypes.ThickStepBackLarge)
                    {
                        VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
                        m.RotateXMatrix(Lib.Get_TZ_AngleOfTwo3DPoints(memloc.kj, memloc.kr));
                        m.RotateYMatrix(-Lib.Get_TZ_AngleOfTwo3DPoints(memloc.ki, memloc.kj));
                        m.RotateZMatrix(Lib.Get_Z_AngleOfTwo3DPoints(memloc.ki, memloc.kj));
                        m.TranslateMatrix(new gPoint(memloc.ki.x, memloc.ki.y, memloc.ki.z));

                        insert.InsertionPoint = new gPoint(0, 0, cs.doubles[4]/2);
                       
                        insert.Transformby(m);
                    }
                    else if (cs.type != profileTypes.polyline)
                    {
                        VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
                        // No roll is applied here, because these blocks were already rolled by
                        // alphaX inside the block.
                        m.RotateYMatrix(-Lib.Get_TZ_AngleOfTwo3DPoints(memloc.ki, memloc.kj));

                        // When ki and kj share x and y, the member is vertical and the ki→kj
                        // heading carries no direction. The heading is then taken from ki→kr, plus
                        // π.
                        if (memloc.ki.x == memloc.kj.x && memloc.ki.y == memloc.kj.y)
                        {
                            m.RotateZMatrix(Lib.Get_Z_AngleOfTwo3DPoints(memloc.ki, memloc.kr) + Math.PI);
                        }
                        else
                        {
                            m.RotateZMatrix(Lib.Get_Z_AngleOfTwo3DPoints(memloc.ki, memloc.kj));
                        }
                        m.TranslateMatrix(new gPoint(memloc.ki.x, memloc.ki.y, memloc.ki.z));

                        insert.InsertionPoint = new gPoint(0, 0, 0);
                        insert.Transformby(m);
                    }

                    // The insert refers to the block built in this pass. It goes into en, which
                    // need not be the active layout's collection cleared above.
                    insert.Block = block;
                    en.AddItem(insert);
                }
                else if (cs.pl != null && cs.pl.vertexlist.Count!= 0)
                {
                    // we are taking a polyline crossection and treat it as an elliptical arc
                    
                    block.Name = stair_ix.ToString() + memloc.title; // so that there wont be collision with other part blocks;
                    // In this branch the profile's x-extent is unrolled along the arc, and its
                    // y-values become heights.
                    List<tcVertex> vl = cs.pl.vertexlist;
                    // Standard bulge relation: the included angle is 4·atan(bulge). A bulge of 1
                    // gives π (a half circle), and a bulge of tan(π/8) ≈ 0.414 gives π/2. The sign
                    // carries the turning direction.
                    double totalBow = 4 * Math.Atan(mem.bulge);

                    double maxx = vl.Max(v => v.x);
                    // minx is the negated smallest x, so it is positive when the profile reaches
                    // left of 0. For x from −50 to 450, maxx = 450 and minx = 50.
                    double minx = -vl.Min(v => v.x);

                    // The radius is chosen so that the arc length over the full angle equals maxx.
                    // For maxx = 450 and totalBow = π/2, radx ≈ 286.5.
                    double radx = Math.Abs(maxx / totalBow);
                   
                    // Only members whose type equals stair exactly use the plan distance ki–kj as
                    // the radius instead.
                    if (Member.memTypes.stair == mem.memType)
                    {
                        radx = memloc.ki.Distance2D(memloc.kj);
                    }

                    // dh is the extra angle taken up by the profile's part left of 0. For minx =
                    // 50 and radx = 286.5, dh ≈ 0.1745 rad (10°).
                    double dh = minx / radx;

                   


                    // The arc centre is the point at distance radx from the origin, at angle
                    // −(totalBow + π/2). Segment corners are taken around this centre at radius
                    // radx ± width/2.
                    tcPoint center = tcPoint.O.Polar(-(totalBow + Math.PI / 2), radx);
                    // The profile's left edge: x_start = x_left + radx·da maps arc length back to
                    // the profile.
                    double x_left = -minx;
                    // end_angle is the angle where the walk starts. For a positive bulge, dh is
                    // added to totalBow instead of subtracted from it.
                    double end_angle = (Math.PI / 2) - (totalBow - dh);
                    if (Lib.IsPositive(mem.bulge)) { end_angle = Math.PI / 2 - (totalBow + dh); }

                    double da = 0;
                    // Each 1° step produces its own eight-vertex polyface. With totalBow = π/2 and
                    // dh = 10°, that is about 100 segments.
                    double step = 1 * Math.PI / 180;
                    // Runs through the arc angle and the left part dh. Lib comparisons use a
                    // tolerance, so a final partial step does not add a sliver.
                    while (Lib.IsSmaller(da, Math.Abs(totalBow) + dh))
                    {

                        // Arc length walked so far (radx·da), measured from the left edge, gives
                        // the profile x at each side of the segment. For the example, da = 0 gives
                        // x_start = −50, and one step of about 5 units gives x_end ≈ −45.
                        double x_start = x_left + (radx * da);
                        double x_end = x_left + (radx * (da + step));
                        // The walk stops once x_start passes maxx, which can happen before the
                        // angle limit when radx was taken from ki–kj. The last x_end is clamped to
                        // maxx so the profile is never sampled past its right edge.
                        if (Lib.IsGreater(x_start, maxx))
                        {
                            break;
                        }
                        if (Lib.IsGreater(x_end, maxx))
                        {
                            x_end = maxx;
                        }

                        // The vertical line at each x is intersected with the profile. The highest
                        // and lowest hits give the top and bottom heights of the segment's start
                        // and end faces. An x with no hits leaves the list empty, and LINQ Max
                        // then throws InvalidOperationException.
                        List<tcPoint> ips_start = cs.pl.GetPointOnXCoord(x_start);
                        double zlf = ips_start.Max(p => p.y);
                        double zlb = ips_start.Min(p => p.y);

                        List<tcPoint> ips_end = cs.pl.GetPointOnXCoord(x_end);
                        double zrf = ips_end.Max(p => p.y);
                        double zrb = ips_end.Min(p => p.y);

                        tcPoint ptlf, ptlb, ptrf, ptrb, ptlf1, ptlb1, ptrf1, ptrb1;

                        // A negative bow walks angles downward from end_angle and a positive bow
                        // walks them upward. In both cases vertices 1–4 lie on the inner ring
                        // (radx − width/2) and 5–8 on the outer ring (radx + width/2).
                        if (totalBow < 0)
                        {
                            ptlf = center.Polar(end_angle - da, radx - cs.width / 2); ptlf.z = zlf; //top front left
                            ptlb = ptlf.Clone(); ptlb.z = zlb; //btm front left
                            ptlf1 = center.Polar(end_angle - da - step, radx - cs.width / 2); ptlf1.z = zrf; //top back left
                            ptlb1 = ptlf1.Clone(); ptlb1.z = zrb; //btm back left

                            ptrf = center.Polar(end_angle - da, radx + cs.width / 2); ptrf.z = zlf; // top front right
                            ptrb = ptrf.Clone(); ptrb.z = zlb;//btm front right
                            ptrf1 = center.Polar(end_angle - da - step, radx + cs.width / 2); ptrf1.z = zrf; //top back right
                            ptrb1 = ptrf1.Clone(); ptrb1.z = zrb; // btm back right
                        }
                        else
                        {                          
                            ptlf = center.Polar(end_angle + da, radx - cs.width / 2); ptlf.z = zlf; //top front left
                            ptlb = ptlf.Clone(); ptlb.z = zlb; //btm front left
                            ptlf1 = center.Polar(end_angle + da + step, radx - cs.width / 2); ptlf1.z = zrf; //top back left
                            ptlb1 = ptlf1.Clone(); ptlb1.z = zrb; //btm back left

                            ptrf = center.Polar(end_angle + da, radx + cs.width / 2); ptrf.z = zlf; // top front right
                            ptrb = ptrf.Clone(); ptrb.z = zlb;//btm front right
                            ptrf1 = center.Polar(end_angle + da + step, radx + cs.width / 2); ptrf1.z = zrf; //top back right
                            ptrb1 = ptrf1.Clone(); ptrb1.z = zrb; // btm back right
                        }


                        vdPolyface polyface = new vdPolyface();
                        polyface.SetUnRegisterDocument(ad);
                        polyface.setDocumentDefaults();
                        polyface.PenColor = new vdColor();
                        polyface.PenColor.ByLayer = true;
                        // clr is read after the pen colour is set to ByLayer, and is passed to
                        // every face of this segment.
                        int clr = polyface.PenColor.ColorIndex;
                        polyface.VertexList.Add(new gPoint(ptlf.x, ptlf.y, ptlf.z));
                        polyface.VertexList.Add(new gPoint(ptlb.x, ptlb.y, ptlb.z));
                        polyface.VertexList.Add(new gPoint(ptlb1.x, ptlb1.y, ptlb1.z));
                        polyface.VertexList.Add(new gPoint(ptlf1.x, ptlf1.y, ptlf1.z));

                        polyface.VertexList.Add(new gPoint(ptrf.x, ptrf.y, ptrf.z));
                        polyface.VertexList.Add(new gPoint(ptrb.x, ptrb.y, ptrb.z));
                        polyface.VertexList.Add(new gPoint(ptrb1.x, ptrb1.y, ptrb1.z));
                        polyface.VertexList.Add(new gPoint(ptrf1.x, ptrf1.y, ptrf1.z));

                        // left and right side
                        polyface.AddFaceItem(1, 2, 3, 4, clr);
                        // Face indices are 1-based positions in VertexList: 1–4 is the inner quad
                        // and 5–8 the outer quad of the segment.
                        polyface.AddFaceItem(5, 6, 7, 8, clr);

                        // bad approximation of closed volume
                        polyface.AddFaceItem(1, 5, 8, 4, clr);
                        // These two faces join the rings along the top (1-5-8-4) and along the
                        // bottom (2-6-7-3).
                        polyface.AddFaceItem(2, 6, 7, 3, clr);


                        // The start cap is added only on the first segment, so segments that share
                        // a face inside the arc do not each get a cap.
                        if (Lib.IsZero(da))
                        {
                            // front face
                            polyface.AddFaceItem(1, 2, 6, 5, clr);
                        }
                        // The far end face goes on the last segment, the one that reaches the full
                        // angle within Lib's tolerance.
                        if(Lib.IsGreaterEqual(da + step,Math.Abs(totalBow) + dh))
                        {
                            // back face
                            polyface.AddFaceItem(4, 3, 7, 8, clr);
                        }


                        // Every segment is a separate entity of the same block, and da moves by
                        // exactly one step per pass.
                        block.Entities.AddItem(polyface);
                        da += step;
                    }


                    // The block is registered only after all segments are in it, and the insert
                    // below then refers to it.
                    ad.Blocks.AddItem(block);

                    insert = new vdInsert();
                    insert.SetUnRegisterDocument(ad);
                    insert.setDocumentDefaults();

                    VectorDraw.Geometry.Matrix mx = new VectorDraw.Geometry.Matrix();
                    // The arc block is placed by heading and translation only. The heading is the
                    // ki→kj angle minus π/2, with no tilt or roll, so the arc's own geometry
                    // carries all heights.
                    mx.RotateZMatrix(Lib.Get_Z_AngleOfTwo3DPoints(memloc.ki,memloc.kj) - Math.PI / 2);
                    mx.TranslateMatrix(new gPoint(memloc.ki.x, memloc.ki.y, memloc.ki.z));

                    insert.InsertionPoint = new gPoint(0, 0, 0);
                    insert.Transformby(mx);
                  

                    insert.Block = block;
                    en.AddItem(insert);
                }
            }
        }

        /// <summary>
        /// Builds one unregistered block for a straight member. Most types get a single polyface
        /// made by sweeping a 2D section along X from −1000 to length+1000; the overshoot is what
        /// DrawAll's end slices trim. ThickStepBackLarge is assembled from plates, slots, bars and
        /// a nose instead. The method returns null only for an empty polyline profile. Neither
        /// naming the block nor adding it to ad.Blocks happens here; DrawAll does both.
        /// </summary>
        public vdBlock GetVDPartBlock(Member mem, CrossSection cs, vdDocument ad,bool showSimplified=false,bool mirrored=false,int colorMode=0)
        {
            vdBlock partBlock = new vdBlock();

            // redraws crosssection profiles
            vdPolyface poly = new vdPolyface();
            poly.SetUnRegisterDocument(ad);
            poly.setDocumentDefaults();

            // Polyline profiles are drawn in the XY plane and swept along Z by cs.width, not along
            // X like the other types.
            if (cs.type == profileTypes.polyline && mem.bulge == 0)
            {
                if (cs.pl == null || cs.pl.vertexlist.Count == 0)
                {
                    return null;
                }
                else
                {
                    vdPolyline pl = new vdPolyline(); pl.SetUnRegisterDocument(ad); pl.setDocumentDefaults();

                    foreach (tcVertex v in cs.pl.vertexlist)
                    {
                        pl.VertexList.Add(v.x, v.y, 0, v.bulge);
                    }
                    pl.HatchProperties = new vdHatchProperties();
                    pl.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                    pl.HatchProperties.FillColor.ByLayer = true;

                    vdPolyline pl2 = new vdPolyline();
                    // Every vertex was added with z = 0, so this path runs from z = width down to
                    // 0, and the solid spans 0 to width. That is why DrawAll inserts it at
                    // −width/2.
                    pl2.AppendVertex(new Vertex(new gPoint(0, 0, pl.VertexList[0].z + cs.width), 0));
                    pl2.AppendVertex(new Vertex(new gPoint(0, 0, pl.VertexList[0].z), 0));
                    poly.Generate3dPathSection(pl2, pl, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);

                }
            }
            else if (cs.type == profileTypes.rect || cs.type == profileTypes.rectMake_short || cs.type == profileTypes.rhsMake_short || cs.type==profileTypes.rhs ||
                (showSimplified && cs.type!=profileTypes.rectMake_long && cs.type!=profileTypes.ThickStepBackLarge) )

            {
                // This branch takes rect, rectMake_short, rhsMake_short and rhs. With
                // showSimplified it also takes every other type reaching it except rectMake_long
                // and ThickStepBackLarge, so most profiles collapse to a plain box there.
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                double offsetX;
                double offsetY;
                double roundness;

                // rect reads its half sizes from doubles[0] and doubles[1], and its corner radius
                // is 2·doubles[2]. rhsMake_short is square from doubles[0] with radius
                // 2·doubles[1]. rhs is square and sharp.
                if (cs.type == profileTypes.rect && !showSimplified) {
                    offsetX = cs.doubles[0] / 2;
                    offsetY = cs.doubles[1] / 2;
                    roundness = cs.doubles[2]*2;
                } else if (cs.type == profileTypes.rhsMake_short&&!showSimplified) {
                    offsetX = cs.doubles[0] / 2;
                    offsetY = cs.doubles[0] / 2;
                    roundness = cs.doubles[1]*2;
                } else if (cs.type == profileTypes.rhs&&!showSimplified)
                {
                    offsetX = cs.doubles[0] / 2;
                    offsetY = cs.doubles[0] / 2;
                    roundness = 0;
                }
                else
                {
                    // Used by the simplified view and by rectMake_short: a sharp box from
                    // doubles[0] and doubles[1], or from doubles[0] alone for square and round
                    // sections.
                    offsetX = cs.doubles[0] / 2;
                    // Square and round types take offsetY from doubles[0] alone, so a simplified
                    // circle becomes a square box of its diameter.
                    offsetY = (cs.type == profileTypes.rhsMake_short || cs.type == profileTypes.rhs || cs.type == profileTypes.ThickStepFront || cs.type == profileTypes.ThickStepSide || cs.type == profileTypes.circle || cs.type == profileTypes.circle2) ? offsetX : cs.doubles[1] / 2;
                    roundness = 0;
                }

                // Section x runs over ±offsetY and section y over ±offsetX. The closing vertex
                // repeats the first. Each corner is a quarter arc of radius roundness, using bulge
                // −tan(π/8) (4·atan gives π/2). With roundness 0 those arcs have zero length, and
                // the outline is a sharp rectangle.
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + roundness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX - roundness), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + roundness, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness, offsetX), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, offsetX - roundness), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX + roundness), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + roundness, -offsetX), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + roundness), 0));

                // The ±1000 overshoot is removed only by DrawAll's end slices. Supports are not
                // sliced there, so they keep it.
                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));


                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }
            else if (cs.type == profileTypes.rect_double)
            {
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                // The outline starts at the outer corners and runs inward on an offset of
                // doubles[2] on one side and 2·doubles[2] elsewhere. It has four quarter-circle
                // bends of radius 2·doubles[2] (bulge ±tan(π/8)).
                double offsetX = cs.doubles[0] / 2;
                double offsetY = cs.doubles[1] / 2;
                double thickness = cs.doubles[2];
                double thicknessX = cs.doubles[2] * 2;
                double thicknessY = thicknessX;


                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, +offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, +offsetX), 0));
                
                section.AppendVertex(new Vertex(new gPoint(-offsetY, (offsetX - thicknessY) + thicknessX), Math.Tan(Math.PI /8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + thicknessX, offsetX - thicknessY), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness - thicknessY, offsetX- thicknessY), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness, offsetX - thicknessY - thicknessX), 0));

                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness, (-offsetX+ thicknessY) +thicknessX), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness-thicknessX, -offsetX + thicknessY), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY +thicknessX, -offsetX + thicknessY), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + thicknessY - thicknessX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX), 0));
                section.HatchProperties = new vdHatchProperties();
                section.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                section.HatchProperties.FillColor.ByLayer = true;

                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);

            }
            else if (cs.type == profileTypes.rect_double_cut || cs.type == profileTypes.rect_double_cut_reverse)
            {
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                // The section is symmetric about section x = 0 with a central gap of width
                // doubles[2]. Flanges are 1.5·doubles[2] deep and bends have radius 2·doubles[2].
                // Both rect_double_cut types get the same outline here.
                double offsetX = cs.doubles[0] / 2;
                double offsetY = cs.doubles[1] / 2;
                double thickness = cs.doubles[2];
                double thickness_cut = cs.doubles[2] * 1.5;
                double thickness_line = cs.doubles[2] * 2;


                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, offsetX - thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2 + thickness_line, offsetX - thickness_cut), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2, offsetX - thickness_cut - thickness_line), 0));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2, -offsetX + thickness_cut + thickness_line), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2 + thickness_line, -offsetX + thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX + thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2 - thickness_line, -offsetX + thickness_cut), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2, -offsetX + thickness_line + thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2, offsetX - thickness_cut - thickness_line), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2 - thickness_line, offsetX - thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX - thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX), 0));


                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }
            else if (cs.type==profileTypes.rect_one_cut_big)
            {
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                // This outline is made only of straight edges. doubles[4] sets the height of the
                // lower side opening and doubles[5] the depth of the upper one. doubles[3] is not
                // read.
                double offsetX = cs.doubles[0] / 2;
                double offsetY = cs.doubles[1] / 2;
                double thickness = cs.doubles[2];
                double hight = cs.doubles[4];
                double thickness_cut = cs.doubles[5];
               

                section.AppendVertex(new Vertex(new gPoint(offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX - thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + thickness, offsetX - thickness_cut), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + thickness, offsetX - thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness, offsetX - thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY - thickness, -offsetX + thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + thickness, -offsetX + thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + thickness, -offsetX + hight), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + hight), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY, -offsetX), 0));

                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }

            else if (cs.type == profileTypes.ThickStepFront)
            {
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                // The section is square from doubles[0]. doubles[1] is both the web thickness and
                // the bend size, and the outer corners are rounded with radius doubles[1]/2.
                double offsetX = cs.doubles[0] / 2;
                double offsetY = cs.doubles[0] / 2;
                double thickness = cs.doubles[1];
                double thickness_2 = thickness;
                double roundness = cs.doubles[1] / 2;
                double roundness_2 = roundness;

                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(offsetY, offsetX - thickness + roundness), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(offsetY - roundness, offsetX - thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2 + thickness_2, offsetX - thickness), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2, offsetX - thickness - thickness_2), 0));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2, -offsetX + roundness_2), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 + thickness / 2 - roundness_2, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2 + roundness_2, -offsetX), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2, -offsetX + roundness_2), 0));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2, offsetX - thickness - thickness_2), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(0 - thickness / 2 - thickness_2, offsetX - thickness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + roundness, offsetX - thickness), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX - thickness + roundness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, offsetX), 0));
                section.HatchProperties = new vdHatchProperties();
                section.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                section.HatchProperties.FillColor.ByLayer = true;

                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }
            else if (cs.type == profileTypes.circle || cs.type == profileTypes.circle2)
            {
                // The circle section is centred on the sweep path, so its diameter is doubles[0].
                double radius = cs.doubles[0] / 2;
                vdPolyline path = new vdPolyline();
                vdCircle section = new vdCircle(ad, new gPoint(0, 0), radius);
                section.HatchProperties = new vdHatchProperties();
                section.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                section.HatchProperties.FillColor.ByLayer = true;
                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }
           
            else if (cs.type == profileTypes.ThickStepBack || cs.type == profileTypes.ThickStepSide)
            {
                vdPolyline path = new vdPolyline();
                vdPolyline section = new vdPolyline();

                double offsetX, offsetY, roundness, roundness_2;

                // ThickStepBack reads separate half sizes from doubles[0] and doubles[1], while
                // ThickStepSide is square from doubles[0]. Both use doubles[2] for the bends.
                if (cs.type == profileTypes.ThickStepBack)
                {
                    offsetX = cs.doubles[0] / 2;
                    offsetY = cs.doubles[1] / 2;
                    roundness = cs.doubles[2];
                    roundness_2 = roundness;
                }
                else
                {
                    offsetX = cs.doubles[0] / 2;
                    offsetY = cs.doubles[0] / 2;
                    roundness = cs.doubles[2];
                    roundness_2 = roundness;
                }

                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness_2 + roundness, offsetX), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness_2, offsetX - roundness), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness_2, -offsetX + roundness_2 + roundness), -Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(+offsetY - roundness_2 - roundness, -offsetX + roundness_2), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY + roundness, -offsetX + roundness_2), Math.Tan(Math.PI / 8)));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX + roundness_2 - roundness), 0));
                section.AppendVertex(new Vertex(new gPoint(-offsetY, -offsetX), 0));
                section.AppendVertex(new Vertex(new gPoint(+offsetY, -offsetX), 0));
                section.HatchProperties = new vdHatchProperties();
                section.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                section.HatchProperties.FillColor.ByLayer = true;

                path.AppendVertex(new Vertex(new gPoint(-1000, 0), 0));
                path.AppendVertex(new Vertex(new gPoint(mem.length + 1000, 0), 0));

                poly.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
            }
            else if (cs.type == profileTypes.ThickStepBackLarge)
            {
                
                // All sizes come from cs.doubles except the plate thickness (3), the bar width
                // (20) and the chamfer distance (30). vecW is doubles[1] minus doubles[3] and
                // doubles[6].
                double stepWidth = cs.doubles[4];
                double zHlfBm = cs.doubles[3];
                double vecW = cs.doubles[1] - cs.doubles[3] - cs.doubles[6];
                double yOff = cs.doubles[2];
                double yOff1 = cs.doubles[5];
                double plateThickness = 3;
                double fullWidth = cs.doubles[1];
                double ybhalf = cs.doubles[0];
                double by = cs.doubles[7];
                double bx = 20;
                double distance = 30;

                vdPolyline plateOutline = new vdPolyline();
                plateOutline.SetUnRegisterDocument(ad);
                plateOutline.setDocumentDefaults();

                // The outline is fullWidth along x and stepWidth deep, with the corner at
                // (fullWidth, −stepWidth) cut back by 30 on both legs. For stepWidth 280 and
                // fullWidth 250, the cut runs from (250, −250) to (220, −280).
                plateOutline.VertexList.Add(new gPoint(0, 0, 0));
                plateOutline.VertexList.Add(new gPoint(fullWidth, 0, 0));
                plateOutline.VertexList.Add(new gPoint(fullWidth, -(stepWidth-distance), 0));
                plateOutline.VertexList.Add(new gPoint(fullWidth-distance, -stepWidth, 0));
                plateOutline.VertexList.Add(new gPoint(0, -stepWidth, 0));
                plateOutline.VertexList.Add(new gPoint(0,0, 0));
                plateOutline.HatchProperties = new vdHatchProperties();
                plateOutline.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                // The plate outline is given a thickness, so ToMesh turns it into a solid plate
                // plateThickness thick with one corner chamfered by distance.
                plateOutline.Thickness = plateThickness;

                vdCircle circ1 = new vdCircle(); circ1.SetUnRegisterDocument(ad); circ1.setDocumentDefaults();
                circ1.Radius = by / 2; circ1.Center = new gPoint(fullWidth - vecW - zHlfBm, -yOff1, 0);

                vdCircle circ2 = new vdCircle(); circ2.SetUnRegisterDocument(ad); circ2.setDocumentDefaults();
                circ2.Radius = by / 2; circ2.Center = new gPoint(fullWidth - vecW - bx / 2, -yOff1, 0);

                vdCircle circ3 = new vdCircle(); circ3.SetUnRegisterDocument(ad); circ3.setDocumentDefaults();
                circ3.Radius = by / 2; circ3.Center = new gPoint(fullWidth - vecW + bx / 2, -yOff1, 0);

                vdRect boundingbox = new vdRect(); boundingbox.SetUnRegisterDocument(ad); boundingbox.setDocumentDefaults();
                boundingbox.Width = bx;
                boundingbox.Height = by;
                boundingbox.InsertionPoint = new gPoint(fullWidth - vecW - bx / 2, -yOff1 - by / 2);

                vdPolyface poly_2 = plateOutline.ToMesh(8);
                VectorDraw.Geometry.Matrix M = new VectorDraw.Geometry.Matrix();
                // A quarter turn about X followed by a quarter turn about Z stands the flat plate
                // upright before the two copies are spread apart.
                M.RotateXMatrix(Math.PI / 2); M.RotateZMatrix(Math.PI / 2);
                poly_2.Transformby(M);

                // The two plates sit at ±(ybhalf/2 − plateThickness/2), so their outer faces are ybhalf
                // apart.
                vdPolyface poly_cpy = (vdPolyface)poly_2.Clone(ad);
                
                VectorDraw.Geometry.Matrix m = new VectorDraw.Geometry.Matrix();
                // For ybhalf = 300 the plates are centred at ±148.5, so their inner faces lie at
                // ±147. The slots, bars and nose below run between those inner faces (±(ybhalf/2 −
                // plateThickness)).
                m.TranslateMatrix(ybhalf / 2 - plateThickness / 2, 0, 0);
                poly_2.Transformby(m);
                poly_2.Layer = ad.Layers.FindName("steps_3D");

                VectorDraw.Geometry.Matrix m1 = new VectorDraw.Geometry.Matrix();
                m1.TranslateMatrix(-(ybhalf / 2 - plateThickness / 2), 0, 0);
                poly_cpy.Transformby(m1);
                poly_cpy.Layer = ad.Layers.FindName("steps_3D");

                // The detailed view adds slots, bars and a nose between the plates. The simplified
                // view puts a single box there instead.
                if (!showSimplified)
                {
                    // uitsparingen
                    for (double i = fullWidth - plateThickness / 2; i > 40 + plateThickness / 2; i -= 40)
                    {
                        // Slots are spaced 40 apart, starting at fullWidth − 1.5 and continuing
                        // while above 41.5. For fullWidth = 250 they sit at 248.5, 208.5, 168.5,
                        // 128.5, 88.5 and 48.5: six slots.
                        vdPolyface poly1 = new vdPolyface();
                        poly1.SetUnRegisterDocument(ad);
                        poly1.setDocumentDefaults();
                        vdPolyline slotPath = new vdPolyline();
                        // Each slot spans between the inner faces of the plates, centred at the
                        // height -yOff/2, with a section plateThickness wide and yOff high.
                        slotPath.AppendVertex(new Vertex(new gPoint(ybhalf / 2 - plateThickness, i, -yOff / 2), 0));
                        slotPath.AppendVertex(new Vertex(new gPoint(-ybhalf / 2 + plateThickness, i, -yOff / 2), 0));

                        vdRect slotSection = new vdRect(); slotSection.SetUnRegisterDocument(ad); slotSection.setDocumentDefaults();
                        slotSection.Width = plateThickness; slotSection.Height = yOff; slotSection.InsertionPoint = new gPoint(-plateThickness / 2, -yOff / 2, 0);
                        slotSection.HatchProperties = new vdHatchProperties();
                        slotSection.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;

                        poly1.Generate3dPathSection(slotPath, slotSection, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
                        poly1.Layer = ad.Layers.FindName("steps_3D");
                        partBlock.Entities.AddItem(poly1);
                    }

                    // The cast applies to ybhalf before the integer division, so ybhalf = 300
                    // gives 6 bars, spaced 50 apart from −147 upward. Below 50 the count is 0, so
                    // the loop adds no bars, even though distx is then infinite.
                    int amount = (int)ybhalf / 50;
                    double distx = (ybhalf / amount);
                    for (double i = 0; i < amount; i++)
                    {
                        vdPolyface poly2 = new vdPolyface();
                        poly2.SetUnRegisterDocument(ad);
                        poly2.setDocumentDefaults();
                        vdPolyline barPath = new vdPolyline();
                        // Each bar runs along the part's Y from fullWidth − plateThickness to 30,
                        // at a depth of −5, with a 3 × 10 section centred on its path.
                        barPath.AppendVertex(new Vertex(new gPoint(-ybhalf / 2 + plateThickness + (distx * i), fullWidth - plateThickness, -5), 0));
                        barPath.AppendVertex(new Vertex(new gPoint(-ybhalf / 2 + plateThickness + (distx * i), +30, -5), 0));

                        vdRect barSection = new vdRect(); barSection.SetUnRegisterDocument(ad); barSection.setDocumentDefaults();
                        barSection.Width = plateThickness; barSection.Height = 10; barSection.InsertionPoint = new gPoint(-plateThickness / 2, -5, 0);
                        barSection.HatchProperties = new vdHatchProperties();
                        barSection.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;

                        poly2.Generate3dPathSection(barPath, barSection, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
                        poly2.Layer = ad.Layers.FindName("steps_3D");
                        partBlock.Entities.AddItem(poly2);
                    }

                    vdPolyface poly3 = new vdPolyface();
                    poly3.SetUnRegisterDocument(ad);
                    poly3.setDocumentDefaults();
                    // The nose is a four-point open profile: 30 along the top, 40 down, then a
                    // 10-by-10 bevel. It is swept between the plates' inner faces along the front
                    // edge at y = 0.
                    vdPolyline nosePath = new vdPolyline();
                    nosePath.AppendVertex(new Vertex(new gPoint(ybhalf / 2 - plateThickness, 0, 0), 0));
                    nosePath.AppendVertex(new Vertex(new gPoint(-ybhalf / 2 + plateThickness, 0, 0), 0));
                    vdPolyline noseSection = new vdPolyline();
                    noseSection.AppendVertex(new Vertex(new gPoint(30, 0), 0));
                    noseSection.AppendVertex(new Vertex(new gPoint(0, 0), 0));
                    noseSection.AppendVertex(new Vertex(new gPoint(0, -40), 0));
                    noseSection.AppendVertex(new Vertex(new gPoint(10, -50), 0));
                    noseSection.HatchProperties = new vdHatchProperties();
                    noseSection.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
                    poly3.Generate3dPathSection(nosePath, noseSection, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
                    poly3.Layer = ad.Layers.FindName("steps_3D");
                    partBlock.Entities.AddItem(poly3);
                }
                else
                {
                    vdPolyface poly3 = new vdPolyface();
                    poly3.SetUnRegisterDocument(ad);
                    poly3.setDocumentDefaults();
                    vdPolyline path = new vdPolyline();
                    // The simplified filler is swept between the plates' inner faces, centred at y
                    // = fullWidth/2 and z = −yOff/2, with a section fullWidth wide and yOff high.
                    path.AppendVertex(new Vertex(new gPoint(ybhalf / 2 - plateThickness, fullWidth/2, -yOff / 2), 0));
                    path.AppendVertex(new Vertex(new gPoint(-ybhalf / 2 + plateThickness, fullWidth / 2, -yOff / 2), 0));

                    vdRect section = new vdRect(); section.SetUnRegisterDocument(ad); section.setDocumentDefaults();
                    section.Width = fullWidth; section.Height = yOff; section.InsertionPoint = new gPoint(-fullWidth / 2, -yOff / 2, 0);
                    section.HatchProperties = new vdHatchProperties();
                    section.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;

                    poly3.Generate3dPathSection(path, section, new VectorDraw.Geometry.gPoint(0, 0), 0, 1);
                    poly3.Layer = ad.Layers.FindName("steps_3D");
                    partBlock.Entities.AddItem(poly3);
                }

                // The two plates are added after the slot, bar and nose figures.
                partBlock.Entities.Add(poly_2);
                partBlock.Entities.Add(poly_cpy);
            }

            

            // ThickStepBackLarge gives each of its figures its own layer, and its poly is never
            // filled, so poly is only layered and added for other types. The flags are checked
            // before the name prefixes, and "stringer" before "st" because "stringer" also starts
            // with "st". A member matching none of these keeps the layer set by
            // setDocumentDefaults.
            if (cs.type!=profileTypes.ThickStepBackLarge) { 
                if (mem.memType.HasFlag(Member.memTypes.beam)) {
                    poly.Layer = ad.Layers.FindName("beams_3D");
                } else if (mem.memType.HasFlag(Member.memTypes.stepmount)) {
                    poly.Layer = ad.Layers.FindName("stepmounts_3D");
                } else if (mem.name.StartsWith("stringer")) {
                    poly.Layer = ad.Layers.FindName("beams_3D");
                } else if (mem.name.StartsWith("st")) {
                    poly.Layer = ad.Layers.FindName("steps_3D");
                } else if (mem.name.StartsWith("ln")) {
                    poly.Layer = ad.Layers.FindName("landings_3D");
                } else if (mem.name.StartsWith("cl")) {
                    poly.Layer = ad.Layers.FindName("ceilingslikelandings_3D");
                } else if (mem.name.StartsWith("ce")) {
                    poly.Layer = ad.Layers.FindName("ceilings_3D");
                }
                // colorMode 0 keeps the layer's colour. Any other value forces a black pen on this
                // polyface.
                if (colorMode == 0)
                {
                    poly.PenColor.ByLayer = true;
                }
                else
                {
                    poly.PenColor.ByLayer = false;
                    poly.PenColor.SystemColor = System.Drawing.Color.Black;
                }

                // This is the figure added last for every type except ThickStepBackLarge, so it is
                // the one DrawAll finds as Entities.Last to roll, slice and cut.
                partBlock.Entities.AddItem(poly);
            }

            return partBlock;
        }
    }
}
