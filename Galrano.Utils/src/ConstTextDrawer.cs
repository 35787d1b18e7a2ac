using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils
{
	public class ConstTextDrawer : ShapeDrawer, IDrawer
	{
		public ConstTextDrawer() {}

		/// <summary>
		/// Text is laid out in the unrotated rectangle inside a rotated container, so alignment
		/// follows the shape's own axes.
		/// </summary>
		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			ConstText textField = (ConstText)shape;

			Rectangle boundRect = textField.GetBoundingRectNotRotated();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

			GraphicsContainer graCon = RotateShape(g, textField.Angle, DrawingTools.GetSrcPoint(boundRect));
			
			RectangleF r = boundRect;

			Font ft = textField.GetFont();
			// Without a font nothing is drawn; the container opened above is left open in this
			// case.
			if (null == ft) return;

			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = textField.FontMgr.FontAlignHor;
			strFormat.LineAlignment = textField.FontMgr.FontAlignVer;

			Brush brush = new SolidBrush(textField.FontMgr.FontColor);

			g.DrawString(textField.Text, ft, brush, r, strFormat);
      g.EndContainer(graCon);
			
			brush.Dispose();
			strFormat.Dispose();
			// The font from GetFont is disposed here after drawing.
			ft.Dispose();
		}
	}
}
