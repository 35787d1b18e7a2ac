/*
 * Moves a decoration line by offsetting a copy of its SrcPoint by dx and dy and storing it back.
 */
using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
  public class DecoLineMover : IMover
	{
		public DecoLineMover() {}
		
		public void Move(IShape shape, int dx, int dy)
		{
			DecoLine decoLine = (DecoLine)shape;
			Point p = decoLine.SrcPoint;
			p.Offset(dx, dy);
			decoLine.SrcPoint = p;
		}
	}
}
