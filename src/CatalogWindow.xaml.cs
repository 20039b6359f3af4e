/*
 * Lets the user pick one profile of a SuppliesDatabase.Catalog inside one category by walking
 * shape, list and entity grids, choosing a material, a rotation and a mirror state, and previewing
 * the profile as a dimensioned drawing in a hosted VectorDraw control. The selection lives in the
 * actual* index fields, where -1 means nothing selected. The FillDatagrid* methods rebuild the
 * bound collections and clamp those indexes. UpdateViewLayout then pushes the indexes back into
 * the grids, redraws through DrawProfile and dif.DrawAll, and enables buttons for the current type
 * and list. The onInit flag is raised while code changes rows or selections, so the
 * SelectionChanged handlers skip those changes; entities in the list titled "user" can be added by
 * cloning, removed, and edited through the attribute grid, which recomputes area and names.
 */
using System;
using System.IO;

using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Drawing;

//tc
using lorlarel.Properties;
using SuppliesDatabase;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.PrdDataClasses;
using VectorDraw.Professional.ConstantValues;
using VectorDraw.Professional;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Geometry;
using VectorDraw.Serialize;
using VectorDraw.Professional.ToolTips;
using VectorDraw.Professional.PrdDescriptors;
using VectorDraw.Professional.ApplicationServices;
using VectorDraw.Render;



using DrawingLib;
using VolumeLib;

namespace lorlarel
{
    /// <summary>
    /// Logica di interazione per CatalogWindow.xaml
    /// </summary>
    public partial class CatalogWindow : Window
    {
		/// <summary>
		/// dif renders d into the VectorDraw document in UpdateViewLayout. DrawProfile clears d and
		/// fills it with one block and one insert, and the mouse handlers look up figures in
		/// d.mouseObjects by Id, so d has to hold the current drawing whenever the mouse moves over
		/// the control.
		/// </summary>
		DrawIF dif = new DrawIF();
		public DrawingLib.Drawing d = new DrawingLib.Drawing();
		
		/// <summary>
		/// One row of shapeList: the shape name and its catalog picture after FillDatagridShape
		/// converts it to a WPF ImageSource.
		/// </summary>
		private struct LocalShape
		{
			public string shapeName { get; set; }
			public System.Windows.Media.ImageSource shapePicture { get; set; }
		}
		/// <summary>
		/// One row of listList, holding only the list title.
		/// </summary>
		private struct LocalList
		{
			public string listName { get; set; }
		}
		/// <summary>
		/// One row of entityList. entityName is the entity's Name string, which
		/// datagridAttribute_CellEditEnding rewrites, so the grid shows the recomputed name after a
		/// refresh.
		/// </summary>
		public class LocalEntity
        {
			public string entityName { get; set; }
		}
		/// <summary>
		/// One row of attributeList, with every value copied in as text. Edits made in the grid are
		/// read from the editing TextBox in datagridAttribute_CellEditEnding rather than from this
		/// struct.
		/// </summary>
		private struct LocalAttribute
		{
			public string attributeName { get; set; }
			public string attributeValue { get; set; }
		}
        /// <summary>
        /// One row of materialList: a material's name and its rho value from catalog.materials.
        /// </summary>
        private struct LocalMaterial
        {
            public string materialName { get; set; }
            public double materialRho { get; set; }
        }

		/// <summary>
		/// These collections become the ItemsSource of the five grids in Loaded, so Add and Clear
		/// show in the grids at once. Each row sits at the same position as its item in the
		/// catalog. That is why a grid's SelectedIndex can be stored directly in the matching
		/// actual* field and then used to index the catalog.
		/// </summary>
		ObservableCollection<LocalShape> shapeList = new ObservableCollection<LocalShape>();
		ObservableCollection<LocalList> listList = new ObservableCollection<LocalList>();
		ObservableCollection<LocalEntity> entityList = new ObservableCollection<LocalEntity>();
		ObservableCollection<LocalAttribute> attributeList = new ObservableCollection<LocalAttribute>();
        ObservableCollection<LocalMaterial> materialList = new ObservableCollection<LocalMaterial>();

		/// <summary>
		/// Read in Loaded without a null check, so it has to be assigned between construction and
		/// the window loading.
		/// </summary>
		public SuppliesDatabase.Catalog catalog;
		/// <summary>
		/// actualShape, actualList and actualEntity index categories[actualCategory].shapes, that
		/// shape's lists and that list's entities, and actualMaterial indexes catalog.materials. -1
		/// means no selection, and the code checks for -1 before indexing with them.
		/// </summary>
		public int actualShape;
		public int actualList;
		public int actualEntity;
        public int actualMaterial;

		/// <summary>
		/// Set to true by buttonEditProfile_Click. While true, DrawProfile gives every dimension
		/// the notappearance style instead of interactiveappearance.
		/// </summary>
		public bool editMode;
		/// <summary>
		/// entityKey and materialKey are read in Loaded to preselect an entity by key and a
		/// material by name.
		/// </summary>
		public string entityKey;
        public string materialKey;
		/// <summary>
		/// Degrees: 0, 90, 180 or 270, set by the four rotation buttons and reset to 0 together
		/// with mirrored when the shape changes. DrawProfile turns it into the insertion angle of
		/// the profile block.
		/// </summary>
		public int rotation;
		public bool mirrored;
		/// <summary>
		/// Fixed by the constructor argument. A negative value makes the fill methods return
		/// without rows, which leaves the list, entity and attribute grids empty.
		/// </summary>
		public int actualCategory;
		/// <summary>
		/// Created in Loaded. Everything drawn by UpdateViewLayout and read by the mouse handlers
		/// lives in its ActiveDocument.
		/// </summary>
		public VectorDrawBaseControl vd;
		/// <summary>
		/// Profile types that buttonOK_Click refuses. It starts empty, so every type is accepted
		/// unless the caller adds to it.
		/// </summary>
		public List<profileTypes> notAccepted = new List<profileTypes>() { };

