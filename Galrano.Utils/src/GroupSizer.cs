/*
 * Groups are not resized here; both Resize overloads do nothing and leave the group as it is.
 */
using System.Drawing;
using Galrano.Interfaces;

namespace Galrano.Utils
{
  public class GroupSizer : ISizer
  {
    public GroupSizer()
    {
    }

    public void Resize( IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
    {
    }

    public void Resize( IShape shape, int dx, int dy)
    {
    }
  }
}
