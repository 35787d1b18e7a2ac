/*
 * A fixed tool window that hosts a LayerPropertiesCtrl above a close button. InitLayerManager and
 * EnableLayers pass straight through to that control. The title the designer sets is replaced by
 * the localized "l_Layer" text once the form is built.
 */
using System;

using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using System.ComponentModel;

using Galrano.Interfaces;
using Galrano.UI_Utils;
using Galrano.GraphicTools;
using Galrano.UI_Utils.Controls;

using System.Resources;

namespace Galrano.UI_Utils
{
	public class LayerProperties : System.Windows.Forms.Form
	{
		private LayerPropertiesCtrl layerPropertiesCtrl	= null;
		private System.Windows.Forms.Button btClose;
		private System.ComponentModel.Container components = null;

		public LayerProperties()
		{
			InitializeComponent();
			this.Text = UITextRes.Instance().GetValue("l_Layer");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region layer management
		public void InitLayerManager(ILayerManager layerManager)
		{
			layerPropertiesCtrl.SetLayerManager(layerManager);
		}

		public void EnableLayers()
		{
			layerPropertiesCtrl.EnableLayers();
		}

		#endregion
		#region windows generated

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayerProperties));
			this.layerPropertiesCtrl = new LayerPropertiesCtrl();
			this.btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// layerPropertiesCtrl
			// 
			this.layerPropertiesCtrl.Location = new System.Drawing.Point(0, 0);
			this.layerPropertiesCtrl.Name = "layerPropertiesCtrl";
			this.layerPropertiesCtrl.Size = new System.Drawing.Size(280, 248);
			this.layerPropertiesCtrl.TabIndex = 0;
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btClose.Location = new System.Drawing.Point(16, 88);
			this.btClose.Name = "btClose";
			this.btClose.Size = new System.Drawing.Size(32, 23);
			this.btClose.TabIndex = 1;
			this.btClose.Text = "close";
			this.btClose.Click += new System.EventHandler(this.btClose_Click);
			// 
			// LayerProperties
			// 
			this.AcceptButton = this.btClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(282, 250);
			this.Controls.Add(this.layerPropertiesCtrl);
			this.Controls.Add(this.btClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LayerProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Layer";
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// btClose is both AcceptButton and CancelButton, so Enter and Escape close the form as
		/// well, with DialogResult Cancel.
		/// </summary>
		private void btClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
