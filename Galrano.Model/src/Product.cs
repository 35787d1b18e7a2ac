/*
 * Forms the level below a product line: a product holds an ordered list of labels, an optional
 * image and a reference to its product line. Adding a label, singly, in bulk or newly made by
 * ModelToolBox, sets the label's Product to this product, appends it and raises the shared
 * model-object-changed event. Clone copies the product and clones each label through Label.Clone.
 * The serialization pair writes six keys and reads them back one at a time, logging a warning and
 * using a default for any read that fails.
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
	/// Summary description for Product.
	/// </summary>
	[Serializable]
	public class Product : ModelObject, IProduct, IModelObject, ICloneable, ISerializable
	{
		#region members

		private ArrayList labels = new ArrayList(); // of Label
		private Image img = null;
		/// <summary>
		/// Set by ProductLine when the product is added; it is serialized too, so the formatter
		/// writes the referenced line along with the product.
		/// </summary>
		private IProductLine productLine = null;
		
		#endregion

		#region properties

		/// read/write property
		public Image Img 	{
			// Unlike BusinessUnit.Img, setting this raises no change event; SetAttributes does
			// raise one.
			set 
				{
					img = value;
				}
			get 
				{
					return img;
				}
		}

		/// reference to parent productLine
		public IProductLine ProductLine 	{
			set { productLine = value; }
			get { return productLine; }
		}

        #endregion

		#region constructors

		/// Constructor for Product
		public Product(string name, string comment, Image img)
		{
			this.name = name;
			this.comment = comment;
			this.img = img;
		}

        #endregion

		#region methods

		#region IProduct-public
		/// method <c>AddLabel</c>.
		public void AddLabel(ILabel label)
		{
			if(label == null){
				return;
			}
		
			// Label.Product is a plain setter, so this only links the label back; it stays in any
			// product's list it was in before, and a label added twice is listed twice.
			label.Product = this;				
			labels.Add(label);
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}

		public IModelObject AddLabel()
		{
			// Assumes ModelToolBox returns a label; it is wired and announced as in
			// AddLabel(ILabel) and returned for AddChildren.
			ILabel label = ModelToolBox.Instance().CreateLabel();

			label.Product = this;				
			labels.Add(label);
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));

			return label;
		}

		/// method <c>RemoveLabel</c>.
		public void RemoveLabel(ILabel label)
		{
			if(label == null){
				return;
			}

			// Only the first occurrence is removed and the label's Product still points here
			// afterwards; an unlisted label raises no event.
			if(labels.Contains(label))
			{
				labels.Remove(label);
				ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
			}
		}

		public IModelObject AddChildren()
		{	
			return AddLabel();
		}
		public void RemoveChildren(IModelObject modelObj)
		{	
			// null passes the cast and is ignored by RemoveLabel; an object that is not an ILabel
			// throws InvalidCastException.
			RemoveLabel((ILabel)modelObj);
		}


		/// obligatory method for each IModelObject
		/// method <c>GetParent</c>.
		public IModelObject GetParent()
		{
			// Null for a product not yet added to a line, since the field starts null.
			return this.ProductLine;
		}

		/// method <c>SetAttributes</c>.
		public void SetAttributes(string name, string comment, Image image)
		{
			this.name = name;
			this.comment = comment;
			this.img = image;

			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
		}


		/// method <c>AddLabels</c>.
		public void AddLabels(ArrayList labels)
		{
			if(labels == null || labels.Count == 0) {
				return;
			}

			// As in AddLabel, each added label gets this product as its back-reference.
			foreach(ILabel l in labels) {
				if(l != null) {
					l.Product = this;
					this.labels.Add(l);
				}
			}
			// One event for the whole batch, raised even when every entry was null.
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}

		/// method <c>GetLabels</c>.
		public ArrayList GetLabels()
		{
			return GetChildren();
		}

		public ArrayList GetChildren()
		{
			// The live list is returned, not a copy; changes made through it skip the
			// back-reference and the event.
			return labels;
		}

		public ArrayList GetAllObjects()
		{
			ArrayList modelObjs = new ArrayList();
			foreach(ILabel label in labels){
				// Label.GetAllObjects returns its shapes with children and custom shapes, so the
				// result is a flat list of shapes only.
				modelObjs.AddRange(label.GetAllObjects());
			}
			return modelObjs;
		}

		public string GetModelType(){
			return "Product";
		}

		#endregion
		#region ICloneable - implementation
            public object Clone()
            {
                IModel model = ModelManager.Instance().GetModel();
                // A loaded model must be available from ModelManager for the text resources used
                // on name and comment.
                IAppTextRes appTextResources = model.GetAppTextRessources();   

                // The image reference is shared with the clone, not copied.
                Product product = 
                    new Product(
                        appTextResources.CopyRow(Name),
                        appTextResources.CopyRow(Comment),
                        Img);

                // Each entry must be a Label. Label.Clone copies the label's Product reference, so
                // each cloned label points at this original product until AddLabel resets it to
                // the new one.
                foreach(Label label in GetLabels()){
                    product.AddLabel((ILabel) label.Clone());
                }
                return product;
            }
		#endregion
		#region ISerializable-implementation

		/// <summary>
		/// These keys are the ones the serialization constructor reads; labels and productLine are
		/// written as references, so the formatter stores the label objects and the parent line
		/// with the product.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", name);
			info.AddValue("comment", comment);
			info.AddValue("moSettings", moSettings);
			info.AddValue("labels", labels);
			info.AddValue("img", img);
			info.AddValue("productLine", productLine);

		}

		public Product(SerializationInfo info, StreamingContext context)
		{
			// A failing key resets only its own field and logs a warning; the remaining keys are
			// still read.
			try{
				this.name = info.GetString("name");}
			catch{
				this.name = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: name not found, initialising with empty name"));
			}

			try{this.comment = info.GetString("comment");
			}catch{
				this.comment = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: comment not found, initialising with empty comment"));
			}
			
			try{this.moSettings = info.GetValue("moSettings", typeof(Hashtable)) as Hashtable;
			}catch{
				this.moSettings = new Hashtable();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: moSettings not found, initialising with empty table"));
			}
			
			// The labels may not be fully deserialized when this constructor runs, so the list is
			// only stored.
			try{this.labels = info.GetValue("labels", typeof(ArrayList)) as ArrayList;
			}catch{
				this.labels = new ArrayList();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: labels not found, initialising with empty list"));
			}

			// A picture shared with another object comes back as a back-reference, which Mono's
			// SoapFormatter records as System.Object.
			try{this.img = info.GetValue("img", typeof(object)) as Image;
			}catch{
				this.img = null;
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: img not found, initialising with empty image"));
			}

			// Converted with as, so a stored value that is not an IProductLine becomes null
			// without an exception; only a failing read reaches the placeholder below.
			try{this.productLine = info.GetValue("productLine", typeof(object)) as IProductLine;
			}catch{
				// This placeholder line is empty and does not list this product among its
				// products.
				this.productLine = new ProductLine("", "", null);
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("Product: productLine not found, initialising with new empty ProductLine"));
			}

		}
		#endregion
		#endregion
	}
}
