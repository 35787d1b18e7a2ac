namespace Galrano.UI_Label.Controls {
  partial class Data {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ComboBox cb_ProdLines;
    private System.Windows.Forms.PictureBox pBLogo;
    private System.Windows.Forms.ListView lvProducts;
    private System.Windows.Forms.Button bt_InsertL;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.NumericUpDown ignore_tbInsert;
    private System.Windows.Forms.ImageList prodImages;
    private System.Windows.Forms.Label ignore_lProductLines;
    private System.Windows.Forms.Panel panel6;
    private System.Windows.Forms.Panel panelInsert;
    private System.Windows.Forms.CheckBox cb_ShowIcons;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.cb_ProdLines = new System.Windows.Forms.ComboBox();
      this.pBLogo = new System.Windows.Forms.PictureBox();
      this.cb_ShowIcons = new System.Windows.Forms.CheckBox();
      this.ignore_lProductLines = new System.Windows.Forms.Label();
      this.bt_InsertL = new System.Windows.Forms.Button();
      this.lvProducts = new System.Windows.Forms.ListView();
      this.prodImages = new System.Windows.Forms.ImageList(this.components);
      this.ignore_tbInsert = new System.Windows.Forms.NumericUpDown();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel6 = new System.Windows.Forms.Panel();
      this.panelInsert = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.ignore_tbInsert)).BeginInit();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel6.SuspendLayout();
      this.panelInsert.SuspendLayout();
      this.panel5.SuspendLayout();
      this.SuspendLayout();
      // 
      // cb_ProdLines
      // 
      this.cb_ProdLines.Dock = System.Windows.Forms.DockStyle.Top;
      this.cb_ProdLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cb_ProdLines.Location = new System.Drawing.Point(0, 0);
      this.cb_ProdLines.Name = "cb_ProdLines";
      this.cb_ProdLines.Size = new System.Drawing.Size(250, 21);
      this.cb_ProdLines.Sorted = true;
      this.cb_ProdLines.TabIndex = 0;
      this.cb_ProdLines.SelectedIndexChanged += new System.EventHandler(this.cb_ProdLines_SelectedIndexChanged);
      this.cb_ProdLines.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cb_ProdLines_MouseMove);
      // 
      // pBLogo
      // 
      this.pBLogo.BackColor = System.Drawing.SystemColors.ControlLight;
      this.pBLogo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pBLogo.Location = new System.Drawing.Point(0, 0);
      this.pBLogo.Name = "pBLogo";
      this.pBLogo.Size = new System.Drawing.Size(250, 70);
      this.pBLogo.TabIndex = 15;
      this.pBLogo.TabStop = false;
      // 
      // cb_ShowIcons
      // 
      this.cb_ShowIcons.Checked = true;
      this.cb_ShowIcons.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cb_ShowIcons.Location = new System.Drawing.Point(104, 5);
      this.cb_ShowIcons.Name = "cb_ShowIcons";
      this.cb_ShowIcons.Size = new System.Drawing.Size(144, 24);
      this.cb_ShowIcons.TabIndex = 16;
      this.cb_ShowIcons.Text = "l_ShowIcons";
      this.cb_ShowIcons.CheckedChanged += new System.EventHandler(this.cb_ShowIcons_CheckedChanged);
      // 
      // ignore_lProductLines
      // 
      this.ignore_lProductLines.Location = new System.Drawing.Point(0, 8);
      this.ignore_lProductLines.Name = "ignore_lProductLines";
      this.ignore_lProductLines.Size = new System.Drawing.Size(104, 16);
      this.ignore_lProductLines.TabIndex = 1;
      this.ignore_lProductLines.Text = "ignore_ProductLines";
      // 
      // bt_InsertL
      // 
      this.bt_InsertL.Location = new System.Drawing.Point(64, 8);
      this.bt_InsertL.Name = "bt_InsertL";
      this.bt_InsertL.Size = new System.Drawing.Size(80, 23);
      this.bt_InsertL.TabIndex = 18;
      this.bt_InsertL.Text = "bt_InsertL";
      this.bt_InsertL.Click += new System.EventHandler(this.bt_Insert_Click);
      // 
      // lvProducts
      // 
      this.lvProducts.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
      this.lvProducts.BackColor = System.Drawing.Color.White;
      this.lvProducts.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lvProducts.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvProducts.HideSelection = false;
      this.lvProducts.LargeImageList = this.prodImages;
      this.lvProducts.Location = new System.Drawing.Point(0, 0);
      this.lvProducts.MultiSelect = false;
      this.lvProducts.Name = "lvProducts";
      this.lvProducts.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lvProducts.Size = new System.Drawing.Size(250, 338);
      this.lvProducts.TabIndex = 19;
      this.lvProducts.SelectedIndexChanged += new System.EventHandler(this.lvProducts_SelectedIndexChanged);
      this.lvProducts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvProducts_OnMouseDown);
      this.lvProducts.DoubleClick += new System.EventHandler(this.lvProducts_DoubleClick);
      this.lvProducts.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lvProducts_QueryContinueDrag);
      this.lvProducts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvProducts_MouseMove);
      this.lvProducts.MouseLeave += new System.EventHandler(this.lvProducts_MouseLeave);
      // 
      // prodImages
      // 
      this.prodImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
      this.prodImages.ImageSize = new System.Drawing.Size(70, 70);
      this.prodImages.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // ignore_tbInsert
      // 
      this.ignore_tbInsert.Location = new System.Drawing.Point(8, 8);
      this.ignore_tbInsert.Minimum = new decimal(new int[] {1,
            0,
            0,
            0});
      this.ignore_tbInsert.Name = "ignore_tbInsert";
      this.ignore_tbInsert.Size = new System.Drawing.Size(43, 20);
      this.ignore_tbInsert.TabIndex = 19;
      this.ignore_tbInsert.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.ignore_tbInsert.Value = new decimal(new int[] {1,
            0,
            0,
            0});
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.Control;
      this.panel1.Controls.Add(this.pBLogo);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(250, 70);
      this.panel1.TabIndex = 21;
      // 
      // panel2
      // 
      this.panel2.BackColor = System.Drawing.SystemColors.Control;
      this.panel2.Controls.Add(this.ignore_lProductLines);
      this.panel2.Controls.Add(this.cb_ShowIcons);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 70);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(250, 40);
      this.panel2.TabIndex = 22;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.cb_ProdLines);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel3.Location = new System.Drawing.Point(0, 110);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(250, 32);
      this.panel3.TabIndex = 23;
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.panel6);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel4.Location = new System.Drawing.Point(0, 480);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(250, 56);
      this.panel4.TabIndex = 24;
      // 
      // panel6
      // 
      this.panel6.BackColor = System.Drawing.SystemColors.Control;
      this.panel6.Controls.Add(this.panelInsert);
      this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel6.Location = new System.Drawing.Point(0, 0);
      this.panel6.Name = "panel6";
      this.panel6.Size = new System.Drawing.Size(250, 56);
      this.panel6.TabIndex = 20;
      // 
      // panelInsert
      // 
      this.panelInsert.Controls.Add(this.ignore_tbInsert);
      this.panelInsert.Controls.Add(this.bt_InsertL);
      this.panelInsert.Location = new System.Drawing.Point(48, 8);
      this.panelInsert.Name = "panelInsert";
      this.panelInsert.Size = new System.Drawing.Size(152, 40);
      this.panelInsert.TabIndex = 20;
      // 
      // panel5
      // 
      this.panel5.BackColor = System.Drawing.Color.White;
      this.panel5.Controls.Add(this.lvProducts);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel5.Location = new System.Drawing.Point(0, 142);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(250, 338);
      this.panel5.TabIndex = 25;
      // 
      // Data
      // 
      this.Controls.Add(this.panel5);
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.panel4);
      this.Name = "Data";
      this.Size = new System.Drawing.Size(250, 536);
      this.Load += new System.EventHandler(this.Data_Load);
      this.SizeChanged += new System.EventHandler(this.Data_SizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.ignore_tbInsert)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.panel6.ResumeLayout(false);
      this.panelInsert.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
