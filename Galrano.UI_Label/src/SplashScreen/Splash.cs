using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Galrano.UI_Label.SplashScreen
{
	/// <summary>
	/// The splash screen: the program's title on a blank placeholder picture, shown while the
	/// program starts. Show and Close are called on the splash thread, which keeps the time;
	/// the window itself is built, shown and closed on the main window's thread, since Windows
	/// Forms under Mono crashes when two threads build forms at once.
	/// </summary>
	public class Splash : ISplashScreen
	{
		private readonly string title;
		private Form mainForm = null;
		private Form splashForm = null;

		public Splash(string title)
		{
			this.title = title;
		}

		/// <summary>
		/// Waits for the main window and shows the splash window above it. The splash thread
		/// must not keep the program alive if the start fails.
		/// </summary>
		public void Show()
		{
			Thread.CurrentThread.IsBackground = true;
			while (Application.OpenForms.Count == 0 || !Application.OpenForms[0].IsHandleCreated)
			{
				Thread.Sleep(50);
			}
			mainForm = Application.OpenForms[0];
			mainForm.Invoke(new MethodInvoker(ShowForm));
		}

		public void Close()
		{
			if (null != mainForm)
			{
				mainForm.BeginInvoke(new MethodInvoker(splashForm.Close));
			}
		}

		private void ShowForm()
		{
			splashForm = new Form();
			splashForm.FormBorderStyle = FormBorderStyle.None;
			splashForm.StartPosition = FormStartPosition.CenterScreen;
			splashForm.ShowInTaskbar = false;
			splashForm.TopMost = true;
			splashForm.ClientSize = new Size(400, 240);
			splashForm.BackColor = Color.White;
			Label titleLabel = new Label();
			titleLabel.Text = title;
			titleLabel.Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold);
			titleLabel.TextAlign = ContentAlignment.MiddleCenter;
			titleLabel.Dock = DockStyle.Fill;
			splashForm.Controls.Add(titleLabel);
			splashForm.Show();
		}
	}

	/// <summary>
	/// German splash screen.
	/// </summary>
	public class Splash_DE : Splash
	{
		public Splash_DE() : base("Galrano Beschriftungstool")
			{}
	}

	/// <summary>
	/// English splash screen.
	/// </summary>
	public class Splash_EN : Splash
	{
		public Splash_EN() : base("Galrano Labelling Tool")
			{}
	}
}
