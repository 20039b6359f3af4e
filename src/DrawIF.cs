/*
 * Converts a DrawingLib.Drawing into VectorDraw entities, layers, blocks and an image definition
 * inside a vdDocument. DrawAll is the entry point and calls the per-kind methods in a fixed order.
 * When erasing, it first rebuilds the document's layers from the layers list and clears earlier
 * output. DrawBlocks calls DrawAll again with erase false to fill each block's own entity
 * collection. InitializeLayers must fill the layers list before an erasing DrawAll, because both
 * DrawAll and DrawImages read that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace lorlarel
{
    partial class DrawIF
    {
        //Units of measure
        double m = 1;
        /// <summary>
        /// Shared state. An erasing DrawAll reads it to rebuild the document's layers, and
        /// DrawImages reads it to check whether an image's layer name exists.
        /// </summary>
        public
            List<DrawingLib.tcLayer> layers = new List<DrawingLib.tcLayer>();

        public
            DrawIF()
        {

        }

        /// <summary>
        /// Replaces the list contents with the entries of _layers. The same tcLayer objects are
        /// held, not copies.
        /// </summary>
        public
            void InitializeLayers(List<DrawingLib.tcLayer>_layers)
        {
            if (layers.Count > 0)
            {
                layers.Clear();
            }
            for (int i = 0; i < _layers.Count; i++)
            {
                layers.Add(_layers[i]);
            }
        }

        /// <summary>
        /// Each block is drawn fully before it is added to ad.Blocks. The nested DrawAll uses erase
        /// false, so document layers, entities and blocks already built stay in place.
        /// </summary>
        public
            void DrawBlocks(ref DrawingLib.Drawing d, ref VectorDraw.Professional.vdObjects.vdDocument ad, ref VectorDraw.Professional.vdCollections.vdEntities en, bool protectionDemo)
        {
            foreach (DrawingLib.tcBlock block in d.blocks)
            {
                // The nested drawing takes the parent's scale, so its figures come out at the same
                // size.
                block.entities.scale = d.scale;
                VectorDraw.Professional.vdPrimaries.vdBlock b0 = new VectorDraw.Professional.vdPrimaries.vdBlock();
                b0.SetUnRegisterDocument(ad);
                b0.setDocumentDefaults();
                b0.Origin = new VectorDraw.Geometry.gPoint(block.originPoint.x, block.originPoint.y);
                b0.Name = block.name;

                DrawAll(ref block.entities, ad, b0.Entities, false, protectionDemo);
                ad.Blocks.AddItem(b0);
            }
        }

        /// <summary>
        /// Needs DrawBlocks to have run, because each insert finds its block by name in ad.Blocks.
        /// </summary>
        public
            void DrawInserts(ref DrawingLib.Drawing d, ref VectorDraw.Professional.vdObjects.vdDocument ad, ref VectorDraw.Professional.vdCollections.vdEntities en)
        {
            foreach (DrawingLib.tcInsert insert in d.inserts)
            {
                VectorDraw.Professional.vdFigures.vdInsert insert0 = new VectorDraw.Professional.vdFigures.vdInsert();
                insert0.SetUnRegisterDocument(ad);
                insert0.setDocumentDefaults();
                insert0.InsertionPoint = new VectorDraw.Geometry.gPoint(insert.insertPoint.x, insert.insertPoint.y);
                insert0.Rotation = insert.rotation;
                insert0.Block = ad.Blocks.FindName(insert.block.name);

                // The block's mouse objects are copied once per insert and stamped with that
                // insert's Id and the block name. For example, two inserts of one block give two
                // copies of each object.
                foreach (DrawingLib.MouseObject mouse in insert.block.entities.mouseObjects)
                {
                    d.mouseObjects.Add(new DrawingLib.MouseObject(mouse));
                    d.mouseObjects.Last().ID = insert0.Id;
                    d.mouseObjects.Last().label = insert.block.name;
                }
                en.AddItem(insert0);
            }
        }

        public
            void DrawArcs(ref DrawingLib.Drawing d, ref VectorDraw.Professional.vdObjects.vdDocument ad, ref VectorDraw.Professional.vdCollections.vdEntities en)
        {
        }

        /// <summary>
        /// Every image shares one definition named "logo". Only the first image's bitmap is stored,
        /// and later images reuse it.
        /// </summary>
        public
            void DrawImages(ref DrawingLib.Drawing d, ref VectorDraw.Professional.vdObjects.vdDocument ad, ref VectorDraw.Professional.vdCollections.vdEntities en)
        {//draw logo
            foreach (DrawingLib.tcImage image in d.images)
            {

                VectorDraw.Professional.vdPrimaries.vdImageDef imgdef = ad.Images.FindName("logo");
                if (imgdef == null)
                {
                    imgdef = new VectorDraw.Professional.vdPrimaries.vdImageDef(ad, "logo");
                    using (MemoryStream ms = new MemoryStream())
                    {
                        image.bmp.Save(ms, ImageFormat.Bmp);
                        byte[] b = ms.ToArray();
                        ms.Close();
                        imgdef.InternalSetBytes(new VectorDraw.Geometry.ByteArray(b));
                        imgdef.Update();
                        ad.Images.AddItem(imgdef);
                        ms.Close();
                    }
                }
                // Bitmap aspect ratio scaled by 280/170. For example, a bitmap 280 wide and 170
                // high gives 1.0.
                double width = (Convert.ToDouble(image.bmp.Height) / Convert.ToDouble(image.bmp.Width)) * 280.0 / 170.0;
                double height = (Convert.ToDouble(image.bmp.Height) / Convert.ToDouble(image.bmp.Width)) * 280.0 / 170.0;
                {
                    // width is kept at 1 or more and height at 1 or less. For example, a square
                    // bitmap gives 1.647, so width stays 1.647 and height becomes 1.0.
                    if (width <= 1.0)
                    {
                        width = 1;
                    }
                    // Places the image centrally across a 40-unit-wide box around the insert
                    // point. With scale 1 and width 1 the offset is -20; with width 2 it is -20 +
                    // (40 - 20) / 2 = -10, times d.scale.
                    double deltax = (-20.0 + ((40.0 - (image.scale / width) * 40.0)) / 2.0) * d.scale;
                    if (height >= 1.0)
                    {
                        height = 1.0;
                    }
                    // Same centring in a 24-unit-tall box. Height 1 gives -12; height 0.5 gives
                    // -12 + 6 = -6, times d.scale.
                    double deltay = (-12.0 + (24.0 - (image.scale * height) * 24.0) / 2.0) * d.scale;
                    // The size argument is d.scale * image.scale * 40 / width. For example, with
                    // both scales 1 and width 1 it is 40.
                    VectorDraw.Professional.vdFigures.vdImage img = new VectorDraw.Professional.vdFigures.vdImage(ad, imgdef, new VectorDraw.Geometry.gPoint(image.insertPoint.x + deltax, image.insertPoint.y + deltay), d.scale * image.scale * 40.0 / width, 0.0);
                    img.PenColor.SystemColor = System.Drawing.Color.White;

                    // Layer names missing from the layers list fall back to the document layer
                    // "Default".
                    img.Layer = (layers.FindIndex(lay => lay.name == image.layer) == -1) ? ad.Layers.FindName("Default") : ad.Layers.FindName(image.layer);
                    en.AddItem(img);
                }
            }
        }
        /// <summary>
        /// A null drawing returns without touching the document.
        /// </summary>
        public
            void DrawAll(ref DrawingLib.Drawing d, VectorDraw.Professional.vdObjects.vdDocument ad, VectorDraw.Professional.vdCollections.vdEntities en, bool erase, bool protectionDemo = false)
        {
            if (d == null)
            {
                return;
            }
            // Layers are rebuilt when the drawing is erased, not in the nested calls from
            // DrawBlocks, so figures must only reference names in the layers list.
            if (erase)
            {
                ad.Layers.RemoveAll();
                foreach (DrawingLib.tcLayer layer in layers)
                {
                    VectorDraw.Professional.vdPrimaries.vdLayer l0 = new VectorDraw.Professional.vdPrimaries.vdLayer();
                    l0.Name = layer.name;
                    l0.PenColor.SystemColor = layer.penColor;
                    ad.Layers.Add(l0);
                }
            }
            // Removes entities, blocks and mouse objects from the previous pass so each is rebuilt
            // from d.
            if (erase)
            {
                en.RemoveAll();
                ad.Blocks.RemoveAll();
                d.mouseObjects.Clear();
            }
            DrawPolylines(ref d, ref ad, ref en);
            DrawLines(ref d, ref ad, ref en);
            DrawCircles(ref d, ref ad, ref en);
            // Blocks come before inserts because DrawInserts looks blocks up by name.
            DrawBlocks(ref d, ref ad, ref en, protectionDemo);
            DrawInserts(ref d, ref ad, ref en);
            DrawTexts(ref d, ref ad, ref en);
            DrawDimensions(ref d, ref ad, ref en, protectionDemo);
            DrawImages(ref d, ref ad, ref en);
        }

        /// <summary>
        /// The VectorDraw names differ from the enum names. hidden maps to DASHED, permanent to
        /// HIDDEN, axis to CENTER and extension to DOT.
        /// </summary>
        public
            VectorDraw.Professional.vdPrimaries.vdLineType GetLineType(VectorDraw.Professional.vdObjects.vdDocument ad, DrawingLib.tcFigure.lineTypes lt)
        {
            if (lt == DrawingLib.tcFigure.lineTypes.hidden)
            {
                return ad.LineTypes.FindName("DASHED");
            }
            else
                if (lt == DrawingLib.tcFigure.lineTypes.dashdot)
            {
                return ad.LineTypes.FindName("DASHDOT");
            }
            else
                if (lt == DrawingLib.tcFigure.lineTypes.axis)
            {
                return ad.LineTypes.FindName("CENTER");
            }
            else
                if (lt == DrawingLib.tcFigure.lineTypes.permanent)
            {
                return ad.LineTypes.FindName("HIDDEN");
            }
            else
                if (lt == DrawingLib.tcFigure.lineTypes.extension)
            {
                return ad.LineTypes.FindName("DOT");
            }
            // Fallback for every other lineTypes value.
            return ad.LineTypes.FindName("SOLID");//solid line etc..

        }
    }
}
