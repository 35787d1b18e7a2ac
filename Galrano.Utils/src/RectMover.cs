/*
 * Moves a rectangle by offsetting a copy of its SrcPoint by dx and dy and storing it back.
 */
using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
  public class RectMover : IMover
	{
		public RectMover() {}

		public void Move(IShape shape, int dx, int dy)
		{
			Rect rect = (Rect)shape;
			Point p = rect.SrcPoint;
			p.Offset(dx, dy);
			rect.SrcPoint = p;
		}
	}
}
