using System;
using Galrano.Interfaces;
using System.Runtime.Serialization;

namespace Galrano.Utils
{
	/// <summary>
	/// ObjectToLayer class relates one object to one layer
	/// </summary>
	[Serializable]
	public class ObjectToLayer : ISerializable
	{
		# region declarations
		private object theObject;
		private ILayer layer;
		#endregion

		#region constructors
		/// <summary>
		/// constructor setting up one relation of a semantic textur and a layer
		/// </summary>
		public ObjectToLayer(ILayer layer, object theObject)
		{
			this.layer = layer;
			this.theObject = theObject;
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// takes the layer
		/// </summary>
		public ILayer GetLayer()
		{
			return layer;
		}

		/// <summary>
		/// sets the layer
		/// </summary>
		public void SetLayer(ILayer layer)
		{
			this.layer = layer;
		}
		
		/// <summary>
		/// takes the object
		/// </summary>
		public object GetObject()
		{
			return theObject;
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// serialisation 
		/// </summary>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("theObject", theObject);
			info.AddValue("layer", layer);
		}

		/// <summary>
		/// deserialisation and error handling
		/// </summary>
		public ObjectToLayer(SerializationInfo info, StreamingContext context)
		{
			try
			{
				theObject = info.GetValue("theObject", typeof(object));
			}
			catch
			{
				theObject = null;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("ObjectToLayer: theObject not found, initialising with null"));
			}
			try
			{
				layer = info.GetValue("layer", typeof(object))as ILayer;
			}
			catch
			{
				layer = new Layer("layer_1");
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("ObjectToLayer: layer not found, initialising with new Layer ( Cutting Edges )"));
			}
		}
		#endregion
	}
}
