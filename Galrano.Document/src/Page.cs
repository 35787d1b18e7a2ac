using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Document
{
	/// <summary>
	/// An image with a set of labels.
	/// </summary>
	[Serializable()]
	public class Page : IPage, IUndoElement, ICloneable, ISerializable
	{

		#region members
		/// <summary>
		/// Set through SetDocument; while null, AddLabel, AddShape and Insert do nothing.
		/// </summary>
		private IDocument	doc			= null;
		private ArrayList	labels      = new ArrayList();
		/// <summary>
		/// holds all shapes that do not belong to a label*
		/// including* text fields that are shapes of a label
		/// </summary>
		private ArrayList	shapes		= new ArrayList();
		private int pagePosition;

		public int PagePosition
		{
			get { return pagePosition; }
			set { pagePosition = value; }
		}

		private IPageFormat pageFormat;
		public IPageFormat PageFormat
		{
			get { return pageFormat; }
			set { pageFormat = value; }
		}

		/// <summary>
		/// Rebuilt by Clone as an empty manager; only serialization carries the lines across.
		/// </summary>
		private LineManager lineMgr = new LineManager();
		public ILineManager LineMgr
		{
			get { return lineMgr; }
		}

		/// <summary>
		/// create a page
		/// </summary>
		/// <param name="pageFormat"></param>
		public Page( IPageFormat pageFormat)
		{
			this.pageFormat = pageFormat;
		}

		public void SetDocument( IDocument doc)
		{
			this.doc = doc;
		}

		/// <summary>
		/// set a different page format.
		/// </summary>
		/// <param name="format"></param>
		public void SetPageFormat( IPageFormat format)
		{
			this.pageFormat = format;
		}

		/// <summary>
		/// return the page format
		/// </summary>
		/// <returns></returns>
		public IPageFormat GetPageFormat()
		{
			return pageFormat;
		}

		/// <summary>
		/// return the list of the labels created so far
		/// </summary>
		/// <returns></returns>
		public ArrayList GetLabels()
		{
			return labels;
		}

		/// <summary>
		/// Add a label to this page
		/// The label must be added to a page before shapes can be added to it
		/// </summary>
		/// <param name="label"></param>
		public void AddLabel( ILabel label)
		{
			// A label added before the page has a document is silently dropped.
			if( doc != null)
			{
				labels.Add( label);
				doc.FireDocumentChangedEvent();
			}
		}

		/// <summary>
		///  Remove a given label from this page and 
		///  all related shapes from the layer manager.
		/// </summary>
		/// <param name="label">Label to be removed</param>
		/// <param name="bRemoveLayerInfo">remove labels layer info as well?</param>
		public void RemoveLabel( ILabel label, bool bRemoveLayerInfo)
		{
			if( label != null && labels.Contains( label))
			{
				ILayerManager layerMgr = doc.GetLayerManager();
				// The label's shapes are collected before anything is removed, so the loop walks a
				// list that this method does not change.
				foreach( IShape shape in label.GetShapes(true, false))
				{
					if( bRemoveLayerInfo == true)
					{
						layerMgr.RemoveObject( shape);
					}
					// Only text fields are taken from the page's shape list; the label's other
					// shapes stay in the list.
					if( ShapeToolBox.Instance().IsTextField( shape))
					{
						shapes.Remove( shape);
					}
				}
				labels.Remove( label);
				doc.FireDocumentChangedEvent();
			}
		}

		public bool ContainsLabel( ILabel label)
		{
			return labels.Contains( label);
		}

		public ILabel GetLastLabel()
		{
			// An empty page yields null rather than throwing.
			if( labels.Count == 0)
				return null;
			else 
				return (ILabel)labels[labels.Count-1];
		}
			
		/// <summary>
		/// Add a shape to this page. The shape will only belong to this page and 
		/// not to any label that was added to this page.
		/// The attribute is called 'shapes' because this method is called 
		/// from GraphicObject.AddToDocument().
		/// </summary>
		/// <param name="shape"></param>
		public void AddShape( IShape shape)
		{
			if( doc != null)
			{
				shapes.Add( shape);
				ILayerManager layerMgr = doc.GetLayerManager();
				// The shape is stored even without a layer manager, but the change event only
				// fires when one exists.
				if( layerMgr != null)
				{
					doc.FireDocumentChangedEvent();
				}
			}
		}

		/// <summary>
		/// Remove a given shape from its label (if any) and from the layer manager.
		/// </summary>
		/// <param name="shape">The shape to remove</param>
		public void RemoveShape( IShape shape)
		{
			if( shape != null )
			{
				// Only shapes held by this page are removed, and only while the page belongs to a
				// document.
				if(  shapes.Contains(  shape) && doc != null)
				{
					ILabel label = shape.GetLabel();
					if( label != null)
					{
						// The shape is detached from its label first, before it leaves the layer
						// manager and the page list.
						label.RemoveShape( shape);
					}
					ILayerManager layerMgr = doc.GetLayerManager();
					layerMgr.RemoveObject( shape);
					shapes.Remove( shape);
					doc.FireDocumentChangedEvent();
				}
			}
		}

		public ArrayList GetShapes()
		{
			return shapes;
		}

		/// <summary>
		/// reset the page (removes all labels and shapes)
		/// </summary>
		public void ClearAll()
		{
			// A page without a document has no layers to update, so its lists are just emptied.
			if( doc == null)
			{
				labels.Clear();
				shapes.Clear();
			}
			// It is necessary to remove the labels first because
			// removing a shape from a label changes the horizontal
			// and vertical layout of the label.
			while( labels.Count!=0)
				RemoveLabel((Galrano.Interfaces.ILabel)labels[0], true);
			// Runs after the labels are gone, so it only meets shapes left behind by RemoveLabel.
			while( shapes.Count !=0)
				RemoveShape((Galrano.Interfaces.IShape)shapes[0]);
		}

		public void Dump()
		{
			Logger.Instance().Log( Logger.Severity.Info, "------Page----");
			Logger.Instance().Log( Logger.Severity.Info, string.Format("page: {0}, hashCode: {1}", this, GetHashCode().ToString()));
			Logger.Instance().Log( Logger.Severity.Info, "symbols:");
			foreach(IShape shape in shapes)
				shape.Dump();
			Logger.Instance().Log( Logger.Severity.Info, "labels:");
			foreach(ILabel label in labels)
				label.Dump();
		}


		/// <summary>
		/// add this Page to the doc.
		/// </summary>
		public void Insert()
		{
			if( doc != null)
			{
				doc.AddPage( this);
				doc.SetCurrentPage( this);
			}
		}

		/// <summary>
		/// remove this page from the doc.
		/// </summary>
		public void Remove() 
		{
			if( doc != null)
			{
				((Document)doc).RemovePage( this);
			}
			// The lists are emptied even when the page has no document.
			labels.Clear();
			shapes.Clear();
		}

		/// <summary>
		///		Clones the object and ensures the lines of the labels are set correctly.
		/// </summary>
		public object Clone()
		{
			// Maps each original label to its clone so that cloned shapes can be attached to the
			// matching new label.
			Hashtable table = new Hashtable();
			Page newPage    = new Page( pageFormat);


			// The clone shares the same document but is not added to it; Insert does that.
			newPage.doc = doc;
			ILabel newLabel;

			foreach( ILabel oldLabel in labels)
			{
				newLabel = (ILabel)oldLabel.Clone();
				table.Add( oldLabel, newLabel);
				newPage.labels.Add( newLabel);
			}

			IShape newShape;
			ILabel parentLabel, label;
			
			foreach( IShape shape in shapes)
			{
				newShape    = (IShape)shape.Clone();
				parentLabel = shape.GetLabel();

				// A shape is attached to a cloned label only when its label is on this page; other
				// shapes are still copied but are not attached to any cloned label here.
				if( parentLabel != null && table.Contains( parentLabel))
				{
					label = (ILabel)table[parentLabel];
					label.AddShape( newShape);
					newShape.SetLabel( label);
				}
				newPage.shapes.Add( newShape);
			}
			// The mapping is only needed while cloning.
			table.Clear();
			return newPage;
		}

		/// <summary>
		/// makes this class implement the ISerializable interface
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)            
		{
			info.AddValue("doc", doc);
			info.AddValue("labels", labels);
			info.AddValue("shapes", shapes);
			info.AddValue("pagePosition", pagePosition);
			info.AddValue("pageFormat", pageFormat);
			// These key names must match the ones read in the deserialization constructor.
			info.AddValue("lineMgr", lineMgr);
		}

		#endregion members

		#region constructor
		/// <summary>
		/// constructor for ISerializable interface
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public Page(SerializationInfo info, StreamingContext context)
		{
			try
			{
				// A missing field falls back to a default instead of failing the whole load.
				this.doc = info.GetValue("doc", typeof(object)) as IDocument;
			}
			catch
			{
				doc = null;
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: doc not found, initialising with null"));
			}
			
			try
			{
				this.labels = info.GetValue("labels", typeof(System.Collections.ArrayList)) as System.Collections.ArrayList;
			}
			catch
			{
				labels = new ArrayList();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: labels not found, initialising with empty ArrayList"));
			}
				
			try
			{
				this.shapes = info.GetValue("shapes", typeof(System.Collections.ArrayList)) as ArrayList;
			}
			catch
			{
				shapes = new ArrayList();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: shapes not found, initialising with empty ArrayList"));
			}

			try
			{
				this.pagePosition = info.GetInt32("pagePosition");
			}
			catch
			{
				pagePosition = 0;
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: pagePosition not found, initialising with 0"));
			}

			try
			{
				this.pageFormat = (IPageFormat)info.GetValue("pageFormat", typeof(IPageFormat));
			}
			catch
			{
				// Without a stored format the page gets a fresh one from the document manager.
				pageFormat = DocumentManager.Instance().CreatePageFormat();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: pageFormat not found, initialising with new PageFormat"));
			}
			
			try
			{
				this.lineMgr = info.GetValue("lineMgr", typeof(Galrano.Document.LineManager)) as LineManager;
			}
			catch
			{
				// A missing line manager leaves the page with no lines until they are rebuilt.
				lineMgr = new LineManager();
				Logger.Instance().Log( Logger.Severity.Debug, string.Format("Page: lineMgr not found, initialising with empty LineManager"));
			}

		}
		#endregion constructor
	}
}
