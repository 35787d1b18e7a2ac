/*
 * Contract for moving one shape by the integer offsets dx and dy.
 */
namespace Galrano.Interfaces
{
	public interface IMover
	{
		void Move(IShape shape, int dx, int dy);
	}
}
