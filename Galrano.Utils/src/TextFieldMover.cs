/*
 * Moves a text field by reading its source point, offsetting it by dx and dy and assigning it
 * back, since Point is a value type.
 */
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	public class TextFieldMover : IMover
	{
		public TextFieldMover() 
		{
		}

        public void Move(IShape shape, int dx, int dy)
        {
            TextField textField = (TextField)shape;
            Point srcPoint = textField.SrcPoint;
            srcPoint.Offset(dx, dy);
            textField.SrcPoint = srcPoint;
        }
    }
}
