/*
 * Moves a custom shape by passing the same offset to each child's own mover from ShapeToolBox, and
 * then shifts the shape's boundRect to match.
 */
using System;
using Galrano.Interfaces;
using Galrano.GraphicTools;
using BitFactory.Logging;

namespace Galrano.Utils
{
  public class CustomMover : IMover
  {
    public CustomMover()
    {
    }

    public void Move(IShape cusShape, int dx, int dy)
    {
      IShapeToolBox st = ShapeToolBox.Instance();
      CustomShape shape = (CustomShape)cusShape;

      // A zero offset or a shape with no children leaves everything unchanged.
      if ((0 == dx && 0 == dy ) || 0 == shape.Count) return;

      foreach (IShape child in shape.Shapes)
      {
	       st.GetMover(child).Move(child, dx, dy);
      }
      
      shape.boundRect.Offset(dx, dy);
    }
  }
}