		/// <summary>
		/// Only resets the selection state. Loaded reads catalog and the keys, so they must be
		/// assigned after construction and before the window loads.
		/// </summary>
		public CatalogWindow(int cat)
		{
			InitializeComponent();
			actualCategory = cat;
			actualShape = 0;
			actualList = 0;
			actualEntity = 0;
            actualMaterial = 0;
			rotation = 0;
			mirrored = false;
			editMode = false;
			onInit = false;
		}
		/// <summary>
		/// Setup runs in a fixed order: texts, grid bindings, the VectorDraw control and its
		/// handlers, then entityKey is resolved to indexes. After that the grids are filled, the
		/// material is chosen, and one UpdateViewLayout selects the rows and draws the preview.
		/// </summary>
		private void windowCatalog_Loaded(object sender, RoutedEventArgs e)
		{
            //Localization
            buttonESC.Content = lorlarel.Properties.Resources.loc00002;
            buttonOK.Content = lorlarel.Properties.Resources.loc00003;
            this.Title = lorlarel.Properties.Resources.loc01292;
            labelGeometry.Content = lorlarel.Properties.Resources.loc01293;
            labelNorm.Content = lorlarel.Properties.Resources.loc01294;
            labelName.Content = lorlarel.Properties.Resources.loc01295;
            labelMaterial.Content = lorlarel.Properties.Resources.loc01296;
            buttonAddProfile.ToolTip = lorlarel.Properties.Resources.loc01297;
            buttonEditProfile.ToolTip = lorlarel.Properties.Resources.loc01298;
            buttonRemoveProfile.ToolTip = lorlarel.Properties.Resources.loc01299;
            buttonProfile0.ToolTip = lorlarel.Properties.Resources.loc01300;
            buttonProfile90.ToolTip = lorlarel.Properties.Resources.loc01301;
            buttonProfile180.ToolTip = lorlarel.Properties.Resources.loc01302;
            buttonProfile270.ToolTip = lorlarel.Properties.Resources.loc01303;
            buttonProfileUnmirrored.ToolTip = lorlarel.Properties.Resources.loc01304;
            buttonProfileMirrored.ToolTip= lorlarel.Properties.Resources.loc01305;

            // Binding comes before FillDataGrids, so the rows it adds appear in the grids.
            datagridShape.ItemsSource = shapeList;
			datagridList.ItemsSource = listList;
			datagridEntity.ItemsSource = entityList;
			datagridAttribute.ItemsSource = attributeList;
            datagridMaterial.ItemsSource = materialList;

			// These stay 0 when the key is not found, which preselects the first shape, list and
			// entity of the category.
			int categoryID = 0, shapeID = 0, listID = 0, entityID = 0;

			//aggiunta del disegno
			vd = new VectorDrawBaseControl();
			// The VectorDraw control is a Windows Forms control, and it is shown by placing it as
			// the child of host.
			host.Child = vd;

            //carica un nuovo disegno a vuoto
            vd.ActiveDocument.New();
			// A fresh document with a white background, auto grips and the UCS axis turned off,
			// and an arrow pointer.
			vd.ActiveDocument.ActiveLayOut.BkColorEx = System.Drawing.Color.White;
			vd.ActiveDocument.EnableAutoGripOn = false;
			vd.ActiveDocument.ShowUCSAxis = false;
			vd.SetCustomMousePointer(System.Windows.Forms.Cursors.Arrow);
			// The move and down handlers look up the figure under the cursor in d.mouseObjects.
			// The wheel handler has an empty body.
			vd.vdMouseMove += new VectorDraw.Professional.Control.MouseMoveEventHandler(vd_vdMouseMove);
			vd.vdMouseDown += new VectorDraw.Professional.Control.MouseDownEventHandler(vd_vdMouseDown);
			vd.vdMouseWheel += new VectorDraw.Professional.Control.MouseWheelEventHandler(vd_vdMouseWheel);
			// The dimension style is set up here, but it is not assigned to the document.
			vdDimstyle dimstyle = new vdDimstyle();
			dimstyle.SetUnRegisterDocument(vd.ActiveDocument);
			dimstyle.ArrowSize = 3.5;
			dimstyle.TextHeight = 3.5;
			dimstyle.ScaleFactor = 10.0;
			dimstyle.DecimalPrecision = 0;
			dimstyle.Name = "user";

            // When the key is found in this window's category, the shape, list and entity are
            // located by it. Otherwise all the indexes are 0.
            if (catalog.GetEntityByKey(ref categoryID, ref shapeID, ref listID, ref entityID, entityKey))
            {
                // A key found in another category still sets shape, list and entity to 0 rather
                // than using that category's indexes.
                if (categoryID != actualCategory) { shapeID = listID = entityID = 0; }
                actualShape = shapeID;
                actualList = listID;
                actualEntity = entityID;
            }

            // Filling clamps actualList and actualEntity to the sizes of the lists. The indexes
            // are then set again from the values located by key (0 when not found), or stay -1
            // where filling found the list empty.
            FillDataGrids();
			actualShape = shapeID;
			// Example: the key is found at listID 2 in a shape with three lists, so filling keeps
			// actualList at 2 and Min gives 2. In a shape with no lists, filling sets -1 and Min
			// keeps -1, so UpdateViewLayout selects no list.
			actualList = Math.Min(listID, actualList);
			actualEntity = Math.Min(entityID, actualEntity);
            // FindIndex returns -1 when no material is named materialKey; the first material is
            // then selected.
            actualMaterial = catalog.materials.FindIndex(mat => mat.name == materialKey);
            if (actualMaterial == -1)
            {
                actualMaterial = 0;
            }
            UpdateViewLayout();
			windowCatalog.UpdateLayout();
		}

		/// <summary>
		/// The order matters. FillDatagridList clamps actualList before FillDatagridEntity reads
		/// it, and that method clamps actualEntity before FillDatagridAttribute reads it. Shape and
		/// material rows are appended without clearing, so a second call would list them twice.
		/// </summary>
		private void FillDataGrids()
        {
			onInit = true;
			FillDatagridShape();
			FillDatagridList();
			FillDatagridEntity();
			FillDatagridAttribute();
            FillDatagridMaterial();
			onInit = false;
		}

		/// <summary>
		/// Turns the actual* indexes into grid selections while onInit is raised, so setting
		/// SelectedItem does not run the SelectionChanged handlers again. It then redraws the
		/// preview and sets the orientation toggles and button states from the current type and
		/// list. Each index has to be -1 or within its grid's rows; the fill methods keep list and
		/// entity within that range.
		/// </summary>
		private void UpdateViewLayout()
		{
			onInit = true;
			if (actualShape > -1)
			{
				datagridShape.SelectedItem = datagridShape.Items[actualShape];
			}
			else
			{
				datagridShape.SelectedItem = null;
			}
			if (actualList > -1)
			{
				datagridList.SelectedItem = datagridList.Items[actualList];
			}
			else
			{
				datagridList.SelectedItem = null;
			}
			if (actualEntity > -1)
			{
				datagridEntity.SelectedItem = datagridEntity.Items[actualEntity];
				// Only the entity grid is scrolled, to bring its selected row into view.
				datagridEntity.ScrollIntoView(datagridEntity.SelectedItem);
			}
			else
			{
				datagridEntity.SelectedItem = null;
			}
            if (actualMaterial > -1)
            {
                datagridMaterial.SelectedItem = datagridMaterial.Items[actualMaterial];
            }
            else
            {
                datagridMaterial.SelectedItem = null;
            }
            // The list description is written only when an entity is selected as well. Otherwise
            // textblockList keeps its previous text.
            if ((actualCategory > -1) && (actualShape > -1) && (actualList > -1) && (actualEntity > -1))
			{
				textblockList.Text = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].description;				
			}
			// DrawProfile rebuilds d, then DrawAll puts its figures into the layout's entities.
			// The view is fitted to the drawing extents and scaled by 1.05 before the redraw.
			DrawProfile();
			dif.DrawAll(ref d, vd.ActiveDocument, vd.ActiveDocument.ActiveLayOut.Entities, true, false);
            vd.ActiveDocument.ActiveLayOut.ZoomExtents();
            vd.ActiveDocument.ActiveLayOut.ZoomScale(1.05);
            vd.ActiveDocument.Redraw(true);

			// Only the toggle that matches rotation is checked here; a value outside 0, 90, 180
			// and 270 checks none.
			if (rotation == 0)
			{
				buttonProfile0.IsChecked = true;
			}
			else if (rotation == 90)
			{
				buttonProfile90.IsChecked = true;
			}
			else if (rotation == 180)
			{
				buttonProfile180.IsChecked = true;
			}
			else if (rotation == 270)
			{
				buttonProfile270.IsChecked = true;
			}
			if (mirrored)
			{
				buttonProfileMirrored.IsChecked = true;
			}
			else
			{
				buttonProfileUnmirrored.IsChecked = true;
			}

