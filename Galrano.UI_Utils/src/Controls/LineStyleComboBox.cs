/*
 * Combo box that draws each item as a black sample line whose thickness and dash pattern come from
 * its LineStyleItem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Galrano.GraphicTools;

namespace Galrano.UI_Utils.Controls
{
	public class LineStyleComboBox : System.Windows.Forms.ComboBox
	{
		private LineStyleItem item = null;
		private Pen pen = null;
		private Brush defBrush= null;
		private Brush selBrush= null;
		private DrawingTools drawTools = null;

		public LineStyleComboBox() : base()
		{						
			defBrush = new SolidBrush(Color.White);
			selBrush = new SolidBrush(Color.LightSteelBlue);	
			drawTools = DrawingTools.Instance();
		}

		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			// Index -1 means there is no item to draw.
			if (-1 == e.Index)
				return;
			
			// Any state with the Selected flag, such as Selected with Focus, gets the selection
			// background; every other state the default one.
			if (DrawItemState.Selected == (e.State & DrawItemState.Selected))
				e.Graphics.FillRectangle(selBrush,e.Bounds);
			else
				e.Graphics.FillRectangle(defBrush,e.Bounds);
			

			// Entries in Items must be LineStyleItem objects, or this cast throws.
			item = (LineStyleItem)Items[e.Index];
			
			// Width is converted by GetPixelY into the pen thickness.
			int h = drawTools.GetPixelY(item.GetWidth());
			pen = new Pen(Color.Black,h);
			
			pen.DashStyle = item.GetStyle();			

			// Centered vertically: bounds Y=40 and height 20 give y=50; the line runs from x=0
			// across the item width.
			int y = e.Bounds.Y+e.Bounds.Height/2;
			e.Graphics.DrawLine(pen,0,y,e.Bounds.Width,y);				
			pen.Dispose();
			base.OnDrawItem(e);
			
		}

	}

	/// <summary>
	/// Width and dash style pair, set only in the constructor.
	/// </summary>
	public class LineStyleItem
	{
		private int width = 0;
		private DashStyle style = DashStyle.Solid;
		public LineStyleItem(int width, DashStyle style)
		{
			this.width = width;
			this.style = style;
		}

		public int GetWidth()
		{
			return width;
		}

		public DashStyle GetStyle()
		{
			return style;
		}

	}
}
