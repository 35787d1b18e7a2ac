/*
 * Draws a constant text shape. Its unrotated bounding box is converted to pixels and the graphics
 * is rotated about the box's source point. The text is then laid out inside the box with the
 * alignment and colour held by the shape's FontMgr.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils
{
	public class ConstTextDrawer : ShapeDrawer, IDrawer
	{
		public ConstTextDrawer() {}

		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			ConstText constText = (ConstText)shape;

			Rectangle boundRect = constText.GetBoundingRectNotRotated();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

			GraphicsContainer graCon = RotateShape(g, constText.Angle, DrawingTools.GetSrcPoint(boundRect));
			
			RectangleF r = boundRect;

			Font ft = constText.GetFont();
			// When the shape has no font, nothing is drawn.
			if (null == ft) return;

			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = constText.FontMgr.FontAlignHor;
			strFormat.LineAlignment = constText.FontMgr.FontAlignVer;

			Brush brush = new SolidBrush(constText.FontMgr.FontColor);

			g.DrawString(constText.Text, ft, brush, r, strFormat);
      // Restores the transform that RotateShape saved.
      g.EndContainer(graCon);
			
			brush.Dispose();
			strFormat.Dispose();
			ft.Dispose();
		}
	}
}
