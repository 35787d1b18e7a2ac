/*
 * ModelToolBox is a lazily created singleton that builds blank model objects and edits the shapes
 * held by a label, keeping the layer manager in step with each change. Adding a shape gives it a
 * new key and puts it on a layer. Removing a shape takes it off the label, the layer manager and
 * the image manager. Hit testing returns the smallest-area shape whose widened bounding box holds
 * a point, and rubber-band selection takes shapes on active layers that lie wholly inside a
 * rectangle. Grouping, custom add/subtract shapes and their release move shapes between a label
 * and container shapes. The add, remove and catch methods do nothing until SetLayerManager has
 * supplied a layer manager.
 */
using System;
using System.Collections;
using System.Drawing;
using Galrano.Interfaces;
using Galrano.Utils;
using Galrano.GraphicTools;
using Logger = Galrano.Utils.Logger;

namespace Galrano.Model
{
    public sealed class ModelToolBox : IModelToolBox
	{
		/// <summary>
		/// The instance is created on the first call to Instance; the private constructor keeps
		/// other code from making a second one.
		/// </summary>
		private static ModelToolBox theInstance = null;
		private ModelToolBox() {}

        /// <summary>
        /// One accessor serves every caller of GetModelAccessor, and each call retargets it, so a
        /// caller still holding an earlier result sees the newest target.
        /// </summary>
        readonly private ModelAccessor modelAccessor = new ModelAccessor();
        /// <summary>
        /// Stays null until SetLayerManager is called; while it is null the add, remove and catch
        /// methods return without doing anything.
        /// </summary>
        private ILayerManager layerMgr = null;
        readonly DrawingTools drawTool = DrawingTools.Instance();
        readonly private IShapeToolBox shapeTools = ShapeToolBox.Instance();

		public static ModelToolBox Instance()
		{
			if ( theInstance == null ) 
			{
				theInstance = new ModelToolBox ();
			}
			return theInstance;
		}

        public void SetLayerManager(ILayerManager layerMgr)
        {
            this.layerMgr = layerMgr;
        }

		public IBusinessUnit CreateBusinessUnit()
		{
			return new BusinessUnit("-1", "", null);
		}

		public IProductLine CreateProductLine()
		{
			return new ProductLine("-1", "", null);
		}

		public IProduct CreateProduct()
		{
			return new Product("-1", "", null);
		}

		public ILabel CreateLabel()
		{
            return new Label("-1", "", Color.White);
		}

		public ICopyPasteCtrlTree CreateCopyPasteCtrlTree()
		{
            return CopyPasteCtrlTree.Instance();
		}

		public IModelAccessor GetModelAccessor(object targetObj)
		{
            modelAccessor.SetTargetObject(targetObj);
			return modelAccessor;
		}
        /// <summary>
        /// The result is cast to IModelObject, so a Clone that returns some other type throws
        /// InvalidCastException.
        /// </summary>
        public object Clone(IModelObject objToClone)
        {
            return (IModelObject)objToClone.Clone();
        }
        public bool IsBusinessUnit(object theObject)
        {
            if (theObject == null) return false;
            // The type must match exactly, so an instance of a subclass of BusinessUnit gives
            // false; the other Is methods below work the same way.
            return (theObject.GetType() == typeof(BusinessUnit));
        }
        public bool IsProductLine(object theObject)
        {
            if (theObject == null) return false;
            return (theObject.GetType() == typeof(ProductLine));
        }
        public bool IsProduct(object theObject)
        {
            if (theObject == null) return false;
            return (theObject.GetType() == typeof(Product));

        }
        public bool IsLabel(object theObject)
        {
            if (theObject == null) return false;
            return (theObject.GetType() == typeof(Label));

        }

        /// <summary>
        /// Appends the shape at the end of the label: the index is the current count of top-level
        /// shapes, so a label with 3 shapes puts it at index 3.
        /// </summary>
        public void AddShapeToLabel(ILabel label, IShape shape)
        {
            AddShapeToLabel(label, shape, label.GetShapes(false, false).Count);
        }

