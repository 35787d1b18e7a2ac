/*
 * Accepts resize requests for custom shapes but ignores them; both overloads leave the shape
 * unchanged.
 */
using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
	public class CustomSizer : ISizer
	{
		public CustomSizer() {}
		
		public void Resize(IShape shape, Point curPoint, Point basePoint, SizerType sizerType)
		{
		}

		public void Resize(IShape shape, int dx, int dy)
		{
		}
	}
}
