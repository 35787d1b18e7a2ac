/*
 * Resizes rectangles in one of two ways: to the rectangle ShapeToolBox computes from a drag, or by
 * adding dx and dy to the width and height. Any side below minSize is then raised to minSize.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class RectSizer : ShapeSizer, ISizer
  {
    public RectSizer()
    {
    }

    private void CheckDimensions(Rect shape)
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
      Rect rect = (Rect)shape;
      // The new rectangle's top-left corner becomes the source point.
      rect.SrcPoint = new Point(newRect.Left, newRect.Top);
      rect.Width    = newRect.Width;
      rect.Height   = newRect.Height;
      CheckDimensions(rect);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      Rect rect = (Rect)shape;
      if (rect != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(rect.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(rect, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      Rect rect = (Rect)shape;
      if (rect != null)
      {
        // Example: a 20x10 rectangle with dx=5 and dy=-9 becomes 25x1, and then 25x2.
        rect.Width  += dx;
        rect.Height += dy ;
        CheckDimensions(rect);
      }
    }
  }
}