        /// <summary>
        /// Gives the shape a fresh key from ModelManager, then reuses the layer the shape is
        /// already on. A group with no layer of its own takes the layer of its first child, and
        /// with no layer found the shape goes to the current layer. The cast to Shape throws if the
        /// IShape is some other class.
        /// </summary>
        private void AddShapeToLabel(ILabel label, IShape shape, int idx)
        {
            if (label == null || shape == null || layerMgr == null) return;
            ((Shape)shape).Index = ModelManager.Instance().CreateKey();

            
            ILayer layer = layerMgr.GetLayer(shape);
            if (layer == null && shapeTools.IsGroup(shape) && shape.GetShapes(true).Count > 0)
                layer = layerMgr.GetLayer(shape.GetShapes(true)[0]);

            if (layer == null)
                layerMgr.AddObjectToCurrentLayer(shape);
            else
                layerMgr.AddObject(layer, shape);

            label.AddShape(shape, idx);
        }

        /// <summary>
        /// Same as the index overload, except that the caller picks the layer (null means the
        /// current layer) and the shape is appended without an index.
        /// </summary>
        public void AddShapeToLabel(ILabel label, IShape shape, ILayer layer)
        {
            if (label == null || shape == null || layerMgr == null) return;
            ((Shape)shape).Index = ModelManager.Instance().CreateKey();

            if (layer == null)
                layerMgr.AddObjectToCurrentLayer(shape);
            else
                layerMgr.AddObject(layer, shape);

            label.AddShape(shape);
        }

        /// <summary>
        /// With bRemoveChildren, the nested shapes returned by GetShapes(true) are taken off their
        /// layers first. Then the shape's image is dropped, and the shape leaves the label and its
        /// layer.
        /// </summary>
        public void RemoveShapeFromLabel(ILabel label, IShape shape, bool bRemoveChildren)
        {
            if (label == null || shape == null || layerMgr == null) return;
            if (bRemoveChildren)
            {
                foreach (IShape sha in shape.GetShapes(bRemoveChildren))
                {
                    layerMgr.RemoveObject(sha);
                }
            }
            ImageManager.Instance().RemoveImage(shape);
            label.RemoveShape(shape);
            layerMgr.RemoveObject(shape);
            
        }

        /// <summary>
        /// Always takes item 0 and then removes it by value, so the list is never changed inside a
        /// foreach and is empty on return. This also holds when label is null, because
        /// RemoveShapeFromLabel then returns early and the loop still ends.
        /// </summary>
        public void RemoveShapesFromLabel(ILabel label, ArrayList shapesToRemove, bool bRemoveChildren)
        {
            if (shapesToRemove != null)
            {
                while (shapesToRemove.Count > 0)
                {
                    IShape sha = (IShape)shapesToRemove[0];
                    RemoveShapeFromLabel(label, sha, bRemoveChildren);
                    shapesToRemove.Remove(sha);
                }
            }
        }

        /// <summary>
        /// Labels are searched in list order, and the first label with any hit wins, even if a
        /// later label has a smaller shape at that point.
        /// </summary>
        public IShape FindShapeInLabels(Point p, ArrayList labels)
        {
            if (labels == null || labels.Count <= 0) return null;

            foreach (ILabel label in labels)
            {
                IShape foundShape = FindShapeInShapes(p, label.GetShapes(true, false));
                if (foundShape != null) return foundShape; 

            }
            return null;
        }

        /// <summary>
        /// Each bounding box grows by 10 pixels on every side before the test, so a 50x30 box at
        /// (100,100) is tested as 70x50 at (90,90). A single hit is returned as is. Among several
        /// hits the one with the smallest GetArea wins, and because the test is &lt;= a tie goes to
        /// the later shape in the list.
        /// </summary>
        public IShape FindShapeInShapes(Point p, ArrayList shapes)
        {
            if (shapes == null) return null;
            ArrayList foundShapes = new ArrayList();
            foreach (IShape shape in shapes)
            {
                Rectangle rect = shape.GetBoundingRect();
                rect.Inflate(10, 10);
                if (drawTool.CatchRectangle(rect,p))
                {
                    foundShapes.Add(shape);
                }
            }
            if (foundShapes.Count == 1) return (IShape)foundShapes[0];

            if (foundShapes.Count > 1)
            {
                // If every hit has an area above this start value, idxMin stays 0 and the first
                // hit is returned.
                int areaMin = 9999999;
                int idxMin = 0;
                int i = 0;
                foreach (IShape shape in foundShapes)
                {
                    int area = shapeTools.GetArea(shape);
                    if (area <= areaMin)
                    {
                        idxMin = i;
                        areaMin = area;
                    }

                    i++;
                
                }
                return (IShape)foundShapes[idxMin];
                
            }
            return null;
        }

