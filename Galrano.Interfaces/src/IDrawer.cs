/*
 * Contract for painting one shape onto a Graphics in plain, selected or caught form; IShapeToolBox
 * registers drawers per Type.
 */
namespace Galrano.Interfaces 
{
	using System.Drawing;

	public interface IDrawer
	{
		void Draw(IShape shape, Graphics g, Color color, bool bFill);
		void DrawSelected(IShape shape, Graphics g, Color color, Color frameColor, bool bMaster);
		void DrawCatched(IShape shape, Graphics g, Color color);
		void SetAppTextRes(IAppTextRes appTextRes);
	}
}
