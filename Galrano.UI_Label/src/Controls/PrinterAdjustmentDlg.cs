/*
 * A dialog that lets the user shift label printing by adding horizontal and vertical offsets in
 * millimetres to the shared printer divergence taken from LabelSettings. It also has buttons to
 * reset the offsets and to print a sample page. The constructor builds the controls, localizes and
 * styles them, then calls LoadData to show the current totals. Apply adds the up-down values to
 * the divergence, which is stored at ten times the millimetre value; LoadData divides by ten for
 * display and zeroes the inputs again. Sample printing is delegated to the UI_Main passed in, and
 * the Close button, which is also the Escape button, ends the dialog with DialogResult.Abort.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galrano.Label_Utils;
using Galrano.UI_Utils;
using Galrano.Utils;

namespace Galrano
{
	namespace UI_Label
	{
		namespace Controls
		{
			/// <summary>
			/// Summary description for PrinterAdjustmentDlg.
			/// </summary>
			public class PrinterAdjustmentDlg : System.Windows.Forms.Form
			{
		#region Attributes

			/// <summary>
			/// Owner form, used only to print the sample page, both from the sample-page button and
			/// from the prompt after Apply.
			/// </summary>
			private UI_Main ui_Main = null;
			/// <summary>Holds printer adusting values.</summary>
			private PrinterDivergence printerDiv = LabelSettings.Instance().PrinterDiv;
			/// <summary>
			/// Millimetre offset, with one decimal place, to add on the next Apply; it is a delta,
			/// not a total.
			/// </summary>
			private System.Windows.Forms.NumericUpDown ignore_tbUnitLeft;
			private System.Windows.Forms.NumericUpDown ignore_tbUnitTop;
			private System.Windows.Forms.Button bt_Close;
			private System.Windows.Forms.Button bt_Apply;
			private System.Windows.Forms.Button bt_PrintAdjustPage;
			/// <summary>
			/// Read-only display of the current total horizontal divergence in millimetres, filled
			/// by LoadData.
			/// </summary>
			private System.Windows.Forms.TextBox ignore_tb_Hor;
			private System.Windows.Forms.TextBox ignore_tb_Ver;
			private System.Windows.Forms.Label l_PrinterAdjustVer;
			private System.Windows.Forms.Label l_PrinterAdjustHor;
			private System.Windows.Forms.Button bt_Reset;
			private System.Windows.Forms.GroupBox l_Divergence;
			private System.Windows.Forms.GroupBox l_CurDiv;
			private System.Windows.Forms.Label ignore_unit1;
			private System.Windows.Forms.Label ignore_unit2;
			private System.Windows.Forms.Label ignore_unit3;
			private System.Windows.Forms.Label ignore_unit4;
			private System.Windows.Forms.PictureBox pictureBox1;

			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;

		#endregion

		#region Init

			public PrinterAdjustmentDlg(UI_Main ui_Main)
			{
				Logger.Instance ().Log(Logger.Severity.Debug, "PrinterAdjustmentDlg::PrinterAdjustmentDlg()");

				// Must run first, since every following step uses the controls it creates.
				InitializeComponent();

				this.ui_Main = ui_Main;
				this.Text = UITextRes.Instance ().GetValue ("s_PrinterAdjust");

				// Texts are set before formats; both only touch appearance, and LoadData then
				// fills in the values.
				InitItemsText();
				InitFormats();
				LoadData();
			}

			/// <summary>
			/// Resets the input fields and shows the current divergence.
			/// </summary>
			private void LoadData()
			{
				this.ignore_tbUnitLeft.Value = 0;
				this.ignore_tbUnitTop.Value = 0;
				// The divergence is kept at ten times the millimetre value, so a stored 15 shows
				// as 1.5.
				this.ignore_tb_Hor.Text = Convert.ToString(printerDiv.DivLeft / 10f);
				this.ignore_tb_Ver.Text = Convert.ToString(printerDiv.DivTop / 10f);
			}

			/// <summary>
			/// Initializes the visual too-specific coloring and font attributes of the text-item controls.
			/// </summary>
			private void InitFormats()
			{
				this.BackColor = UI_Defines.BackColor;

				this.bt_PrintAdjustPage.BackColor = UI_Defines.ButtonColor;
				this.bt_PrintAdjustPage.ForeColor = UI_Defines.TextColor;
				this.bt_PrintAdjustPage.Font = UI_Defines.FontH2;

				this.bt_Apply.BackColor = UI_Defines.ButtonColor;
				this.bt_Apply.ForeColor = UI_Defines.TextColor;
				this.bt_Apply.Font = UI_Defines.FontH2;

				this.bt_Close.BackColor = UI_Defines.ButtonColor;
				this.bt_Close.ForeColor = UI_Defines.TextColor;
				this.bt_Close.Font = UI_Defines.FontH2;

				this.bt_Reset.BackColor = UI_Defines.ButtonColor;
				this.bt_Reset.ForeColor = UI_Defines.TextColor;
				this.bt_Reset.Font = UI_Defines.FontH2;

				this.ignore_tbUnitLeft.ForeColor = UI_Defines.TextColor;
				this.ignore_tbUnitLeft.Font = UI_Defines.FontH2;

				this.ignore_tbUnitTop.ForeColor = UI_Defines.TextColor;
				this.ignore_tbUnitTop.Font = UI_Defines.FontH2;

				this.ignore_tb_Hor.BackColor = UI_Defines.BackColorReadOnly;
				this.ignore_tb_Hor.ForeColor = UI_Defines.TextColor;
				this.ignore_tb_Hor.Font = UI_Defines.FontH2;

				this.ignore_tb_Ver.BackColor = UI_Defines.BackColorReadOnly;
				this.ignore_tb_Ver.ForeColor = UI_Defines.TextColor;
				this.ignore_tb_Ver.Font = UI_Defines.FontH2;

				this.ignore_unit1.Font = UI_Defines.FontH2;
				this.ignore_unit2.Font = UI_Defines.FontH2;
				this.ignore_unit3.Font = UI_Defines.FontH2;
				this.ignore_unit4.Font = UI_Defines.FontH2;

				this.l_CurDiv.ForeColor = UI_Defines.TextColor;
				this.l_CurDiv.Font = UI_Defines.FontH2;

				this.l_Divergence.ForeColor = UI_Defines.TextColor;
				this.l_Divergence.Font = UI_Defines.FontH2;

				this.l_PrinterAdjustHor.ForeColor = UI_Defines.TextColor;
				this.l_PrinterAdjustHor.Font = UI_Defines.FontH2;

				this.l_PrinterAdjustVer.ForeColor = UI_Defines.TextColor;
				this.l_PrinterAdjustVer.Font = UI_Defines.FontH2;
			}

			/// <summary>
			/// Initializes the text of the items.
			/// </summary>
			private void InitItemsText()
			{
				LanguageSwitcher.InitControlsText(this);
			}

		#endregion

		#region Handlers

			/// <summary>
			/// Performs bt_PrintAdjustPage. Prints a sample page.
			/// </summary>
			private void bt_PrintAdjustPage_Click(object sender, System.EventArgs e)
			{
				ui_Main.PrintAdjustPage();
			}

			/// <summary>
			/// Performs bt_Apply. Calculates new divergence and refresh all of the fields.
			/// </summary>
			private void bt_Apply_Click(object sender, System.EventArgs e)
			{
				// Adds to the existing value: with DivLeft at 15 and 1.5 mm entered, DivLeft
				// becomes 15 + 15 = 30 and the display then shows 3.
				printerDiv.DivLeft += (float)this.ignore_tbUnitLeft.Value*10;
				printerDiv.DivTop += (float)this.ignore_tbUnitTop.Value*10;			

				// Zeroing the inputs here means a second Apply click adds nothing more, and the
				// totals are refreshed before the test-print prompt appears.
				LoadData();

				/// <summary>Ask for test print.</summary>
				MessageBoxButtons messageBoxButtons = MessageBoxButtons.YesNo;
				// The second button, No, is the default, so pressing Enter skips the sample print.
				DialogResult d_res = MessageBox.Show(UITextRes.Instance().GetValue ("msg_PrintAdjustPage"),
					UITextRes.Instance().GetValue ("s_TitleLabel"), messageBoxButtons,
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (d_res == DialogResult.Yes)
				{
					this.ui_Main.PrintAdjustPage();
				}

				Logger.Instance ().Log(Logger.Severity.Debug, String.Format ("PrinterAdjustmentDlg(): DivLeft: {0}", printerDiv.DivLeft));
				Logger.Instance ().Log(Logger.Severity.Debug, String.Format ("PrinterAdjustmentDlg(): DivTop: {0}", printerDiv.DivTop));	
			}

			/// <summary>
			/// Performs ignore_tbUnitLeft_Enter.
			/// </summary>
			private void ignore_tbUnitLeft_Enter(object sender, System.EventArgs e)
			{
				// Only the left input is wired to this handler; entering it hands focus straight
				// back to the form.
				this.Focus();
			}

			/// <summary>
			/// Performs bt_Reset.
			/// </summary>
			private void bt_Reset_Click(object sender, System.EventArgs e)
			{
				// Clears both offsets outright rather than undoing the last Apply; LoadData then
				// shows 0 and clears the inputs.
				printerDiv.DivLeft = 0;
				printerDiv.DivTop = 0;					

				LoadData();
			}

		#endregion

		#region Component Designer generated code

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// Designer components are released only on explicit disposal; base disposal runs
				// in either case.
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			#region Windows Form Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrinterAdjustmentDlg));
				this.bt_Close = new System.Windows.Forms.Button();
				this.l_PrinterAdjustVer = new System.Windows.Forms.Label();
				this.l_PrinterAdjustHor = new System.Windows.Forms.Label();
				this.ignore_tbUnitLeft = new System.Windows.Forms.NumericUpDown();
				this.ignore_tbUnitTop = new System.Windows.Forms.NumericUpDown();
				this.bt_PrintAdjustPage = new System.Windows.Forms.Button();
				this.bt_Apply = new System.Windows.Forms.Button();
				this.l_Divergence = new System.Windows.Forms.GroupBox();
				this.ignore_unit2 = new System.Windows.Forms.Label();
				this.ignore_unit1 = new System.Windows.Forms.Label();
				this.l_CurDiv = new System.Windows.Forms.GroupBox();
				this.ignore_tb_Ver = new System.Windows.Forms.TextBox();
				this.ignore_tb_Hor = new System.Windows.Forms.TextBox();
				this.ignore_unit3 = new System.Windows.Forms.Label();
				this.ignore_unit4 = new System.Windows.Forms.Label();
				this.bt_Reset = new System.Windows.Forms.Button();
				this.pictureBox1 = new System.Windows.Forms.PictureBox();
				((System.ComponentModel.ISupportInitialize)(this.ignore_tbUnitLeft)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.ignore_tbUnitTop)).BeginInit();
				this.l_Divergence.SuspendLayout();
				this.l_CurDiv.SuspendLayout();
				this.SuspendLayout();
				// 
				// bt_Close
				// 
				this.bt_Close.DialogResult = System.Windows.Forms.DialogResult.Abort;
				this.bt_Close.Location = new System.Drawing.Point(298, 312);
				this.bt_Close.Name = "bt_Close";
				this.bt_Close.Size = new System.Drawing.Size(94, 23);
				this.bt_Close.TabIndex = 17;
				this.bt_Close.Text = "bt_Close";
				// 
				// l_PrinterAdjustVer
				// 
				this.l_PrinterAdjustVer.Location = new System.Drawing.Point(8, 50);
				this.l_PrinterAdjustVer.Name = "l_PrinterAdjustVer";
				this.l_PrinterAdjustVer.Size = new System.Drawing.Size(96, 23);
				this.l_PrinterAdjustVer.TabIndex = 13;
				this.l_PrinterAdjustVer.Text = "l_PrinterAdjustVer";
				this.l_PrinterAdjustVer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// l_PrinterAdjustHor
				// 
				this.l_PrinterAdjustHor.Location = new System.Drawing.Point(8, 24);
				this.l_PrinterAdjustHor.Name = "l_PrinterAdjustHor";
				this.l_PrinterAdjustHor.Size = new System.Drawing.Size(96, 23);
				this.l_PrinterAdjustHor.TabIndex = 12;
				this.l_PrinterAdjustHor.Text = "l_PrinterAdjustHor";
				this.l_PrinterAdjustHor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// ignore_tbUnitLeft
				// 
				this.ignore_tbUnitLeft.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.ignore_tbUnitLeft.DecimalPlaces = 1;
				this.ignore_tbUnitLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.ignore_tbUnitLeft.Location = new System.Drawing.Point(112, 24);
				this.ignore_tbUnitLeft.Maximum = new System.Decimal(new int[] {
                                                                                  50,
                                                                                  0,
                                                                                  0,
                                                                                  0});
				this.ignore_tbUnitLeft.Minimum = new System.Decimal(new int[] {
                                                                                  50,
                                                                                  0,
                                                                                  0,
                                                                                  -2147483648});
				this.ignore_tbUnitLeft.Name = "ignore_tbUnitLeft";
				this.ignore_tbUnitLeft.Size = new System.Drawing.Size(56, 17);
				this.ignore_tbUnitLeft.TabIndex = 21;
				this.ignore_tbUnitLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				this.ignore_tbUnitLeft.Enter += new System.EventHandler(this.ignore_tbUnitLeft_Enter);
				// 
				// ignore_tbUnitTop
				// 
				this.ignore_tbUnitTop.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.ignore_tbUnitTop.DecimalPlaces = 1;
				this.ignore_tbUnitTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.ignore_tbUnitTop.Location = new System.Drawing.Point(112, 56);
				this.ignore_tbUnitTop.Maximum = new System.Decimal(new int[] {
                                                                                 50,
                                                                                 0,
                                                                                 0,
                                                                                 0});
				this.ignore_tbUnitTop.Minimum = new System.Decimal(new int[] {
                                                                                 50,
                                                                                 0,
                                                                                 0,
                                                                                 -2147483648});
				this.ignore_tbUnitTop.Name = "ignore_tbUnitTop";
				this.ignore_tbUnitTop.Size = new System.Drawing.Size(56, 17);
				this.ignore_tbUnitTop.TabIndex = 22;
				this.ignore_tbUnitTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				// 
				// bt_PrintAdjustPage
				// 
				this.bt_PrintAdjustPage.Location = new System.Drawing.Point(42, 312);
				this.bt_PrintAdjustPage.Name = "bt_PrintAdjustPage";
				this.bt_PrintAdjustPage.Size = new System.Drawing.Size(134, 23);
				this.bt_PrintAdjustPage.TabIndex = 23;
				this.bt_PrintAdjustPage.Text = "bt_PrintAdjustPage";
				this.bt_PrintAdjustPage.Click += new System.EventHandler(this.bt_PrintAdjustPage_Click);
				// 
				// bt_Apply
				// 
				this.bt_Apply.Location = new System.Drawing.Point(190, 312);
				this.bt_Apply.Name = "bt_Apply";
				this.bt_Apply.Size = new System.Drawing.Size(94, 23);
				this.bt_Apply.TabIndex = 24;
				this.bt_Apply.Text = "bt_Apply";
				this.bt_Apply.Click += new System.EventHandler(this.bt_Apply_Click);
				// 
				// l_Divergence
				// 
				this.l_Divergence.Controls.Add(this.ignore_unit2);
				this.l_Divergence.Controls.Add(this.ignore_unit1);
				this.l_Divergence.Controls.Add(this.ignore_tbUnitTop);
				this.l_Divergence.Controls.Add(this.l_PrinterAdjustVer);
				this.l_Divergence.Controls.Add(this.l_PrinterAdjustHor);
				this.l_Divergence.Controls.Add(this.ignore_tbUnitLeft);
				this.l_Divergence.Location = new System.Drawing.Point(8, 200);
				this.l_Divergence.Name = "l_Divergence";
				this.l_Divergence.Size = new System.Drawing.Size(216, 88);
				this.l_Divergence.TabIndex = 25;
				this.l_Divergence.TabStop = false;
				this.l_Divergence.Text = "l_Divergence";
				// 
				// ignore_unit2
				// 
				this.ignore_unit2.Location = new System.Drawing.Point(176, 52);
				this.ignore_unit2.Name = "ignore_unit2";
				this.ignore_unit2.Size = new System.Drawing.Size(32, 21);
				this.ignore_unit2.TabIndex = 24;
				this.ignore_unit2.Text = "mm";
				this.ignore_unit2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// ignore_unit1
				// 
				this.ignore_unit1.Location = new System.Drawing.Point(176, 20);
				this.ignore_unit1.Name = "ignore_unit1";
				this.ignore_unit1.Size = new System.Drawing.Size(32, 21);
				this.ignore_unit1.TabIndex = 23;
				this.ignore_unit1.Text = "mm";
				this.ignore_unit1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// l_CurDiv
				// 
				this.l_CurDiv.Controls.Add(this.ignore_tb_Ver);
				this.l_CurDiv.Controls.Add(this.ignore_tb_Hor);
				this.l_CurDiv.Controls.Add(this.ignore_unit3);
				this.l_CurDiv.Controls.Add(this.ignore_unit4);
				this.l_CurDiv.Location = new System.Drawing.Point(232, 200);
				this.l_CurDiv.Name = "l_CurDiv";
				this.l_CurDiv.Size = new System.Drawing.Size(96, 88);
				this.l_CurDiv.TabIndex = 26;
				this.l_CurDiv.TabStop = false;
				this.l_CurDiv.Text = "l_CurDiv";
				// 
				// ignore_tb_Ver
				// 
				this.ignore_tb_Ver.BackColor = System.Drawing.SystemColors.Control;
				this.ignore_tb_Ver.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.ignore_tb_Ver.Location = new System.Drawing.Point(8, 56);
				this.ignore_tb_Ver.Name = "ignore_tb_Ver";
				this.ignore_tb_Ver.ReadOnly = true;
				this.ignore_tb_Ver.Size = new System.Drawing.Size(40, 13);
				this.ignore_tb_Ver.TabIndex = 15;
				this.ignore_tb_Ver.Text = "";
				this.ignore_tb_Ver.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				// 
				// ignore_tb_Hor
				// 
				this.ignore_tb_Hor.BackColor = System.Drawing.SystemColors.Control;
				this.ignore_tb_Hor.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.ignore_tb_Hor.Location = new System.Drawing.Point(8, 24);
				this.ignore_tb_Hor.Name = "ignore_tb_Hor";
				this.ignore_tb_Hor.ReadOnly = true;
				this.ignore_tb_Hor.Size = new System.Drawing.Size(40, 13);
				this.ignore_tb_Hor.TabIndex = 14;
				this.ignore_tb_Hor.Text = "";
				this.ignore_tb_Hor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				// 
				// ignore_unit3
				// 
				this.ignore_unit3.Location = new System.Drawing.Point(56, 20);
				this.ignore_unit3.Name = "ignore_unit3";
				this.ignore_unit3.Size = new System.Drawing.Size(32, 21);
				this.ignore_unit3.TabIndex = 25;
				this.ignore_unit3.Text = "mm";
				this.ignore_unit3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// ignore_unit4
				// 
				this.ignore_unit4.Location = new System.Drawing.Point(56, 52);
				this.ignore_unit4.Name = "ignore_unit4";
				this.ignore_unit4.Size = new System.Drawing.Size(32, 21);
				this.ignore_unit4.TabIndex = 25;
				this.ignore_unit4.Text = "mm";
				this.ignore_unit4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				// 
				// bt_Reset
				// 
				this.bt_Reset.Location = new System.Drawing.Point(336, 232);
				this.bt_Reset.Name = "bt_Reset";
				this.bt_Reset.Size = new System.Drawing.Size(88, 23);
				this.bt_Reset.TabIndex = 27;
				this.bt_Reset.Text = "bt_Reset";
				this.bt_Reset.Click += new System.EventHandler(this.bt_Reset_Click);
				// 
				// pictureBox1
				// 
				this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
				this.pictureBox1.Location = new System.Drawing.Point(120, 8);
				this.pictureBox1.Name = "pictureBox1";
				this.pictureBox1.Size = new System.Drawing.Size(184, 184);
				this.pictureBox1.TabIndex = 28;
				this.pictureBox1.TabStop = false;
				// 
				// PrinterAdjustmentDlg
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.CancelButton = this.bt_Close;
				this.ClientSize = new System.Drawing.Size(434, 352);
				this.Controls.Add(this.pictureBox1);
				this.Controls.Add(this.bt_Reset);
				this.Controls.Add(this.l_Divergence);
				this.Controls.Add(this.bt_Apply);
				this.Controls.Add(this.bt_PrintAdjustPage);
				this.Controls.Add(this.bt_Close);
				this.Controls.Add(this.l_CurDiv);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.Name = "PrinterAdjustmentDlg";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				((System.ComponentModel.ISupportInitialize)(this.ignore_tbUnitLeft)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.ignore_tbUnitTop)).EndInit();
				this.l_Divergence.ResumeLayout(false);
				this.l_CurDiv.ResumeLayout(false);
				this.ResumeLayout(false);

			}
			#endregion

		#endregion
			}
		}
	}
}
