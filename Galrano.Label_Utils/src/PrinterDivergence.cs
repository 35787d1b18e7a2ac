using System;
using System.Runtime.Serialization;

using Galrano.Utils;

namespace Galrano.Label_Utils
{
	/// <summary>
	/// Represents the printer-device divergencies
	/// </summary>
	[Serializable]
	public class PrinterDivergence : ISerializable
	{
		/// <summary>
		/// Offsets default to zero, meaning no correction applied to printing.
		/// </summary>
		private float divLeft = 0.0f;
		private float divTop = 0.0f;

		/// <summary>
		/// C'tor
		/// </summary>
		public PrinterDivergence()
		{
		}
		/// <summary>
		/// Left-div-bound
		/// </summary>
		public float DivLeft
		{
			get
			{
				return divLeft;
			}
			set
			{
				divLeft = value;
			}
		}

		/// <summary>
		/// Top-div-bound
		/// </summary>
		public float DivTop
		{
			get
			{
				return divTop;
			}
			set
			{
				divTop = value;
			}
		}

		/// <summary>
		/// Implementation of the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These key names must match the ones read back in the deserializing constructor.
			info.AddValue("divLeft", divLeft);
			info.AddValue("divTop", divTop);
		}
		
		/// <summary>
		/// Implementation of the Constructor-Method required by the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public PrinterDivergence(SerializationInfo info, StreamingContext context)
		{
			
			try
			{
				// The value is fetched as float and unboxed; a missing key throws, so the fallback
				// to zero applies.
				divLeft = (float)info.GetValue("divLeft", typeof(float));
			}
			catch
			{
				divLeft = 0.0f;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("PrinterDivergence: divLeft not found, initialising with 0"));
			}

			try
			{
				divTop = (float)info.GetValue("divTop", typeof(float));
			}
			catch
			{
				divTop = 0.0f;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("PrinterDivergence: divTop not found, initialising with 0"));
			}
		}
	}
}
