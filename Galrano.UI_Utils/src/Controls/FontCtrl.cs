/*
 * Combines a font list, a size box, style toggles, two alignment button groups and a color button
 * into one font picker that edits a shared IFontManager. The constructor wires the change
 * handlers, fills the font list from FontLoader and selects the defaults. Each control's handler
 * stores a FontCategory and calls OnFontChange, which raises FontChange unless bInitializing is
 * set. SetFontManager must come first: it stores the manager in fontMgr and copies its values into
 * the controls. GetFontManager later copies the controls back into that same object, while the
 * color button writes its color into it directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Data;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.UI_Utils.Controls
{
    /// <summary>
    /// Font picker that raises FontChange with a FontCategory naming which aspect changed last.
    /// </summary>
    public class FontCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Owns the ImageList created with it, so disposing it disposes the button images.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.ComboBox cbFontSize;
        private System.Windows.Forms.ComboBox cbFonts;
        /// <summary>
        /// panel_Style, panel_Hor and panel_Ver each hold three 22 pixel buttons at x 0, 24 and 48;
        /// GetHAlignment and GetVAlignment each read only the buttons of one panel.
        /// </summary>
        private System.Windows.Forms.Panel panel_Style;
        private CustomCheckBox ignore_bt_Bold;
        private CustomCheckBox ignore_bt_Italic;
        private CustomCheckBox ignore_bt_Underline;
        private System.Windows.Forms.Panel panel_Ver;
        private CustomRadioButton ignore_radio_top;
        private CustomRadioButton ignore_radio_middle;
        private CustomRadioButton ignore_radio_bottom;
        private System.Windows.Forms.Panel panel_Hor;
        private CustomRadioButton ignore_radio_left;
        private CustomRadioButton ignore_radio_center;
        private CustomRadioButton ignore_radio_right;
        private System.Windows.Forms.ImageList uiImage;
        private System.Windows.Forms.Button ignore_btColor;
        #region FontChange EventHandling
 
        /// <summary>
        /// Backing delegate for FontChange; it is null while nobody is subscribed, which
        /// OnFontChange checks before calling it.
        /// </summary>
        private FontChangeEventHandler fontChangeHandler;

        public event FontChangeEventHandler FontChange
        {
            // The add and remove accessors lock on the instance, so subscribing from several
            // threads cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                fontChangeHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                fontChangeHandler -= value;
            }
        } 
 
        #endregion
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // The tooltip comes from a field initializer and is not added to components, so it
                // has to be disposed here separately.
                toolTip.Dispose();
            }
            base.Dispose( disposing );
        }
				
	#region Windows Form Designer generated code
	/// <summary>
	/// All ten toggle and color buttons share uiImage and pick their picture by ImageIndex, so
	/// reordering the image stream changes every icon.
	/// </summary>
	private void InitializeComponent()
	{
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FontCtrl));
      this.colorDialog1 = new System.Windows.Forms.ColorDialog();
      this.uiImage = new System.Windows.Forms.ImageList(this.components);
      this.cbFontSize = new System.Windows.Forms.ComboBox();
      this.cbFonts = new System.Windows.Forms.ComboBox();
      this.panel_Style = new System.Windows.Forms.Panel();
      this.ignore_bt_Bold = new Galrano.UI_Utils.Controls.CustomCheckBox();
      this.ignore_bt_Italic = new Galrano.UI_Utils.Controls.CustomCheckBox();
      this.ignore_bt_Underline = new Galrano.UI_Utils.Controls.CustomCheckBox();
      this.panel_Ver = new System.Windows.Forms.Panel();
      this.ignore_radio_top = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.ignore_radio_middle = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.ignore_radio_bottom = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.panel_Hor = new System.Windows.Forms.Panel();
      this.ignore_radio_left = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.ignore_radio_center = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.ignore_radio_right = new Galrano.UI_Utils.Controls.CustomRadioButton();
      this.ignore_btColor = new System.Windows.Forms.Button();
      this.panel_Style.SuspendLayout();
      this.panel_Ver.SuspendLayout();
      this.panel_Hor.SuspendLayout();
      this.SuspendLayout();
      // 
      // uiImage
      // 
      this.uiImage.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
      this.uiImage.ImageSize = new System.Drawing.Size(22, 22);
      this.uiImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uiImage.ImageStream")));
      this.uiImage.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // cbFontSize
      // 
      this.cbFontSize.Items.AddRange(new object[] {
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
      this.cbFontSize.Location = new System.Drawing.Point(40, 32);
      this.cbFontSize.Name = "cbFontSize";
      this.cbFontSize.Size = new System.Drawing.Size(41, 21);
      this.cbFontSize.TabIndex = 16;
      // 
      // cbFonts
      // 
      this.cbFonts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbFonts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFonts.Location = new System.Drawing.Point(8, 7);
      this.cbFonts.Name = "cbFonts";
      this.cbFonts.Size = new System.Drawing.Size(160, 21);
      this.cbFonts.TabIndex = 15;
      // 
      // panel_Style
      // 
      this.panel_Style.Controls.Add(this.ignore_bt_Bold);
      this.panel_Style.Controls.Add(this.ignore_bt_Italic);
      this.panel_Style.Controls.Add(this.ignore_bt_Underline);
      this.panel_Style.Location = new System.Drawing.Point(96, 32);
      this.panel_Style.Name = "panel_Style";
      this.panel_Style.Size = new System.Drawing.Size(72, 24);
      this.panel_Style.TabIndex = 23;
      // 
      // ignore_bt_Bold
      // 
      this.ignore_bt_Bold.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_bt_Bold.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_bt_Bold.ImageIndex = 0;
      this.ignore_bt_Bold.ImageList = this.uiImage;
      this.ignore_bt_Bold.Location = new System.Drawing.Point(0, 0);
      this.ignore_bt_Bold.Name = "ignore_bt_Bold";
      this.ignore_bt_Bold.Size = new System.Drawing.Size(22, 22);
      this.ignore_bt_Bold.TabIndex = 7;
      this.ignore_bt_Bold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ignore_bt_Italic
      // 
      this.ignore_bt_Italic.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_bt_Italic.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.ignore_bt_Italic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_bt_Italic.ImageIndex = 1;
      this.ignore_bt_Italic.ImageList = this.uiImage;
      this.ignore_bt_Italic.Location = new System.Drawing.Point(24, 0);
      this.ignore_bt_Italic.Name = "ignore_bt_Italic";
      this.ignore_bt_Italic.Size = new System.Drawing.Size(22, 22);
      this.ignore_bt_Italic.TabIndex = 8;
      this.ignore_bt_Italic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ignore_bt_Underline
      // 
      this.ignore_bt_Underline.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_bt_Underline.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.ignore_bt_Underline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_bt_Underline.ImageIndex = 2;
      this.ignore_bt_Underline.ImageList = this.uiImage;
      this.ignore_bt_Underline.Location = new System.Drawing.Point(48, 0);
      this.ignore_bt_Underline.Name = "ignore_bt_Underline";
      this.ignore_bt_Underline.Size = new System.Drawing.Size(22, 22);
      this.ignore_bt_Underline.TabIndex = 9;
      this.ignore_bt_Underline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // panel_Ver
      // 
      this.panel_Ver.Controls.Add(this.ignore_radio_top);
      this.panel_Ver.Controls.Add(this.ignore_radio_middle);
      this.panel_Ver.Controls.Add(this.ignore_radio_bottom);
      this.panel_Ver.Location = new System.Drawing.Point(96, 64);
      this.panel_Ver.Name = "panel_Ver";
      this.panel_Ver.Size = new System.Drawing.Size(72, 24);
      this.panel_Ver.TabIndex = 22;
      // 
      // ignore_radio_top
      // 
      this.ignore_radio_top.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_top.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_top.ImageIndex = 7;
      this.ignore_radio_top.ImageList = this.uiImage;
      this.ignore_radio_top.Location = new System.Drawing.Point(0, 0);
      this.ignore_radio_top.Name = "ignore_radio_top";
      this.ignore_radio_top.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_top.TabIndex = 7;
      // 
      // ignore_radio_middle
      // 
      this.ignore_radio_middle.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_middle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_middle.ImageIndex = 8;
      this.ignore_radio_middle.ImageList = this.uiImage;
      this.ignore_radio_middle.Location = new System.Drawing.Point(24, 0);
      this.ignore_radio_middle.Name = "ignore_radio_middle";
      this.ignore_radio_middle.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_middle.TabIndex = 8;
      // 
      // ignore_radio_bottom
      // 
      this.ignore_radio_bottom.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_bottom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_bottom.ImageIndex = 9;
      this.ignore_radio_bottom.ImageList = this.uiImage;
      this.ignore_radio_bottom.Location = new System.Drawing.Point(48, 0);
      this.ignore_radio_bottom.Name = "ignore_radio_bottom";
      this.ignore_radio_bottom.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_bottom.TabIndex = 9;
      // 
      // panel_Hor
      // 
      this.panel_Hor.Controls.Add(this.ignore_radio_left);
      this.panel_Hor.Controls.Add(this.ignore_radio_center);
      this.panel_Hor.Controls.Add(this.ignore_radio_right);
      this.panel_Hor.Location = new System.Drawing.Point(8, 64);
      this.panel_Hor.Name = "panel_Hor";
      this.panel_Hor.Size = new System.Drawing.Size(72, 24);
      this.panel_Hor.TabIndex = 21;
      // 
      // ignore_radio_left
      // 
      this.ignore_radio_left.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_left.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_left.ImageIndex = 4;
      this.ignore_radio_left.ImageList = this.uiImage;
      this.ignore_radio_left.Location = new System.Drawing.Point(0, 0);
      this.ignore_radio_left.Name = "ignore_radio_left";
      this.ignore_radio_left.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_left.TabIndex = 4;
      // 
      // ignore_radio_center
      // 
      this.ignore_radio_center.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_center.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_center.ImageIndex = 5;
      this.ignore_radio_center.ImageList = this.uiImage;
      this.ignore_radio_center.Location = new System.Drawing.Point(24, 0);
      this.ignore_radio_center.Name = "ignore_radio_center";
      this.ignore_radio_center.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_center.TabIndex = 5;
      // 
      // ignore_radio_right
      // 
      this.ignore_radio_right.Appearance = System.Windows.Forms.Appearance.Button;
      this.ignore_radio_right.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_radio_right.ImageIndex = 6;
      this.ignore_radio_right.ImageList = this.uiImage;
      this.ignore_radio_right.Location = new System.Drawing.Point(48, 0);
      this.ignore_radio_right.Name = "ignore_radio_right";
      this.ignore_radio_right.Size = new System.Drawing.Size(22, 22);
      this.ignore_radio_right.TabIndex = 6;
      // 
      // ignore_btColor
      // 
      this.ignore_btColor.BackColor = System.Drawing.SystemColors.ControlLight;
      this.ignore_btColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ignore_btColor.ImageIndex = 3;
      this.ignore_btColor.ImageList = this.uiImage;
      this.ignore_btColor.Location = new System.Drawing.Point(8, 32);
      this.ignore_btColor.Name = "ignore_btColor";
      this.ignore_btColor.Size = new System.Drawing.Size(24, 21);
      this.ignore_btColor.TabIndex = 24;
      // 
      // FontCtrl
      // 
      this.Controls.Add(this.ignore_btColor);
      this.Controls.Add(this.panel_Style);
      this.Controls.Add(this.panel_Ver);
      this.Controls.Add(this.panel_Hor);
      this.Controls.Add(this.cbFontSize);
      this.Controls.Add(this.cbFonts);
      this.Name = "FontCtrl";
      this.Size = new System.Drawing.Size(176, 96);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FontCtrl_MouseMove);
      this.panel_Style.ResumeLayout(false);
      this.panel_Ver.ResumeLayout(false);
      this.panel_Hor.ResumeLayout(false);
      this.ResumeLayout(false);

	}
	#endregion
      
    /// <summary>
    /// Holds the aspect of the latest change; each handler sets it just before raising FontChange.
    /// </summary>
    private FontCategory fontCategory = FontCategory.All;
    /// <summary>
    /// While true, OnFontChange raises nothing, so a host can set several controls without getting
    /// one event per control.
    /// </summary>
    public bool bInitializing = false;

    /// <summary>
    /// Configured by InitToolTip and filled by InitToolTipText; only the color button, toggles and
    /// alignment buttons get texts there.
    /// </summary>
    private ToolTip toolTip = new System.Windows.Forms.ToolTip();

    public FontCtrl()
    {
      InitializeComponent();
      // Init wires the handlers before InitFormats selects the defaults, so those first selections
      // already raise FontChange unless bInitializing is set.
      Init();
    }

		public void Init()
		{
			// InitFonts must run before InitFormats, because InitFormats selects index 0 of the
			// list that InitFonts fills.
			InitEvents();
			InitFonts();
			InitFormats();
		}

		private void InitToolTip()
		{			
			// Delays are in milliseconds: a tip appears after 500 ms and stays for 5000 ms.
			toolTip.AutoPopDelay = 5000;
			toolTip.InitialDelay = 500;
			toolTip.ReshowDelay = 500;				
			// Lets tips show even when the parent form is not the active window.
			toolTip.ShowAlways = true;
		}

        /// <summary>
        /// The middle vertical button reuses the "tt_AlignCenter" text of the center horizontal
        /// button.
        /// </summary>
        public void InitToolTipText()
        {
            // Texts are looked up by key in the shared UITextRes instance.
            UITextRes Txt = UITextRes.Instance();
            toolTip.SetToolTip(ignore_radio_left, Txt.GetValue("tt_AlignLeft"));
            toolTip.SetToolTip(ignore_radio_center, Txt.GetValue("tt_AlignCenter"));
            toolTip.SetToolTip(ignore_radio_right, Txt.GetValue("tt_AlignRight"));
            toolTip.SetToolTip(ignore_radio_top, Txt.GetValue("tt_AlignTop"));
            toolTip.SetToolTip(ignore_radio_middle, Txt.GetValue("tt_AlignCenter"));
            toolTip.SetToolTip(ignore_radio_bottom, Txt.GetValue("tt_AlignBottom"));
            toolTip.SetToolTip(ignore_bt_Bold, Txt.GetValue("tt_FontBold"));
            toolTip.SetToolTip(ignore_bt_Italic, Txt.GetValue("tt_FontItalic"));
            toolTip.SetToolTip(ignore_bt_Underline, Txt.GetValue("tt_FontUnderline"));
            toolTip.SetToolTip(ignore_btColor, Txt.GetValue("tt_FontColor"));
        }

    private void InitFonts()
    {
		// Clearing first keeps a repeated call from listing every font twice.
		cbFonts.Items.Clear();
		FontLoader loader = FontLoader.Instance();
		// The list holds Font objects, not names; the draw handler, SelectFont and GetFontManager
		// all cast items back to Font.
		foreach (Font font in loader.GetFonts())
			cbFonts.Items.Add(font);
    }

    /// <summary>
    /// Index 2 of the size list is "6", not the first entry.
    /// </summary>
    private void InitFormats()
    {
      // Setting SelectedIndex raises SelectedIndexChanged, so each default selection reaches
      // OnFontChanged or OnFontSizeChanged.
      if(cbFonts.Items.Count > 0)
        cbFonts.SelectedIndex = 0;
      if(cbFontSize.Items.Count > 0)
        cbFontSize.SelectedIndex = 2;

      // Checking these raises CheckedChanged, reported as alignment changes.
      ignore_radio_left.Checked = true;
      ignore_radio_top.Checked = true;


      // Styles the two combo boxes and the color button with the shared UI_Defines values.
      cbFonts.Font = UI_Defines.FontH2;
      cbFonts.ForeColor = UI_Defines.TextColor;
      cbFontSize.Font = UI_Defines.FontH2;
      cbFontSize.ForeColor = UI_Defines.TextColor;

      this.ignore_btColor.BackColor = UI_Defines.BackColor;
    }

    protected virtual void OnFontChange()
    {
        // The handler is called with the category of the last change only; a host needing the full
        // state calls GetFontManager.
        if (fontChangeHandler!=null && !bInitializing)
            fontChangeHandler(this, fontCategory);
    }
		
		/// <summary>
		/// Expects a font to be selected and fontMgr to be assigned; with an empty font list or no
		/// manager the cast or the property writes throw.
		/// </summary>
		public IFontManager GetFontManager()
		{
			Font font = (Font) this.cbFonts.SelectedItem;
			fontMgr.FontFamily = font.FontFamily;
			fontMgr.FontName = font.Name;
			// GetFontSize falls back to 10 for text that cannot be parsed.
			fontMgr.FontSize = GetFontSize();
			fontMgr.FontBold = ignore_bt_Bold.Checked;
			fontMgr.FontItalic = ignore_bt_Italic.Checked;
			fontMgr.FontUnderline = ignore_bt_Underline.Checked;
			// FontColor is not set here; the color dialog and SetTextColor write it to the manager
			// directly.
			fontMgr.FontAlignHor = GetHAlignment();
			fontMgr.FontAlignVer = GetVAlignment();
			// The returned object is the one passed to SetFontManager, updated in place, so any
			// holder of it sees these values.
			return fontMgr;
		}

		/// <summary>
		/// Shows the values of the given manager, which later changes are written to.
		/// </summary>
		public void SetFontManager(IFontManager fontMgr)
		{
			// Stored before the other steps because SetTextColor writes to fontMgr.
			this.fontMgr = fontMgr;
			// Each step below can raise FontChange; unless bInitializing is set, a handler that
			// calls GetFontManager there copies the partly updated controls back into this
			// manager.
			SelectFont(fontMgr.FontName);
			SetFontSize(fontMgr.FontSize);
			// GetFont may yield null, in which case SetFontStyle leaves the toggles as they are.
			SetFontStyle(fontMgr.GetFont());
			SetAlignment(fontMgr);
			SetTextColor(fontMgr.FontColor);
		}

    #region Events

		private void InitEvents()
		{
			ignore_btColor.Click += new EventHandler(ignore_btColor_Click);

			// check box event
			ignore_bt_Bold.CheckedChanged += new EventHandler(OnStyleChanged);
			ignore_bt_Italic.CheckedChanged += new EventHandler(OnStyleChanged);
			ignore_bt_Underline.CheckedChanged += new EventHandler(OnStyleChanged);

			ignore_radio_left.CheckedChanged += new EventHandler(OnHAlignmentChanged);
			ignore_radio_center.CheckedChanged += new EventHandler(OnHAlignmentChanged);
			ignore_radio_right.CheckedChanged += new EventHandler(OnHAlignmentChanged);

			ignore_radio_top.CheckedChanged += new EventHandler(OnVAlignmentChanged);
			ignore_radio_middle.CheckedChanged += new EventHandler(OnVAlignmentChanged);
			ignore_radio_bottom.CheckedChanged += new EventHandler(OnVAlignmentChanged);

			// cbFonts uses OwnerDrawFixed, so without this handler its entries would not show
			// their names.
			cbFonts.DrawItem += new DrawItemEventHandler(this.cbFonts_OnDrawItem);
			// Enter in the size box and a new list selection both report FontCategory.FontSize.
			cbFontSize.KeyDown += new KeyEventHandler(OnFontSizeKeyDown);
			cbFontSize.Enter += new EventHandler(OnFontSizeEnter);
			cbFontSize.SelectedIndexChanged += new EventHandler(OnFontSizeChanged);
			cbFonts.SelectedIndexChanged += new EventHandler(OnFontChanged);
		}


		/// <summary>
		/// Every font with a matching name is selected in turn, so with duplicate names the last
		/// match wins; with no match the selection stays as it was.
		/// </summary>
		private void SelectFont(string fontName)
		{
			// Compares Font.Name exactly, so the comparison is case sensitive.
			foreach(Font font in this.cbFonts.Items)
			{
				if (font.Name == fontName)
				{
					this.cbFonts.SelectedItem = font;
				}
			}
		}

		private void SetFontSize(float size)
		{
			// The size is truncated, not rounded: 10.75 is shown as "10".
			this.cbFontSize.Text = Convert.ToString((int)size);
		}

		private void SetFontStyle(Font font)
		{
			// A null font leaves the three style toggles unchanged.
			if(null != font)
			{
				ignore_bt_Bold.Checked = font.Bold;
				ignore_bt_Italic.Checked = font.Italic;
				ignore_bt_Underline.Checked = font.Underline;
			}		
		}
		
		private void SetAlignment(IFontManager fontMgr)
		{
			// A value other than Near, Center or Far checks no button and leaves the current one
			// checked.
			switch (fontMgr.FontAlignHor)
			{
				case StringAlignment.Near:
					ignore_radio_left.Checked = true;
					break;
				case StringAlignment.Center:
					ignore_radio_center.Checked = true;
					break;
				case StringAlignment.Far:
					ignore_radio_right.Checked = true;
					break;
			}

			// Near is top and Far is bottom, matching GetVAlignment.
			switch (fontMgr.FontAlignVer)
			{
				case StringAlignment.Near:
					ignore_radio_top.Checked = true;
					break;
				case StringAlignment.Center:
					ignore_radio_middle.Checked = true;
					break;
				case StringAlignment.Far:
					ignore_radio_bottom.Checked = true;
					break;
			}
		}	

		private void SetTextColor(Color textColor)
		{			
			// The manager and the button color are changed together, keeping the button's text
			// color in step with FontColor.
			fontMgr.FontColor = textColor;
			ignore_btColor.ForeColor = textColor;

		}

		/// <summary>
		/// Near is the fallback when neither center nor right is checked, matching the left button
		/// checked by InitFormats.
		/// </summary>
		private StringAlignment GetHAlignment()
		{
			if(ignore_radio_center.Checked)
				return StringAlignment.Center;
			else if(ignore_radio_right.Checked)
				return StringAlignment.Far;
			else 
				return StringAlignment.Near;
		}

		private StringAlignment GetVAlignment()
		{
			// Same rule as the horizontal group: top, the InitFormats default, is the fallback.
			if(ignore_radio_middle.Checked)
				return StringAlignment.Center;
			else if(ignore_radio_bottom.Checked)
				return StringAlignment.Far;
			else 
				return StringAlignment.Near;
		}

		/// <summary>
		/// Text that cannot be parsed, empty included, gives 10; parsing uses the current culture.
		/// </summary>
		private float GetFontSize()
		{
			try
			{
				// "12" gives 12f and "abc" throws a FormatException, which gives 10.
				return Convert.ToSingle(cbFontSize.Text);
			}
			catch(Exception ex)
			{				
				return 10;
			}			
		}
    #endregion

    #region DropDown Combobox(Fonts) controller
    private void cbFonts_OnDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
    {
      // Index -1 arrives when the list is empty or nothing is selected, so there is nothing to
      // draw.
      if (e.Index == -1 || e.Index >= this.cbFonts.Items.Count)
      {
        return;
      }
      // Background and focus rectangle are drawn before the text so they do not cover it.
      e.DrawBackground();
      if ((e.State & DrawItemState.Focus) != 0)
      {
        e.DrawFocusRectangle();
      }
      Font f = (Font) this.cbFonts.Items[e.Index];
      // Each entry is drawn in its own font, so the list previews the faces.
      Brush brush = new SolidBrush(e.ForeColor);
      // Drawing inside e.Bounds clips a name too wide for the 160 pixel list.
      e.Graphics.DrawString(f.Name, 
							f, 
							brush, 
							e.Bounds);
      brush.Dispose();
	}
    #endregion

		
		private void OnFontChanged(object sender, System.EventArgs e)
		{
			// The category is stored before the call, so OnFontChange passes this change's aspect
			// to the handler.
			fontCategory = FontCategory.FontName; OnFontChange();
		}

		private void OnStyleChanged(object sender, System.EventArgs e)
		{
			fontCategory = FontCategory.FontStyle; OnFontChange();
		}

		private void OnHAlignmentChanged(object sender, System.EventArgs e)
		{
			fontCategory = FontCategory.FontAlignmentHor; OnFontChange();
		}
		
		private void OnVAlignmentChanged(object sender, System.EventArgs e)
		{
			fontCategory = FontCategory.FontAlignmentVer; OnFontChange();
		}
		
		private void OnFontSizeChanged(object sender, System.EventArgs e)
		{
		  fontCategory = FontCategory.FontSize; OnFontChange();		  
		}

		private void OnFontSizeKeyDown(object sender, KeyEventArgs e)
		{
			// Typing a size changes only Text, not SelectedIndex, so Enter is what reports the
			// typed value.
			if(e.KeyData == Keys.Enter && cbFontSize.Text != "")
			{
				fontCategory = FontCategory.FontSize; OnFontChange();
			}
		}

		private void OnFontSizeEnter(object sender, System.EventArgs e)
		{
			// Clearing AcceptButton lets Enter reach OnFontSizeKeyDown instead of clicking the
			// form's accept button; it is not restored afterwards, and the control must sit on a
			// form.
			this.ParentForm.AcceptButton = null;
		}

    #region ColorDialog Event

    private void FontCtrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
			// e.X and e.Y are client coordinates of this control, as GetChildAtPoint expects;
			// moves over a child go to the child, not here.
			Control ctrl = GetChildAtPoint(new Point(e.X,e.Y));
			if(null != ctrl)
			{
				toolTip.SetToolTip(ctrl, "Test");
			}
    }
		/// <summary>
		/// The manager shared by SetFontManager, GetFontManager, SetTextColor and the color dialog
		/// handler.
		/// </summary>
		IFontManager fontMgr;

		
		private void ignore_btColor_Click(object sender, System.EventArgs e)
		{
      // Needs fontMgr to be assigned before the color button is clicked.
      colorDialog1.Color = fontMgr.FontColor;
			// The dialog opens on the manager's current color and blocks until it is closed.
			if(colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
        // The color is stored only on OK; cancelling leaves the manager and the button as they
        // were.
        fontMgr.FontColor = colorDialog1.Color;
				ignore_btColor.ForeColor = fontMgr.FontColor;
				fontCategory = FontCategory.FontColor;
				OnFontChange();
			}			
		}			
    #endregion 
		
  }
}
