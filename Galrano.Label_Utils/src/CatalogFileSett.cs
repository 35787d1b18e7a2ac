using System;
using System.Runtime.Serialization;

using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.Label_Utils
{
	/// <summary>
	/// Represents a Catalog-file, which should be displayed on Parameter-tab,
	/// in the CatalogCBox
	/// </summary>
	[Serializable]
	internal class CatalogFileSett : ISerializable
	{
		/// <summary>
		/// Used as the key in the catalog table of LabelSettings, so its spelling there decides
		/// duplicates.
		/// </summary>
		private string fileName;
		private bool visible;


		public CatalogFileSett(string fileName, bool visible)
		{
			this.fileName = fileName;
			this.visible = visible;
		}

		/// <summary>
		/// returns the file name
		/// </summary>
		/// <returns></returns>
		public string GetFileName()
		{
			return fileName;
		}

		public bool IsVisible()
		{
			return visible;
		}

		/// <summary>
		/// Implementation of the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These key names must match the ones read back in the deserializing constructor.
			info.AddValue("fileName", fileName);
			info.AddValue("visible", visible);
		}
		
		/// <summary>
		/// Implementation of the Constructor-Method required by the ISerializeable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CatalogFileSett(SerializationInfo info, StreamingContext context)
		{
			// Each field is read on its own so a settings file missing one value still loads the
			// rest.
			try
			{
				fileName = info.GetString("fileName");
			}
			catch
			{
				fileName = "";
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("CatalogFileSett: fileName not found, initialising with empty string"));
			}			

			try
			{
				visible = info.GetBoolean("visible");
			}
			catch
			{
				// A missing flag defaults to shown, so older entries stay visible in the catalog
				// box.
				visible = true;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("CatalogFileSett: visible not found, initialising with true"));
			}

		}
	}
}
