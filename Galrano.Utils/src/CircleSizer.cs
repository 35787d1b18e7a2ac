/*
 * Resizes circles by changing only their radius, either from a drag between two points or from a
 * plain dx/dy step, and then raises any radius below minSize to minSize. ShapeSizer only supplies
 * that shared lower bound to the sizers derived from it.
 */
using System;
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;
using BitFactory.Logging;

namespace Galrano.Utils
{
  public class ShapeSizer
  {
    /// <summary>
    /// Smallest radius, width, height or length a sizer leaves on a shape; smaller values are
    /// raised to it.
    /// </summary>
    protected const int  minSize   = 2;

    public ShapeSizer()
    {
    }
  }
  
  public class CircleSizer : ShapeSizer, ISizer
  {
    public CircleSizer()
    {
    }

    private void CheckDimensions(Circle shape)
    {
      if (shape.Radius < minSize)
      {
        shape.Radius = minSize;
      }
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      Circle circle = (Circle)shape;
      if (circle != null)
      {
        // A drag that has not left its base point changes nothing.
        if (basePoint.X != curPoint.X ||
            basePoint.Y != curPoint.Y)
        {
          Rectangle boundRect = circle.GetBoundingRect();

          int delta = 0;
          // The change comes from ShapeToolBox.GetDistanceExt for this drag and handle type and is
          // added to the radius as it is.
          delta = ShapeToolBox.GetDistanceExt(basePoint, curPoint, sizerType);
          
          circle.Radius += delta;

         CheckDimensions(circle);
        }
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      Circle circle = (Circle)shape;
      if (circle != null)
      {
        // Takes whichever of dx and dy has the larger magnitude, with ties going to dy, and halves
        // it by integer division. Example: dx=6, dy=-10 picks -10 and the radius drops by 5; dx=3,
        // dy=0 adds only 1.
        int delta = Math.Abs(dx) > Math.Abs(dy) ? dx : dy;

        circle.Radius += delta/2;

        CheckDimensions(circle);
      }
    }
  }
}
