/*
 * Contract for resizing a shape, either by dragging a handle from a base point or by plain
 * offsets.
 */
namespace Galrano.Interfaces
{
	using System.Drawing;

	public interface ISizer
	{
		void Resize(IShape shape, Point curPoint, Point basePoint, SizerType sizerType);
		void Resize(IShape shape, int dx, int dy);
	}
}
