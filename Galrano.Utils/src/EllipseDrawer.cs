/*
 * Draws an ellipse from its unrotated bounding rectangle, converted to pixels and turned by the
 * shape's angle around that rectangle's source point. The fill in the back color is optional.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils
{
	public class EllipseDrawer : ShapeDrawer, IDrawer
	{
		public EllipseDrawer() {}

		/// <summary>
		/// Fill is drawn before the outline so the outline stays visible on top.
		/// </summary>
		public override void Draw(IShape shape, System.Drawing.Graphics g, Color color, bool bFill)
		{
			Ellipse ellipse = (Ellipse)shape;
		
			Rectangle boundRect = ellipse.GetBoundingRectNotRotated();

			boundRect = drawTools.ConvertToPixelRect(boundRect);

			GraphicsContainer graCon = RotateShape(g, ellipse.Angle, DrawingTools.GetSrcPoint(boundRect));

			if (bFill)
			{
				Brush brush = new SolidBrush(shape.GetBackColor());
				g.FillEllipse(brush, boundRect);
				brush.Dispose();
			}

			g.DrawEllipse(GetPen(shape, color), boundRect);

      // Ending the container restores the graphics state from before the rotation, so later shapes
      // are not drawn rotated.
      g.EndContainer(graCon);
		}
	}
}
