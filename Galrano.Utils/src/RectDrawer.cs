/*
 * Draws a rectangle shape in pixels, rotated by its angle about the box's source point. When bFill
 * is set, the back colour fill is drawn first, and then the outline with the pen from GetPen.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils
{
	public class RectDrawer : ShapeDrawer, IDrawer
	{
		public RectDrawer() {}

		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			Rect rect = (Rect)shape;

			Rectangle boundRect = shape.GetBoundingRectNotRotated();
			boundRect = drawTools.ConvertToPixelRect(boundRect);
      
			GraphicsContainer graCon = RotateShape(g, rect.Angle, DrawingTools.GetSrcPoint(boundRect));
			if (bFill)
			{
				Brush brush = new SolidBrush(shape.GetBackColor());
				g.FillRectangle(brush, boundRect);
				brush.Dispose();
			}

			g.DrawRectangle(GetPen(shape, color), boundRect);

      g.EndContainer(graCon);
		}
	}
}
