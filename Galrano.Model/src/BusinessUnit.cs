/*
 * Holds the top of a business-unit, product-line, product, label tree: a business unit keeps an
 * ordered list of product lines and an optional image, and has no parent. Adding a line, singly,
 * in bulk or freshly made by ModelToolBox, first points the line's BusinessUnit back at this unit,
 * then appends it, then raises the shared model-object-changed event. Cloning copies the unit and,
 * through each line's own Clone, its lines, products and labels. GetObjectData and the
 * serialization constructor write and read the same five keys, and any key that cannot be read
 * falls back to a default with a logged warning.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Model
{
	/// <summary>
	/// Summary description for BusinessUnit.
	/// </summary>
	[Serializable]
	public class BusinessUnit : ModelObject, IBusinessUnit, IModelObject, ICloneable, ISerializable
	{
		#region members

		/// <summary>
		/// The add methods that take a line skip null but do not check for duplicates, so the same
		/// line can be listed twice.
		/// </summary>
		private ArrayList productLines = new ArrayList(); // of ProductLine
		private Image img = null;

		#endregion

		#region properties

		/// read/write property
		public Image Img 	{
			// Setting the image this way, unlike the constructor, raises the change event with
			// this unit as argument.
			set 
				{
					img = value;
					ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
				}
			get 
				{
					return img;
				}
		}

		#endregion

		#region constructors

		/// Constructor for BusinessUnit
		public BusinessUnit(string name, string comment, Image logo)
		{
			this.name = name;
			this.comment = comment;
			img = logo;
		}
	

		#endregion

		#region methods

		#region IBusinessUnit-public
		/// obligatory method for each IModelObject
		/// method <c>GetParent</c>.
		public IModelObject GetParent()
		{
			// A business unit is the root, so parent lookups stop here; ProductLine.GetParent
			// returns its unit, Product.GetParent its line, Label.GetParent its product.
			return null;
		}
		/// method <c>SetAttributes</c>.
		public void SetAttributes(string name, string comment, Image image)
		{
			this.name = name;
			this.comment = comment;
			this.img = image;

			// The fields are assigned directly, so the Name setter's own event is skipped and
			// listeners get one event after name, comment and image are all set.
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
		}

		/// method <c>AddProductLine</c>.
		public void AddProductLine(IProductLine productLine)
		{
			if(productLine != null) {
				// The back-reference is set before the line joins the list, and a line already
				// held by another unit stays in that unit's list too.
				productLine.BusinessUnit = this;
				productLines.Add(productLine);
				ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
			}
		}

		public IModelObject AddProductLine()
		{
			// Assumes ModelToolBox returns a line; it is wired up as in
			// AddProductLine(IProductLine) and returned as IModelObject so AddChildren can hand it
			// to generic callers.
			IProductLine productLine = ModelToolBox.Instance().CreateProductLine();

			// connect product to productLine
			productLine.BusinessUnit = this;
			
			productLines.Add(productLine);
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		

			return productLine;
		}

		/// method <c>RemoveProductLine</c>.
		public void RemoveProductLine(IProductLine productLine)
		{
			if(productLine == null){
				return;
			}

			// ArrayList.Remove drops only the first match, so a line added twice stays listed once
			// after one call; an unlisted line changes nothing and raises no event, and the line's
			// BusinessUnit reference is left as it was.
			if(productLines.Contains(productLine))
			{
				productLines.Remove(productLine);
				ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
			}
		}

		public IModelObject AddChildren()
		{
			return AddProductLine();
		}
        
		public void RemoveChildren(IModelObject modelObj)
		{
			// A null argument casts fine and is then ignored; an object that is not an
			// IProductLine throws InvalidCastException here.
			RemoveProductLine((IProductLine)modelObj);
		}

		/// method <c>AddProductLines</c>.
		public void AddProductLines(ArrayList productLines)
		{
			if(productLines == null || productLines.Count == 0) {
				return;
			}

			// As in AddProductLine, each added line gets this unit as its back-reference.
			foreach(IProductLine productLine in productLines) {
				if(productLine != null) {
					productLine.BusinessUnit = this;
					this.productLines.Add(productLine);
				}
			}
			// Raised once for the whole batch, even when every entry was null and nothing was
			// added.
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}

		/// method <c>GetProductLines</c>.
		public ArrayList GetProductLines()
		{
			return GetChildren();
		}
		public ArrayList GetChildren()
		{
			// Returns the live list, not a copy, so callers that add or remove through it skip the
			// back-reference and the change event.
			return productLines;
		}

		public ArrayList GetAllObjects()
		{
			ArrayList modelObjs = new ArrayList();
			// With the ProductLine, Product and Label classes shown, this flattens to the shapes
			// each label reports, custom shapes included; the lines, products and labels
			// themselves are not added.
			foreach(IProductLine productLine in productLines){
				modelObjs.AddRange(productLine.GetAllObjects());
			}
			return modelObjs;
		}

		public string GetModelType(){
			return "BusinessUnit";
		}

		#endregion
		#region ICloneable - implementation
            public object Clone()
            {  
                // Needs a model loaded in ModelManager, since name and comment are passed through
                // its text resources' CopyRow rather than reused.
                IModel model = ModelManager.Instance().GetModel();
                IAppTextRes appTextResources = model.GetAppTextRessources();   
            
                // The same Image reference is passed, so clone and original share one image
                // object.
                BusinessUnit businessUnit =
                        new BusinessUnit(
                        appTextResources.CopyRow(Name),
                        appTextResources.CopyRow(Comment),
                        Img);

                // Expects every entry to be a ProductLine; AddProductLine points each cloned line
                // at the new unit and raises one change event per line.
                foreach(ProductLine pl in GetProductLines()){
                    businessUnit.AddProductLine((IProductLine) pl.Clone());
                }

                return businessUnit;
            }
		#endregion
		#region ISerializable-implementation
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These key names must match the ones read by the serialization constructor.
			info.AddValue("name", name);
			info.AddValue("comment", comment);
			info.AddValue("moSettings", moSettings);
			info.AddValue("productLines", productLines);
			info.AddValue("img", img);

		}

		public BusinessUnit(SerializationInfo info, StreamingContext context)
		{
			// Each key is read in its own try block, so one missing or unreadable entry resets
			// only that field and logs a warning instead of failing the whole load.
			try{
				this.name = info.GetString("name");}
			catch{
				this.name = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("BusinessUnit: name not found, initialising with empty name"));
			}

			try{this.comment = info.GetString("comment");
			}catch{
				this.comment = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("BusinessUnit: comment not found, initialising with empty comment"));
			}
			
			try{this.moSettings = info.GetValue("moSettings", typeof(Hashtable)) as Hashtable;
			}catch{
				this.moSettings = new Hashtable();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("BusinessUnit: moSettings not found, initialising with empty table"));
			}
			
			// The lines in this list may not be fully deserialized yet while this constructor
			// runs, so the list is only stored here.
			try{this.productLines = info.GetValue("productLines", typeof(ArrayList)) as ArrayList;
			}catch{
				this.productLines = new ArrayList();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("BusinessUnit: productLines not found, initialising with empty list"));
			}

			try{this.img = info.GetValue("img", typeof(Image)) as Image;
			}catch{
				this.img = null;
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("BusinessUnit: img not found, initialising with empty image"));
			}

		}
		#endregion

		#endregion
	}
}
