/*
 * Check box whose background is re-chosen on every paint: light gray while checked, the default
 * color otherwise.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils.Controls
{
	public class CustomCheckBox : System.Windows.Forms.CheckBox
	{
		public CustomCheckBox()
		{		
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if(Checked)
				BackColor=Color.LightGray;			
			else
                BackColor = Color.Empty;			
			base.OnPaint(e);
		}	
	}
}
