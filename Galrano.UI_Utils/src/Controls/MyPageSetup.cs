/*
 * A modal page-setup dialog that edits an IPageFormat in place. The caller must pass the printer
 * settings and the page format through SetPrinterSettings and SetPageFormat before the form loads,
 * because the Load handler reads both to fill the paper list, the four margin boxes and the
 * orientation buttons. Only the OK handler writes back: it copies the margins, the orientation and
 * the chosen paper with its size into the same object that GetPageFormat returns. Cancel just
 * closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using Galrano.Interfaces;

namespace Galrano.UI_Utils.Controls
{
	public class MyPageSetup : System.Windows.Forms.Form
	{
		#region [Form controls]
		private System.Windows.Forms.ComboBox cbPaperSize;
		private System.Windows.Forms.NumericUpDown tbMarginL;
		private System.Windows.Forms.NumericUpDown tbMarginR;
		private System.Windows.Forms.NumericUpDown tbMarginT;
		private System.Windows.Forms.NumericUpDown tbMarginB;
		private System.Windows.Forms.Button bt_OK;
		private System.Windows.Forms.Button bt_Cancel;
		private System.Windows.Forms.RadioButton rb_Landscape;
		private System.Windows.Forms.RadioButton rb_Portrait;
		private System.Windows.Forms.GroupBox gb_Orientation;
		private System.Windows.Forms.GroupBox gb_Margins;
		private System.Windows.Forms.GroupBox gb_Size;
		private System.Windows.Forms.Label l_Top;
		private System.Windows.Forms.Label l_Bottom;
		private System.Windows.Forms.Label l_Left;
		private System.Windows.Forms.Label l_Right;
		#endregion [Form controls]
		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Held by reference and not copied, so the edits made in bt_OK_Click are seen through the
		/// caller's own reference as well as through GetPageFormat.
		/// </summary>
		private IPageFormat pageFormat = null;
		private PrinterSettings printerSettings = null;

		public MyPageSetup()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cbPaperSize = new System.Windows.Forms.ComboBox();
			this.tbMarginL = new System.Windows.Forms.NumericUpDown();
			this.tbMarginR = new System.Windows.Forms.NumericUpDown();
			this.tbMarginT = new System.Windows.Forms.NumericUpDown();
			this.tbMarginB = new System.Windows.Forms.NumericUpDown();
			this.bt_OK = new System.Windows.Forms.Button();
			this.bt_Cancel = new System.Windows.Forms.Button();
			this.rb_Landscape = new System.Windows.Forms.RadioButton();
			this.rb_Portrait = new System.Windows.Forms.RadioButton();
			this.gb_Orientation = new System.Windows.Forms.GroupBox();
			this.gb_Margins = new System.Windows.Forms.GroupBox();
			this.l_Right = new System.Windows.Forms.Label();
			this.l_Left = new System.Windows.Forms.Label();
			this.l_Bottom = new System.Windows.Forms.Label();
			this.l_Top = new System.Windows.Forms.Label();
			this.gb_Size = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginB)).BeginInit();
			this.gb_Orientation.SuspendLayout();
			this.gb_Margins.SuspendLayout();
			this.gb_Size.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbPaperSize
			// 
			this.cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPaperSize.Location = new System.Drawing.Point(56, 24);
			this.cbPaperSize.Name = "cbPaperSize";
			this.cbPaperSize.Size = new System.Drawing.Size(136, 21);
			this.cbPaperSize.TabIndex = 0;
			// 
			// tbMarginL
			// 
			this.tbMarginL.DecimalPlaces = 1;
			this.tbMarginL.Location = new System.Drawing.Point(24, 80);
			this.tbMarginL.Name = "tbMarginL";
			this.tbMarginL.Size = new System.Drawing.Size(64, 20);
			this.tbMarginL.TabIndex = 1;
			this.tbMarginL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbMarginR
			// 
			this.tbMarginR.DecimalPlaces = 1;
			this.tbMarginR.Location = new System.Drawing.Point(160, 80);
			this.tbMarginR.Name = "tbMarginR";
			this.tbMarginR.Size = new System.Drawing.Size(64, 20);
			this.tbMarginR.TabIndex = 2;
			this.tbMarginR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbMarginT
			// 
			this.tbMarginT.DecimalPlaces = 1;
			this.tbMarginT.Location = new System.Drawing.Point(88, 32);
			this.tbMarginT.Name = "tbMarginT";
			this.tbMarginT.Size = new System.Drawing.Size(64, 20);
			this.tbMarginT.TabIndex = 3;
			this.tbMarginT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbMarginB
			// 
			this.tbMarginB.DecimalPlaces = 1;
			this.tbMarginB.Location = new System.Drawing.Point(88, 128);
			this.tbMarginB.Name = "tbMarginB";
			this.tbMarginB.Size = new System.Drawing.Size(64, 20);
			this.tbMarginB.TabIndex = 4;
			this.tbMarginB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// bt_OK
			// 
			this.bt_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bt_OK.Location = new System.Drawing.Point(60, 376);
			this.bt_OK.Name = "bt_OK";
			this.bt_OK.TabIndex = 5;
			this.bt_OK.Text = "bt_OK";
			this.bt_OK.Click += new System.EventHandler(this.bt_OK_Click);
			// 
			// bt_Cancel
			// 
			this.bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bt_Cancel.Location = new System.Drawing.Point(188, 376);
			this.bt_Cancel.Name = "bt_Cancel";
			this.bt_Cancel.TabIndex = 6;
			this.bt_Cancel.Text = "bt_Cancel";
			this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
			// 
			// rb_Landscape
			// 
			this.rb_Landscape.Location = new System.Drawing.Point(16, 48);
			this.rb_Landscape.Name = "rb_Landscape";
			this.rb_Landscape.TabIndex = 7;
			this.rb_Landscape.Text = "rb_Landscape";
			// 
			// rb_Portrait
			// 
			this.rb_Portrait.Location = new System.Drawing.Point(16, 24);
			this.rb_Portrait.Name = "rb_Portrait";
			this.rb_Portrait.TabIndex = 8;
			this.rb_Portrait.Text = "rb_Portrait";
			// 
			// gb_Orientation
			// 
			this.gb_Orientation.Controls.Add(this.rb_Portrait);
			this.gb_Orientation.Controls.Add(this.rb_Landscape);
			this.gb_Orientation.Location = new System.Drawing.Point(93, 264);
			this.gb_Orientation.Name = "gb_Orientation";
			this.gb_Orientation.Size = new System.Drawing.Size(136, 80);
			this.gb_Orientation.TabIndex = 9;
			this.gb_Orientation.TabStop = false;
			this.gb_Orientation.Text = "gb_Orientation";
			// 
			// gb_Margins
			// 
			this.gb_Margins.Controls.Add(this.l_Right);
			this.gb_Margins.Controls.Add(this.l_Left);
			this.gb_Margins.Controls.Add(this.l_Bottom);
			this.gb_Margins.Controls.Add(this.l_Top);
			this.gb_Margins.Controls.Add(this.tbMarginT);
			this.gb_Margins.Controls.Add(this.tbMarginL);
			this.gb_Margins.Controls.Add(this.tbMarginR);
			this.gb_Margins.Controls.Add(this.tbMarginB);
			this.gb_Margins.Location = new System.Drawing.Point(37, 88);
			this.gb_Margins.Name = "gb_Margins";
			this.gb_Margins.Size = new System.Drawing.Size(248, 160);
			this.gb_Margins.TabIndex = 10;
			this.gb_Margins.TabStop = false;
			this.gb_Margins.Text = "gb_Margins";
			// 
			// l_Right
			// 
			this.l_Right.Location = new System.Drawing.Point(160, 64);
			this.l_Right.Name = "l_Right";
			this.l_Right.Size = new System.Drawing.Size(64, 16);
			this.l_Right.TabIndex = 8;
			this.l_Right.Text = "l_Right";
			this.l_Right.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// l_Left
			// 
			this.l_Left.Location = new System.Drawing.Point(24, 64);
			this.l_Left.Name = "l_Left";
			this.l_Left.Size = new System.Drawing.Size(64, 16);
			this.l_Left.TabIndex = 7;
			this.l_Left.Text = "l_Left";
			this.l_Left.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// l_Bottom
			// 
			this.l_Bottom.Location = new System.Drawing.Point(88, 112);
			this.l_Bottom.Name = "l_Bottom";
			this.l_Bottom.Size = new System.Drawing.Size(64, 16);
			this.l_Bottom.TabIndex = 6;
			this.l_Bottom.Text = "l_Bottom";
			this.l_Bottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// l_Top
			// 
			this.l_Top.Location = new System.Drawing.Point(88, 16);
			this.l_Top.Name = "l_Top";
			this.l_Top.Size = new System.Drawing.Size(64, 16);
			this.l_Top.TabIndex = 5;
			this.l_Top.Text = "l_Top";
			this.l_Top.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// gb_Size
			// 
			this.gb_Size.Controls.Add(this.cbPaperSize);
			this.gb_Size.Location = new System.Drawing.Point(37, 16);
			this.gb_Size.Name = "gb_Size";
			this.gb_Size.Size = new System.Drawing.Size(248, 56);
			this.gb_Size.TabIndex = 11;
			this.gb_Size.TabStop = false;
			this.gb_Size.Text = "gb_Size";
			// 
			// MyPageSetup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 422);
			this.Controls.Add(this.gb_Size);
			this.Controls.Add(this.gb_Margins);
			this.Controls.Add(this.gb_Orientation);
			this.Controls.Add(this.bt_Cancel);
			this.Controls.Add(this.bt_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "MyPageSetup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MyPageSetup";
			this.Load += new System.EventHandler(this.MyPageSetup_Load);
			((System.ComponentModel.ISupportInitialize)(this.tbMarginL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbMarginB)).EndInit();
			this.gb_Orientation.ResumeLayout(false);
			this.gb_Margins.ResumeLayout(false);
			this.gb_Size.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces the designer colours and fonts with the UI_Defines values; the margin boxes and
		/// the paper combo keep their designer look.
		/// </summary>
		private void InitFormats()
		{
			BackColor = UI_Defines.BackColor;
			bt_OK.BackColor = UI_Defines.ButtonColor;
			bt_OK.ForeColor = UI_Defines.TextColor;
			bt_OK.Font = UI_Defines.FontH2;
			bt_Cancel.BackColor = UI_Defines.ButtonColor;
			bt_Cancel.ForeColor = UI_Defines.TextColor;
			bt_Cancel.Font = UI_Defines.FontH2;
			rb_Landscape.ForeColor = UI_Defines.TextColor;
			rb_Landscape.Font = UI_Defines.FontH2;
			rb_Portrait.ForeColor = UI_Defines.TextColor;
			rb_Portrait.Font = UI_Defines.FontH2;
			l_Left.Font = UI_Defines.FontH2;
			l_Left.ForeColor = UI_Defines.TextColor;
			l_Right.Font = UI_Defines.FontH2;
			l_Right.ForeColor = UI_Defines.TextColor;
			l_Top.Font = UI_Defines.FontH2;
			l_Top.ForeColor = UI_Defines.TextColor;
			l_Bottom.Font = UI_Defines.FontH2;
			l_Bottom.ForeColor = UI_Defines.TextColor;
			gb_Margins.Font = UI_Defines.FontH2;
			gb_Margins.ForeColor = UI_Defines.TextColor;
			gb_Orientation.Font = UI_Defines.FontH2;
			gb_Orientation.ForeColor = UI_Defines.TextColor;
			gb_Size.Font = UI_Defines.FontH2;
			gb_Size.ForeColor = UI_Defines.TextColor;
		}

		private void MyPageSetup_Load(object sender, System.EventArgs e)
		{
			LoadData();
			InitFormats();

			// Only the window title is read from the text resource here; the other captions, which
			// the designer sets to the control names, are left to LanguageSwitcher.
			Text = UITextRes.Instance().GetValue("s_PageSetup");
			
			LanguageSwitcher.InitControlsText(this);
		}

		public IPageFormat GetPageFormat()
		{
			return pageFormat;
		}

		public void SetPrinterSettings(PrinterSettings printerSettings)
		{
			this.printerSettings = printerSettings;
		}

		public PrinterSettings GetPrinterSettings()
		{
			return printerSettings;
		}

		public void SetPageFormat(IPageFormat pageFormat)
		{
			this.pageFormat = pageFormat;
		}

		/// <summary>
		/// Both printerSettings and pageFormat must be set by now. Every printer paper size is
		/// listed, wrapped in MyPaperSize. The entry whose PaperName equals pageFormat.PaperName is
		/// selected; if several match, the last one wins, and if none matches, nothing is selected.
		/// </summary>
		private void LoadData()
		{
			cbPaperSize.Items.Clear();

			MyPaperSize paperSize;
			foreach (PaperSize size in printerSettings.PaperSizes)
			{
				paperSize = new MyPaperSize(size);
				cbPaperSize.Items.Add(paperSize);

				if (size.PaperName == pageFormat.PaperName)
				{
					cbPaperSize.SelectedItem = paperSize;
				}
			}

			// PageBorder stores margins in tenths of the shown unit, so 150 appears as 15.0. The
			// scaled value must lie within each box's Minimum and Maximum, which keep the
			// NumericUpDown defaults of 0 and 100, or setting Value throws
			// ArgumentOutOfRangeException.
			tbMarginL.Value = (decimal)pageFormat.PageBorder.Left / 10;
			tbMarginR.Value = (decimal)pageFormat.PageBorder.Right / 10;
			tbMarginT.Value = (decimal)pageFormat.PageBorder.Top / 10;
			tbMarginB.Value = (decimal)pageFormat.PageBorder.Bottom / 10;

			// Exactly one radio button ends up checked, so bt_OK_Click can treat "not landscape"
			// as portrait.
			if (pageFormat.IsLandscape())
			{
				rb_Landscape.Checked = true;
			}
			else
			{
				rb_Portrait.Checked = true;
			}
		}

		/// <summary>
		/// The button's DialogResult is OK, so a modal caller gets OK back after this handler has
		/// written the dialog state into pageFormat.
		/// </summary>
		private void bt_OK_Click(object sender, System.EventArgs e)
		{
			// Reverses LoadData's scaling, so 15.0 becomes 150. The int cast truncates, but with
			// one decimal place the product is already a whole number.
			pageFormat.PageBorder.Left = (int)(tbMarginL.Value * 10);
			pageFormat.PageBorder.Right = (int)(tbMarginR.Value * 10);
			pageFormat.PageBorder.Top = (int)(tbMarginT.Value * 10);
			pageFormat.PageBorder.Bottom = (int)(tbMarginB.Value * 10);

			if (rb_Landscape.Checked)
			{
				pageFormat.SetLandscape(true);
			}
			else
			{
				pageFormat.SetLandscape(false);
			}

			// If paper size changed
			// Convert unit size of prinervalue (1/100 inch) to cm (1/10 mm)
			// http://aspnetresource.com/newsgroups/microsoft.public.dotnet.framework.compactframework/8700
			if (cbPaperSize.SelectedItem != null)
			{
				// Reached only with a selection. When nothing matched in LoadData and the user
				// picked nothing, the paper name and page size stay as they were.
				MyPaperSize paperSize = (MyPaperSize)cbPaperSize.SelectedItem;
				string name = paperSize.PaperSize.PaperName;
				pageFormat.PaperName = name;
				if ("A4" == name)
				{
					// A4 and A5 get fixed sizes in tenths of a millimetre, 210 × 297 mm and 148 ×
					// 210 mm, rather than sizes converted from the printer values.
					pageFormat.PageWidth = 2100;
					pageFormat.PageHeight = 2970;
				}
				else if ("A5" == name)
				{
					pageFormat.PageWidth = 1480;
					pageFormat.PageHeight = 2100;
				}
				else
				{
					// PaperSize reports hundredths of an inch, so dividing by 100 gives inches and
					// multiplying by 254 gives tenths of a millimetre, with + 0.5 rounding to
					// nearest. A width of 850 gives 2159.0 + 0.5, which becomes 2159.
					double width = paperSize.PaperSize.Width;
					pageFormat.PageWidth = (int) ((width / 100.0f * 254.0) + 0.5);
					double height = paperSize.PaperSize.Height;
					pageFormat.PageHeight = (int) ((height / 100.0f * 254.0) + 0.5);
				}
			}

			// A form shown with ShowDialog is only hidden by Close, so the caller can still read
			// its results afterwards.
			this.Close();
		}

		private void bt_Cancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
