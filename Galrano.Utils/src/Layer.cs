using System;
using Galrano.Interfaces;
using System.Runtime.Serialization;

namespace Galrano.Utils
{
	/// <summary>
	/// represents one layer in TcLayerManager
	/// </summary>
	[Serializable]
	public class Layer : ILayer, ISerializable
	{
		#region declarations
		private string id;
		/// <summary>
		/// New layers start inactive, but a deserialised layer missing this value becomes active.
		/// </summary>
		private bool isActive = false;
		#endregion

		#region constructors
		/// <summary>
		/// constructor 
		/// </summary>
		public Layer(string id)
		{
			this.id = id;
		}
		#endregion
		
		#region properties
		/// <summary>
		/// the id property of a layer
		/// </summary>
		public string Id 
		{
			get { return id; }
		}
	
		/// <summary>
		/// the active property of a layer
		/// </summary>
		public bool IsActive
		{
			get { return isActive; }
			set { isActive = value; }
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// serialisation 
		/// </summary>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			info.AddValue("id", id);
			info.AddValue("isActive", isActive);
		}

		/// <summary>
		/// deserialisation and error handling
		/// </summary>
		public Layer(SerializationInfo info, StreamingContext context)
		{
			try
			{
				id = info.GetString("id");
			}
			catch
			{
				// A missing id becomes the empty string, and several such layers would then share
				// one id.
				id = "";
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("Layer: id not found, initialising with empty id"));
			}
			
			try
			{
				isActive = info.GetBoolean("isActive");
			}
			catch
			{
				// Falls back to true, which differs from the false used for new layers.
				isActive = true;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("Layer: isActive not found, initialising with true"));
			}
		}
		#endregion
	}
}
