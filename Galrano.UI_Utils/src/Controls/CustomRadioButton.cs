/*
 * Radio button that, on each paint, switches its background to light gray when checked and back to
 * the default color otherwise.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils.Controls
{
	public class CustomRadioButton : System.Windows.Forms.RadioButton
	{
        private ToolTip toolTip = new ToolTip();

		public CustomRadioButton() :  base() 
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if(Checked)
				BackColor=Color.LightGray;
			else
				BackColor=Color.Empty;
			base.OnPaint(e);
		}				
	}
}
