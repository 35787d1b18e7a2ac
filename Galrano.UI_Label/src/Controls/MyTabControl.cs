/*
 * Tab control that paints its own tab headers and keeps the model manager in step with the
 * selected tab. Each page is expected to be a MyTabPage whose Tag holds an IModel. OnPaint frames
 * each tab in a colour taken from its model's business-unit image and centres the page text.
 * Selection changes pass the tab's model to the model manager and then notify the registered
 * handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Galrano.Interfaces;
using System.ComponentModel;

namespace Galrano.UI_Label.Controls {
	/// <summary>
	/// Zusammenfassung für MyTabControl.
	/// </summary>
	public class MyTabControl : System.Windows.Forms.TabControl 
	{
		#region Felder
		/// <summary>
		/// Per-instance event, fired after a tab is added, after the selection changes, or when
		/// FireEvent is called.
		/// </summary>
		TabSelectionChangedEvent tabSelectionChangedEvent = new TabSelectionChangedEvent();
		#endregion


		#region Komponenten
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Drawing.StringFormat format = null;
		private Color m_Backcolor = Color.Empty;
		#endregion


		#region Konstruktoren
		public MyTabControl()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			InitFormats();

			// UserPaint leaves all header drawing to OnPaint; the other flags buffer the painting
			// and repaint on resize.
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}
		#endregion

		#region Eigenschaften
		//-----------------------------------
		public override Color BackColor {
			get {
				// Color.Empty means the control has no colour of its own, so it follows its
				// parent's colour, or the default colour when it has no parent.
				if (m_Backcolor.Equals(Color.Empty)) {
					if (this.Parent == null) {
						return Control.DefaultBackColor;
					} else {
						return Parent.BackColor;
					}
				} else {
					return m_Backcolor;
				}
			}
			set {
				if (m_Backcolor.Equals(value))
					return;

				m_Backcolor = value;

				Invalidate();

				base.OnBackColorChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region private Funktionen
		//-----------------------------------
		private void InitFormats()
		{
			format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			this.Font = UI_Utils.UI_Defines.FontH2;
		}

		#endregion

		#region protected Funktionen
		protected override void OnPaint(PaintEventArgs e) {
			Graphics grfx = e.Graphics;

			for (int i = 0; i < this.TabCount; i++) {
				// The cast throws for any page that is not a MyTabPage.
				MyTabPage page = (MyTabPage)this.TabPages[i];
				Rectangle r = GetTabRect(i);

				r.Height += 2;

				IModel model = (IModel)page.Tag;

				// Tabs without a model are left blank, with neither frame nor text.
				if (model != null)
				{
					Image img = model.GetBusinessUnit().Img;

					if(img != null){
						// The frame colour is the image's bottom-right pixel, for example (99,49)
						// in a 100×50 image; the cast requires the image to be a Bitmap.
						Color penColor = ((Bitmap)img).GetPixel(img.Width-1, img.Height-1);
						Pen pen = new Pen(penColor);

						if (i!=0) {
                            r.Width-=1;
							grfx.DrawRectangle(pen, r);
						}
						else {
							// The first tab moves 2 pixels right and loses 3 in width: a rectangle
							// at x 0 with width 80 becomes x 2 with width 77, whereas the other
							// tabs only lose 1 pixel of width.
							r.X+=2;
							r.Width-=3;
							grfx.DrawRectangle(pen, r);
						}
						pen.Dispose();
					}

					// Text zentriert ausgeben
					grfx.DrawString(
						page.Text, 
						UI_Utils.UI_Defines.FontH2, 
						UI_Utils.UI_Defines.TextBrush, 
						r,
						format);
				}
			}
		}
		#endregion

		#region public Funktionen
		//-----------------------------------
		public void AddTabPage(MyTabPage tabPage) {
			if(tabPage != null){
				this.TabPages.Add(tabPage);
				this.SelectedTab = tabPage;
				tabSelectionChangedEvent.FireEvent();
			}
		}

		//-----------------------------------
		private void SelectedTabChanged(object sender, System.EventArgs e) {
			int index = this.SelectedIndex;
			// SelectedIndex is -1 when no tab is selected, and in that case nothing is updated.
			if(index > -1 && index < this.TabPages.Count){
				MyTabPage myTabPage = (MyTabPage)this.TabPages[index];

				// The model manager is updated before the handlers run, so they already see the
				// new model.
				UIToolBox.Instance().GetModelManager().SetModel((Interfaces.IModel)myTabPage.Tag);
				tabSelectionChangedEvent.FireEvent();
			}
		}

		public void FireEvent()
		{
			tabSelectionChangedEvent.FireEvent();
		}

		
		public void RegisterEventHandler(TabSelectionChange handler) {
			tabSelectionChangedEvent.RegisterEventHandler(handler);
		}
		#endregion

		#region Events
		private void MyTabControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Every mouse release on the control makes UIToolBox fire its events, even when the
			// selection does not change.
			UIToolBox.Instance().FireEvents();
		}
		#endregion

		#region Von Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.MouseUp += new MouseEventHandler(this.MyTabControl_MouseUp);
			this.SelectedIndexChanged += new System.EventHandler(this.SelectedTabChanged);

		}
		#endregion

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

	}
}
