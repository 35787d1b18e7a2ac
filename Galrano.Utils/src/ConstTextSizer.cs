/*
 * Resizes constant text boxes in one of two ways: to the rectangle ShapeToolBox computes from a
 * drag, or by adding dx and dy to the width and height. Afterwards any side below minSize is
 * raised to minSize.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class ConstTextSizer : ShapeSizer, ISizer
  {
    public ConstTextSizer()
    {
    }

    private void CheckDimensions(ConstText shape)
    {
      if (shape.Width < minSize)
      {
        shape.Width = minSize;
      }
      if (shape.Height < minSize)
      {
        shape.Height = minSize;
      }
    }

    private void Resize(IShape shape, Rectangle newRect)
    {
      ConstText constText = (ConstText)shape;
      // The new rectangle's top-left corner becomes the shape's source point.
      constText.SrcPoint = new Point(newRect.Left, newRect.Top);
      constText.Width    = newRect.Width;
      constText.Height   = newRect.Height;

      CheckDimensions(constText);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      ConstText constText = (ConstText)shape;
      if (constText != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(constText.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(constText, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      ConstText constText = (ConstText)shape;
      if (constText != null)
      {
        constText.Width  += dx;
        constText.Height += dy ;

        // Example: a 10x3 box with dx=-9 and dy=-2 becomes 1x1, and is then raised to 2x2.
        CheckDimensions(constText);
      }
    }
  }
}
