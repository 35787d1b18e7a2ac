using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.Model
{
	/// <summary>
	/// The class Model.Label mirrors the IModel to shape a collection of Utils.Shapes
	/// </summary>
	[Serializable]
	public partial class Label : ModelObject, ILabel, IModelObject, ICloneable, ISerializable
	{
		#region members
		
		/// <summary>
		/// Holds top-level shapes only; child shapes are reached through each shape's own
		/// GetShapes.
		/// </summary>
		private ArrayList shapes = new ArrayList(); // of Shapes
		private IProduct product = null;
		private Color backColor = Color.Yellow;

		private Point offset = new System.Drawing.Point(0,0);
		private int width = 0;
		private int height = 0;

		private Point position = new System.Drawing.Point(0,0);

		#endregion

		#region constructors

		public Label(string name, string comment, Color backColor)
		{
			this.name = name;
			this.comment = comment;
			this.backColor = backColor;
		}

		/// <summary>
		/// deserialisation of the values written by GetObjectData
		/// </summary>
		public Label(SerializationInfo info, StreamingContext context)
		{
			name = info.GetString("name");
			comment = info.GetString("comment");
			moSettings = (Hashtable)info.GetValue("moSettings", typeof(Hashtable));
			shapes = (ArrayList)info.GetValue("shapes", typeof(ArrayList));
			product = (IProduct)info.GetValue("product", typeof(object));
			backColor = (Color)info.GetValue("backColor", typeof(Color));
			offset = (Point)info.GetValue("offset", typeof(Point));
			width = info.GetInt32("width");
			height = info.GetInt32("height");
			position = (Point)info.GetValue("position", typeof(Point));
		}

		#endregion

		#region properties

		/// read/write reference of the product the label belongs to
		public IProduct Product 	{
			set 
				{
					product = value;
				}
			get 
				{
					return product;
				}
		}

		/// read/write background color of the label
		public Color BackColor 	{
			set 
				{
					backColor = value;
					// Only BackColor fires an event; the offset, size, position and product
					// setters do not.
					ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
				}
			get 
				{
					return backColor;
				}
		}

		public Point Offset 	{
			set 
				{
					offset = value;
				}
			get 
				{
					return offset;
				}
		}

		public int Width 	{
			set 
				{
					width = value;
				}
			get 
				{
					return width;
				}
		}
		public int Height 	{
			set 
				{
					height = value;
				}
			get 
				{
					return height;
				}
		}

		public Point Position 	{
			set 
				{
					position = value;
				}
			get 
				{
					return position;
				}
		}

		#endregion

		#region methods

		#region ILabel-public

		/// method <c>SetAttributes</c>.
		public void SetAttributes(string name, string comment, Color backColor)
		{
			this.name = name;
			this.comment = comment;
			this.backColor = backColor;

			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
		}

		public void AddShape(IShape shape)
		{
			// Appends, because an index equal to Count falls through to Insert at the end.
			AddShape(shape, shapes.Count);
		}
		public void AddShape(IShape shape, int idx)
		{
			InsertShape(shape, idx);
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}
		/// <summary>
		/// method <c>AddShapes</c>.
		/// </summary>
		public void AddShapes(ArrayList shapes)
		{
			AddShapes(shapes, this.shapes.Count);
		}
		/// <summary>
		/// Adds a number of shapes regarding to a specified position in the list of shapes
		/// of the label.
		/// </summary>
		/// <param name="shapes">list of shapes to add</param>
		/// <param name="idx">position in the shape list of th elabel</param>
		public void AddShapes(ArrayList shapes, int idx)
		{
			if(shapes != null) {
				// The index is advanced after each shape so the batch keeps its order; a null
				// shape is skipped but still advances the index.
				foreach(IShape shape in shapes) {
					InsertShape(shape, idx);
					++idx;
				}
				// One event for the whole batch, and it fires even when the list is empty.
				ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
			}
		}
	

		private void InsertShape(IShape shape, int idx)
		{
			if (shape == null) 
				return;
			// An out-of-range index, including a negative one, appends instead of throwing.
			if(idx < 0 || idx > shapes.Count)
				shapes.Add(shape);										
			else
				shapes.Insert(idx, shape);			
			// The label is set after insertion, so the shape is already in the list when it learns
			// its label.
			shape.SetLabel(this);			
		}

		/// <summary>
		/// method <c>RemoveShape</c>.
		/// the parent shapes is responsible for delting and removing
		/// the symbol shape.
		/// </summary>
		/// 
		public void RemoveShape(IShape shape)
		{
			if(shape != null){			
			
				if(shapes.Contains(shape))
				{
					shapes.Remove(shape);								
					ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
				}
				else {
					// A shape that is not top-level is treated as a symbol, and every top-level
					// shape is asked to drop it; no event is fired here.
					foreach(IShape parentShape in shapes) {
						parentShape.RemoveSymbol(shape);
					}
				}
			}		
		}

		/// <summary>
		/// remove a number of shapes from the label
		/// </summary>
		/// <param name="shapes">the shapes to remove from the label</param>
		public void RemoveShapes(ArrayList shapes)
		{
			if(shapes != null) {
				// Empties the caller's list as it goes; a caller that passes this label's own list
				// loses that list's contents too.
				while(shapes.Count > 0) {
					IShape shape = (IShape) shapes[0];
					RemoveShape(shape);
					shapes.Remove(shape);
				}
			}
		}

		public IModelObject AddChildren()
		{
			// Labels do not create children through this interface and return null.
			return null;
		}
		public void RemoveChildren(IModelObject modelObj)
		{
		}

		public ArrayList GetShapes(bool bGetChildren, bool bGetCustomShapes)
		{
			ArrayList children = new ArrayList();
			foreach(IShape shape in shapes){
				children.Add(shape);						
				/// get the children of a shape
				if(bGetChildren)
				{
					if(bGetCustomShapes)
					{
						children.AddRange(shape.GetShapes(bGetChildren));
					}else
					{
						// do not add custom shapes and their children
						// as they should not participate at saving and moving.
						if(typeof(CustomShape) != shape.GetType())
						{
							children.AddRange(shape.GetShapes(bGetChildren));
						}
					}
				}
			}
			return children;
		}

		/// returns all shapes of a label  
		/// used for saving.
		public ArrayList GetChildren()
		{
			return GetShapes(true, false);
		}

		/// obligatory for each IModelObject
		public ArrayList GetAllObjects()
		{
			return GetShapes(true, true);
		}

		/// method <c>Move</c>.
		public void Move(int dx, int dy, Size pageSize)
		{
			IShapeToolBox shapeToolbox = ShapeToolBox.Instance();
			IMover mvr = null;

			// Custom shapes' children are left out, so they are not moved directly by this call.
			foreach(IShape shape in GetShapes(true, false)){
				mvr = shapeToolbox.GetMover(shape);
				if(mvr != null) {
					mvr.Move(shape, dx, dy);
				}
			}
			// Only the position moves; the offset, width and height stay as they were.
			position.X += dx;
			position.Y += dy;

		}

		public string GetModelType(){
			return "Label";
		}

		public IModelObject GetParent()
		{
			return this.Product;
		}

		/// <summary>
		/// The offset and size come from the union of the top-level shapes' bounds. With no shapes,
		/// everything becomes 0.
		/// </summary>
		public void SetDimension()
		{
			Rectangle boundingRect = new Rectangle(0,0,0,0);
			Rectangle shapeRect;
			foreach(IShape shape in shapes){

				shapeRect = shape.GetBoundingRect();
				
				// An empty first rectangle is replaced by the next one instead of being unioned,
				// so zero-size bounds do not stretch the result toward 0,0.
				if(boundingRect.IsEmpty){
					boundingRect = shapeRect;
				}
				else{
					boundingRect =  Rectangle.Union(boundingRect, shapeRect);
				}
			}
			offset.X = boundingRect.X;
			offset.Y = boundingRect.Y;
			
			width  = boundingRect.Width;
			height = boundingRect.Height;
		}
		#endregion
		#region ICloneable-public
		public object Clone()
		{
			IModel model = ModelManager.Instance().GetModel();

			IAppTextRes appTextResources = model.GetAppTextRessources();   
            
			/// note: a clone is not connected to the productline
			Label clonedLabel = new Label(
				appTextResources.CopyRow(Name),
				appTextResources.CopyRow(Comment),
				BackColor);
			// The layout values are copied by value; Point and Color are structs.
			clonedLabel.Offset = this.Offset;
			clonedLabel.Position = this.Position;
			clonedLabel.Width = this.Width;
			clonedLabel.Height  = this.Height;

			// The clone still points to this product, but no product's label list contains it.
			clonedLabel.Product = this.Product;			
			clonedLabel.backColor = this.BackColor;

			IShape clonedShape;

			/// get all the shape of the label
			foreach(IShape shape in GetShapes(false, false)){
				// clone the child
				clonedShape = (IShape)shape.Clone();
				// link it to the new parent
				clonedShape.SetLabel(clonedLabel);
				// connect it to the label
				clonedLabel.AddShape(clonedShape);
			}
			return clonedLabel;
		}
		#endregion
		#region public unnecessary methods
		/// <summary>
		/// method <c>Clear</c>.
		/// deletes all shapes from the label
		/// </summary>
		public void Clear()
		{	
			ModelToolBox modelBox = ModelToolBox.Instance();
			// Passes the live shape list; what happens to it depends on RemoveShapesFromLabel.
			modelBox.RemoveShapesFromLabel(this, shapes, true);
		}
		#endregion
		/// function for returning the size of the label as Rectangle
		public Rectangle GetBoundingRect()
		{
			// Built from Position, not Offset, so it can differ from the bounds SetDimension
			// computed.
			return new System.Drawing.Rectangle(this.Position.X, this.Position.Y, this.Width, this.Height);
		}

		public void Dump()
		{
			Logger.Instance().Log(Logger.Severity.Debug,"------Label----");
			Logger.Instance().Log(Logger.Severity.Debug,string.Format("label: {0}, hashCode: {1}", this,GetHashCode().ToString()));
			Logger.Instance().Log(Logger.Severity.Debug,
				string.Format("label: Position: ({0}/{1})",
				Position.X.ToString(), Position.Y.ToString()));

			Logger.Instance().Log(Logger.Severity.Debug,
				string.Format("label: Size: w {0} h {1}",
				Width.ToString(), Height.ToString()));

			Logger.Instance().Log(Logger.Severity.Debug,"shapes:");

			foreach(IShape shape in shapes){
				((IUndoElement)shape).Dump();
			}
		}
		#endregion

		#region ISerializable-implementation
		/// <summary>
		/// The product back-reference is serialized too, so saving a label also writes out its
		/// product graph.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", name);
			info.AddValue("comment", comment);
			info.AddValue("moSettings", moSettings);
			info.AddValue("shapes", shapes);
			info.AddValue("product", product);
			info.AddValue("backColor", backColor);
			info.AddValue("offset", offset);
			info.AddValue("width", width);
			info.AddValue("height", height);
			info.AddValue("position", position);
		}


		#endregion
	}
}
