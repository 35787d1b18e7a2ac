/*
 * Resizes ellipses in one of two ways: to the rectangle ShapeToolBox computes from a drag, or by
 * adding dx and dy to the width and height. Any side that ends below minSize is raised to minSize.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class EllipseSizer : ShapeSizer, ISizer
  {
    public EllipseSizer()
    {
    }

    private void CheckDimensions(Ellipse shape)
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
      Ellipse ellipse = (Ellipse)shape;
      // The source point comes from DrawingTools.GetSrcPoint of the new rectangle.
      ellipse.SrcPoint = DrawingTools.GetSrcPoint(newRect);
      ellipse.Width    = newRect.Width;
      ellipse.Height   = newRect.Height;
      CheckDimensions(ellipse);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      Ellipse ellipse = (Ellipse)shape;
      if (ellipse != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(ellipse.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(ellipse, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      Ellipse ellipse = (Ellipse)shape;
      if (ellipse != null)
      {
        // Example: a 30x20 ellipse with dx=-29 and dy=5 becomes 1x25, and CheckDimensions then
        // makes it 2x25.
        ellipse.Width  += dx;
        ellipse.Height += dy ;
        CheckDimensions(ellipse);
      }
    }
  }
}
