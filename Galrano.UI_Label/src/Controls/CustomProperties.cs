/*
 * A panel that shows and edits the width, height and x/y position of one selected shape.
 * SetProperties stores the shape and fills four text boxes, turning model values into display
 * units through the shared unit manager. Apply, reached from the button or from Enter once the
 * panel has had focus, reads the boxes back, writes the model values through a model accessor and
 * then fires this panel's change event to handlers added by RegisterEventHandler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Galrano.Utils;
using Galrano.Interfaces;
using Galrano.UI_Utils;

namespace Galrano.UI_Label.Controls
{
	/// <summary>
	/// Summary description for CustomProperties.
	/// </summary>
	public class CustomProperties : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Per instance, unlike the static event in the font colour panel: handlers only hear this
		/// panel's own changes.
		/// </summary>
		private ShapePropertiesChangedEvent shapePropertiesChangedEvent = new ShapePropertiesChangedEvent();
		private UI_Main ui_Main = null;
		/// <summary>
		/// Null until SetProperties gets a shape; Apply writes nothing while it is null.
		/// </summary>
		private IShape shape = null;
		/// <summary>
		/// Shared converter: GetUnitValue turns model values into display units, and GetDataValue
		/// reads box text back into model values.
		/// </summary>
		private Galrano.Utils.UnitManager units = Galrano.Utils.UnitManager.Instance();

		/// <summary>
		/// The unit labels are fixed to "mm" by the designer; InitFormats restyles only the x and y
		/// ones.
		/// </summary>
		private System.Windows.Forms.Label ignore_unitHeight;
		private System.Windows.Forms.Label ignore_unitWidth;
		private System.Windows.Forms.TextBox tbWidth;
		private System.Windows.Forms.Label l_Width;
		private System.Windows.Forms.TextBox tbHeight;
		private System.Windows.Forms.GroupBox l_Offset;
		private System.Windows.Forms.Label ignore_unitY;
		private System.Windows.Forms.Label ignore_unitX;
		private System.Windows.Forms.Label ignore_y;
		private System.Windows.Forms.TextBox tbY;
		private System.Windows.Forms.Label ignore_x;
		private System.Windows.Forms.TextBox tbX;
		private System.Windows.Forms.Label l_Height;
		private System.Windows.Forms.Label l_CustomObject;
		private System.Windows.Forms.Button bt_Apply;
		private System.Windows.Forms.ImageList uiImages;
		
		private System.ComponentModel.IContainer components;

		public CustomProperties(UI_Main ui_Main)
		{
			// InitializeComponent must run first, because InitFormats uses the controls it creates
			// and would throw on null fields otherwise.
			InitializeComponent();
			InitFormats();

			this.ui_Main = ui_Main;
		}		
		/// <summary>
		/// Disposes the designer container, which owns the image list; the base call disposes the
		/// child controls.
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
		#region Component Designer generated code
		/// <summary>
		/// Designer layout: the x and y boxes and their labels sit inside the offset group box, so
		/// their locations are relative to it rather than to the panel.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomProperties));
			this.ignore_unitHeight = new System.Windows.Forms.Label();
			this.ignore_unitWidth = new System.Windows.Forms.Label();
			this.tbWidth = new System.Windows.Forms.TextBox();
			this.l_Width = new System.Windows.Forms.Label();
			this.tbHeight = new System.Windows.Forms.TextBox();
			this.l_Offset = new System.Windows.Forms.GroupBox();
			this.ignore_unitY = new System.Windows.Forms.Label();
			this.ignore_unitX = new System.Windows.Forms.Label();
			this.ignore_y = new System.Windows.Forms.Label();
			this.tbY = new System.Windows.Forms.TextBox();
			this.ignore_x = new System.Windows.Forms.Label();
			this.tbX = new System.Windows.Forms.TextBox();
			this.l_Height = new System.Windows.Forms.Label();
			this.l_CustomObject = new System.Windows.Forms.Label();
			this.bt_Apply = new System.Windows.Forms.Button();
			this.uiImages = new System.Windows.Forms.ImageList(this.components);
			this.l_Offset.SuspendLayout();
			this.SuspendLayout();
			// 
			// ignore_unitHeight
			// 
			this.ignore_unitHeight.Location = new System.Drawing.Point(120, 56);
			this.ignore_unitHeight.Name = "ignore_unitHeight";
			this.ignore_unitHeight.Size = new System.Drawing.Size(40, 21);
			this.ignore_unitHeight.TabIndex = 45;
			this.ignore_unitHeight.Text = "mm";
			this.ignore_unitHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ignore_unitWidth
			// 
			this.ignore_unitWidth.Location = new System.Drawing.Point(120, 32);
			this.ignore_unitWidth.Name = "ignore_unitWidth";
			this.ignore_unitWidth.Size = new System.Drawing.Size(40, 21);
			this.ignore_unitWidth.TabIndex = 44;
			this.ignore_unitWidth.Text = "mm";
			this.ignore_unitWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbWidth
			// 
			this.tbWidth.Location = new System.Drawing.Point(80, 32);
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Size = new System.Drawing.Size(32, 20);
			this.tbWidth.TabIndex = 39;
			this.tbWidth.Text = "";
			// 
			// l_Width
			// 
			this.l_Width.Location = new System.Drawing.Point(8, 32);
			this.l_Width.Name = "l_Width";
			this.l_Width.Size = new System.Drawing.Size(72, 21);
			this.l_Width.TabIndex = 42;
			this.l_Width.Text = "l_Width";
			this.l_Width.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbHeight
			// 
			this.tbHeight.Location = new System.Drawing.Point(80, 56);
			this.tbHeight.Name = "tbHeight";
			this.tbHeight.Size = new System.Drawing.Size(32, 20);
			this.tbHeight.TabIndex = 40;
			this.tbHeight.Text = "";
			// 
			// l_Offset
			// 
			this.l_Offset.Controls.Add(this.ignore_unitY);
			this.l_Offset.Controls.Add(this.ignore_unitX);
			this.l_Offset.Controls.Add(this.ignore_y);
			this.l_Offset.Controls.Add(this.tbY);
			this.l_Offset.Controls.Add(this.ignore_x);
			this.l_Offset.Controls.Add(this.tbX);
			this.l_Offset.Location = new System.Drawing.Point(0, 88);
			this.l_Offset.Name = "l_Offset";
			this.l_Offset.Size = new System.Drawing.Size(176, 56);
			this.l_Offset.TabIndex = 41;
			this.l_Offset.TabStop = false;
			this.l_Offset.Text = "l_Offset";
			// 
			// ignore_unitY
			// 
			this.ignore_unitY.Location = new System.Drawing.Point(136, 24);
			this.ignore_unitY.Name = "ignore_unitY";
			this.ignore_unitY.Size = new System.Drawing.Size(32, 21);
			this.ignore_unitY.TabIndex = 17;
			this.ignore_unitY.Text = "mm";
			this.ignore_unitY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ignore_unitX
			// 
			this.ignore_unitX.Location = new System.Drawing.Point(64, 24);
			this.ignore_unitX.Name = "ignore_unitX";
			this.ignore_unitX.Size = new System.Drawing.Size(32, 21);
			this.ignore_unitX.TabIndex = 16;
			this.ignore_unitX.Text = "mm";
			this.ignore_unitX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ignore_y
			// 
			this.ignore_y.Location = new System.Drawing.Point(88, 24);
			this.ignore_y.Name = "ignore_y";
			this.ignore_y.Size = new System.Drawing.Size(8, 21);
			this.ignore_y.TabIndex = 8;
			this.ignore_y.Text = "y";
			this.ignore_y.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbY
			// 
			this.tbY.Location = new System.Drawing.Point(96, 24);
			this.tbY.Name = "tbY";
			this.tbY.Size = new System.Drawing.Size(40, 20);
			this.tbY.TabIndex = 1;
			this.tbY.Text = "";
			// 
			// ignore_x
			// 
			this.ignore_x.Location = new System.Drawing.Point(8, 24);
			this.ignore_x.Name = "ignore_x";
			this.ignore_x.Size = new System.Drawing.Size(8, 21);
			this.ignore_x.TabIndex = 0;
			this.ignore_x.Text = "x";
			this.ignore_x.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbX
			// 
			this.tbX.Location = new System.Drawing.Point(24, 24);
			this.tbX.Name = "tbX";
			this.tbX.Size = new System.Drawing.Size(40, 20);
			this.tbX.TabIndex = 0;
			this.tbX.Text = "";
			// 
			// l_Height
			// 
			this.l_Height.Location = new System.Drawing.Point(8, 56);
			this.l_Height.Name = "l_Height";
			this.l_Height.Size = new System.Drawing.Size(72, 21);
			this.l_Height.TabIndex = 43;
			this.l_Height.Text = "l_Height";
			this.l_Height.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// l_CustomObject
			// 
			this.l_CustomObject.Location = new System.Drawing.Point(0, 0);
			this.l_CustomObject.Name = "l_CustomObject";
			this.l_CustomObject.Size = new System.Drawing.Size(152, 23);
			this.l_CustomObject.TabIndex = 46;
			this.l_CustomObject.Text = "l_CustomObject";
			// 
			// bt_Apply
			// 
			this.bt_Apply.Location = new System.Drawing.Point(51, 152);
			this.bt_Apply.Name = "bt_Apply";
			this.bt_Apply.TabIndex = 47;
			this.bt_Apply.Text = "bt_Apply";
			this.bt_Apply.Click += new System.EventHandler(this.bt_Apply_Click);
			// 
			// uiImages
			// 
			this.uiImages.ImageSize = new System.Drawing.Size(22, 22);
			this.uiImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uiImages.ImageStream")));
			this.uiImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CustomProperties
			// 
			this.Controls.Add(this.bt_Apply);
			this.Controls.Add(this.l_CustomObject);
			this.Controls.Add(this.ignore_unitHeight);
			this.Controls.Add(this.ignore_unitWidth);
			this.Controls.Add(this.tbWidth);
			this.Controls.Add(this.l_Width);
			this.Controls.Add(this.tbHeight);
			this.Controls.Add(this.l_Offset);
			this.Controls.Add(this.l_Height);
			this.Name = "CustomProperties";
			this.Size = new System.Drawing.Size(176, 152);
			this.l_Offset.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Adds validation, shared fonts, colours and length limits to the controls made by the
		/// designer.
		/// </summary>
		private void InitFormats()
		{
			// Each box is checked when it loses focus, so only positive numbers are expected when
			// the values are applied.
			tbWidth.Validating += new CancelEventHandler(Galrano.UI_Utils.Validation.Instance().OnValidatingPositiveFloat);
			tbHeight.Validating += new CancelEventHandler(Galrano.UI_Utils.Validation.Instance().OnValidatingPositiveFloat);
			tbX.Validating += new CancelEventHandler(Galrano.UI_Utils.Validation.Instance().OnValidatingPositiveFloat);
			tbY.Validating += new CancelEventHandler(Galrano.UI_Utils.Validation.Instance().OnValidatingPositiveFloat);

			l_CustomObject.Font = Galrano.UI_Utils.UI_Defines.FontH1Bold;
			l_CustomObject.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;

			tbX.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			tbX.Font = Galrano.UI_Utils.UI_Defines.FontH2;
			// Six characters hold values such as 123.45 in the user's units.
			tbX.MaxLength = 6;

			tbY.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			tbY.Font = Galrano.UI_Utils.UI_Defines.FontH2;
			tbY.MaxLength = 6;

			tbWidth.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			tbWidth.Font = Galrano.UI_Utils.UI_Defines.FontH2;
			tbWidth.MaxLength = 6;

			tbHeight.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			tbHeight.Font = Galrano.UI_Utils.UI_Defines.FontH2;
			tbHeight.MaxLength = 6;

			ignore_unitX.BackColor = Galrano.UI_Utils.UI_Defines.BackColor;
			ignore_unitX.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			ignore_unitX.Font = Galrano.UI_Utils.UI_Defines.FontH2;

			ignore_unitY.BackColor = Galrano.UI_Utils.UI_Defines.BackColor;
			ignore_unitY.ForeColor = Galrano.UI_Utils.UI_Defines.TextColor;
			ignore_unitY.Font = Galrano.UI_Utils.UI_Defines.FontH2;
		}
		/// <summary>
		/// Handlers go to this panel's own event object and run after each Apply that has a shape
		/// to write.
		/// </summary>
		public void RegisterEventHandler(ShapePropertiesChange handler)
		{
			shapePropertiesChangedEvent.RegisterEventHandler(handler);
		}
		/// <summary>
		/// Passing null clears the selection but leaves the old numbers in the boxes, and the apply
		/// step then does nothing.
		/// </summary>
		public void SetProperties(IShape shape)
		{
			this.shape = shape;
			if(shape != null)
			{
				// The accessor is looked up on each call, so no accessor is kept between
				// selections.
				IModelAccessor  ma = UIToolBox.Instance().GetModelManager().GetModelTools().GetModelAccessor(shape);
				// Width and X are converted on the X axis and height and Y on the Y axis, since
				// the unit scale may differ per axis.
				tbWidth.Text = System.Convert.ToString(units.GetUnitValueX(ma.GetWidth()));
				tbHeight.Text = System.Convert.ToString(units.GetUnitValueY(ma.GetHeight()));
				tbX.Text = System.Convert.ToString(units.GetUnitValueX(ma.GetSrcPoint().X));
				tbY.Text = System.Convert.ToString(units.GetUnitValueY(ma.GetSrcPoint().Y));
			}
            // Update repaints any invalidated area at once instead of waiting for the message
            // loop.
            this.Update();
		}
		/// <summary>
		/// Without a shape nothing is written and the event is not fired.
		/// </summary>
		public void Apply()
		{
			if(shape != null)
			{
				IModelAccessor  ma = UIToolBox.Instance().GetModelManager().GetModelTools().GetModelAccessor(shape);
				// Width and height are written before the position, and the event fires only after
				// all four values are set, so listeners see one finished change.
				ma.SetWidth(units.GetDataValueX(tbWidth.Text));
				ma.SetHeight(units.GetDataValueY(tbHeight.Text));
				// The position is rebuilt as a Point from the converted values, so it keeps
				// whatever precision those values have.
				ma.SetSrcPoint(new Point(units.GetDataValueX(tbX.Text), units.GetDataValueY(tbY.Text)));

				shapePropertiesChangedEvent.FireEvent();
				this.Update();
			}
		}
		/// <summary>
		/// AcceptButton makes Enter on the hosting form click bt_Apply; ParentForm is null while
		/// the panel is not hosted on a form, so the step is skipped then.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			// Set whenever the focus comes into the panel, so Enter in its boxes applies the
			// values; boxes with an Enter of their own clear it when they get the focus.
			if (this.ParentForm != null)
			{
				this.ParentForm.AcceptButton = this.bt_Apply;
			}
			base.OnEnter (e);
		}
		/// <summary>
		/// Clicking and pressing Enter through AcceptButton both take this path, so both apply in
		/// the same way.
		/// </summary>
		private void bt_Apply_Click(object sender, System.EventArgs e)
		{
			Apply();
		}
	}
}