        /// <summary>
        /// Text fields, constant texts, deco lines and symbols are skipped and stay on the label.
        /// Members of custom shapes are flattened into the new shape, and so are the shapes of a
        /// group, with custom shapes inside the group unpacked too. Each consumed shape is removed
        /// from the label but not from its layer. This method does not add the result to the label.
        /// If every shape is skipped, it returns an empty custom shape, not null.
        /// </summary>
        public IShape CreateCustomShape(ILabel label, ArrayList shapes)
        {
            if (label == null || shapes == null || shapes.Count == 0) return null;
            CustomShape customShape = new CustomShape(label);

            foreach (Shape shape in shapes)
            {
                if(shapeTools.IsTextField(shape) || shapeTools.IsConstText(shape) || shapeTools.IsDecoLine(shape) || shapeTools.IsSymbol(shape)) continue;

                if (shapeTools.IsCustom(shape))
                {
                    CustomShape custom = (CustomShape)shape;
                    foreach (Shape sha in custom.Shapes)
                    {
                        customShape.AddShape(sha);
                    }
                }
                else if (shapeTools.IsGroup(shape))
                {
                    GroupShape group = (GroupShape)shape;
                    foreach (Shape sha in group.GetShapes(true))
                    {
                        if (shapeTools.IsCustom(sha))
                        {
                            CustomShape cust = (CustomShape)sha;
                            foreach (Shape shcust in cust.Shapes)
                            {
                                customShape.AddShape(shcust);
                            }
                            continue;
                        }

                        customShape.AddShape(sha);
                    }
                }
                else
                {
                    customShape.AddShape(shape);
                }
                
                label.RemoveShape(shape);
            }
            return customShape;

            
        }

        /// <summary>
        /// Puts each member back on the label, then drops the custom shape itself through
        /// RemoveShapeFromLabel without children, which also removes its image and layer entry.
        /// Shapes that are not custom are ignored.
        /// </summary>
        public void ReleaseCustomShape(IShape shape, ILabel label)
        {
            if (shape == null || label == null) return;

            if (shapeTools.IsCustom(shape))
            {
                CustomShape custom = (CustomShape)shape;
                foreach (Shape sha in custom.Shapes)
                {
                    sha.SetLabel(label);
                    label.AddShape(sha);
                }
                RemoveShapeFromLabel(label, custom, false);
            }
        }

        public ArrayList CatchShapes(Rectangle catchRect, ILabel label)
        {
            ArrayList shapes = new ArrayList();
            // A zero width or height gives an empty list. A shape is caught only if its layer is
            // active and its whole bounding rect lies inside catchRect; a shape with no layer is
            // logged at debug level and skipped.
            if (layerMgr != null && label != null && catchRect.Width != 0 && catchRect.Height != 0)
            {
                foreach (Shape sha in label.GetShapes(false, false))
                {
                    ILayer layer = layerMgr.GetLayer(sha);
                    if (layer != null)
                    {
                        
                        if (layer.IsActive && catchRect.Contains(sha.GetBoundingRect()))
                        {
                            shapes.Add(sha);
                        }
                    }
                    else
                    {
                        Logger.Instance().Log(Logger.Severity.Debug, string.Format("::CatchShapes() Layer undefined: {0} ID: {1}", sha.ToString(), sha.GetHashCode().ToString()));
                    }

                }
            }
            return shapes;
        }


        /// <summary>
        /// Fewer than two shapes returns null and leaves every mode unchanged.
        /// </summary>
        public IShape ShapeAddition(ILabel label, ArrayList shapes)
        {
            if (shapes == null || shapes.Count < 2) return null;
            foreach (Shape shape in shapes)
            {
                shape.Mode = "+";
            }
            return CreateCustomShape(label, shapes);
        }

