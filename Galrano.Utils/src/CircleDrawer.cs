/*
 * Draws a circle shape as the ellipse inscribed in the square around its centre, optionally filled
 * with the shape's background colour before the base class pen strokes the outline.
 */
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Draw a Circle
	/// </summary>
	public class CircleDrawer : ShapeDrawer, IDrawer
	{
		public CircleDrawer()
		{
		}

        #region IDrawer Members
		/// <summary>
		/// See <see cref="IDrawer.Draw">Interface.IDrawer.Draw</see>
		/// for more information.
		/// </summary>
		public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			Circle circle = (Circle) shape;

			// Centre (50,40) with radius 10 gives x 40, y 30 and a 20 by 20 square, which is
			// converted to pixels next.
			Rectangle rect = new Rectangle(circle.SrcPoint.X - circle.Radius, circle.SrcPoint.Y - circle.Radius, circle.Radius * 2, circle.Radius * 2);
			rect = drawTools.ConvertToPixelRect(rect);
			
			if (bFill)
			{
				Brush brush = new SolidBrush(shape.GetBackColor());
				g.FillEllipse(brush, rect);
				brush.Dispose();
			}
			g.DrawEllipse(GetPen(shape, color), rect);
		}
        #endregion
	}
}
