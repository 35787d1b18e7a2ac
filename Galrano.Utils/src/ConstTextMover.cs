using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
  public class ConstTextMover : IMover
	{
		public ConstTextMover() {}

		/// <summary>
		/// Writes the offset copy back because Point is a value type.
		/// </summary>
		public void Move(IShape shape, int dx, int dy)
		{
			ConstText textField = (ConstText)shape;
			Point p = textField.SrcPoint;
			p.Offset(dx, dy);
			textField.SrcPoint = p;
		}
	}
}
