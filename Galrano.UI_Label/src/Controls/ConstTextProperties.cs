/*
 * A property panel that lets the user pick one font colour and apply it to a set of shapes. A host
 * calls SetFontManager and SetShapes, and registers change handlers through RegisterEventHandler.
 * Clicking the colour button reads the manager's current colour, so SetFontManager must be called
 * before the first click. On confirmation the manager gets the new colour, each shape's document
 * accessor gets the manager, and the change event is raised.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.UI_Label.Controls
{
	/// <summary>
	/// Summary description for ConstTextProperties.
	/// </summary>
	public class ConstTextProperties : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Static, so handlers registered through any instance fire after a colour change in every
		/// instance.
		/// </summary>
		protected static ShapePropertiesChangedEvent shapePropertiesChangedEvent = new ShapePropertiesChangedEvent();
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button ignore_btColor;
		private System.Windows.Forms.Label l_FontColor;
		private System.Windows.Forms.Label l_ConstText;
		/// <summary>
		/// Holds the panel's own copy of the shapes, so later changes to the caller's list do not
		/// affect it.
		/// </summary>
		private System.Collections.ArrayList shapes = new ArrayList();
		private IFontManager fontMgr = null;

		private System.ComponentModel.Container components = null;

		public ConstTextProperties()
		{
			InitializeComponent();
			InitFormats();
		}
		protected override void Dispose( bool disposing )
		{
        if( disposing && components != null )
            {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.ignore_btColor = new System.Windows.Forms.Button();
			this.l_FontColor = new System.Windows.Forms.Label();
			this.l_ConstText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ignore_btColor
			// 
			this.ignore_btColor.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ignore_btColor.Location = new System.Drawing.Point(128, 40);
			this.ignore_btColor.Name = "ignore_btColor";
			this.ignore_btColor.Size = new System.Drawing.Size(24, 21);
			this.ignore_btColor.TabIndex = 21;
			this.ignore_btColor.Click += new System.EventHandler(this.ignore_btColor_Click);
			// 
			// l_FontColor
			// 
			this.l_FontColor.Location = new System.Drawing.Point(0, 40);
			this.l_FontColor.Name = "l_FontColor";
			this.l_FontColor.Size = new System.Drawing.Size(120, 23);
			this.l_FontColor.TabIndex = 22;
			this.l_FontColor.Text = "l_FontColor";
			// 
			// l_ConstText
			// 
			this.l_ConstText.Location = new System.Drawing.Point(0, 8);
			this.l_ConstText.Name = "l_ConstText";
			this.l_ConstText.Size = new System.Drawing.Size(152, 23);
			this.l_ConstText.TabIndex = 24;
			this.l_ConstText.Text = "l_ConstText";
			// 
			// ConstTextProperties
			// 
			this.Controls.Add(this.l_ConstText);
			this.Controls.Add(this.l_FontColor);
			this.Controls.Add(this.ignore_btColor);
			this.Name = "ConstTextProperties";
			this.Size = new System.Drawing.Size(160, 64);
			this.Load += new System.EventHandler(this.ConstTextProperties_Load);
			this.ResumeLayout(false);

		}
		#endregion
		private void ConstTextProperties_Load(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Runs after InitializeComponent so the shared styling replaces the designer values, such
		/// as the button's ControlLight background.
		/// </summary>
		private void InitFormats()
		{
			ignore_btColor.BackColor = Galrano.UI_Utils.UI_Defines.ButtonColor;
			l_FontColor.Font = Galrano.UI_Utils.UI_Defines.FontH2;
			l_FontColor.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			l_ConstText.Font = Galrano.UI_Utils.UI_Defines.FontH1Bold;
			l_ConstText.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
		}
		public void RegisterEventHandler(ShapePropertiesChange handler)
		{
			shapePropertiesChangedEvent.RegisterEventHandler(handler);
		}
		public void SetFontManager(IFontManager fontMgr)
		{
			this.fontMgr = fontMgr;
		}
		public void SetShapes(ArrayList shapes)
		{
            // Clears first so each call replaces the old selection; passing null leaves the list
            // empty.
            this.shapes.Clear();
			if(shapes != null) this.shapes.AddRange(shapes);
        }
		private void ignore_btColor_Click(object sender, System.EventArgs e)
		{			
			if(shapes != null)
			{
                // The dialog opens on the current colour, and nothing changes unless the user
                // confirms with OK.
                colorDialog1.Color = fontMgr.FontColor;
				if(colorDialog1.ShowDialog() == DialogResult.OK)
				{
					fontMgr.FontColor = colorDialog1.Color;
					ignore_btColor.ForeColor = fontMgr.FontColor;

					// Every selected shape gets the same manager instance, and the event then
					// fires once for the whole batch.
					foreach(IShape shape in shapes)
					{
						IDocumentAccessor da = UIToolBox.Instance().GetDocumentManager().GetDocumentTools().GetDocumentAccessor(shape);
						da.SetFontManager(fontMgr);
					}
					shapePropertiesChangedEvent.FireEvent();
				}
			}	
		}			
	}
}
