/*
 * Provides a page navigator bound to an IDocument. Init stores the document, fills the page box
 * and applies the shared colours, font and language texts. Clicks on the two toolbars are mapped
 * by button position to navigation, add and delete methods that forward to the document. Typing a
 * number in the page box and pressing Enter jumps to that page. None of these methods refreshes
 * the page box; its text changes only when ShowPageInfo is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Galrano.Label_Utils;
using Galrano.Interfaces;
using Galrano.Utils;
using Galrano.UI_Utils;

namespace Galrano.UI_Label.Controls
{
	public partial class PageCtrl : System.Windows.Forms.UserControl
	{
		#region Members

        private System.Windows.Forms.TextBox ignore_tbPages;
        private System.Windows.Forms.ImageList bt_Images;
		private System.Windows.Forms.ToolBar ignore_toolBar1;
		private System.Windows.Forms.ToolBar ignore_toolBar2;
		private System.Windows.Forms.ToolBarButton tt_btFirstPage;
		private System.Windows.Forms.ToolBarButton tt_btPrevPage;
		private System.Windows.Forms.ToolBarButton tt_btNextPage;
		private System.Windows.Forms.ToolBarButton tt_btLastPage;
		private System.Windows.Forms.ToolBarButton tt_btAddPage;
		private System.Windows.Forms.ToolBarButton tt_btDelPage;
        private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stays null until Init is called, and every operation checks it, so before Init the
        /// buttons and the page box do nothing.
        /// </summary>
        IDocument doc = null;
        UITextRes uiTextRes = UITextRes.Instance();

		#endregion

		#region Contruction

		public PageCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#endregion

        #region Attributes

        /// <summary>
        /// Passing a different document rebinds the control and rewrites the page box for it.
        /// </summary>
        public void Init(IDocument doc)
        {
            this.doc = doc;

            ShowPageInfo();
            InitFormats();

            LanguageSwitcher.InitControlsText(this);
        }

        #endregion

		#region InitFormats

		private void InitFormats()
		{
            ignore_tbPages.BackColor = UI_Defines.BackColor;
            ignore_tbPages.ForeColor = UI_Defines.TextColor;
            ignore_tbPages.Font = UI_Defines.FontH2;
		}

		#endregion

        #region Operations

        /// <summary>
        /// The document position is zero-based but is shown one-based, so position 2 in a five-page
        /// document reads "3 of 5", with the middle word taken from the "t_Of" text resource. With
        /// no document the text is left as it was, which is the designer's "1 of 4".
        /// </summary>
        public void ShowPageInfo()
        {
            if(doc != null)
            {
                int page = doc.GetCurrentPagePos()+1;
                this.ignore_tbPages.Text = page.ToString() + " " 
                    + uiTextRes.GetValue("t_Of")
                    + " " + doc.GetPageCount().ToString();
            }
        }

        /// <summary>
        /// Only the text before the first space is parsed, so "3 of 5" becomes "3" and selects
        /// GetPage(2), and a bare "3" works because IndexOf returns -1. Text with a leading space
        /// keeps the whole string and fails to parse. Any exception from parsing or from the
        /// document calls is swallowed, and the box keeps whatever was typed.
        /// </summary>
        private void GoToPage(String pageInfo)
        {
            try
            {
                if(doc != null)
                {
                    String page = pageInfo;
                    int index = pageInfo.IndexOf(" ");
                    if(index > 0)
                    {
                        page = pageInfo.Substring(0, index);
                    }
                    int pageNo = Convert.ToInt32(page);
                    // The typed number is one-based, as ShowPageInfo shows it.
                    doc.SetCurrentPage(doc.GetPage(pageNo - 1));
                }
            }
            catch {}
        }

        private void tbPages_OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                GoToPage(ignore_tbPages.Text);
            }
        }

        /// <summary>
        /// Clearing the form's AcceptButton lets Enter reach tbPages_OnKeyDown instead of clicking
        /// the form's default button; nothing here restores it afterwards.
        /// </summary>
        private void tbPages_OnEnter(object sender, System.EventArgs e)
        {
            this.ParentForm.AcceptButton = null;
        }

        public void FirstPage()
        {
            if(doc != null)
            {
                doc.FirstPage();
            }
        }
        public void PrevPage()
        {
            if(doc != null)
            {
                doc.PrevPage();
            }
        }
        public void NextPage()
        {
            if(doc != null)
            {
                doc.NextPage();
            }
        }
        public void LastPage()
        {
            if (doc != null)
            {
                doc.LastPage();
            }
        }

        public void AddPage()
        {
            if (doc != null)
            {
                doc.AddPage();
            }
        }

        /// <summary>
        /// The last remaining page is never deleted. The user is asked to confirm only when the
        /// current page holds labels or shapes, and the second button, No, is the default.
        /// </summary>
        public void DeletePage()
        {
            
            if(doc != null && doc.GetPageCount() > 1)
            {
                
                bool delete = true;
                IPage currentPage = doc.GetCurrentPage();
                if(currentPage != null)
                {
                    // Delete a page that has elements only upon confirmation
                    if(currentPage.GetLabels().Count > 0 || currentPage.GetShapes().Count > 0)
                    {
                        MessageBoxButtons mbb = MessageBoxButtons.YesNo;
                        DialogResult dr = MessageBox.Show(UITextRes.Instance().GetValue("msg_DeletePage"), 
                            UITextRes.Instance().GetValue("s_TitleLabel"),
                            mbb,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2);

                        if (DialogResult.No == dr)
                            delete = false;
                    }

                    if(delete)
                        doc.RemoveCurrentPage();
                                            
                }
            }
        }

        
        /// <summary>
        /// The action is chosen by the button's position in the toolbar, not by its Tag, so 0 is
        /// first and 1 is previous. Reordering the buttons in the designer changes which action
        /// each one runs.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            int index = ignore_toolBar1.Buttons.IndexOf(e.Button);
            switch(index)
            {
                case 0:
                    FirstPage();
                    break;
                case 1:
                    PrevPage();
                    break;
            }
        }

        /// <summary>
        /// The positions follow the designer order: 0 is next, 1 is last, 2 adds a page and 3
        /// deletes one.
        /// </summary>
        private void toolBar2_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            int index = ignore_toolBar2.Buttons.IndexOf(e.Button);
            switch(index)
            {
                case 0:
                    NextPage();
                    break;
                case 1:
                    LastPage();
                    break;
                case 2:
                    AddPage();
                    break;
                case 3:
                    DeletePage();
                    break;
            }
        }
        #endregion
    }
}
