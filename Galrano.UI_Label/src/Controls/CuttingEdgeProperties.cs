/*
 * A WinForms panel that edits a document's line color, dash style and line width. SetDocument
 * refills both combo boxes, stores the document and selects the entries that match its current
 * values. The combo change handlers are detached during that step, so the selection does not write
 * back. After that, each style, width or color choice writes straight to the document and calls
 * uiTools.FireEvents. The Apply button repaints and fires the same event, and OnEnter makes it the
 * parent form's accept button.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Galrano.Utils;
using Galrano.Interfaces;
using Galrano.UI_Utils;
using Galrano.GraphicTools;
using Galrano.UI_Utils.Controls;

namespace Galrano.UI_Label.Controls
{


	public class CuttingEdgeProperties : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button ignore_btColor;
		private System.Windows.Forms.Label l_CuttingEdge;
		private System.Windows.Forms.Button bt_Apply;
		private Galrano.UI_Utils.Controls.LineStyleComboBox ignore_cb_LineStyle;
		private Galrano.UI_Utils.Controls.LineStyleComboBox ignore_cb_LineWidth;
		private System.Collections.ArrayList shapes = new ArrayList();
		private Galrano.Utils.UnitManager units = UnitManager.Instance();
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;
		private Galrano.Interfaces.IDocument doc = null;
		private UIToolBox uiTools = UIToolBox.Instance();
		private System.Windows.Forms.ToolTip toolTip = new ToolTip();

		public CuttingEdgeProperties()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Must run after InitializeComponent, because it styles controls that method creates.
			InitFormats();
		}

		private void CuttingEdgeProperties_Load(object sender, EventArgs e)
		{
			InitToolTip();
		}
		private void InitFormats()
		{
			ignore_btColor.BackColor = UI_Defines.ButtonColor;
			l_CuttingEdge.Font = UI_Defines.FontH1Bold;
			l_CuttingEdge.ForeColor = UI_Defines.TextColor;
		}

		public void SetDocument(IDocument doc)
		{
			// The lists are rebuilt on every call, even for a null document, so the combo boxes
			// never keep stale items.
			InitLineWidth();
			InitLineStyle();
			if (doc != null) 
			{
				this.doc = doc;
				// INIT Color
				ignore_btColor.ForeColor = doc.LineColor;
				// Init Style
				ignore_cb_LineStyle.SelectedIndexChanged -= new EventHandler(ignore_cb_LineStyle_SelectedIndexChanged);
				ignore_cb_LineWidth.SelectedIndexChanged -= new EventHandler(ignore_cb_LineWidth_SelectedIndexChanged);
				// Only Solid and Dash have entries; any other dash style leaves the freshly
				// cleared list with nothing selected.
				if ( doc.LineStyle == System.Drawing.Drawing2D.DashStyle.Solid) 
				{
					this.ignore_cb_LineStyle.SelectedIndex = 0;
				}
				else if ( System.Drawing.Drawing2D.DashStyle.Dash == doc.LineStyle) 
				{
					this.ignore_cb_LineStyle.SelectedIndex = 1;
				}
				// Maps the width to its position in InitLineWidth's list, so 10 gives index 2. A
				// width not in the list, such as 3, leaves no selection.
				int width = doc.LineWidth;
				if ( 2 == width ) 
				{ 
					ignore_cb_LineWidth.SelectedIndex = 0;
				} 
				else if ( 5 == width )
				{
					ignore_cb_LineWidth.SelectedIndex = 1;
				} 
				else if ( 10 == width )
				{
					ignore_cb_LineWidth.SelectedIndex = 2;
				} 
				else if ( 15 == width )
				{
					ignore_cb_LineWidth.SelectedIndex = 3;
				} 
				else if ( 20 == width )
				{
					ignore_cb_LineWidth.SelectedIndex = 4;
				} 
				// Handlers are only ever attached here, after a non-null document is stored, so
				// they can use doc without a null check.
				ignore_cb_LineStyle.SelectedIndexChanged += new EventHandler(ignore_cb_LineStyle_SelectedIndexChanged);
				ignore_cb_LineWidth.SelectedIndexChanged += new EventHandler(ignore_cb_LineWidth_SelectedIndexChanged);
			}
		}
		/// <summary>
		/// The order of these items fixes the width-to-index mapping in SetDocument; both must
		/// change together.
		/// </summary>
		private void InitLineWidth() 
		{
			this.ignore_cb_LineWidth.Items.Clear();
			ignore_cb_LineWidth.Items.Add(new LineStyleItem(2, System.Drawing.Drawing2D.DashStyle.Solid));
			ignore_cb_LineWidth.Items.Add(new LineStyleItem(5, System.Drawing.Drawing2D.DashStyle.Solid));
			ignore_cb_LineWidth.Items.Add(new LineStyleItem(10, System.Drawing.Drawing2D.DashStyle.Solid));
			ignore_cb_LineWidth.Items.Add(new LineStyleItem(15, System.Drawing.Drawing2D.DashStyle.Solid));
			ignore_cb_LineWidth.Items.Add(new LineStyleItem(20, System.Drawing.Drawing2D.DashStyle.Solid));
		}
		/// <summary>
		/// Index 0 is Solid and index 1 is Dash, matching both SetDocument and the style handler.
		/// The width of 1 only sets how the preview line is drawn.
		/// </summary>
		private void InitLineStyle() 
		{
			this.ignore_cb_LineStyle.Items.Clear();
			ignore_cb_LineStyle.Items.Add(new LineStyleItem(1, System.Drawing.Drawing2D.DashStyle.Solid));
			ignore_cb_LineStyle.Items.Add(new LineStyleItem(1, System.Drawing.Drawing2D.DashStyle.Dash));
		}


		public void InitToolTip() 
		{
			UITextRes res = Galrano.UI_Utils.UITextRes.Instance();
			toolTip.SetToolTip (this.ignore_cb_LineStyle, res.GetValue("tt_LineStyle"));
			toolTip.SetToolTip (this.ignore_cb_LineWidth, res.GetValue("tt_LineWidth"));
			toolTip.SetToolTip (this.ignore_btColor, res.GetValue("tt_LineColor"));
		}
		/// <summary>
		/// Acts only once a document is set. The dialog opens on the current color, and cancelling
		/// changes nothing; the button's ForeColor shows the chosen color.
		/// </summary>
		private void ignore_btColor_Click(object sender, System.EventArgs e)
		{
			if (shapes != null && doc != null) 
			{
				this.colorDialog1.Color = doc.LineColor;
				if ( this.colorDialog1.ShowDialog() == DialogResult.OK ) 
				{
					this.ignore_btColor.ForeColor = this.colorDialog1.Color;
					doc.LineColor = colorDialog1.Color;
					uiTools.FireEvents();
				}
			}
		}

		private void bt_Apply_Click(object sender, System.EventArgs e)
		{
			// Control.Update repaints this panel's invalid areas before listeners are notified.
			Update();
			uiTools.FireEvents();
		}

		/// <summary>
		/// Make this UI_Label Form render responsive to ENTER key
		/// </summary>
		protected override void OnEnter(System.EventArgs e) 
		{
			// Makes Enter trigger the apply button while the focus is in this panel, as the
			// Custom panel does.
			if ( ParentForm!= null )
				this.ParentForm.AcceptButton = bt_Apply;

			base.OnEnter(e);
		}

		private void ignore_cb_LineStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any other index, such as -1, leaves the style unchanged, but listeners are still
			// notified.
			if ( ignore_cb_LineStyle.SelectedIndex==0)
				doc.LineStyle=System.Drawing.Drawing2D.DashStyle.Solid;
			else if (1 == ignore_cb_LineStyle.SelectedIndex ) 
				doc.LineStyle=System.Drawing.Drawing2D.DashStyle.Dash;

			uiTools.FireEvents();
		}

		private void ignore_cb_LineWidth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected LineStyleItem carries its width, so a pick of the third entry sets the
			// width to 10.
			Galrano.UI_Utils.Controls.LineStyleItem style = (Galrano.UI_Utils.Controls.LineStyleItem)this.ignore_cb_LineWidth.SelectedItem;
			doc.LineWidth=style.GetWidth();

			uiTools.FireEvents();
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CuttingEdgeProperties));
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.ignore_btColor = new System.Windows.Forms.Button();
			this.l_CuttingEdge = new System.Windows.Forms.Label();
			this.bt_Apply = new System.Windows.Forms.Button();
			this.ignore_cb_LineStyle = new Galrano.UI_Utils.Controls.LineStyleComboBox();
			this.ignore_cb_LineWidth = new Galrano.UI_Utils.Controls.LineStyleComboBox();
			this.SuspendLayout();
			// 
			// ignore_btColor
			// 
			this.ignore_btColor.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ignore_btColor.Image = ((System.Drawing.Image)(resources.GetObject("ignore_btColor.Image")));
			this.ignore_btColor.Location = new System.Drawing.Point(8, 32);
			this.ignore_btColor.Name = "ignore_btColor";
			this.ignore_btColor.Size = new System.Drawing.Size(22, 22);
			this.ignore_btColor.TabIndex = 21;
			this.ignore_btColor.Click += new System.EventHandler(this.ignore_btColor_Click);
			// 
			// l_CuttingEdge
			// 
			this.l_CuttingEdge.Location = new System.Drawing.Point(0, 8);
			this.l_CuttingEdge.Name = "l_CuttingEdge";
			this.l_CuttingEdge.Size = new System.Drawing.Size(152, 23);
			this.l_CuttingEdge.TabIndex = 24;
			this.l_CuttingEdge.Text = "l_CuttingEdge";
			// 
			// bt_Apply
			// 
			this.bt_Apply.Location = new System.Drawing.Point(43, 136);
			this.bt_Apply.Name = "bt_Apply";
			this.bt_Apply.TabIndex = 48;
			this.bt_Apply.Text = "bt_Apply";
			this.bt_Apply.Click += new System.EventHandler(this.bt_Apply_Click);
			// 
			// ignore_cb_LineStyle
			// 
			this.ignore_cb_LineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ignore_cb_LineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ignore_cb_LineStyle.Location = new System.Drawing.Point(112, 32);
			this.ignore_cb_LineStyle.Name = "ignore_cb_LineStyle";
			this.ignore_cb_LineStyle.Size = new System.Drawing.Size(64, 21);
			this.ignore_cb_LineStyle.TabIndex = 26;
			this.ignore_cb_LineStyle.Tag = "test";
			// 
			// ignore_cb_LineWidth
			// 
			this.ignore_cb_LineWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ignore_cb_LineWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ignore_cb_LineWidth.Location = new System.Drawing.Point(40, 32);
			this.ignore_cb_LineWidth.Name = "ignore_cb_LineWidth";
			this.ignore_cb_LineWidth.Size = new System.Drawing.Size(72, 21);
			this.ignore_cb_LineWidth.TabIndex = 49;
			// 
			// CuttingEdgeProperties
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.ignore_cb_LineWidth,
																																	this.bt_Apply,
																																	this.ignore_cb_LineStyle,
																																	this.l_CuttingEdge,
																																	this.ignore_btColor});
			this.Name = "CuttingEdgeProperties";
			this.Size = new System.Drawing.Size(180, 64);
			this.Load += new System.EventHandler(this.CuttingEdgeProperties_Load);
			this.ResumeLayout(false);

		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Contained components are released only on an explicit Dispose, not during
			// finalization.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

	}
}
