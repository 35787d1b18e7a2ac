/*
 * Forms the level between a business unit and its products: a product line holds an ordered list
 * of products, an optional image and a reference to its business unit. Adding a product, singly,
 * in bulk or newly made by ModelToolBox, sets the product's ProductLine to this line before
 * appending it, then raises the shared model-object-changed event. Clone rebuilds the line and,
 * through Product.Clone, its products and their labels. Serialization writes six keys, and the
 * constructor reads each back separately, using a default and a warning when one fails.
 */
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
	/// Summary description for ProductLine.
	/// </summary>
	[Serializable]
	public class ProductLine : ModelObject, IProductLine, IModelObject, ICloneable, ISerializable
	{
		#region members

		private ArrayList products = new ArrayList(); // of Product
		private Image img = null;
		
		/// <summary>
		/// Set by BusinessUnit when the line is added; null until then, which GetParent passes on.
		/// </summary>
		private IBusinessUnit businessUnit = null;
		#endregion

		#region properties

		/// read/write property
		public Image Img 	{
			// No change event here, unlike BusinessUnit.Img; SetAttributes is the path that
			// announces an image change.
			set 
				{
					img = value;
				}
			get 
				{
					return img;
				}
		}

		/// reference to parent businessUnit
		public IBusinessUnit BusinessUnit 	{
			set { businessUnit = value;}
			get { return businessUnit; }
		}
		#endregion

		#region constructors

		/// Constructor for ProductLine
		public ProductLine(string name, string comment, Image img)
		{
			this.name = name;
			this.comment = comment;
			this.img = img;
		}

		#endregion

		#region methods

		#region IProductLine-public

		/// method <c>SetAttributes</c>.
		public void SetAttributes(string name, string comment, Image image)
		{
			this.name = name;
			this.comment = comment;
			this.img = image;

			// Fields are written directly, so only this one event fires and none comes from the
			// Name setter.
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));
		}

		/// method <c>AddProduct</c>.
		public void AddProduct(IProduct product)
		{
			if( product == null) {
				return;
			}

			// The product is not detached from a previous line, and the same product can be added
			// twice.
			product.ProductLine = this;
			products.Add(product);
			
			
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}

		public IModelObject AddProduct()
		{
			// Assumes ModelToolBox returns a product; it gets the same back-reference and event as
			// in AddProduct(IProduct) and is returned so AddChildren can offer it as a generic
			// child.
			IProduct product = ModelToolBox.Instance().CreateProduct();

			// connect product to productLine
			product.ProductLine = this;

			// add the product
			products.Add(product);
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		

			return product;
		}

		/// method <c>RemoveProduct</c>.
		public void RemoveProduct(IProduct product)
		{
			if(product == null){
				return;
			}

			// Only the first occurrence is removed; the product keeps its ProductLine reference,
			// and nothing fires when it was not listed.
			if(products.Contains(product))
			{
				products.Remove(product);
				ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
			}
		}

		public IModelObject AddChildren()
		{
			return AddProduct();
		}

		public void RemoveChildren(IModelObject modelObj)
		{
			// null passes the cast and is ignored; any object that is not an IProduct throws
			// InvalidCastException.
			RemoveProduct((IProduct)modelObj);
		}

		/// method <c>AddProducts</c>.
		
		public void AddProducts(ArrayList products)
		{
			if(products == null || products.Count == 0) {
				return;
			}

			// As in AddProduct, each added product gets this line as its back-reference.
			foreach(IProduct product in products) {
				if(product != null) {
					product.ProductLine = this;
					this.products.Add(product);
				}
			}
			// Fired once for the batch, whether or not any non-null entry was actually added.
			ModelObject.onModelObjectChanged.FireEvent(new EventArguments(this));		
		}

		/// method <c>GetProducts</c>.
		public ArrayList GetProducts()
		{
			return GetChildren();
		}

		public ArrayList GetChildren()
		{
			// Gives out the live list, so edits through it bypass the back-reference and the
			// event.
			return products;
		}

		public ArrayList GetAllObjects()
		{
			ArrayList modelObjs = new ArrayList();
			foreach(IProduct product in products){
				// Products report their labels' shapes, so the result holds shapes only, not
				// products or labels.
				modelObjs.AddRange(product.GetAllObjects());
			}
			return modelObjs;
		}
		

		#endregion
		#region IModelObject-Members

		public string GetModelType(){
			return "ProductLine";
		}

		public IModelObject GetParent()
		{
			return this.BusinessUnit;
		}
		#endregion
		#region ICloneable - implementation
            public object Clone()
            {
                IModel model = ModelManager.Instance().GetModel();
                // Requires a model in ModelManager; name and comment go through its text
                // resources' CopyRow.
                IAppTextRes appTextResources = model.GetAppTextRessources();   

                // The image reference is shared between the original and the clone.
                ProductLine productLine =
                        new ProductLine(
                        appTextResources.CopyRow(Name),
                         appTextResources.CopyRow(Comment),
                        Img);

                // Expects every entry to be a Product; AddProduct points each cloned product at
                // the new line and fires one event per product.
                foreach(Product p in GetProducts()){
                    productLine.AddProduct((IProduct) p.Clone());
                }

                return productLine;
            }
		#endregion

		#region ISerializable-implementation

		/// <summary>
		/// Key names must stay in step with the constructor below; businessUnit is written as a
		/// reference, so saving a line also writes the unit it belongs to.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("name", name);
			info.AddValue("comment", comment);
			info.AddValue("moSettings", moSettings);
			info.AddValue("products", products);
			info.AddValue("img", img);
			info.AddValue("businessUnit", businessUnit);

		}

		public ProductLine(SerializationInfo info, StreamingContext context)
		{
			// Each key sits in its own try block: one failed read resets that field to a default
			// and logs a warning without stopping the rest.
			try{
				this.name = info.GetString("name");}
			catch{
				this.name = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: name not found, initialising with empty name"));
			}

			try{this.comment = info.GetString("comment");
			}catch{
				this.comment = "";
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: comment not found, initialising with empty comment"));
			}
			
			try{this.moSettings = info.GetValue("moSettings", typeof(Hashtable)) as Hashtable;
			}catch{
				this.moSettings = new Hashtable();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: moSettings not found, initialising with empty table"));
			}
			
			// Products from the formatter may not be fully built yet at this point, so they are
			// stored without being touched.
			try{this.products = info.GetValue("products", typeof(ArrayList)) as ArrayList;
			}catch{
				this.products = new ArrayList();
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: products not found, initialising with empty list"));
			}

			try{this.img = info.GetValue("img", typeof(Image)) as Image;
			}catch{
				this.img = null;
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: img not found, initialising with empty image"));
			}

			// Read as object and converted to IBusinessUnit with as, so a value of another type
			// gives null instead of reaching the catch.
			try{this.businessUnit = info.GetValue("businessUnit", typeof(object)) as IBusinessUnit;
			}catch{
				// This placeholder unit is empty and does not list this line among its product
				// lines.
				this.businessUnit = new BusinessUnit("", "", null);
				Logger.Instance().Log(Logger.Severity.Warning,
					string.Format("ProductLine: businessUnit not found, initialising with new empty BusinessUnit"));
			}


		}
		#endregion


		#endregion
	}
}
