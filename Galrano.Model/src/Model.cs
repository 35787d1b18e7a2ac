/*
 * Holds the document state: the top business unit, the layer manager, the text table, free-form
 * settings and a counter that hands out object keys. These five entries are serialized by hand.
 * The deserialization constructor reads each entry in its own try block, so a file that lacks one
 * entry only resets that entry to a default and logs a warning. The dirty flag is not written and
 * starts false after loading.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.Model
{
	[ Serializable ]
	public class Model : IModel, ISerializable
	{
		private	IBusinessUnit unit;
		private ILayerManager layerMgr = null;
		private IAppTextRes appTextRes = null;
		
		private int keyIndex = 0;
		
		private bool isDirty = false;
		public bool IsDirty
		{
			get { return isDirty; }
			set { isDirty = value; }
		}

		public Model()
		{
			// Relies on the model manager singleton for the tool box; the text table stays null
			// until SetAppTextRessources is called.
			unit = ModelManager.Instance().GetModelTools().CreateBusinessUnit();
			layerMgr = new LayerManager();
		}

		public void InitLayers()
		{
			// Adds seven layers in this order; only layer_10, added last, is marked active.
			layerMgr.AddLayer(new Layer("layer_1"));
			layerMgr.AddLayer(new Layer("layer_2"));
			layerMgr.AddLayer(new Layer("layer_3"));
			layerMgr.AddLayer(new Layer("layer_4"));
			layerMgr.AddLayer(new Layer("layer_5"));
			layerMgr.AddLayer(new Layer("layer_6"));

			ILayer selectionLayer = new Layer("layer_10");
			selectionLayer.IsActive = true;
			layerMgr.AddLayer(selectionLayer);
		}

		private Hashtable modelSettings = new Hashtable();

		public ILayerManager GetLayerManager()
		{
			return layerMgr;
		}

		public IBusinessUnit GetBusinessUnit()
		{
			return unit;
		}

		public int CreateKey()
		{
			// Post-increment, so the first call returns 0 and the next returns 1; keyIndex is
			// saved, so numbering continues after a reload.
			return keyIndex++;
		}

		public IAppTextRes GetAppTextRessources()
		{
			return appTextRes;
		}

		public void SetAppTextRessources( IAppTextRes appTextRes )
		{
			this.appTextRes = appTextRes;
		}

		public void SetModelSetting( string key, object value )
		{
			// A repeated key overwrites the old value instead of failing as Hashtable.Add would.
			if( modelSettings.ContainsKey( key ) )
			{
				modelSettings[ key ] = value;
			}
			else
			{
				modelSettings.Add( key, value );
			}
		}

		public object GetModelSetting( string key )
		{
			// A missing key and a stored null both give an empty string, never null.
			if( modelSettings.ContainsKey( key ) )
			{
				if( null != modelSettings[ key ] ) { return modelSettings[ key ]; }
			}
			return "";
		}

		public ArrayList GetAllObjects()
		{
			return unit.GetAllObjects();
		}

		// Serialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("modelSettings", modelSettings );
			info.AddValue("layerMgr", layerMgr );
			info.AddValue("appTextRes", appTextRes );
			info.AddValue("unit", unit );
			info.AddValue("keyIndex", keyIndex );
		}

		// Deserialization
		private Model(SerializationInfo info, StreamingContext context)
		{
			try
			{
				modelSettings = info.GetValue( "modelSettings", typeof( Hashtable ) ) as Hashtable;
			}
			catch
			{
				modelSettings = new Hashtable();
				Logger.Instance().Log( Logger.Severity.Warning, String.Format( "Model: modelSettings not found, initialising with empty table" ) );
			}

			try
			{
				layerMgr = info.GetValue( "layerMgr", typeof( ILayerManager ) ) as ILayerManager;
			}
			catch
			{
				layerMgr = new LayerManager();
				Logger.Instance().Log( Logger.Severity.Warning, String.Format( "Model: layerMgr not found, initialising with empty LayerManager" ) );
			}

			try
			{
				appTextRes = info.GetValue( "appTextRes", typeof( IAppTextRes ) ) as IAppTextRes;
			}
			catch
			{
				// When the entry is missing, the shared singleton table is used rather than a
				// fresh empty one.
				appTextRes = AppTextRes.Instance();
				Logger.Instance().Log( Logger.Severity.Warning, String.Format( "appTextRes not found, initialising with new AppTextRes" ) );
			}

			try
			{
				unit = info.GetValue( "unit", typeof( IBusinessUnit ) ) as IBusinessUnit;
			}
			catch
			{
				unit = new BusinessUnit("", "", null);
				Logger.Instance().Log( Logger.Severity.Warning, String.Format( "Model: unit not found, initialising with new empty BusinessUnit" ) );
			}

			try
			{
				keyIndex = info.GetInt32("keyIndex");
			}
			catch
			{
				// Falling back to 0 restarts key numbering from 0 for the loaded model.
				keyIndex = 0;
				Logger.Instance().Log( Logger.Severity.Warning, String.Format( "Model: keyIndex not found, initialising with 0" ) );
			}
		}
	}
}
