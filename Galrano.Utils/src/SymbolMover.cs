/*
 * Moves a symbol by offsetting a copy of its SrcPoint by dx and dy and storing it back.
 */
using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
  public class SymbolMover : IMover
	{
		public SymbolMover() {}

		public void Move(IShape shape, int dx, int dy)
		{
			Symbol symbol = (Symbol)shape;
			Point p = symbol.SrcPoint;
			p.Offset(dx, dy);
			symbol.SrcPoint = p;
		}
	}
}
