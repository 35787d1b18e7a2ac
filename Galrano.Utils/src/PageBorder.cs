/*
 * Holds four integer page margins and serializes them under the keys "left", "right", "top" and
 * "bottom". PageFormat keeps one as its border and copies it field by field when it is cloned.
 */
using System;
using System.Runtime.Serialization;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for PageBorder.
	/// </summary>
	[Serializable]
	public class PageBorder: IPageBorder, ISerializable
	{
		private int left;
        private int right;
        private int top;
        private int bottom;
		
		public int Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		public int Right
		{
			get
			{
				return right;
			}
			set
			{
				right = value;
			}
		}

		public int Top
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		public int Bottom
		{
			get
			{
				return bottom;
			}
			set
			{
				bottom = value;
			}
		}


		/// <summary>
		/// Stores the margins as given with no range check, so negative values are kept.
		/// </summary>
		public PageBorder(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("left", left);
			info.AddValue("right", right);
			info.AddValue("top", top);
			info.AddValue("bottom", bottom);
		}

		/// <summary>
		/// Reads each key in its own try block, so a stream missing one margin still loads. That
		/// margin becomes 0 and a warning is logged, while the others keep their stored values. The
		/// key names must stay equal to those written by GetObjectData.
		/// </summary>
		public PageBorder(SerializationInfo info, StreamingContext context)
		{
			// left
			try
			{
				left = info.GetInt32("left");
			}
			catch
			{
				left = 0;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("PageBorder: left not found, initialising with 0"));
			}

			// right
			try
			{
				right = info.GetInt32("right");
			}
			catch
			{
				right = 0;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("PageBorder: right not found, initialising with 0"));
			}
			
			// top
			try
			{
				top = info.GetInt32("top");
			}
			catch
			{
				top = 0;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("PageBorder: top not found, initialising with 0"));
			}
			
			// bottom
			try
			{
				bottom = info.GetInt32("bottom");
			}
			catch
			{
				bottom = 0;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("PageBorder: bottom not found, initialising with 0"));
			}
		}
	}
}
