/*
 * Owns the current model as a singleton and relays change notifications. Events from model objects
 * and from the layer manager are forwarded to subscribers of the model-changed event and mark the
 * model dirty, while shape changes only mark it dirty. CreateModel and LoadModel both end in
 * SetModel, which wires the handlers and clears the dirty flag. SaveModel stamps settings, cleans
 * the layer manager and clears the flag only when writing succeeds. Most access methods expect a
 * model to be set.
 */
using System;
using System.Collections;
using Galrano.Interfaces;

using Galrano.Utils;

namespace Galrano.Model
{
	/// <summary>
	/// Manages the current model.
	/// </summary>
	public sealed class ModelManager : IModelManager
	{
		static IModelManager theInstance = null;

		IModel model;
		ModelChangedEvent modelChangedEvent = new ModelChangedEvent();

		/// <summary>
		/// The Model constructor calls back into Instance for the model tools; this works because
		/// models are only created after the singleton exists.
		/// </summary>
		IShapeToolBox shapeTools = ShapeToolBox.Instance();
		IModelToolBox modelTools = ModelToolBox.Instance();

		#region <<< Construction / Destruction >>>

		private ModelManager()
		{
			InitEvents();
		}

		private void InitEvents()
		{
			shapeTools.RegisterEventHandler(new ShapeChange(OnShapeChanged));
		}

		public static IModelManager Instance()
		{
			if	( null == theInstance )
			{
				theInstance = new ModelManager();
			}
			return theInstance;
		}
		#endregion <<< Construction / Destruction >>>

		#region <<< Access >>>
		public int CreateKey()
		{
			// returns a new unique index for attached objects
			return model.CreateKey();
		}

		public void CreateModel()
		{
			// a model is created with a businessUnit new model
			IModel inModel = new Model();
			// Layers, text table and settings are filled before SetModel so that subscribers
			// notified there see a complete model.
			inModel.InitLayers();

			IAppTextRes appTextRes = AppTextRes.Instance();
			inModel.SetAppTextRessources( appTextRes );
			inModel.SetModelSetting(Defines.bInsertPN, false);
			SetModel( inModel );
		}

		public void SetModel( IModel model )
		{
			if( null != model )
			{
				this.model = model;
				// register event handlers, once however often a model is set
				ModelObject.onModelObjectChanged.UnregisterEventHandlers( new ModelObjectChange( OnModelObjectChanged ) );
				ModelObject.onModelObjectChanged.RegisterEventHandler( new ModelObjectChange( OnModelObjectChanged ) );
				
				FireModelChangedEvent( null );

				// inform the ModelManager when something changed in the Model
				ILayerManager layerMgr = model.GetLayerManager();
				// Hooks the layer manager of the model just set, so layer changes mark this model
				// dirty.
				layerMgr.RegisterEventHandler( new LayerManagerChange( OnLayerManagerChanged ) );

				// Cleared last so that changes raised while wiring do not leave a freshly set
				// model dirty.
				model.IsDirty = false;
			}			
		}

		public IModel GetModel()
		{
			return model;
		}

		public void ClearModel()
		{
			model = null;
			// Only the model-object handler is removed; the layer and shape handlers stay
			// registered but check for a null model.
			ModelObject.onModelObjectChanged.UnregisterEventHandlers( new ModelObjectChange( OnModelObjectChanged ) );

			FireModelChangedEvent( null );
		}

		public bool SaveModel( string file )
		{
			// The version setting gets the current date on every save.
			model.SetModelSetting( Defines.version, System.DateTime.Now.ToShortDateString() );
			model.SetModelSetting( Defines.swVersionCT, "V2.1" );

			ILayerManager layerMgr  = model.GetLayerManager();
			ArrayList allObjects    = model.GetAllObjects();
			// Clean receives the full object list right before writing, so it runs on exactly the
			// state being saved.
			layerMgr.Clean( allObjects );

			IFileManager fileMgr = new FileManager();
			if( fileMgr.SaveFile( file, model ) )
			{
				// A failed save leaves the dirty flag as it was.
				model.IsDirty = false;
				return true;
			}
			return false;
		}
		
		public bool LoadModel( string file )
		{
			IFileManager fileMgr = new FileManager();
			// This local variable shadows the field; the field is only replaced through SetModel
			// once loading succeeded.
			IModel model = fileMgr.GetModel( file );
			if( null == model )
				return false;
			
			// Loaded models also pass through InitLayers before SetModel.
			model.InitLayers();
			SetModel( model );
			return true;
		}

		public IPageFormat CreatePageFormat()
		{
			return new PageFormat();
		}

		public IModelToolBox GetModelTools()
		{
			return modelTools;
		}

		public IShapeToolBox GetShapeTools()
		{
			return shapeTools;
		}

		public IAppTextRes GetAppTextRessources()
		{
			if( null != model )
			{
				return model.GetAppTextRessources();
			}
			return null;
		}

		#endregion <<< Access >>>

		#region <<< Event Handling >>>
		public void RegisterEventHandler( ModelChange handler )
		{
			modelChangedEvent.RegisterEventHandler( handler );
		}

		public void FireModelChangedEvent( IEventArguments eventArgs )
		{
			if( null != modelChangedEvent )
			{
				modelChangedEvent.FireEvent( eventArgs );
			}
		}

		// consume events
		private void OnModelObjectChanged( object args )
		{
			// No null check is needed, because this handler is registered only while a model is
			// set and is removed in ClearModel.
			EventArguments eventArgs = (EventArguments)args;
			FireModelChangedEvent( eventArgs );
			model.IsDirty = true;
		}

		private void OnLayerManagerChanged() 
		{
			if( null != model )
			{
				FireModelChangedEvent( null );
				model.IsDirty = true;
			}
		}

		private void OnShapeChanged() 
		{
			if( null != model )
			{
				model.IsDirty = true;
			}
		}
		#endregion <<< Event Handling >>>
	}
}
