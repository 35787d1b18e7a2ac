/*
 * Modal dialog that lets the user pick a CSV file and a start position, then hands both to the
 * owning UI_Main for import. The UI_Main is stored before InitFormats reads its PosVisible flag.
 * The browse button fills the path box, and that change enables OK. OK checks that the file
 * exists, calls ImportData with the spinner value minus one and closes. The position checkbox
 * switches text-position drawing on UI_Main right away, while the dialog is still open.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Galrano.UI_Label.Controls 
{
	/// <summary>
	/// Zusammenfassung für Import.
	/// </summary>
	public class Import : System.Windows.Forms.Form
	{
		#region Felder
		//---------------------------------------------
		private System.Windows.Forms.Button bt_Cancel;
		private System.Windows.Forms.TextBox tb_File;
		private System.Windows.Forms.Button bt_OK;
		private System.Windows.Forms.Button ignore_btSearch;
		private System.Windows.Forms.Label l_StartPos;
		private System.Windows.Forms.CheckBox cb_ShowPos;
		private System.Windows.Forms.NumericUpDown ignore_tb_StartPos;
		#endregion

		#region Variablen
		//---------------------------------------------
		private UI_Main ui_Main = null;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Konstruktoren
		//---------------------------------------------
		public Import(UI_Main ui_Main)
		{
			// Must be assigned before InitFormats runs, because InitFormats reads
			// ui_Main.PosVisible.
			this.ui_Main = ui_Main;	
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();

			// Runs after InitializeComponent so that the controls whose texts are set already
			// exist.
			InitItemsText();
			InitFormats();
		}
		#endregion

		#region Formate
		private void InitFormats() 
		{
			this.BackColor = UI_Utils.UI_Defines.BackColor;

			// Buttonbar
			bt_OK.BackColor = UI_Utils.UI_Defines.ButtonColor;
			bt_OK.ForeColor = UI_Utils.UI_Defines.TextColor;
			bt_OK.Font = UI_Utils.UI_Defines.FontH2;

			// Buttonbar
			bt_Cancel.BackColor = UI_Utils.UI_Defines.ButtonColor;
			bt_Cancel.ForeColor = UI_Utils.UI_Defines.TextColor;
			bt_Cancel.Font = UI_Utils.UI_Defines.FontH2;

			// Buttonbar
			ignore_btSearch.BackColor = UI_Utils.UI_Defines.ButtonColor;
			ignore_btSearch.ForeColor = UI_Utils.UI_Defines.TextColor;
			ignore_btSearch.Font = UI_Utils.UI_Defines.FontH2;

			tb_File.ForeColor = UI_Utils.UI_Defines.TextColor;
			tb_File.Font = UI_Utils.UI_Defines.FontH2;

			ignore_tb_StartPos.ForeColor = UI_Utils.UI_Defines.TextColor;
			ignore_tb_StartPos.Font = UI_Utils.UI_Defines.FontH2;

			l_StartPos.ForeColor = UI_Utils.UI_Defines.TextColor;
			l_StartPos.Font = UI_Utils.UI_Defines.FontH2;

			cb_ShowPos.ForeColor = UI_Utils.UI_Defines.TextColor;
			cb_ShowPos.Font = UI_Utils.UI_Defines.FontH2;

			// CheckedChanged is already wired at this point, so if PosVisible differs from the
			// unchecked default, cb_ShowPos_CheckedChanged runs and redraws UI_Main once at
			// startup.
			cb_ShowPos.Checked = ui_Main.PosVisible;
		}
		#endregion


		#region BasisFunktionen
		//---------------------------------------------
		private void InitItemsText()
		{
			this.Text = UI_Utils.UITextRes.Instance().GetValue("s_ImportData");
			UI_Utils.LanguageSwitcher.InitControlsText(this);
		}
		public void InitStartPos(int pos)
		{
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its range of 1
			// to 1000.
			ignore_tb_StartPos.Value = pos;
		}

		private void bt_Start_Click(object sender, System.EventArgs e)
		{
			// An empty path does nothing, and a missing file only shows a message, so the dialog
			// stays open for a correction.
			if ("" != tb_File.Text) 
			{
                System.IO.FileInfo file = new System.IO.FileInfo(tb_File.Text);
				if(file.Exists) 
				{
					// The user sees a position starting at 1, but the value minus one is passed
					// on, so 1 becomes 0 and 5 becomes 4.
					ui_Main.ImportData(tb_File.Text, (int)ignore_tb_StartPos.Value-1);
					Close();
				}
				else
				{
					MessageBox.Show("'" + tb_File.Text + "' " + UI_Utils.UITextRes.Instance().GetValue("msg_notfound"), UI_Utils.UITextRes.Instance().GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Hand );
				}
			}
		}

		private void ignore_btSearch_Click(object sender, System.EventArgs e)
		{
			string lastDir = Label_Utils.LabelSettings.Instance().LastOpenedDir;
			Galrano.Utils.SelectFile s = new Galrano.Utils.SelectFile(lastDir, false);
			ArrayList filenames = s.SearchFile(out lastDir, "CSV (Comma Separated Values)|*.csv");
			
			// Only a single non-empty selection is taken; setting the textbox text enables OK, and
			// the folder is saved for the next browse.
			if (1 == filenames.Count)
			{
				string file = Convert.ToString(filenames[0]);
				if(file != ""){
					tb_File.Text = file;
					Label_Utils.LabelSettings.Instance().LastOpenedDir = lastDir;
				}
			}
		}

		//---------------------------------------------
		#endregion

		private void cb_ShowPos_CheckedChanged(object sender, System.EventArgs e)
		{
			// The change reaches UI_Main at once rather than on OK, and nothing reverts it on
			// cancel.
			ui_Main.DrawTextPositions(cb_ShowPos.Checked);
			ui_Main.Invalidate();
		}

		private void tb_File_TextChanged(object sender, System.EventArgs e)
		{
			bt_OK.Enabled = true;
		}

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
			}
			base.Dispose( disposing );
		}


		#region Von Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.bt_Cancel = new System.Windows.Forms.Button();
			this.bt_OK = new System.Windows.Forms.Button();
			this.ignore_btSearch = new System.Windows.Forms.Button();
			this.tb_File = new System.Windows.Forms.TextBox();
			this.ignore_tb_StartPos = new System.Windows.Forms.NumericUpDown();
			this.l_StartPos = new System.Windows.Forms.Label();
			this.cb_ShowPos = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.ignore_tb_StartPos)).BeginInit();
			this.SuspendLayout();
			// 
			// bt_Cancel
			// 
			this.bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.bt_Cancel.Location = new System.Drawing.Point(154, 112);
			this.bt_Cancel.Name = "bt_Cancel";
			this.bt_Cancel.Size = new System.Drawing.Size(88, 23);
			this.bt_Cancel.TabIndex = 18;
			this.bt_Cancel.Text = "bt_Cancel";
			// 
			// bt_OK
			// 
			this.bt_OK.Location = new System.Drawing.Point(50, 112);
			this.bt_OK.Name = "bt_OK";
			this.bt_OK.Size = new System.Drawing.Size(88, 23);
			this.bt_OK.TabIndex = 25;
			this.bt_OK.Text = "bt_OK";
			this.bt_OK.Click += new System.EventHandler(this.bt_Start_Click);
			// 
			// ignore_btSearch
			// 
			this.ignore_btSearch.Location = new System.Drawing.Point(238, 8);
			this.ignore_btSearch.Name = "ignore_btSearch";
			this.ignore_btSearch.Size = new System.Drawing.Size(24, 20);
			this.ignore_btSearch.TabIndex = 26;
			this.ignore_btSearch.Text = "...";
			this.ignore_btSearch.Click += new System.EventHandler(this.ignore_btSearch_Click);
			// 
			// tb_File
			// 
			this.tb_File.Location = new System.Drawing.Point(30, 8);
			this.tb_File.Name = "tb_File";
			this.tb_File.Size = new System.Drawing.Size(200, 20);
			this.tb_File.TabIndex = 27;
			this.tb_File.Text = "";
			this.tb_File.TextChanged += new System.EventHandler(this.tb_File_TextChanged);
			// 
			// ignore_tb_StartPos
			// 
			this.ignore_tb_StartPos.Location = new System.Drawing.Point(144, 40);
			this.ignore_tb_StartPos.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.ignore_tb_StartPos.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.ignore_tb_StartPos.Name = "ignore_tb_StartPos";
			this.ignore_tb_StartPos.Size = new System.Drawing.Size(48, 20);
			this.ignore_tb_StartPos.TabIndex = 28;
			this.ignore_tb_StartPos.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ignore_tb_StartPos.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			// 
			// l_StartPos
			// 
			this.l_StartPos.Location = new System.Drawing.Point(30, 40);
			this.l_StartPos.Name = "l_StartPos";
			this.l_StartPos.Size = new System.Drawing.Size(100, 19);
			this.l_StartPos.TabIndex = 29;
			this.l_StartPos.Text = "l_StartPos";
			// 
			// cb_ShowPos
			// 
			this.cb_ShowPos.Location = new System.Drawing.Point(30, 72);
			this.cb_ShowPos.Name = "cb_ShowPos";
			this.cb_ShowPos.Size = new System.Drawing.Size(168, 24);
			this.cb_ShowPos.TabIndex = 30;
			this.cb_ShowPos.Text = "cb_ShowPos";
			this.cb_ShowPos.CheckedChanged += new System.EventHandler(this.cb_ShowPos_CheckedChanged);
			// 
			// Import
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 152);
			this.Controls.Add(this.cb_ShowPos);
			this.Controls.Add(this.l_StartPos);
			this.Controls.Add(this.ignore_tb_StartPos);
			this.Controls.Add(this.tb_File);
			this.Controls.Add(this.ignore_btSearch);
			this.Controls.Add(this.bt_OK);
			this.Controls.Add(this.bt_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Import";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.ignore_tb_StartPos)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	
	}
}
