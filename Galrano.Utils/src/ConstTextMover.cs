/*
 * Moves a constant text shape by offsetting a copy of its SrcPoint by dx and dy and storing it
 * back.
 */
using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
  public class ConstTextMover : IMover
	{
		public ConstTextMover() {}

		public void Move(IShape shape, int dx, int dy)
		{
			ConstText constText = (ConstText)shape;
			Point p = constText.SrcPoint;
			p.Offset(dx, dy);
			constText.SrcPoint = p;
		}
	}
}
