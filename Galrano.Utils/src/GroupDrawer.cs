/*
 * Draws a group by handing each child from GetShapes(false) to that child's own drawer from
 * ShapeToolBox, passing on the same colour and fill flag.
 */
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
  public class GroupDrawer : ShapeDrawer, IDrawer
	{
		public GroupDrawer() {}

		public override void Draw(IShape shape, System.Drawing.Graphics g, Color color, bool bFill)
		{
			IShapeToolBox st = ShapeToolBox.Instance();

			GroupShape gShape = (GroupShape)shape;
      IDrawer drawer;

      foreach(IShape child in gShape.GetShapes(false))
			{
        drawer = st.GetDrawer(child);

				drawer.Draw(child, g, color, bFill);
			}
		}
	}
}
