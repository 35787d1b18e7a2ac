/*
 * Resizes text fields, either to a rectangle computed from a dragged handle and base point or by
 * adding deltas to width and height. Both paths then raise any width or height below minSize up to
 * minSize, keeping the field from collapsing.
 */
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	public class TextFieldSizer : ShapeSizer, ISizer
	{
		public TextFieldSizer()
		{
		}

        /// <summary>
        /// Check the minimum shape size
        /// </summary>
        private void CheckDimensions(TextField shape)
        {
            // Each dimension is clamped on its own; with minSize 5, width 2 becomes 5 while a
            // height of 40 is kept.
            if (shape.Width < minSize)
                shape.Width = minSize;

            if (shape.Height < minSize)
                shape.Height = minSize;
        }

		/// <summary>
		/// Resize the shape to the selected rectangle
		/// </summary>
		private void Resize(IShape shape, Rectangle newRect)
		{
			TextField textField = (TextField) shape;
			textField.SrcPoint = new Point(newRect.Left, newRect.Top);
			textField.Width = newRect.Width;
			textField.Height = newRect.Height;
			CheckDimensions(textField);
		}

        /// <summary>
        /// Resize the shape
        /// </summary>
        public void Resize(IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
        {
            TextField textField = (TextField)shape;
            // A null shape casts to null and returns here; a shape of another type throws at the
            // cast instead.
            if (null == textField)
                return;

            Rectangle resizeRect = ShapeToolBox.GetResizeRectangle(textField.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
            Resize(textField, resizeRect);
        }

        /// <summary>
        /// Resize the shape
        /// </summary>
        public void Resize(IShape shape, int dx, int dy)
        {
            TextField textField = (TextField)shape;
            if (null == textField)
                return;

            // Deltas may be negative: width 20 with dx -30 gives -10, which CheckDimensions then
            // raises to minSize.
            textField.Width += dx;
            textField.Height += dy;
            CheckDimensions(textField);
        }
    }
}
