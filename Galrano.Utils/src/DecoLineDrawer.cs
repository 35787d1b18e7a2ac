/*
 * Draws a decoration line as one horizontal stroke along the top edge of its pixel box, from X to
 * X+Width. The stroke is rotated by the line's angle about the box's source point, using the pen
 * from GetPen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
	public class DecoLineDrawer : ShapeDrawer, IDrawer
	{
		public DecoLineDrawer()
		{
		}

		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			DecoLine decoLine = (DecoLine)shape;

			Rectangle boundRect = decoLine.GetBoundingRectNotRotated();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

		  GraphicsContainer graCon = RotateShape(g, decoLine.Angle, DrawingTools.GetSrcPoint(boundRect));

		  g.DrawLine(GetPen(shape, color), boundRect.X, boundRect.Y, boundRect.X + boundRect.Width, boundRect.Y);

			g.EndContainer(graCon);
		}

	}
}
