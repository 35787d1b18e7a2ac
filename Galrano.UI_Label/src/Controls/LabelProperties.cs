/*
 * User control with one button that sets the background colour of a group of ILabel objects
 * supplied by the caller. SetLabels replaces the working list. The button opens a colour dialog
 * preset to the first label's colour, writes the chosen colour to every label and then notifies
 * the shape-properties handlers. The change event is static, so handlers registered through any
 * instance are fired by changes made in any instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Galrano.Utils;

namespace Galrano.UI_Label.Controls {
	#region Labelproperties
	/// <summary>
	/// Zusammenfassung für LabelProperties.
	/// </summary>
	/// <remarks>Enthält die Schaltfläche für die Hintergrundfarbe der Label.
	/// Dabei wird auch gleich die Eigenschaft ins Label geschrieben.</remarks>
	public class LabelProperties : System.Windows.Forms.UserControl {
		#region Felder
		/// <summary>
		/// Static and shared by all instances, so a handler registered through one LabelProperties
		/// control is also fired when another control changes a colour.
		/// </summary>
		protected static ShapePropertiesChangedEvent shapePropertiesChangedEvent = new ShapePropertiesChangedEvent();
		//-----------------------------------
		private  ArrayList labels = new ArrayList();
		private Galrano.Utils.UnitManager units = Galrano.Utils.UnitManager.Instance();
		#endregion

		#region Komponenten
		//-----------------------------------
		private System.Windows.Forms.Button ignore_btColor;
		private System.Windows.Forms.Label l_Label;
		private System.Windows.Forms.ColorDialog colorDialog;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		/// <remarks>Erforderlich für das Framework.</remarks>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
		#endregion

		#region Konstruktoren
		//-----------------------------------
		public LabelProperties() {
			InitializeComponent();
			InitFormats();
		}
		#endregion

		#region Init
		//-----------------------------------
		private void LabelProperties_Load(object sender, System.EventArgs e) {
			// Tooltip text is looked up on Load, after the control and its button exist.
			InitToolTip();
		}

		private void InitFormats() {
			ignore_btColor.BackColor = UI_Utils.UI_Defines.ButtonColor;

			l_Label.Font = UI_Utils.UI_Defines.FontH1Bold;

			l_Label.ForeColor = UI_Utils.UI_Defines.TextColor;
		}

		public void InitToolTip() {
			UI_Utils.UITextRes uiText = UI_Utils.UITextRes.Instance();
			toolTip.SetToolTip(ignore_btColor, uiText.GetValue("tt_LabelColor"));
		}
		#endregion

		#region Funktionen
		//-----------------------------------
		public void RegisterEventHandler(ShapePropertiesChange handler) {
			shapePropertiesChangedEvent.RegisterEventHandler(handler);
		}
		/// <summary>
		/// Setzt die Label, so dass man die Eigenschaften ermitteln bzw. ändern kann.
		/// </summary>
		public void SetLabels(ArrayList labels) {
			// Copies the items into the control's own list, so later changes to the caller's list
			// have no effect here; a null argument just leaves the list empty.
			this.labels.Clear();

			if (labels != null) {
				this.labels.AddRange(labels);
			}
		}
		#endregion

		#region Events
		//-----------------------------------
		private void ignore_btColor_Click(object sender, System.EventArgs e) {

			// With no labels the click does nothing, since the dialog is preset from the first
			// label.
			if (this.labels != null && this.labels.Count > 0) {
				colorDialog.Color = ((Interfaces.ILabel)labels[0]).BackColor;

				// Cancelling the dialog leaves every label unchanged and fires no event.
				if (colorDialog.ShowDialog() == DialogResult.OK) {
					//Textfarbe des Symbolfeldes
					ignore_btColor.ForeColor = colorDialog.Color;

					//Farbe der entsprechenden Label setzen
					foreach (Interfaces.ILabel label in labels) {
						label.BackColor = colorDialog.Color;
					}

					// Fired once after all labels are updated, not once per label.
					shapePropertiesChangedEvent.FireEvent();
				}
			}
		}
		#endregion

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The tooltip comes from a field initializer and is not part of components, so it
				// is disposed here on its own.
				toolTip.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Von Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LabelProperties));
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.ignore_btColor = new System.Windows.Forms.Button();
			this.l_Label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ignore_btColor
			// 
			this.ignore_btColor.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ignore_btColor.Image = ((System.Drawing.Image)(resources.GetObject("ignore_btColor.Image")));
			this.ignore_btColor.Location = new System.Drawing.Point(128, 0);
			this.ignore_btColor.Name = "ignore_btColor";
			this.ignore_btColor.Size = new System.Drawing.Size(22, 22);
			this.ignore_btColor.TabIndex = 21;
			this.ignore_btColor.Click += new System.EventHandler(this.ignore_btColor_Click);
			// 
			// l_Label
			// 
			this.l_Label.Location = new System.Drawing.Point(0, 0);
			this.l_Label.Name = "l_Label";
			this.l_Label.Size = new System.Drawing.Size(112, 23);
			this.l_Label.TabIndex = 24;
			this.l_Label.Text = "l_Label";
			// 
			// LabelProperties
			// 
			this.Controls.Add(this.l_Label);
			this.Controls.Add(this.ignore_btColor);
			this.Name = "LabelProperties";
			this.Size = new System.Drawing.Size(176, 24);
			this.Load += new System.EventHandler(this.LabelProperties_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
