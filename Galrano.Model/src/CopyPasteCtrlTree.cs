/*
 * Holds one model object as clipboard content and pastes fresh clones of it into a target one
 * level up in the hierarchy business unit, product line, product, label. Copy stores only a
 * reference, and each Paste clones it anew through the model tool box, so one copy can be pasted
 * many times. After cloning, every label inside the clone gets new shape keys and its shapes
 * registered with the layer manager. Paste reports false when nothing was copied or when no rule
 * matches the pair of types.
 */
using System;
using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Model
{
	/// <summary>
	/// CopyPasteCtrlTree Komponente realisiert das Kopieren zwischen Objekten.
	/// </summary>
	public sealed class CopyPasteCtrlTree : ICopyPasteCtrlTree
	{
		static CopyPasteCtrlTree theInstance = null;
		IModelObject toCopyObject;
		/// <summary>
		/// Taken from the model manager singleton when this instance is built, so
		/// ModelManager.Instance must already work at that point.
		/// </summary>
		IModelToolBox modelTools = ModelManager.Instance().GetModelTools();

		#region <<< construction / destruction >>>

		private CopyPasteCtrlTree()
		{
		}

		public static CopyPasteCtrlTree Instance()
		{
			if( null == theInstance )
			{
				theInstance  = new CopyPasteCtrlTree();
			}
			return theInstance;		
		}

		#endregion <<< Construction / Destruction >>>

		#region <<< Access >>>
		public void Copy( IModelObject obj )
		{
			// Only the reference is kept; changes made to the source before Paste show up in the
			// pasted clone.
			toCopyObject = obj;
		}

		// try to paste the object to copy to given taret object
		public bool Paste( IModelObject targetObject )
		{
			if( null == toCopyObject ) { return false; }

			// CanPasteBusinessUnit always returns false, so this branch is never taken and the
			// rules below decide.
			if( CanPasteBusinessUnit( targetObject ) ) {	return true;}
			else if( CanPasteProductLine( targetObject ) )
			{
				// Each branch casts on the same type checks its CanPaste method made, so the casts
				// match. For example, a product line copied onto a business unit is cloned and
				// added to that unit.
				IBusinessUnit unit = (IBusinessUnit)targetObject;
				unit.AddProductLine( (IProductLine)Clone( toCopyObject ) );
				return true;
			}
			else if( CanPasteProduct( targetObject ) )
			{
				IProductLine productLine = (IProductLine)targetObject;
				productLine.AddProduct( (IProduct)Clone( toCopyObject ) );
				return true;
			}
			else if( CanPasteLabel( targetObject ) )
			{
				IProduct product = (IProduct)targetObject;
				product.AddLabel( (ILabel)Clone( toCopyObject ) );
				return true;
			}
			return false;
		}

		private IModelObject Clone( IModelObject modelObject )
		{
			// The clone gets its layer bookkeeping right away, before the caller attaches it to
			// the target.
			IModelObject returnVal = (IModelObject)modelTools.Clone( modelObject );
			SetLayerInfo( returnVal );
			return returnVal;
		}

		// assigns new keys and layers to the shapes of all labels,
		// recursing through all child IModelObjects
		private void SetLayerInfo( IModelObject modelObject )
		{
			// Labels end the recursion: each of their shapes gets a new key from the model and is
			// added to the layer that the layer manager reports for it. Shapes without a layer are
			// only logged and keep their old key. Any other object is walked through its children.
			if( ModelManager.Instance().GetModelTools().IsLabel( modelObject ) )
			{
				IModel theModel = ModelManager.Instance().GetModel();
				ILabel theLabel = (ILabel)modelObject;

				foreach( IShape shape in theLabel.GetShapes( true, false ) )
				{
					ILayer layer = theModel.GetLayerManager().GetLayer( shape );
					if( null != layer )
					{
						shape.Index = theModel.CreateKey();
						theModel.GetLayerManager().AddObject( layer, shape );
					}
					else
					{ Logger.Instance().Log(Logger.Severity.Error,String.Format("::SetLayerInfo() Layer undefined: {0} ID: {1}",shape.ToString(),shape.GetHashCode().ToString())); }
				}
			}
			else
			{
				foreach( IModelObject child in modelObject.GetChildren() )
				{
					SetLayerInfo( child );
				}
			}
		}

		private ILabel CloneLabel( IModelObject label )
		{
			IModel theModel = ModelManager.Instance().GetModel();
			ILabel theLabel = (ILabel)modelTools.Clone( label );

			foreach( IShape shape in theLabel.GetShapes( true, false ) )
			{
				ILayer layer = theModel.GetLayerManager().GetLayer( shape );
				if( null != layer )
				{
					shape.Index = theModel.CreateKey();
					theModel.GetLayerManager().AddObject( layer, shape );
				}
				else
				{
					Logger.Instance().Log(Logger.Severity.Error, String.Format("::CloneLabel() Layer undefined: {0} ID: {1}",shape.ToString(),shape.GetHashCode().ToString()));
				}
			}

			return theLabel;
		}

		public bool CanPasteBusinessUnit( IModelObject targetObject )
		{
			return false;
		}

		public bool CanPasteProductLine( IModelObject targetObject )
		{
			// The target must be a business unit and the copied object a product line; the other
			// CanPaste methods follow the same one-level-down pattern.
			return modelTools.IsBusinessUnit( targetObject ) && modelTools.IsProductLine( toCopyObject );		
		}

		public bool CanPasteProduct( IModelObject targetObject )
		{
			return modelTools.IsProductLine( targetObject ) && modelTools.IsProduct( toCopyObject );		
		}

		public bool CanPasteLabel( IModelObject targetObject )
		{
			return modelTools.IsProduct( targetObject ) && modelTools.IsLabel( toCopyObject );		
		}

		#endregion <<< Access >>>
	}
}