        /// <summary>
        /// List order decides the cut: for [A, B, C], B and C are marked "-" and subtracted from A,
        /// which is marked "+".
        /// </summary>
        public IShape ShapeSubtraction(ILabel label, ArrayList shapes)
        {
            if (shapes == null || shapes.Count < 2) return null;
            ((Shape)shapes[0]).Mode = "+";
            for (int i = 1; i < shapes.Count; i++)
            {
                ((Shape)shapes[i]).Mode = "-";
            }
            return CreateCustomShape(label, shapes);
            
        }

        
        /// <summary>
        /// The group takes the place of its earliest member. minIdx starts at the shape count and
        /// drops to the lowest index found, so members at 4 and 2 in a 6-shape label put the group
        /// at 2. The index is found before the members are removed, and only shapes at or after it
        /// leave, so it is still valid for the insert. The caller's list is cleared.
        /// </summary>
        public IShape GroupShapes(ILabel label, ArrayList shapes)
        {
            if (label == null || shapes == null || shapes.Count == 0) return null;

            GroupShape groupShape = new GroupShape(label);
            int minIdx = label.GetShapes(false, false).Count;
            foreach (Shape shape in shapes)
            {
                int idx = label.GetShapes(false, false).IndexOf(shape);
                if (idx < minIdx) minIdx = idx;
                groupShape.AddShape(shape);
            }
            label.RemoveShapes(shapes);
            AddShapeToLabel(label, groupShape, minIdx);
            shapes.Clear();
            return groupShape;

        }
        /// <summary>
        /// Only groups in the list are released; other shapes are left alone. The freed members are
        /// appended at the end of the label. Because shapes can come from label.GetShapes, as in
        /// RemoveGroupsFromLabel, the label is changed only after the loop.
        /// </summary>
        public void ReleaseGroup(ILabel label, ArrayList shapes)
        {
            if (label == null) return;

            ArrayList groupsToRemove = new ArrayList();
            ArrayList objsToAdd = new ArrayList();
            foreach (Shape shape in shapes)
            {
                if (shapeTools.IsGroup(shape))
                {
                    objsToAdd.AddRange(ReleaseGroup((GroupShape)shape));
                    layerMgr.RemoveObject(shape);
                    groupsToRemove.Add(shape);
                }
            }
            label.RemoveShapes(groupsToRemove);
            label.AddShapes(objsToAdd);


        }
        /// <summary>
        /// Works recursively: nested groups are unpacked and taken off their layers, and leaf
        /// shapes are relinked to the outer group's label and returned in order. The outer group's
        /// own layer entry is left for the caller to remove.
        /// </summary>
        public ArrayList ReleaseGroup(GroupShape groupShape)
        {
            ILabel label = groupShape.GetLabel();
            ArrayList shapes = new ArrayList();
            foreach (Shape shape in groupShape.GetShapes(false))
            {
                if (shapeTools.IsGroup(shape))
                {
                    shapes.AddRange(ReleaseGroup((GroupShape)shape));
                    layerMgr.RemoveObject(shape);
                }
                else
                {
                    shape.SetLabel(label);
                    shapes.Add(shape);
                }
            }
            return shapes;
        }

        public void RemoveGroupsFromLabel(ILabel label)
        {
            ReleaseGroup(label, label.GetShapes(false, false));
        }

        /// <summary>
        /// For each rectangle, a text field with the same unrotated bounds and angle is added to
        /// that rectangle's label on the given layer. Other shapes are ignored and the rectangles
        /// stay; only the new fields are returned.
        /// </summary>
        public ArrayList InsertTextField(ArrayList shapes, ILayer layer)
        {
            ArrayList newShapes = new ArrayList();
            if (null != shapes && shapes.Count > 0)
            {
                foreach (Shape shape in shapes)
                {
                    if (shapeTools.IsRect(shape))
                    {
                        Rectangle r = shape.GetBoundingRectNotRotated();
                        TextField newTextField = new TextField(shape.GetLabel(),
                            r.Width,
                            r.Height,
                            new Point(r.X, r.Y),
                            "");
                        newTextField.Angle = shape.GetAngle();
                        AddShapeToLabel(shape.GetLabel(), newTextField, layer);
                        newShapes.Add(newTextField);
                    }
                }
            }
            return newShapes;
        }

        /// <summary>
        /// Works like InsertTextField in reverse: each text field gets a framing rectangle with the
        /// same angle on the given layer. Other shapes are skipped, and the text fields stay.
        /// </summary>
        public ArrayList InsertRect(ArrayList shapes, ILayer layer)
        {
            ArrayList newShapes = new ArrayList();
            if (null != shapes && shapes.Count > 0)
            {
                foreach (Shape shape in shapes)
                {
                    if (shapeTools.IsTextField(shape))
                    {
                        Rectangle r = shape.GetBoundingRectNotRotated();
                        // The rectangle frames the text field 2 pixels off each edge. A 100x20
                        // field at (10,10) gives a 104x24 rect at (8,8).
                        Rect newRect = new Rect(shape.GetLabel(),
                                                      r.Width + 4,
                                                      r.Height + 4,
                                                      new Point(r.X - 2, r.Y - 2));
                        newRect.Angle = shape.GetAngle();
                        AddShapeToLabel(shape.GetLabel(), newRect, layer);
                        newShapes.Add( newRect );
                    
                    }

                }
            }
            return newShapes;
        }
	}
}
