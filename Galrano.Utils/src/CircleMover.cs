/*
 * Moves a circle by copying its SrcPoint, offsetting the copy by dx and dy, and writing it back,
 * since Point is a struct.
 */
using Galrano.GraphicTools;
using Galrano.Interfaces;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrano.Utils {
  public class CircleMover : IMover {
    public CircleMover() {
    }

    public void Move(IShape shape, int dx, int dy) {
      Circle circle = (Circle)shape;
      Point p = circle.SrcPoint;
      p.Offset(dx, dy);
      circle.SrcPoint = p;
    }
  }
}