			// type stays -1 when any index is -1. -1 falls to the default case, which disables all
			// six orientation buttons.
			int type = -1;
			if ((actualCategory > -1) && (actualShape > -1) && (actualList > -1) && (actualEntity > -1))
			{
				type = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].type;
			}
			// Orientations allowed per type: T, LP_IPE, LL_UPN and LP_IPB turn only to 0 or 90;
			// LL_IPB, C50R and C100U180 turn to all four angles; C and GIROSTUD can also mirror.
			// The stored rotation and mirrored are not changed here, so they keep the values the
			// buttons last set.
			switch (type)
			{
				case (int)profileTypes.T:
				case (int)profileTypes.LP_IPE:
				case (int)profileTypes.LL_UPN:
				case (int)profileTypes.LP_IPB:
					buttonProfile0.IsEnabled = true;
					buttonProfile90.IsEnabled = true;
					buttonProfile180.IsEnabled = false;
					buttonProfile270.IsEnabled = false;
					buttonProfileMirrored.IsEnabled = false;
					buttonProfileUnmirrored.IsEnabled = false;
					break;
				case (int)profileTypes.LL_IPB:
				case (int)profileTypes.C50R:
				case (int)profileTypes.C100U180:
					buttonProfile0.IsEnabled = true;
					buttonProfile90.IsEnabled = true;
					buttonProfile180.IsEnabled = true;
					buttonProfile270.IsEnabled = true;
					buttonProfileMirrored.IsEnabled = false;
					buttonProfileUnmirrored.IsEnabled = false;
					break;
				case (int)profileTypes.C:
				case (int)profileTypes.GIROSTUD:
					buttonProfile0.IsEnabled = true;
					buttonProfile90.IsEnabled = true;
					buttonProfile180.IsEnabled = true;
					buttonProfile270.IsEnabled = true;
					buttonProfileMirrored.IsEnabled = true;
					buttonProfileUnmirrored.IsEnabled = true;
					break;
				default:
					buttonProfile0.IsEnabled = false;
					buttonProfile90.IsEnabled = false;
					buttonProfile180.IsEnabled = false;
					buttonProfile270.IsEnabled = false;
					buttonProfileMirrored.IsEnabled = false;
					buttonProfileUnmirrored.IsEnabled = false;
					break;
			}
			// listName stays empty when no list is selected, which counts as not "user". With an
			// entity selected, Add is enabled in any list, and Edit and Remove only in the list
			// titled "user"; with no entity, all three are disabled.
			string listName = "";
			if ((actualCategory > -1) && (actualShape > -1) && (actualList > -1))
			{
				listName = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].title;
			}
			if (listName == "user")
			{
				if (actualEntity != -1)
				{
					//in questo caso può cancellare e modificare
					buttonAddProfile.IsEnabled = true;
					buttonEditProfile.IsEnabled = true;
					buttonRemoveProfile.IsEnabled = true;
				}
				else
				{
					buttonAddProfile.IsEnabled = false;
					buttonEditProfile.IsEnabled = false;
					buttonRemoveProfile.IsEnabled = false;
				}
			}
			else
			{
				if (actualEntity != -1)
				{
					buttonAddProfile.IsEnabled = true;
					buttonEditProfile.IsEnabled = false;
					buttonRemoveProfile.IsEnabled = false;
				}
				else
				{
					buttonAddProfile.IsEnabled = false;
					buttonEditProfile.IsEnabled = false;
					buttonRemoveProfile.IsEnabled = false;
				}
			}

			//user case
			if (listName == "user")
			{
				datagridAttribute.Columns[0].IsReadOnly = true;
				datagridAttribute.Columns[1].IsReadOnly = false;
				datagridAttribute.IsEnabled = true;
			}
			else
			{
				datagridAttribute.Columns[0].IsReadOnly = true;
				datagridAttribute.Columns[1].IsReadOnly = true;
				datagridAttribute.IsEnabled = true;
			}

			onInit = false;
		}

		/// <summary>
		/// Each shape's System.Drawing picture is written to a MemoryStream as PNG and decoded into
		/// a BitmapImage. Position goes back to 0 so decoding starts at the first byte. OnLoad
		/// makes EndInit read the whole stream at once, so the image does not need the stream
		/// afterwards.
		/// </summary>
		private void FillDatagridShape()
		{
			if (actualCategory < 0)
			{
				return;
			}
			for (int i = 0; i < catalog.categories[actualCategory].shapes.Count; i++)
			{
                MemoryStream memory = new MemoryStream();
                catalog.categories[actualCategory].shapes[i].picture.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                memory.Position = 0;
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.StreamSource = memory;
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();

				LocalShape localShape = new LocalShape();
				localShape.shapeName = catalog.categories[actualCategory].shapes[i].name;
				localShape.shapePicture = img;
				shapeList.Add(localShape);
			}
		}

		/// <summary>
		/// Rows are cleared under onInit, so the selection change that clearing causes does not
		/// reach datagridList_SelectionChanged. After filling, actualList is clamped: with three
		/// lists, -1 or 5 become 0 and 2 stays 2, and with no lists it becomes -1. A negative
		/// category or shape leaves the grid empty and actualList untouched.
		/// </summary>
		private void FillDatagridList()
		{
			onInit = true;
			datagridList.SelectedItem = null;
			listList.Clear();
			onInit = false;
			if ((actualCategory < 0) || (actualShape < 0))
			{
				return;
			}
			int i;
			int count = catalog.categories[actualCategory].shapes[actualShape].lists.Count;
			for (i = 0; i < count; i++)
			{
				LocalList localList = new LocalList();
				localList.listName = catalog.categories[actualCategory].shapes[actualShape].lists[i].title;
				listList.Add(localList);
			}
			if (count > 0)
			{
				if ((actualList == -1) || (count <= actualList))
				{
					actualList = 0;
				}
			}
			else
			{
				actualList = -1;
			}
		}
		/// <summary>
		/// Same pattern as FillDatagridList, one level down. Example: after index 2 is removed from
		/// three entities the count is 2, so actualEntity 2 becomes 0. Removing the only entity
		/// gives -1.
		/// </summary>
		private void FillDatagridEntity()
		{
			onInit = true;
			datagridEntity.SelectedItem = null;
			entityList.Clear();
			onInit = false;
			if ((actualCategory < 0) || (actualShape < 0) || (actualList < 0))
			{
				return;
			}
			int i;
			int count = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities.Count;
			for (i = 0; i < count; i++)
			{
				LocalEntity localEntity = new LocalEntity();
				localEntity.entityName = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[i].strings[(int)SuppliesDatabase.Shape.StringIndex.Name];
				entityList.Add(localEntity);
			}
			if (count > 0)
			{
				if ((actualEntity == -1) || (count <= actualEntity))
				{
					actualEntity = 0;
				}
			}
			else
			{
				actualEntity = -1;
			}
		}
		/// <summary>
		/// Rows are added in a fixed order: all strings, then all doubles, then all integers. Each
		/// takes its name from the shape's stringNames, doubleNames or integerNames at the same
		/// index. datagridAttribute_CellEditEnding maps row 2 to doubles[0], which fits this order
		/// when the entity has exactly two strings.
		/// </summary>
		private void FillDatagridAttribute()
		{
			onInit = true;
			datagridAttribute.SelectedItem = null;
			attributeList.Clear();
			onInit = false;
			if ((actualCategory < 0) || (actualShape < 0) || (actualList < 0) || (actualEntity < 0))
			{
				return;
			}
			int i;
			for (i = 0; i < catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].strings.Count; i++)
			{
				LocalAttribute localAttribute = new LocalAttribute();
				localAttribute.attributeName = catalog.categories[actualCategory].shapes[actualShape].stringNames[i];
				localAttribute.attributeValue = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].strings[i];
				attributeList.Add(localAttribute);
			}
			for (i = 0; i < catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].doubles.Count; i++)
			{
				LocalAttribute localAttribute = new LocalAttribute();
				localAttribute.attributeName = catalog.categories[actualCategory].shapes[actualShape].doubleNames[i];
				localAttribute.attributeValue = Convert.ToString(catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].doubles[i]);
				attributeList.Add(localAttribute);
			}
			for (i = 0; i < catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].integers.Count; i++)
			{
				LocalAttribute localAttribute = new LocalAttribute();
				localAttribute.attributeName = catalog.categories[actualCategory].shapes[actualShape].integerNames[i];
				localAttribute.attributeValue = Convert.ToString(catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].integers[i]);
				attributeList.Add(localAttribute);
			}
		}
        /// <summary>
        /// Rows follow the order of catalog.materials, so the index found by FindIndex in Loaded is
        /// also a row index.
        /// </summary>
        private void FillDatagridMaterial()
        {
            for (int i = 0; i < catalog.materials.Count; i++)
            {
                LocalMaterial localMaterial = new LocalMaterial();
                localMaterial.materialName = catalog.materials[i].name;
                localMaterial.materialRho = catalog.materials[i].rho;
                materialList.Add(localMaterial);
            }
        }

		/// <summary>
		/// A shape change refills lists, entities and attributes and resets rotation and mirroring.
		/// The list and entity handlers refill only the grids below them. The onInit guard skips
		/// selection changes made by code.
		/// </summary>
		private void datagridShape_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (onInit)
			{
				return;
			}
			// SelectedIndex is -1 when the selection is cleared, and the fill methods then leave
			// the lower grids empty. The old list and entity indexes are kept and clamped to the
			// new shape, so list 3 in a shape with two lists becomes 0.
			actualShape = datagridShape.SelectedIndex;
			FillDatagridList();
			FillDatagridEntity();
			FillDatagridAttribute();
			rotation = 0;
			mirrored = false;
			UpdateViewLayout();
		}
		private void datagridList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (onInit)
			{
				return;
			}
			actualList = datagridList.SelectedIndex;
			FillDatagridEntity();
			FillDatagridAttribute();
			UpdateViewLayout();
		}
		private void datagridEntity_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (onInit)
			{
				return;
			}
			actualEntity = datagridEntity.SelectedIndex;
			FillDatagridAttribute();
			UpdateViewLayout();
		}
        /// <summary>
        /// Only stores the index and redraws; DrawProfile does not read the material.
        /// </summary>
        private void datagridMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onInit)
            {
                return;
            }
            actualMaterial = datagridMaterial.SelectedIndex;
            UpdateViewLayout();
        }
        /// <summary>
        /// Accepts only a selected entity whose type is not in notAccepted. Setting DialogResult to
        /// true also closes a window shown with ShowDialog. ESC closes without setting it, so
        /// ShowDialog returns false in that case.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			bool ok = true;
			if (actualEntity != -1)
			{
				// Every entry is compared with the entity type, and any match marks the choice as
				// refused.
				foreach (profileTypes pt in notAccepted)
				{
					if ((int)pt == catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].type)
					{
						ok = false;
					}
				}
				if (ok)
				{
					DialogResult = true;
					Close();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("This profile is not supported. Please choose another one!", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Please choose a profile!", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
		private void buttonESC_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each orientation button only stores its value and redraws; UpdateViewLayout then checks
		/// the matching toggle.
		/// </summary>
		private void buttonProfile0_Click(object sender, RoutedEventArgs e)
		{
			rotation = 0;
			UpdateViewLayout();
		}
		private void buttonProfile90_Click(object sender, RoutedEventArgs e)
		{
			rotation = 90;
			UpdateViewLayout();
		}
		private void buttonProfile180_Click(object sender, RoutedEventArgs e)
		{
			rotation = 180;
			UpdateViewLayout();
		}
		private void buttonProfile270_Click(object sender, RoutedEventArgs e)
		{
			rotation = 270;
			UpdateViewLayout();
		}
		private void buttonProfileMirrored_Click(object sender, RoutedEventArgs e)
		{
			mirrored = true;
			UpdateViewLayout();
		}
		private void buttonProfileUnmirrored_Click(object sender, RoutedEventArgs e)
		{
			mirrored = false;
			UpdateViewLayout();
		}
		/// <summary>
		/// Adds a copy of the selected entity to the list titled "user", then selects the shape's
		/// last list and that list's last entity. The list grid is not refilled, since adding an
		/// entity does not change the number of lists.
		/// </summary>
		private void buttonAddProfile_Click(object sender, RoutedEventArgs e)
		{
			if ((actualCategory > -1) && (actualShape > -1) && (actualList > -1) && (actualEntity > -1))
			{
				// The clone is appended to the list titled "user"; a shape with no such list gets
				// nothing added.
				Entity entity = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].Clone();
				EntityList userList = catalog.categories[actualCategory].shapes[actualShape].lists.Find(l => l.title == "user");
				if (userList == null) return;
				userList.entities.Add(entity);
				// Index of the shape's last list, whatever its title.
				actualList = catalog.categories[actualCategory].shapes[actualShape].lists.Count - 1;
				actualEntity = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities.Count - 1;
				FillDatagridEntity();
				FillDatagridAttribute();
				UpdateViewLayout();
			}
		}
		/// <summary>
		/// Only switches the preview to edit mode, where the redraw uses notappearance for the
		/// dimensions. Values are changed in the attribute grid, not here.
		/// </summary>
		private void buttonEditProfile_Click(object sender, RoutedEventArgs e)
		{
			Entity entity = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity];
			editMode = true;
			UpdateViewLayout();
		}
		/// <summary>
		/// Removes the entity at actualEntity from the list titled "user"; the button is enabled
		/// only while that list is selected. The refill then clamps actualEntity as
		/// FillDatagridEntity describes.
		/// </summary>
		private void buttonRemoveProfile_Click(object sender, RoutedEventArgs e)
		{
			if (actualEntity == -1)
			{
				return;
			}
			catalog.categories[actualCategory].shapes[actualShape].lists.Find(l => l.title == "user").entities.RemoveAt(actualEntity);
			FillDatagridEntity();
			FillDatagridAttribute();
			UpdateViewLayout();
		}

		//definizione disegno
		public void vd_vdMouseWheel(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			
		}

		/// <summary>
		/// The figure vd_vdMouseMove has highlighted, or null when none is highlighted.
		/// </summary>
		private VectorDraw.Professional.vdPrimaries.vdFigure last = null;
		/// <summary>
		/// True while code changes grid rows or selections. The SelectionChanged handlers and the
		/// cell edit handler return at once while it is set.
		/// </summary>
		private bool onInit;

		/// <summary>
		/// Hover highlighting: a dimension listed as active in d.mouseObjects turns red while the
		/// cursor is over it and gets normalColor back when the cursor leaves. Leaving and entering
		/// happen in separate events: the move that leaves last only restores it, and a later move
		/// highlights the new figure.
		/// </summary>
		private void vd_vdMouseMove(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			System.Drawing.Point mouse = new System.Drawing.Point(e.X, e.Y);
			vdFigure fig = vd.ActiveDocument.ActiveLayOut.GetEntityFromPoint(mouse, vd.ActiveDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);
			vd.ActiveDocument.CursorPosCCS(mouse);            
			if (fig != last && last != null)
			{
				// The previous figure is found by its Id to get back its normal pen color.
				DrawingLib.MouseObject mob = d.mouseObjects.Find(mob2 => mob2.ID == last.Id);
				if (mob == null)
				{
					return;
				}
				// Only dimensions get their color restored. Other figures are just invalidated, so
				// they are redrawn.
				if (mob.type == MouseObject.mouseType.dimension)
				{
					vdDimension dimEnt = (vdDimension)last;
					dimEnt.PenColor.SystemColor = mob.normalColor;
					dimEnt.Update();
				}
				last.Invalidate();
				last = null;
				return;
			}
			// Nothing to do when no figure is under the cursor or it is already highlighted.
			if ((fig == null) || (fig == last))
			{
				return;
			}
			// Figures missing from d.mouseObjects, or listed there as inactive, are not
			// highlighted.
			DrawingLib.MouseObject m = d.mouseObjects.Find(mob => mob.ID == fig.Id);
			//le linee non interattive non sono nella lista e non falliscono
			if (m != null && m.active)
			{
				if (m.type == MouseObject.mouseType.dimension)
				{
					vdDimension vdd = (vdDimension)fig;
					vdd.PenColor.SystemColor = System.Drawing.Color.Red;
					vdd.Update();
				}
				// Non-dimension entries are tracked in last as well, though only dimensions change
				// color.
				last = fig;
				fig.Invalidate();
				return;
			}
		}

		/// <summary>
		/// Finds the figure under a click with a pick size of 10, then its MouseObject; it returns
		/// at once when there is no figure or its entry is missing or inactive.
		/// </summary>
		private void vd_vdMouseDown(System.Windows.Forms.MouseEventArgs e, ref bool cancel)
		{
			System.Drawing.Point mouse = new System.Drawing.Point(e.X, e.Y);
			vdFigure fig = vd.ActiveDocument.ActiveLayOut.GetEntityFromPoint(mouse, 10, false);
			if (fig == null)
			{
				return;
			}
			DrawingLib.MouseObject mo = d.mouseObjects.Find(m => m.ID == fig.Id);
			if (mo == null || mo.active == false)
			{
				return;
			}
			if (mo.type == MouseObject.mouseType.dimension)
			{
				vdDimension vdd = (vdDimension)fig;
			}
		}
		/// <summary>
		/// Acts only when the sender is a DataGridRow, then runs the same checks as OK, so a double
		/// click can close the window with the selected entity.
		/// </summary>
		private void datagridEntity_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (sender == null)
			{
				return;
			}
			DataGridRow dgr = sender as DataGridRow;
			if (dgr != null)
			{
				buttonOK_Click(null, null);
			}
		}

		/// <summary>
		/// Rebuilds d as one block named profile that holds the section outline and its dimensions.
		/// First each type's doubles become the half-width xw, the half-height yh and thickness
		/// values. Then a branch per type adds polylines, circles and lines, and the block is
		/// inserted at the origin, rotated by insertRotation. With no entity selected, d is left
		/// empty.
		/// </summary>
		public void DrawProfile()
		{
			d.ClearAll();
			if ((actualCategory < 0) || (actualShape < 0) || (actualList < 0) || (actualEntity < 0))
				return;

			int type = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].type;

			tcBlock block = new tcBlock();
			block.name = "profile";
			double yh = 0.0;
			double xw = 0.0;
			double t = 0.0;
			double r = 0.0;
			double s = 0.0;
			double c = 0.0;
			double e1 = 0.0;
            double e2 = 0.0;
            double e4 = 0.0;
			double alpha1 = 0.0;
			double alpha2 = 0.0;
            double alpha3 = 0.0;
            double lb = 0.0;
            double bt = 0.0;
            double wd = 0.0;
            double ndw = 0.0;
            double hg = 0.0;
            // dbl is read by position. What each position means depends on type, and these are the
            // same positions datagridAttribute_CellEditEnding writes and recomputes.
            List<double> dbl = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity].doubles;

			if (type == (int)profileTypes.T)
			{
                // Example: doubles 100, 50 and 4 give yh 50, xw 25, wall s 4 and corner size t 8.
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				s = dbl[2];
				t = s * 2;
			}
			else if (type == (int)profileTypes.LL_IPE)
			{
                // Square section: doubles[0] gives both sides and doubles[1] the wall.
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
				s = dbl[1];
				t = s * 2;
			}
			else if (type == (int)profileTypes.LP_IPE)
			{
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
			}
			else if (type == (int)profileTypes.LL_IPB)
			{
                // r is the web thickness. Flange thickness e1, fillet e2 and alpha1 all equal 1.4
                // r, the same factor the area formula uses; r 6 gives 8.4.
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				r = dbl[2];
				e1 = r * 1.4;
				e2 = e1;
				alpha1 = e1;
			}
			else if (type == (int)profileTypes.FLAT)
			{
                // Drawn as a ring: xw is the outer radius and s the wall.
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
				s = dbl[1];
			}
			else if (type == (int)profileTypes.BOX)
			{
                // Square: both half sizes come from doubles[0].
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
			}
			else if (type == (int)profileTypes.CIRCLE)
			{
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
			}
			else if (type == (int)profileTypes.C)
			{
                // Angle: doubles[0] is the height, doubles[1] the width, and doubles[2] the leg
                // thickness, which also serves as the fillet size t.
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				s = dbl[2];
				t = s;
			}
			else if (type == (int)profileTypes.C50R)
			{
                // Equal-leg angle: doubles[0] gives both legs.
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
				s = dbl[1];
				t = s;
			}
			else if (type == (int)profileTypes.L60NEG)
			{
                // yh is 0 here, so pt and factor below use a zero height. The drawing branch sets
                // yh to 100 before it builds the outline.
                yh = 0;
				xw = dbl[0] / 2.0;
			}
			else if (type == (int)profileTypes.C100U180)
			{
                // Tee: doubles[1] is the thickness of flange and stem. alpha1 and alpha2 are half
                // of it, and e2 equals it.
                xw = dbl[0] / 2.0;
				yh = dbl[0] / 2.0;
				s = dbl[1];
				e2 = s;
				alpha1 = dbl[1] / 2.0;
				alpha2 = alpha1;
			}
			else if (type == (int)profileTypes.LL_UPN)
			{
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				r = dbl[2];
				e1 = r * 1.5;
				t = r * 2;
			}
			else if (type == (int)profileTypes.LP_IPB)
			{
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				r = dbl[2];
				e1 = r * 1.5;
				t = r * 2;
			}
            else if (type == (int)profileTypes.GIROSTUD)
            {
                // Lipped channel: doubles[2] is the wall s and doubles[3] the lip length alpha3.
                yh = dbl[0] / 2.0;
                xw = dbl[1] / 2.0;
                s = dbl[2];
                alpha3 = dbl[3];
            }
            else if (type == (int)profileTypes.GIROSTUD_VOID)
            {
                // Eight doubles are read by position. c, the distance of the slot centre from the
                // right edge, is doubles[1] - doubles[3] - doubles[6]; 200, 20 and 30 give c 150.
                lb = dbl[4];
                bt = dbl[3];
                c = dbl[1] - dbl[3] - dbl[6];
                e4 = dbl[5];
                hg = dbl[2];
                wd = dbl[1];
                ndw = dbl[7];
                
                // The half sizes still feed factor and pt, though this section is drawn from the
                // origin toward +x and -y rather than around it.
                yh = lb / 2;
                xw = wd / 2;
            }
            else if (type == (int)profileTypes.STUD_VOID)
            {
                // Rectangle hg high and wd wide, taken from doubles[2] and doubles[1].
                hg = dbl[2];
                wd = dbl[1];

                yh = hg / 2;
                xw = wd / 2;
            }
            else
			{
                // Any other type takes height and width from the first two doubles. No drawing
                // branch below matches it, so only the d0 and d1 dimensions are drawn.
                yh = dbl[0] / 2.0;
				xw = dbl[1] / 2.0;
				s = 0.0;
			}

			// Mirroring flips x, so a 90° turn then appears as 270° and the reverse. mirrorSign
			// multiplies x only in the shapes that enable mirroring (C, C50R and GIROSTUD).
			int mirrorSign = 1;
			// Example: rotation 90 with mirroring inserts at 270, while 0 and 180 stay unchanged.
			int insertRotation = rotation;
			if (mirrored)
			{
				mirrorSign = -1;
				if (insertRotation == 90)
				{
					insertRotation = 270;
				}
				else if (insertRotation == 270)
				{
					insertRotation = 90;
				}
			}

			// Corners of the bounding box: top-left, top-right, bottom-right, bottom-left, used as
			// dimension ends. For GIROSTUD_VOID the box starts at the origin, so wd 200 and lb 300
			// put pt[2] at (200, -300).
			tcPoint[] pt = new tcPoint[4];
            if (type == (int)profileTypes.GIROSTUD_VOID)
            {
                pt[0] = new tcPoint(0, 0, 0);
                pt[1] = new tcPoint(2 * xw, 0, 0);
                pt[2] = new tcPoint(2 * xw, -2 * yh, 0);
                pt[3] = new tcPoint(0, -2 * yh, 0);
            }
            else
            {
                pt[0] = new tcPoint(-xw, yh, 0);
                pt[1] = new tcPoint(xw, yh, 0);
                pt[2] = new tcPoint(xw, -yh, 0);
                pt[3] = new tcPoint(-xw, -yh, 0);
            }

			tcPolyline pline = new tcPolyline();
			tcPolyline innerPline = new tcPolyline();
			tcDimension dim;

			tcDimension.dimappearances dimapp = tcDimension.dimappearances.notappearance;

			// Dimensions scale with the larger half size divided by 30. Example: xw 25 and yh 50
			// give factor 50 / 30 ≈ 1.67.
			double factor = 1.0;
			if (xw > yh)
			{
				factor = xw / 30;
			}
			else
			{
				factor = yh / 30;
			}

            // Edit mode draws the dimensions with notappearance; otherwise they are interactive.
            if (editMode)
            {
                dimapp = tcDimension.dimappearances.notappearance;
            }
            else
            {
                dimapp = tcDimension.dimappearances.interactiveappearance;
            }

			//dimensioni d1,d2
            if (type == (int)profileTypes.GIROSTUD_VOID)
            {
                // d0 measures the left side from pt[0] to pt[3], and d1 the top from pt[1] to
                // pt[0].
                dim = new tcDimension(pt[0], pt[3], 7, factor, 0, 0, "", "d0",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
                dim = new tcDimension(pt[1], pt[0], 7, factor, 0, 0, "", "d1",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
            }
            else
            {
                dim = new tcDimension(pt[0], pt[3], 7, factor, 0, 0, "", "d0",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
                dim = new tcDimension(pt[1], pt[0], 7, factor, 0, 0, "", "d1",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
            }

			// Hollow section: an outer outline filled LightSteelBlue with an inner one filled
			// White on top of it. Each corner is a pair of vertices; the first carries -tan(22.5°)
			// as its second argument and the next carries 0.
			if ((type == (int)profileTypes.T) || (type == (int)profileTypes.LL_IPE))
			{
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh + t, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, +yh - t, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + t, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw - t, +yh, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(xw, +yh - t, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh + t, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(xw - t, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + t, -yh, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh + t, 0), 0));
				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);

				// The inner corner offset becomes t - s. With s 4 and t 8, the inner corners start
				// 4 in from the inner walls, which sit s in from the outer ones.
				t = t - s;
				innerPline.AddVertex(new tcVertex(new tcPoint(-xw + s, -yh + s + t, 0), 0));
				innerPline.AddVertex(new tcVertex(new tcPoint(-xw + s, +yh - s - t, 0), -Math.Tan(Lib.DegToRad(22.5))));
				innerPline.AddVertex(new tcVertex(new tcPoint(-xw + s + t, +yh - s, 0), 0));
				innerPline.AddVertex(new tcVertex(new tcPoint(xw - s - t, +yh - s, 0), -Math.Tan(Lib.DegToRad(22.5))));
				innerPline.AddVertex(new tcVertex(new tcPoint(xw - s, +yh - s - t, 0), 0));
				innerPline.AddVertex(new tcVertex(new tcPoint(xw - s, -yh + s + t, 0), -Math.Tan(Lib.DegToRad(22.5))));
				innerPline.AddVertex(new tcVertex(new tcPoint(xw - s - t, -yh + s, 0), 0));
				innerPline.AddVertex(new tcVertex(new tcPoint(-xw + s + t, -yh + s, 0), -Math.Tan(Lib.DegToRad(22.5))));
				innerPline.AddVertex(new tcVertex(new tcPoint(-xw + s, -yh + s + t, 0), 0));
				// The d2 dimension added next measures s from pt[3] along angle 0, the wall
				// thickness.
				block.entities.AddPolyline(innerPline.vertexlist, 1, 1, "", null, System.Drawing.Color.White, null);
                //dimensione web size
                dim = new tcDimension(pt[3], pt[3].Polar(0, s), 7, factor, 0, 0, "", "d2",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
            }
			else if ((type == (int)profileTypes.LP_IPE) || (type == (int)profileTypes.BOX))
			{
				// Plain rectangle, 2 xw by 2 yh, with no thickness dimension.
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);

			}
			else if (type == (int)profileTypes.LL_IPB)
			{
				// Channel outline: a web r thick along the left side and flanges e1 thick at top
				// and bottom, open toward +x. Its corners are shaped by alpha1 and e2, with
				// ±tan(22.5°) as second vertex arguments.
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, +yh - e1 + alpha1, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(xw - alpha1, +yh - e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + r + e2, +yh - e1, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + r, +yh - e1 - e2, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + r, -yh + e1 + e2, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + r + e2, -yh + e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw - alpha1, -yh + e1, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh + e1 - alpha1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);

                //dimensione d2 UPN
                dim = new tcDimension(pt[3], pt[3].Polar(0, s), 7, factor, 0, 0, "", "d2",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
			else if (type == (int)profileTypes.FLAT)
			{
				// A White circle of radius xw - s drawn over the outer circle of radius xw makes
				// the ring. Example: diameter 60 and wall 4 give radii 30 and 26.
				block.entities.AddCircle(new tcPoint(0, 0, 0), xw, System.Drawing.Color.LightSteelBlue, 1, "", null, null);
				block.entities.AddCircle(new tcPoint(0, 0, 0), xw - s, System.Drawing.Color.White, 1, "", null, null);
                //dimensione nascosta
                dim = new tcDimension(pt[3], pt[3].Polar(0, s), 7, factor, 0, 0, "", "d1",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
			else if (type == (int)profileTypes.CIRCLE)
			{
				// Solid round: one circle of radius xw, with no thickness dimension.
				block.entities.AddCircle(new tcPoint(0, 0, 0), xw, System.Drawing.Color.LightSteelBlue, 1, "", null, null);
			}
			else if ((type == (int)profileTypes.C) || (type == (int)profileTypes.C50R))
			{
				// Angle outline: the vertical leg sits at -xw and the horizontal leg along the
				// bottom, both s thick. mirrorSign multiplies every x and every nonzero second
				// vertex argument, so mirroring reflects the outline about the y axis.
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, -yh + s - t, 0), mirrorSign * Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (xw - t), -yh + s, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s + t), -yh + s, 0), mirrorSign * -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s), -yh + s + t, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s), +yh - t, 0), mirrorSign * Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s - t), +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, +yh, 0), 0));
				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);
                //dimensione web size
                dim = new tcDimension(pt[3], pt[3].Polar(0, s), 7, factor, 0, 0, "", "d2",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
			else if (type == (int)profileTypes.L60NEG)
			{
				// The outline uses a fixed half-height of 100, so it is 2 xw wide and 200 high
				// whatever the doubles hold.
				yh = 100;
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);
			}
            else if (type == (int)profileTypes.C100U180)
			{
				// Tee outline: a flange s thick along the top and a stem s wide centred on x = 0.
				// The outer fillets are alpha1 and alpha2, the inner ones e2.
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, yh - s + alpha1, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(xw - alpha1, yh - s, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 + s / 2 + e2, yh - s, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 + s / 2, yh - s - e2, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 + s / 2, -yh + alpha2, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 + s / 2 - alpha2, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 - s / 2 + alpha2, -yh, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 - s / 2, -yh + alpha2, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 - s / 2, yh - s - e2, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 - s / 2 - e2, yh - s, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw + alpha1, yh - s, 0), -Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh - s + alpha1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);

                //dimensione d2
                dim = new tcDimension(new tcPoint(-s / 2, -yh, 0), new tcPoint(s / 2, -yh, 0), 7, factor, 0, 0, "", "d2", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
			else if ((type == (int)profileTypes.LL_UPN) || (type == (int)profileTypes.LP_IPB))
			{
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, yh - e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 + r / 2 + t, yh - e1, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 + r / 2, yh - e1 - t, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 + r / 2, -yh + e1 + t, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 + r / 2 + t, -yh + e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh + e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh + e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 - r / 2 - t, -yh + e1, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 - r / 2, -yh + e1 + t, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(0 - r / 2, yh - e1 - t, 0), Math.Tan(Lib.DegToRad(22.5))));
				pline.AddVertex(new tcVertex(new tcPoint(0 - r / 2 - t, yh - e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh - e1, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(-xw, yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);

                //dimensione d2: the web, r thick
                dim = new tcDimension(new tcPoint(-r / 2, -yh, 0), new tcPoint(r / 2, -yh, 0), 7, factor, 0, 0, "", "d2",System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
			else if (type == (int)profileTypes.GIROSTUD)
			{
				// Lipped channel: web along -xw, flanges s thick, and lips alpha3 long at the +x
				// ends. The inner edge runs s inside the outer one, and mirrorSign reflects it as
				// in the C outline.
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, +yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, +yh, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, +yh - alpha3, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (xw - s), +yh - alpha3, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (xw - s), +yh - s, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s), +yh - s, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (-xw + s), -yh + s, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (xw - s), -yh + s, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * (xw - s), -yh + alpha3, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, -yh + alpha3, 0), 0));

				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * xw, -yh, 0), 0));
				pline.AddVertex(new tcVertex(new tcPoint(mirrorSign * -xw, -yh, 0), 0));

				block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);
                //dimensione
                dim = new tcDimension(pt[3], pt[3].Polar(0, s), 7, factor, 0, 0, "", "d2", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
			}
            else if (type == (int)profileTypes.GIROSTUD_VOID)
            {
                // Outline wd wide and lb deep from the origin, with the bottom-right corner cut at
                // 45° by shift. Example: wd 200 and lb 300 give a cut from (200, -270) to (170,
                // -300).
                double shift = 30;
                pline.AddVertex(new tcVertex(new tcPoint(0, 0, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(wd, 0, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(wd, -(lb - shift), 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(wd - shift, -lb, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(0, -lb, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(0, 0, 0), 0));

                block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);
                // A short 45° line from the left edge at depth hg.
                block.entities.AddLine(new tcPoint(0, -hg, 0), new tcPoint(15, -hg - 15, 0));
                // Vertical lines every 30 units down to depth hg, starting at 30 and stopping
                // before wd; wd 100 gives lines at 30, 60 and 90.
                for (int i = 30; i < wd; i = i + 30)
                {
                    block.entities.AddLine(new tcPoint(i, 0, 0), new tcPoint(i, -hg, 0));
                }
                // A White circle of diameter ndw centred at (wd - c - bt, -e4). Below it comes a
                // White slot 20 wide and ndw high, centred at x = wd - c, whose end vertices carry
                // tan(45°) as second argument.
                block.entities.AddCircle(new tcPoint((wd - c - bt), -e4, 0), ndw / 2, System.Drawing.Color.White, 1, "", null, null);
                tcPolyline pl = new tcPolyline();
                pl.AddVertex(new tcVertex(new tcPoint((wd - c) - 10, -e4 - (ndw / 2), 0), 0));
                pl.AddVertex(new tcVertex(new tcPoint((wd - c) + 10, -e4 - (ndw / 2), 0), Math.Tan(Lib.DegToRad(45))));
                pl.AddVertex(new tcVertex(new tcPoint((wd - c) + 10, -e4 + (ndw / 2), 0), 0));
                pl.AddVertex(new tcVertex(new tcPoint((wd - c) - 10, -e4 + (ndw / 2), 0), Math.Tan(Lib.DegToRad(45))));
                pl.AddVertex(new tcVertex(new tcPoint((wd - c) - 10, -e4 - (ndw / 2), 0), 0));
                block.entities.AddPolyline(pl.vertexlist, 1, 1, "", null, System.Drawing.Color.White, null);

                // These dimensions have empty names, unlike d0 to d2. They measure the depths hg
                // and e4 down the right edge from pt[1], the bottom from pt[3] to c + bt left of
                // pt[2], the length bt next to it, and the height ndw at the circle's x.
                dim = new tcDimension(pt[1].Polar(-Math.PI / 2, hg), pt[1], 7, factor, 0, 0, "", "", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
                dim = new tcDimension(pt[1].Polar(-Math.PI / 2, e4), pt[1], 12, factor, 0, 0, "", "", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);

                dim = new tcDimension(pt[3], pt[2].Polar(Math.PI, c + bt), 7, factor, 0, 0, "", "", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);

                dim = new tcDimension(pt[2].Polar(Math.PI, c + bt), pt[2].Polar(Math.PI, c), 7, factor, 0, 0, "", "", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);

                dim = new tcDimension(new tcPoint((wd - c - bt), -e4 - (ndw / 2), 0), new tcPoint((wd - c - bt), -e4 + (ndw / 2), 0), 17, factor, 0, 0, "", "", System.Drawing.Color.Blue);
                dim.appearance = dimapp;
                block.entities.dimensions.Add(dim);
            }
            else if (type == (int)profileTypes.STUD_VOID)
            {
                // Plain rectangle wd wide and hg high, centred on the origin.
                pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(-xw, yh, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(xw, yh, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(xw, -yh, 0), 0));
                pline.AddVertex(new tcVertex(new tcPoint(-xw, -yh, 0), 0));

                block.entities.AddPolyline(pline.vertexlist, 1, 1, "", null, System.Drawing.Color.LightSteelBlue, null);
            }
            
            // The block holds the geometry, and one insert at the origin places it, with
            // insertRotation turned from degrees to radians.
            d.AddBlock(block);

			d.AddInsert(new tcPoint(0, 0, 0), Lib.DegToRad(insertRotation), block);
		}

		/// <summary>
		/// Writes an edited attribute back into the selected entity, recomputes its area and both
		/// names, and then refreshes through datagridList_SelectionChanged. That handler refills
		/// the entity and attribute grids and redraws. Column 1 is editable only in the "user"
		/// list, so edits come from that list.
		/// </summary>
		private void datagridAttribute_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (onInit)
			{
				return;
			}
			// A row index of -1 ends the handler without writing anything.
			int index = e.Row.GetIndex();
			if (index == -1)
			{
				return;
			}
			// The attribute grid has rows only when all four indexes are at least 0, so an edited
			// row means an entity is selected.
			Entity entity = catalog.categories[actualCategory].shapes[actualShape].lists[actualList].entities[actualEntity];
			
			// The text as typed, read before the grid commits it to the row.
			string value = ((System.Windows.Controls.TextBox)e.EditingElement).Text;
			// Rows from 2 on hold numbers: text that is not one leaves the entity as it was, and
			// the refresh shows its values again.
			double number;
			if (index >= 2 && !Double.TryParse(value, out number))
			{
				datagridList_SelectionChanged(null, null);
				return;
			}
			int type = entity.type;
			// Row r from 2 to 4 writes doubles[r - 2], and rows 6 and 7, where allowed, write
			// doubles[4] and doubles[5]. Row 5 is written for no type, rows 0 and 1 match no case,
			// and GIROSTUD_VOID and STUD_VOID have no case at all. Values are rounded to two
			// decimals, so 12.3456 is stored as 12.35.
			switch (type)
			{
				case (int)profileTypes.T:
				case (int)profileTypes.LL_UPN:
				case (int)profileTypes.LP_IPB:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value),2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value),2);
					}
					if (index == 4)
					{
						entity.doubles[2] = Math.Round(Convert.ToDouble(value),2);
					}
					break;
				case (int)profileTypes.LL_IPE:
				case (int)profileTypes.C50R:
				case (int)profileTypes.C100U180:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value),2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value),2);
					}
					break;
				case (int)profileTypes.FLAT:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value),2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value), 2);
					}
					break;
				case (int)profileTypes.LP_IPE:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value),2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value),2);
					}
					break;
				case (int)profileTypes.BOX:
				case (int)profileTypes.CIRCLE:
				case (int)profileTypes.L60NEG:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value),2);
					}
					break;
				case (int)profileTypes.C:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 4)
					{
						entity.doubles[2] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 6)
					{
						entity.doubles[4] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 7)
					{
						entity.doubles[5] = Math.Round(Convert.ToDouble(value), 2);
					}
					break;
				case (int)profileTypes.LL_IPB:
					if (index == 2)
					{
						entity.doubles[0] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 3)
					{
						entity.doubles[1] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 4)
					{
						entity.doubles[2] = Math.Round(Convert.ToDouble(value), 2);
					}
					if (index == 6)
					{
						entity.doubles[4] = Math.Round(Convert.ToDouble(value), 2);
					}
					break;
                case (int)profileTypes.GIROSTUD:
                    if (index == 2)
                    {
                        entity.doubles[0] = Math.Round(Convert.ToDouble(value), 2);
                    }
                    if (index == 3)
                    {
                        entity.doubles[1] = Math.Round(Convert.ToDouble(value), 2);
                    }
                    if (index == 4)
                    {
                        entity.doubles[2] = Math.Round(Convert.ToDouble(value), 2);
                    }
                    if (index == 6)
                    {
                        entity.doubles[4] = Math.Round(Convert.ToDouble(value), 2);
                    }
                    if (index == 7)
                    {
                        entity.doubles[5] = Math.Round(Convert.ToDouble(value), 2);
                    }
                    break;
			}
			// Each branch below rebuilds the area, divided by 100, and the two names from the
			// doubles as they stand after the write, then stores the area at a fixed position for
			// its type. A type that matches no branch leaves both names empty, and the empty names
			// are still written.
			string name = "";
			string nameDSTV = "";
			double webSize;
			double webThk;
			double swt;
			double cornerRadius;
			double fss;
			double flangeThk;
            double area;

            double hg;
            double nd;

			if (type == (int)profileTypes.T)
			{
				// Example: 100, 50 and 4 give cornerRadius 8 and straight sides 84·4·2 + 34·4·2 =
				// 944. The ring adds π(64 - 16) ≈ 150.80, so 1094.80 / 100 is rounded to 10.95 and
				// stored in doubles[3].
				webSize = entity.doubles[0];
				webThk = entity.doubles[1];
				swt = entity.doubles[2];
				cornerRadius = swt * 2;
				// cornerRadius is 2 × wall. The π term counts the ring between the
				// radii cornerRadius and cornerRadius - swt.
				area = ((webSize - 2 * cornerRadius) * swt * 2 + (webThk - 2 * cornerRadius) * swt * 2 + Math.PI * (cornerRadius * cornerRadius - (cornerRadius - swt) * (cornerRadius - swt))) / 100;
                area = Math.Round(area, 2);
                // InvariantCulture keeps the point as the decimal separator; 100, 50 and 4 give
                // 100x50x4 and RRO100X50X4.
                name = webSize.ToString(CultureInfo.InvariantCulture) + "x" + webThk.ToString(CultureInfo.InvariantCulture) + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "RRO" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + webThk.ToString(CultureInfo.InvariantCulture) + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[3] = area;
			}
			else if (type == (int)profileTypes.LL_IPE)
			{
                webSize = entity.doubles[0];
				webThk = webSize;
				swt = entity.doubles[1];
				cornerRadius = swt * 2;
                // Same formula with both sides equal, without rounding. Example: 60 and 3 give 576
                // + π·27 ≈ 660.82, so about 6.608 goes into doubles[2].
                area = ((webSize - 2 * cornerRadius) * swt * 2 + (webThk - 2 * cornerRadius) * swt * 2 + Math.PI * (cornerRadius * cornerRadius - (cornerRadius - swt) * (cornerRadius - swt))) / 100;
				name = webSize.ToString(CultureInfo.InvariantCulture) + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "QRO" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[2] = area;
			}
			else if (type == (int)profileTypes.LP_IPE)
			{
                webSize = entity.doubles[0];
				webThk = entity.doubles[1];
				swt = 0;
				cornerRadius = swt * 2;
                // Rectangle: 100 and 10 give area 10.
                area = webSize * webThk / 100;
                name = webSize.ToString(CultureInfo.InvariantCulture) + "x" + webThk.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "FL" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + webThk.ToString(CultureInfo.InvariantCulture);
                entity.doubles[2] = area;
			}
			else if (type == (int)profileTypes.LL_IPB)
			{
                webSize = entity.doubles[0];
				webThk = entity.doubles[1];
				fss = entity.doubles[2];
				flangeThk = fss * 1.4;
				cornerRadius = flangeThk;
                // Example: 100, 50 and 6 give flangeThk 8.4, then 83.2·6 + 2·44·8.4 = 499.2 +
                // 739.2, so area 12.384 and name U 100.
                area = ((webSize - 2 * flangeThk) * fss + 2 * (webThk - fss) * flangeThk) / 100;
                name = "U " + webSize.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "U" + webSize.ToString(CultureInfo.InvariantCulture);
                entity.doubles[3] = area;
			}
			else if (type == (int)profileTypes.FLAT)
			{
                webSize = entity.doubles[0];
				swt = entity.doubles[1];
                // Ring: diameter 60 and wall 4 give π(900 - 676) / 100 ≈ 7.04.
                area = ((webSize / 2.0) * (webSize / 2.0) - ((webSize / 2.0) - swt) * ((webSize / 2.0) - swt)) * Math.PI / 100;
                name = webSize.ToString(CultureInfo.InvariantCulture) + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "RO" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[2] = area;
			}
			else if (type == (int)profileTypes.BOX)
			{
                swt = entity.doubles[0];
                // Square of side doubles[0]: 20 gives 4.
                area = swt * swt / 100;
                name = swt.ToString();
                nameDSTV = "4KT" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[1] = area;
			}
			else if (type == (int)profileTypes.CIRCLE)
			{
                webSize = entity.doubles[0];
				// π D² / 400 is the disc area π (D/2)² divided by 100; D 20 gives about 3.14.
				area = webSize * webSize * Math.PI / 400;
                name = webSize.ToString();
                nameDSTV = "RD" + webSize.ToString(CultureInfo.InvariantCulture);
                entity.doubles[1] = area;
			}
			else if (type == (int)profileTypes.C)
			{
                webSize = entity.doubles[0];
                webThk = entity.doubles[1];
				swt = entity.doubles[2];
				// Angle area (height - t)·t + width·t: 50, 30 and 5 give 225 + 150, so area 3.75.
				area = ((webSize - swt) * swt + webThk * swt) / 100;
                name = "L " + webSize.ToString(CultureInfo.InvariantCulture) + "x" + webThk.ToString() + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "L" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + webThk.ToString() + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[3] = area;
			}
			else if (type == (int)profileTypes.C50R)
			{
                webSize = entity.doubles[0];
				swt = entity.doubles[1];
                // Equal legs with the overlap counted once: 50 and 5 give 225 + 250, so area 4.75.
                area = ((webSize - swt) * swt + webSize * swt) / 100;
                name = "L " + webSize.ToString() + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "L" + webSize.ToString() + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[2] = area;
			}
			else if (type == (int)profileTypes.L60NEG)
			{
                swt = entity.doubles[0];
                // A strip 1000 long: thickness 5 gives area 50.
                area = 1000 * swt / 100;
                name = swt.ToString();
                nameDSTV = "BL" + swt.ToString();
                entity.doubles[1] = area;
			}
			else if (type == (int)profileTypes.C100U180)
			{
                webSize = entity.doubles[0];
				swt = entity.doubles[1];
				// Same formula as C50R, with flange and stem both webSize long.
				area = ((webSize - swt) * swt + webSize * swt) / 100;
                name = "T " + webSize.ToString() + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "T" + webSize.ToString() + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[2] = area;
			}
			else if (type == (int)profileTypes.LL_UPN)
			{
                webSize = entity.doubles[0];
                webThk = entity.doubles[1];
				fss = entity.doubles[2];
				flangeThk = fss * 1.5;
                // Example: 200, 100 and 5.6 give flangeThk 8.4, then 183.2·5.6 + 2·100·8.4 =
                // 1025.92 + 1680, so area 27.0592 and name IPE 200.
                area = ((webSize - 2 * flangeThk) * fss + 2 * webThk * flangeThk) / 100;
                name = "IPE " + webSize.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "IPE" + webSize.ToString(CultureInfo.InvariantCulture);
                entity.doubles[3] = area;
			}
			else if (type == (int)profileTypes.LP_IPB)
			{
                webSize = entity.doubles[0];
				webThk = entity.doubles[1];
				fss = entity.doubles[2];
				flangeThk = fss * 1.5;
                // Same rule as LL_UPN, with the IPB prefix in both names.
                area = ((webSize - 2 * flangeThk) * fss + 2 * webThk * flangeThk) / 100;
                name = "IPB " + webSize.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "IPB" + webSize.ToString(CultureInfo.InvariantCulture);
                entity.doubles[3] = area;
			}
            else if (type == (int)profileTypes.GIROSTUD)
            {
                webSize = entity.doubles[0];
                fss = entity.doubles[1];
                swt = entity.doubles[2];
                hg = entity.doubles[3];
                nd = entity.doubles[4];
                // Total of the five sheet lengths times swt, less 4 swt². Example: hg 15, fss 50,
                // webSize 100, nd 15 and swt 2 give 230·2 - 16 = 444, so area 4.44 in doubles[5].
                area = ((hg + fss + webSize + fss + nd) * swt - 4 * swt * swt) / 100;
                name = "C " + hg.ToString(CultureInfo.InvariantCulture) + "/" + fss.ToString(CultureInfo.InvariantCulture) + "/" + webSize.ToString(CultureInfo.InvariantCulture) + "/" + fss.ToString(CultureInfo.InvariantCulture) + "/" + nd.ToString(CultureInfo.InvariantCulture) + "x" + swt.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "C" + hg.ToString(CultureInfo.InvariantCulture) + "X" + fss.ToString(CultureInfo.InvariantCulture) + "X" + webSize.ToString(CultureInfo.InvariantCulture) + "X" + fss.ToString(CultureInfo.InvariantCulture) + "X" + nd.ToString(CultureInfo.InvariantCulture) + "X" + swt.ToString(CultureInfo.InvariantCulture);
                entity.doubles[5] = area;
            }
            else if (type == (int)profileTypes.GIROSTUD_VOID)
            {
                // No area here: only the two names are rebuilt, from doubles[2], doubles[0] and
                // doubles[1].
                swt = entity.doubles[2];
                fss = entity.doubles[1];
                hg = entity.doubles[0];
                name = swt.ToString(CultureInfo.InvariantCulture) + "-" + hg.ToString(CultureInfo.InvariantCulture) + "x" + fss.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "GIROSTU" + swt.ToString(CultureInfo.InvariantCulture) +"-"+ hg.ToString(CultureInfo.InvariantCulture) + "X" + fss.ToString(CultureInfo.InvariantCulture);
            }
            else if (type == (int)profileTypes.STUD_VOID)
            {
                swt = entity.doubles[2];
                fss = entity.doubles[1];
                hg = entity.doubles[0];
                name = swt.ToString(CultureInfo.InvariantCulture) + "-" + hg.ToString(CultureInfo.InvariantCulture) + "x" + fss.ToString(CultureInfo.InvariantCulture);
                nameDSTV = "STU" + swt.ToString(CultureInfo.InvariantCulture) + "-" + hg.ToString(CultureInfo.InvariantCulture) + "X" + fss.ToString(CultureInfo.InvariantCulture);
            }
			// The Name string is the text shown in the entity grid, so the new name appears there after
			// the refresh below.
			entity.strings[(int)SuppliesDatabase.Shape.StringIndex.Name] = name;
			// The DSTV string and the entity's name and nameDSTV fields are kept equal to the two
			// strings.
			entity.strings[(int)SuppliesDatabase.Shape.StringIndex.DSTV] = nameDSTV;
			entity.name = name;
			entity.nameDSTV = nameDSTV;
            // onInit is false here, so this call runs the list handler in full. It reads
            // datagridList.SelectedIndex again and rebuilds the entity and attribute rows and the
            // preview, which shows the new name and area.
            datagridList_SelectionChanged(null, null);
        }
    }
}
