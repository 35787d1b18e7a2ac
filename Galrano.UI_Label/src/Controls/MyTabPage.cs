using System.Windows.Forms;
using Galrano.Interfaces;

namespace Galrano.UI_Label.Controls {
	/// <summary>
	/// Zusammenfassung für MyTabPage.
	/// </summary>
	public class MyTabPage : System.Windows.Forms.TabPage
	{
		#region Konstruktoren
		public MyTabPage()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			InitFormats();
		}
		#endregion

		#region public Funktionen
		public void SetModel(IModel model, string file){
			// A null model leaves the page empty with no caption.
			if(model != null){
				// The tab caption is the business-unit name looked up in the model's text
				// resources.
				base.Text = model.GetAppTextRessources().GetValue(model.GetBusinessUnit().Name);
				// Name holds the file path, which is also handed to the Data view.
				base.Name = file;

				base.Tag = model;

				Data data = new Data(Name);
				data.Dock = DockStyle.Fill;

				// The model is set before the view is added, so it is in place when the view first
				// appears.
				data.SetModel(model);
				this.Controls.Add(data);
				Visible = true;
			}
		}
		#endregion

		#region private Funktionen
		private void InitFormats()
		{
			this.BackColor = UI_Utils.UI_Defines.BackColor;
		}
		#endregion

		#region Von Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
		}
		#endregion
	}
}
