/*
 * Moves a group by moving each child from GetShapes(false) with the child's own mover, and then
 * offsetting the group's boundRect. A zero offset or an empty group returns early.
 */
using System;
using Galrano.Interfaces;
using Galrano.GraphicTools;
using BitFactory.Logging;

namespace Galrano.Utils
{
  public class GroupMover : IMover
  {
    private IShapeToolBox shapeTools = ShapeToolBox.Instance();

    public GroupMover()
    {
    }

    public void Move(IShape gShape, int dx, int dy)
    {
      ShapeToolBox st = ShapeToolBox.Instance();
      GroupShape shape = (GroupShape)gShape;

      if ((0 == dx && 0 == dy ) || 0 == shape.Count) return;

      foreach (IShape child in shape.GetShapes(false))
      {
	       st.GetMover(child).Move(child, dx, dy);
      }
      
      shape.boundRect.Offset(dx, dy);
    }
  }
}
