/*
 * Resizes symbol images while keeping the width-to-height ratio, factor, taken from the image's
 * physical dimensions. Whichever side changes more drives the resize, with ties going to height.
 * The other side is then recomputed from factor and rounded to the nearest integer. A side that
 * ends below minSize is raised to minSize, and its partner is recomputed.
 */
using System;
using System.Drawing;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
  public class SymbolSizer : ShapeSizer, ISizer
  {
    public SymbolSizer()
    {
    }

    private void CheckDimensions(Symbol shape, float factor)
    {
      if (shape.Width < minSize)
      {
        shape.Width  = minSize;
        // Example: with factor 2.0, a width of 1 becomes 2 and the height becomes (int)(1+0.5)=1.
        // The height check then raises the height to 2 and the width to 4.
        shape.Height = (int)((double)shape.Width / factor + 0.5);
      }
      if (shape.Height < minSize)
      {
        shape.Height = minSize;
        shape.Width  = (int)((double)shape.Height * factor + 0.5);
      }
    }

    private void Resize(IShape shape, Rectangle newRect)
    {
      Symbol symbol = (Symbol)shape;
      // The source point is taken from the new rectangle even when the final size differs from it.
      symbol.SrcPoint = new Point(newRect.Left, newRect.Top);
      float factor  = symbol.Img.PhysicalDimension.Width / symbol.Img.PhysicalDimension.Height;
      int deltaW = newRect.Width  - symbol.Width;
      int deltaH = newRect.Height - symbol.Height;
      // Example: a 100x50 symbol with factor 2 and a new rectangle of 120x55 gives deltaW 20 and
      // deltaH 5. Width wins, so the symbol becomes 120 wide and 60 high.
      if (Math.Abs(deltaW) > Math.Abs(deltaH))
      {
        symbol.Width  += deltaW;
        symbol.Height = (int)((double)symbol.Width / factor + 0.5);
      } 
      else
      {
        symbol.Height += deltaH;
        symbol.Width  = (int)((double)symbol.Height * factor + 0.5);
      }
      CheckDimensions(symbol, factor);
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
      Symbol symbol = (Symbol)shape;
      if (symbol != null)
      {
        Rectangle newRect = ShapeToolBox.GetResizeRectangle(symbol.GetBoundingRectNotRotated(), curPoint, basePoint, sizerType);
        Resize(symbol, newRect);
      }
    }

    public void Resize( IShape shape, int dx, int dy)
    {
      Symbol symbol = (Symbol)shape;
      if (symbol != null)
      {
        float factor  = symbol.Img.PhysicalDimension.Width / symbol.Img.PhysicalDimension.Height;
        // Example: factor 1.5, a height of 40 and dx=1, dy=6: dy wins, so the height becomes 46
        // and the width (int)(69+0.5)=69.
        if (Math.Abs(dx) > Math.Abs(dy))
        {
          symbol.Width  += dx;
          symbol.Height = (int)((double)symbol.Width / factor + 0.5);
        } 
        else
        {
          symbol.Height += dy ;
          symbol.Width  = (int)((double)symbol.Height * factor + 0.5);
        }
        CheckDimensions(symbol, factor);
      }
    }
  }
}
