/*
 * Describes a printed page: its paper name, width and height, margins, two rectangles and an
 * orientation flag, with copying and ISerializable support. SetLandscape keeps width and height in
 * line with the flag by swapping them when needed. The size setters and SetPageSize leave
 * orientation unchecked.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for PageFormat.
	/// </summary>
	[Serializable]
	public class PageFormat: IPageFormat, ISerializable
	{
		private string paperName;
		private int pageWidth;
        private int pageHeight;
        private IPageBorder pageBorder;
        private Rectangle rect;
        private Rectangle clRect;
		private bool bLandscape;

		/// <summary>
		/// A4 portrait (tenths of a millimetre, as MyPageSetup sets it) without margins.
		/// </summary>
		public PageFormat()
		{
			paperName = "A4";
			pageWidth = 2100;
			pageHeight = 2970;
			pageBorder = new PageBorder(0, 0, 0, 0);
		}

		public string PaperName
		{
			get
			{
				return paperName;
			}
			set
			{
				paperName = value;
			}
		}

		public int PageWidth
		{
			set
			{
				pageWidth = value;
			}
			get
			{
				return pageWidth;
			}
		}

		public int PageHeight
		{
			set
			{
				pageHeight = value;
			}
			get
			{
				return pageHeight;
			}
		}

		public IPageBorder PageBorder
		{
			set
			{
				pageBorder = value;
			}
			get
			{
				return pageBorder;
			}
		}

		public Rectangle Rect
		{
			set
			{
				rect = value;
			}
			get
			{
				return rect;
			}
		}

		public Rectangle ClRect
		{
			set
			{
				clRect = value;
			}
			get
			{
				return clRect;
			}
		}

		public bool IsLandscape()
		{
			return bLandscape;
		}

		public void SetLandscape(bool bLandscape)
		{
			this.bLandscape = bLandscape;
			InitOrientation();
		}

		/// <summary>
		/// Swaps width and height so that landscape has width ≥ height and portrait has height ≥
		/// width. For example, landscape with 2100 × 2970 becomes 2970 × 2100. Equal sides are left
		/// as they are.
		/// </summary>
		public void InitOrientation()
		{
			if(bLandscape == true)
			{
				// pageWidth und pageHeight tauschen wenn falsche ausrichtung
				if(this.PageHeight > this.PageWidth)
				{
					int intTmp = this.PageWidth;
					PageWidth = PageHeight;
					PageHeight = intTmp;
				}
			}
			else
			{
				// pageWidth und pageHeight tauschen wenn falsche ausrichtung
				if(this.PageWidth > this.PageHeight)
				{
					int intTmp = this.PageWidth;
					PageWidth = PageHeight;
					PageHeight = intTmp;
				}
			}
		}

		public Size GetPageSize()
		{
			return new Size(pageWidth, pageHeight);
		}

		public void SetPageSize(Size size)
		{
			pageWidth = size.Width;
			pageHeight = size.Height;
		}

		/// <summary>
		/// Copies the sizes before calling SetLandscape, so the orientation check runs on the
		/// copied values rather than on the A4 defaults. The border is rebuilt as a new PageBorder,
		/// so the clone's margins can change without touching this one.
		/// </summary>
		public IPageFormat Clone()
		{
			IPageFormat clone = new PageFormat();
		    clone.Rect = this.Rect;
            clone.ClRect = ClRect;
            clone.PageHeight = PageHeight;
            clone.PageWidth = PageWidth;
            clone.PageBorder = new PageBorder(PageBorder.Left, PageBorder.Right, PageBorder.Top, PageBorder.Bottom);
            clone.PaperName = PaperName;
            clone.SetLandscape(IsLandscape());
			return clone;
		}

		#region Serialization

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("paperName", paperName);
			info.AddValue("pageWidth", pageWidth);
			info.AddValue("pageHeight", pageHeight);
			info.AddValue("pageBorder", pageBorder);
			info.AddValue("rect", rect);
			info.AddValue("clRect", clRect);
			info.AddValue("bLandscape", bLandscape);
		}

		/// <summary>
		/// deserialisation
		/// </summary>
		public PageFormat(SerializationInfo info, StreamingContext context)
		{
			// Unlike PageBorder, every key is required here: a missing one makes the
			// SerializationInfo getter throw, so the whole object fails to load.
			paperName = info.GetString("paperName");
			pageWidth = info.GetInt32("pageWidth");
			pageHeight = info.GetInt32("pageHeight");
			// The border is fetched as object and then cast, so any stored type that implements
			// IPageBorder is accepted.
			pageBorder = (IPageBorder)info.GetValue("pageBorder", typeof(object));
			rect = (Rectangle)info.GetValue("rect", typeof(Rectangle));
			clRect = (Rectangle)info.GetValue("clRect", typeof(Rectangle));
			bLandscape = info.GetBoolean("bLandscape");
		}
		#endregion
	}
}
