/*
 * A fixed-size about dialog with a title label, the product version and an OK button that returns
 * DialogResult.OK; its caption is the "mi_Info" text without trailing dots, then
 * LanguageSwitcher.InitControlsText runs over it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils.Controls
{
	/// <summary>
	/// The program's about dialog (Help > Info): its title and version.
	/// </summary>
	public class Info : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label s_TitleLabel;
		private System.Windows.Forms.Label ignore_Version;
		private System.Windows.Forms.Button bt_OK;

		public Info()
		{
			InitializeComponent();
			Text = UITextRes.Instance().GetValue("mi_Info").TrimEnd('.');
			ignore_Version.Text = Application.ProductVersion;
			LanguageSwitcher.InitControlsText(this);
		}

		private void InitializeComponent()
		{
			this.s_TitleLabel = new System.Windows.Forms.Label();
			this.ignore_Version = new System.Windows.Forms.Label();
			this.bt_OK = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.s_TitleLabel.Font = UI_Defines.FontH2;
			this.s_TitleLabel.Location = new System.Drawing.Point(16, 16);
			this.s_TitleLabel.Name = "s_TitleLabel";
			this.s_TitleLabel.Size = new System.Drawing.Size(280, 20);

			this.ignore_Version.Location = new System.Drawing.Point(16, 44);
			this.ignore_Version.Name = "ignore_Version";
			this.ignore_Version.Size = new System.Drawing.Size(280, 20);

			this.bt_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bt_OK.Location = new System.Drawing.Point(221, 76);
			this.bt_OK.Name = "bt_OK";
			this.bt_OK.Size = new System.Drawing.Size(75, 23);

			this.AcceptButton = this.bt_OK;
			this.ClientSize = new System.Drawing.Size(312, 112);
			this.Controls.Add(this.s_TitleLabel);
			this.Controls.Add(this.ignore_Version);
			this.Controls.Add(this.bt_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
