/*
 * Paints each owner-drawn panel by filling its bounds with the shared back colour, then writing
 * the panel text at the top-left corner in the shared font and brush.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Status bar for the Editor
	/// </summary>
	public class MyStatusBar : StatusBar
	{
		public MyStatusBar()
		{
			// StatusBar raises DrawItem only for panels whose Style is OwnerDraw; other panels
			// keep their default drawing.
			this.DrawItem += new StatusBarDrawItemEventHandler( OnDrawStatusBarItem );
		}
		private void OnDrawStatusBarItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs e)
		{ 
			//Draw those values lad..yeah
			Rectangle box = e.Bounds;
			Graphics gr = e.Graphics;

			Brush brush = new SolidBrush( UI_Defines.BackColor );
			gr.FillRectangle(brush,box); 
			// A new brush is made on every draw call, so it is disposed here to free its handle.
			brush.Dispose();

			gr.DrawString(e.Panel.Text, 
				UI_Defines.FontH2, 
				UI_Defines.TextBrush, 
				new Point(e.Bounds.X,e.Bounds.Y) ) ;
		} 
	}
}
