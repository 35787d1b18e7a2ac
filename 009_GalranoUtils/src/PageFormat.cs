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

		public IPageFormat Clone()
		{
			IPageFormat clone = new PageFormat();
		    clone.Rect = this.Rect;
            clone.ClRect = ClRect;
            clone.PageHeight = PageHeight;
            clone.PageWidth = PageWidth;
            clone.PageBorder = this.PageBorder;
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
		#endregion
	}
}
