/*
 * Shows the product lines of the model's business unit in a combo box and their products in a list
 * view, and passes the labels of a chosen product to the parent UI_Main form. SetModel must be
 * called before the control loads, because Data_Load calls OnLanguageChanged, which reads the
 * model without a null check. Each language change reloads the product lines, logo, texts and
 * tooltips. Choosing a product line refills the list view. The Insert button, a double-click or a
 * mouse-down on an item hands labels to the main form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galrano.UI_Utils;
using Galrano.Interfaces;
using Galrano.Utils;
using Galrano.Label_Utils;

namespace Galrano.UI_Label.Controls {
  public partial class Data : UserControl {
    private string file = null;


    private IModel model = null;
    private ToolTip toolTip = new ToolTip();
    /// <summary>
    /// Shared settings object that raises the language change events; InitEvents subscribes to it
    /// only when it is not null.
    /// </summary>
    private LabelSettings configuration = LabelSettings.Instance();

    public Data(string file) {
      this.InitializeComponent();
      this.InitFormats();
      // Centers the insert panel for the initial width; Data_SizeChanged repeats this on every
      // resize.
      this.InitPanelInsertPos();

      this.file = file;
    }

    private void InitFormats() {
      this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

      this.BackColor = UI_Defines.BackColor;

      this.ignore_lProductLines.BackColor = UI_Defines.BackColor;
      this.ignore_lProductLines.Font = UI_Defines.FontH1Bold;
      this.ignore_lProductLines.ForeColor = UI_Defines.TextColor;

      this.ignore_tbInsert.Font = UI_Defines.FontH1Bold;
      this.ignore_tbInsert.ForeColor = UI_Defines.TextColor;

      this.pBLogo.BackColor = UI_Defines.BackColor;
      this.panel2.BackColor = UI_Defines.BackColor;
      this.panel6.BackColor = UI_Defines.BackColor;
      this.panelInsert.BackColor = UI_Defines.BackColor;


      this.cb_ShowIcons.ForeColor = UI_Defines.TextColor;
      this.cb_ShowIcons.Font = UI_Defines.FontH1Bold;

      this.bt_InsertL.BackColor = UI_Defines.ButtonColor;
      this.bt_InsertL.Font =UI_Defines.FontH2;
      this.bt_InsertL.ForeColor = UI_Defines.TextColor;

      this.ignore_tbInsert.Font = UI_Defines.FontH2;

      this.cb_ProdLines.ForeColor = UI_Defines.TextColor;
      this.cb_ProdLines.Font = UI_Defines.FontH2;

      this.lvProducts.Font = UI_Defines.FontH2;
      this.lvProducts.ForeColor = UI_Defines.TextColor;

    }

    public void SetModel(IModel model) {
      this.model = model;
    }

    private void Data_Load(object sender, EventArgs e) {
      this.InitEvents();

      this.OnLanguageChanged(); // initial set if AppTextRessources
    }

    private void InitEvents() {
      if (null != this.configuration) {
        this.configuration.RegisterEventHandler(new LanguageChange(this.OnLanguageChanged));
      }
    }

    private void InitToolTip() {
      // Delays are in milliseconds: a tip stays 5 s and appears after 0.5 s, also when moving
      // between controls.
      this.toolTip.AutoPopDelay = 5000;
      this.toolTip.InitialDelay = 500;
      this.toolTip.ReshowDelay = 500;
      // Force the ToolTip text to be displayed whether or not the form is active.
      this.toolTip.ShowAlways = true;
    }

    private void InitItemsText() {
      LanguageSwitcher.InitControlsText(this);
      // Runs after InitControlsText, so this heading, looked up from the key stored in the model
      // setting, is the one that remains.
      string key = Convert.ToString(this.model.GetModelSetting(Defines.plName));
      this.ignore_lProductLines.Text = this.model.GetAppTextRessources().GetValue(key);
    }

    private void Data_SizeChanged(object sender, EventArgs e) {
      this.InitPanelInsertPos();
    }

    private void InitPanelInsertPos() {
      // Integer centering: a width of 250 and a panel of 152 give 125 - 76 = 49. A width of 100
      // would give -26, which is clamped to 0 so the panel never starts left of the edge.
      int xpos = (this.Width / 2) - (this.panelInsert.Size.Width / 2);
      if (0 > xpos) {
        xpos = 0;
      }
      this.panelInsert.Location = new Point(xpos, this.panelInsert.Location.Y);
    }

    private void OnLanguageChanged() {
      // Order matters: LoadProductLines selects index 0, which raises SelectedIndexChanged and
      // refills the list view with the newly translated product names before the other texts are
      // set.
      LoadProductLines();
      LoadImage();

      InitItemsText();
      InitToolTip();
    }

    private void LoadImage() {
      this.pBLogo.Image = this.model.GetBusinessUnit().Img;
      string text = model.GetAppTextRessources().GetValue(this.model.GetBusinessUnit().Comment);
      this.toolTip.SetToolTip(this.pBLogo, text);
    }

    private void LoadProductLines() {
      // Cleared first so a language change does not duplicate entries; the combo is Sorted, so
      // index 0 is the alphabetically first translated name.
      cb_ProdLines.Items.Clear();
      foreach (IProductLine pl in this.model.GetBusinessUnit().GetProductLines()) {
        string text = model.GetAppTextRessources().GetValue(pl.Name);
        cb_ProdLines.Items.Add(new PLtoObj(text, pl));
      }
      if (0 < cb_ProdLines.Items.Count) {
        cb_ProdLines.SelectedIndex = 0;
      }
    }

    private void cb_ProdLines_SelectedIndexChanged(object sender, EventArgs e) {
      this.lvProducts.Items.Clear();
      // Images are cleared together with the items so image indexes restart at 0 and stay aligned
      // with the new items.
      this.prodImages.Images.Clear();
      IProductLine productLine = ((PLtoObj)cb_ProdLines.SelectedItem).Tag;

      foreach (IProduct product in productLine.GetProducts()) {
        // Reference comparison: only products whose own ProductLine is this exact line are shown,
        // even if GetProducts returns others.
        if (product.ProductLine == productLine) {
          this.ShowProduct(product);
        }
      }
    }

    private void ShowProduct(IProduct product) {
      if (null != product) {
        ListViewItem newItem = null;
        if (null != product.Img) {
          // The images of a product line are appended to prodImages, emptied at each reload; the
          // new item uses the last index, Count - 1.
          this.prodImages.Images.Add(product.Img);
          newItem = new ListViewItem(model.GetAppTextRessources().GetValue(product.Name), this.prodImages.Images.Count - 1);
        } else {
          // Image index -1 shows the item without an icon.
          newItem = new ListViewItem(model.GetAppTextRessources().GetValue(product.Name), -1);
        }
        newItem.Tag = product;
        this.lvProducts.Items.Add(newItem);

      }
    }

    private void cb_ShowIcons_CheckedChanged(object sender, EventArgs e) {
      if (this.cb_ShowIcons.Checked) {
        this.lvProducts.View = View.LargeIcon;
      } else {
        // List view uses no large image list, so the 70x70 icons appear only in LargeIcon view.
        this.lvProducts.View = View.List;
      }
    }

    private void bt_Insert_Click(object sender, EventArgs e) {
      this.Cursor = Cursors.WaitCursor;

      UI_Main mainForm = (UI_Main)this.ParentForm;
      if (0 < this.lvProducts.SelectedItems.Count) {
        // Value is at least 1; each pass adds every label of the single selected item, so a count
        // of 3 with 2 labels makes 6 AddLabel calls. ParentForm is cast to UI_Main and must be
        // one.
        for (int i = 0; i < this.ignore_tbInsert.Value; ++i) {
          IProduct product = (IProduct)lvProducts.SelectedItems[0].Tag;
          foreach (ILabel label in product.GetLabels()) {
            mainForm.AddLabel(label, false);
          }
        }
      }
      this.Cursor = Cursors.Arrow;
    }

    private void lvProducts_OnMouseDown(object sender, MouseEventArgs e) {
      UI_Main mainForm = (UI_Main)this.ParentForm;
      if (null == mainForm) {
        return;
      }

      // Uses the item under the pointer, not the selection; only the first label of its product is
      // dragged, and any missing item, product or label ends the handler silently.
      ListViewItem lvItem = lvProducts.GetItemAt(e.X, e.Y);
      if (null == lvItem) {
        return;
      }
      IProduct product = (IProduct)lvItem.Tag;
      if (null == product) {
        return;
      }
      if (0 == product.GetLabels().Count) {
        return;
      }
      ILabel label = (ILabel)product.GetLabels()[0];
      if (null == label) {
        return;
      }

      mainForm.StartDragDrop(label);

    }

    private void lvProducts_DoubleClick(object sender, EventArgs e) {
      UI_Main mainForm = (UI_Main)this.ParentForm;
      if (0 < this.lvProducts.SelectedItems.Count) {
        IProduct product = (IProduct)lvProducts.SelectedItems[0].Tag;
        // Adds every label once, like Insert with a count of 1, but without the wait cursor.
        foreach (ILabel label in product.GetLabels()) {
          mainForm.AddLabel(label, false);
        }
      }
    }

    private void lvProducts_MouseMove(object sender, MouseEventArgs e) {
      ListViewItem lvItem = lvProducts.GetItemAt(e.X, e.Y);
      if (null == lvItem) {
        // An empty text clears the tip when the pointer is over empty space.
        this.toolTip.SetToolTip(lvProducts, "");
        return;
      }
      IProduct product = (IProduct)lvItem.Tag;
      if (null != product) {
        string text = model.GetAppTextRessources().GetValue(product.Comment);
        this.toolTip.SetToolTip(lvProducts, text);
      }
    }

    private void lvProducts_MouseLeave(object sender, EventArgs e) {
      this.toolTip.SetToolTip(lvProducts, "");
    }

    private void lvProducts_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
    }

    private void lvProducts_SelectedIndexChanged(object sender, EventArgs e) {
      // Gives the Insert button keyboard focus after each selection.
      this.bt_InsertL.Focus();
    }

    #region Language Support

    /// <summary>
    /// Combo box item pairing the translated display text with its product line; ToString supplies
    /// the text the combo box shows and sorts by.
    /// </summary>
    class PLtoObj {
      private IProductLine tag;
      private string name = null;
      public PLtoObj(string name, IProductLine tag) {
        this.name = name;
        this.tag = tag;
      }
      public IProductLine Tag {
        get { return this.tag; }
        set { this.tag = value; }
      }

      public string Name {
        get { return this.name; }
        set { this.name = value; }
      }

      public override string ToString() {
        return this.name;
      }
    }

    #endregion LanguageSupport

    private void cb_ProdLines_MouseMove(object sender, MouseEventArgs e) {
      // Shows the comment of the selected line, not of the entry under the pointer.
      if (-1 != cb_ProdLines.SelectedIndex) {
        PLtoObj item = (PLtoObj)cb_ProdLines.SelectedItem;
        string text = model.GetAppTextRessources().GetValue(item.Tag.Comment);
        this.toolTip.SetToolTip(cb_ProdLines, text);
      }

    }
  }
}
