/*
 * Moves an ellipse by offsetting a copy of its SrcPoint by dx and dy and assigning it back.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;
using System.Drawing;

namespace Galrano.Utils
{
  public class EllipseMover : IMover
	{
		public EllipseMover() {}

		public void Move(IShape shape, int dx, int dy)
		{
			Ellipse ellipse = (Ellipse)shape;
			Point p = ellipse.SrcPoint;
			p.Offset(dx, dy);
			ellipse.SrcPoint = p;
		}
	}
}
