using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Label.Controls
{
	[CLSCompliant(false)]
	public partial class PageCtrl : System.Windows.Forms.UserControl
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PageCtrl));
            this.bt_Images = new System.Windows.Forms.ImageList(this.components);
            this.ignore_tbPages = new System.Windows.Forms.TextBox();
            this.ignore_toolBar1 = new System.Windows.Forms.ToolBar();
            this.tt_btFirstPage = new System.Windows.Forms.ToolBarButton();
            this.tt_btPrevPage = new System.Windows.Forms.ToolBarButton();
            this.ignore_toolBar2 = new System.Windows.Forms.ToolBar();
            this.tt_btNextPage = new System.Windows.Forms.ToolBarButton();
            this.tt_btLastPage = new System.Windows.Forms.ToolBarButton();
            this.tt_btAddPage = new System.Windows.Forms.ToolBarButton();
            this.tt_btDelPage = new System.Windows.Forms.ToolBarButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt_Images
            // 
            this.bt_Images.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.bt_Images.ImageSize = new System.Drawing.Size(22, 22);
            this.bt_Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("bt_Images.ImageStream")));
            this.bt_Images.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ignore_tbPages
            // 
            this.ignore_tbPages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ignore_tbPages.Location = new System.Drawing.Point(64, 8);
            this.ignore_tbPages.Name = "ignore_tbPages";
            this.ignore_tbPages.Size = new System.Drawing.Size(64, 13);
            this.ignore_tbPages.TabIndex = 3;
            this.ignore_tbPages.Text = "1 of 4";
            this.ignore_tbPages.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ignore_tbPages.WordWrap = false;
            this.ignore_tbPages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPages_OnKeyDown);
            this.ignore_tbPages.Enter += new System.EventHandler(this.tbPages_OnEnter);
            // 
            // ignore_toolBar1
            // 
            this.ignore_toolBar1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ignore_toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.ignore_toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tt_btFirstPage,
            this.tt_btPrevPage});
            this.ignore_toolBar1.ButtonSize = new System.Drawing.Size(22, 22);
            this.ignore_toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.ignore_toolBar1.DropDownArrows = true;
            this.ignore_toolBar1.ImageList = this.bt_Images;
            this.ignore_toolBar1.Location = new System.Drawing.Point(0, -4);
            this.ignore_toolBar1.Name = "ignore_toolBar1";
            this.ignore_toolBar1.ShowToolTips = true;
            this.ignore_toolBar1.Size = new System.Drawing.Size(64, 34);
            this.ignore_toolBar1.TabIndex = 8;
            this.ignore_toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tt_btFirstPage
            // 
            this.tt_btFirstPage.ImageIndex = 0;
            this.tt_btFirstPage.Tag = "tt_btFirstPage";
            // 
            // tt_btPrevPage
            // 
            this.tt_btPrevPage.ImageIndex = 1;
            this.tt_btPrevPage.Tag = "tt_btPrevPage";
            // 
            // ignore_toolBar2
            // 
            this.ignore_toolBar2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ignore_toolBar2.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.ignore_toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tt_btNextPage,
            this.tt_btLastPage,
            this.tt_btAddPage,
            this.tt_btDelPage});
            this.ignore_toolBar2.ButtonSize = new System.Drawing.Size(22, 22);
            this.ignore_toolBar2.Dock = System.Windows.Forms.DockStyle.None;
            this.ignore_toolBar2.DropDownArrows = true;
            this.ignore_toolBar2.ImageList = this.bt_Images;
            this.ignore_toolBar2.Location = new System.Drawing.Point(128, -4);
            this.ignore_toolBar2.Name = "ignore_toolBar2";
            this.ignore_toolBar2.ShowToolTips = true;
            this.ignore_toolBar2.Size = new System.Drawing.Size(120, 34);
            this.ignore_toolBar2.TabIndex = 9;
            this.ignore_toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar2_ButtonClick);
            // 
            // tt_btNextPage
            // 
            this.tt_btNextPage.ImageIndex = 2;
            this.tt_btNextPage.Tag = "tt_btNextPage";
            // 
            // tt_btLastPage
            // 
            this.tt_btLastPage.ImageIndex = 3;
            this.tt_btLastPage.Tag = "tt_btLastPage";
            // 
            // tt_btAddPage
            // 
            this.tt_btAddPage.ImageIndex = 4;
            this.tt_btAddPage.Tag = "tt_btAddPage";
            // 
            // tt_btDelPage
            // 
            this.tt_btDelPage.ImageIndex = 5;
            this.tt_btDelPage.Tag = "tt_btDelPage";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ignore_tbPages);
            this.panel1.Controls.Add(this.ignore_toolBar2);
            this.panel1.Controls.Add(this.ignore_toolBar1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 24);
            this.panel1.TabIndex = 10;
            // 
            // PageCtrl
            // 
            this.Controls.Add(this.panel1);
            this.Name = "PageCtrl";
            this.Size = new System.Drawing.Size(240, 24);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
