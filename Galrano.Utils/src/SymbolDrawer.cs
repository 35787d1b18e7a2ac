/*
 * Draws a symbol's image stretched to its pixel box, rotated by its angle about the box's source
 * point. A symbol without an image draws nothing.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils
{
	public class SymbolDrawer : ShapeDrawer, IDrawer
	{
		public SymbolDrawer() {}

		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			Symbol symbol = (Symbol)shape;
      if (null != symbol.Img)
			{
				Rectangle boundRect = shape.GetBoundingRectNotRotated();
				boundRect = drawTools.ConvertToPixelRect(boundRect);

        GraphicsContainer graCon = RotateShape(g, symbol.Angle, DrawingTools.GetSrcPoint(boundRect));

  			g.DrawImage(symbol.Img, boundRect);

        g.EndContainer(graCon);
			}
		}
	}
}
