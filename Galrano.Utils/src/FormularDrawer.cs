/*
 * Draws a formular as a rectangle, rotated by its angle about the box's source point. The
 * rectangle is filled with the shape's back colour when bFill is set, and outlined unless the
 * drawer was built with bDrawFrame false. The pen colour is the color argument, and its width is
 * penWidthMM converted to pixels.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
	public class FormularDrawer : ShapeDrawer, IDrawer
	{
		private bool bDrawFrame = true;

		public FormularDrawer(bool bDrawFrame)
		{
			this.bDrawFrame = bDrawFrame;
		}

    public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			Formular formular = (Formular)shape;

			int penWidth = drawTools.GetPixelX(penWidthMM);
			Pen pen = new Pen(color, penWidth);

			Rectangle boundRect = shape.GetBoundingRectNotRotated();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

			GraphicsContainer graCon = RotateShape(g, formular.Angle, DrawingTools.GetSrcPoint(boundRect));

			// Filled before the frame is drawn, so the frame stays on top of the fill.
			if (bFill)
			{
				Brush brush = new SolidBrush(shape.GetBackColor());
				g.FillRectangle(brush, boundRect);
				brush.Dispose();
			}

			if (bDrawFrame)
			{
				g.DrawRectangle(pen, boundRect);
			}

      g.EndContainer(graCon);

			pen.Dispose();
		}
	}
}
