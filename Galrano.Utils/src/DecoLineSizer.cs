/*
 * Resizes decoration lines. A drag rectangle's width sets the line length and its height sets the
 * line width, while a plain step changes only the length, by dx. Afterwards both values are raised
 * to at least minSize.
 */
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class DecoLineSizer : ShapeSizer, ISizer
  {
    public DecoLineSizer()
    {
    }

    private void CheckDimensions(DecoLine shape)
    {
      if (shape.Length < minSize)
      {
        shape.Length = minSize;
      }
      if (shape.LineWidth < minSize)
      {
        shape.LineWidth = minSize;
      }
    }

    private void Resize(IShape shape, Rectangle newRect)
    {
      DecoLine decoLine = (DecoLine)shape;
      decoLine.SrcPoint = new Point(newRect.Left, newRect.Top);
      // Non-positive sizes become 1 here and then 2 in CheckDimensions. Example: a rectangle width
      // of -5 gives a length of 2.
      decoLine.Length   = newRect.Width  > 0 ? newRect.Width  : 1;
      decoLine.LineWidth  = newRect.Height > 0 ? newRect.Height : 1;

      CheckDimensions(decoLine);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      DecoLine decoLine = (DecoLine)shape;
      if (decoLine != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(decoLine.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(decoLine, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      DecoLine decoLine = (DecoLine)shape;
      if (decoLine != null)
      {
        // dy is ignored; only the length changes.
        decoLine.Length += dx;

        CheckDimensions(decoLine);
      }
    }
  }
}
