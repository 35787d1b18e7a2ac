/*
 * Moves a formular by offsetting a copy of its SrcPoint by dx and dy and storing it back.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class FormularMover : IMover
	{
		public FormularMover() {}

		public void Move(IShape shape, int dx, int dy)
		{
			Formular formular = (Formular)shape;
			Point p = formular.SrcPoint;
			p.Offset(dx, dy);
			formular.SrcPoint = p;
		}
	}
}
