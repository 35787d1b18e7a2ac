/*
 * Resizes formulars in one of two ways: to the rectangle ShapeToolBox computes from a drag, or by
 * adding dx and dy to the width and height. Any side that ends below minSize is raised to minSize.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class FormularSizer : ShapeSizer, ISizer
  {
    public FormularSizer()
    {
    }

    private void CheckDimensions(Formular shape)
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
      Formular formular = (Formular)shape;
      // The new rectangle's top-left corner becomes the source point.
      formular.SrcPoint = new Point(newRect.Left, newRect.Top);
      formular.Width    = newRect.Width;
      formular.Height   = newRect.Height;

      CheckDimensions(formular);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      Formular formular = (Formular)shape;
      if (formular != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(formular.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(formular, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      Formular formular = (Formular)shape;
      if (formular != null)
      {
        // Example: a 50x40 formular with dx=-49 and dy=-10 becomes 1x30, and then 2x30.
        formular.Width  += dx;
        formular.Height += dy ;

        CheckDimensions(formular);
      }
    }
  }
}
