/*
 * Runs the main window of a label layout editor: a workbench that draws the current page of the
 * document, catalogue tabs on the left, and a right-hand panel with property controls, a layer
 * list and a symbol library, plus a toolbar, status bar and page control. Mouse, keyboard,
 * drag-and-drop, menu and toolbar handlers all act on the document held by the document manager,
 * using the shared mouse-handling selection, the positioner and the shape toolbox. Many of them
 * end with uiTools.FireEvents, which reaches OnSelectionChanged, OnDocumentChanged or
 * OnTabSelectionChanged through the event filters. Edits hand the document to the undo table
 * first; undo, redo, open and new put another document object in place, so its page-change handler
 * and the tools' layer manager are set again each time. SetMainMenuCtrl and SetMouseHandling must
 * be called before the form loads, because Load, painting and the mouse handlers use those objects
 * without null checks.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Xml;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Text;
using System.ComponentModel;
using System.Resources;
using System.Drawing.Printing;

using Galrano.Utils;
using Galrano.Interfaces;
using Galrano.Document;
using Galrano.UI_Utils;
using Galrano.UI_Utils.Controls;
using Galrano.UI_Label.Controls;
using Galrano.UI_Label.Utils;
using Galrano.Label_Utils;
using Galrano.GraphicTools;

namespace Galrano.UI_Label
{
	public partial class UI_Main : System.Windows.Forms.Form
	{
		/// <summary>
		/// Container for the designer-created components that need disposal, here the two image
		/// lists; Dispose releases it together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Page navigation strip under the workbench. InitPageCtrl hands it the current document
		/// after each document replacement, and InitPageCtrlPos recentres it when the workbench
		/// size changes.
		/// </summary>
		private Galrano.UI_Label.Controls.PageCtrl pageCtrl;
		/// <summary>
		/// Drawing surface for the current page. It owns the page format, zoom, hand mode, the
		/// print document and GetPoint_mm, the pixel-to-document conversion that every mouse and
		/// drag handler applies before it touches shapes.
		/// </summary>
		private Galrano.UI_Utils.Controls.Workbench workbench;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent. Its rich text box
        /// receives characters typed on the workbench, and its last shape is the starting point of
        /// every GoTo text field method.
        /// </summary>
        private Galrano.UI_Label.Controls.TextProperties textProperties;
		/// <summary>
		/// Also built in the constructor with this form as owner. ShowCustomProperties fills it
		/// only when exactly one editable text field or symbol is selected.
		/// </summary>
		private Galrano.UI_Label.Controls.CustomProperties customProperties;
		/// <summary>
		/// These three property controls are created by InitializeComponent but are not added to
		/// any parent there. They appear only when AddToPropPanel stacks them in propPanelTop for
		/// the current selection.
		/// </summary>
		private Galrano.UI_Label.Controls.ConstTextProperties constTextProperties;
		private Galrano.UI_Label.Controls.CuttingEdgeProperties cuttingEdgeProperties;
		private Galrano.UI_Label.Controls.LabelProperties labelProperties;
		/// <summary>
		/// Catalogue tabs docked on the left. Its width is restored from the settings and written
		/// back to them, and the first status bar panel is kept at the same width.
		/// </summary>
		private Galrano.UI_Label.Controls.MyTabControl tabControl;
		/// <summary>
		/// The order in which buttons are added to this toolbar, separators included, fixes the
		/// indexes that mainToolBarClick switches on.
		/// </summary>
		private System.Windows.Forms.ToolBar ignore_mainToolBar;
		/// <summary>
		/// splitter1 lets the user resize the tab control and splitter2 the property panel; the
		/// SizeChanged handlers then store the new widths in the settings.
		/// </summary>
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		/// <summary>
		/// Three owner-drawn panels: the first is kept as wide as the tab control, the second
		/// springs to fill the rest and shows the mouse position, and the third is kept as wide as
		/// the property panel.
		/// </summary>
		private Galrano.UI_Utils.MyStatusBar theStatusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;

		private System.Windows.Forms.Label l_layer;
		/// <summary>
		/// Zoom box holding the preset percentages from InitZoom. Its text goes to the workbench
		/// when the selection changes, when the box loses focus and when Enter is pressed, and
		/// OnChangeZoomCombo writes the workbench's zoom back into it.
		/// </summary>
		private System.Windows.Forms.ComboBox cbZoom;
        /// <summary>
        /// Font editor for selected text fields. ShowFontProperties loads the first field's font
        /// into it, and its FontChange event copies the edited values into every selected text
        /// field.
        /// </summary>
        private Galrano.UI_Utils.Controls.FontCtrl fontCtrl;
        /// <summary>
        /// Sorted library chooser for the symbol bar, with one entry per distinct catalogue tab
        /// title plus the custom library; choosing an entry refills the symbol bar.
        /// </summary>
        private System.Windows.Forms.ComboBox cbSymbols;
        /// <summary>
        /// Images for the symbol bar buttons, 22 by 22 at 24 bits. ShowSymbols clears and refills
        /// it together with the buttons, so each image index stays paired with one button.
        /// </summary>
        private System.Windows.Forms.ImageList ilSymbols;
        /// <summary>
        /// Starts AddSymbol, which copies image files chosen by the user into the custom symbol
        /// folder.
        /// </summary>
        private System.Windows.Forms.Button bt_Add;
        /// <summary>
        /// Lists the document's layers. It receives the document's layer manager in
        /// InitLayerManager, and its LayerChange event is handled by OnLayerChanged.
        /// </summary>
        private Galrano.UI_Utils.LayerPropertiesCtrl layerPropertiesCtrl;
		/// <summary>
		/// Toolbar images loaded from the form's resources; GetUIImages hands them to other code.
		/// </summary>
		private System.Windows.Forms.ImageList uiImages;
        /// <summary>
        /// Symbol bar whose buttons each carry a SymbolInfo tag; pressing a button starts a drag of
        /// a new symbol shape onto the workbench.
        /// </summary>
        private System.Windows.Forms.ToolBar ignore_tbSymbols;
		/// <summary>
		/// Toolbar buttons. Apart from New, Open, Save and the two print buttons they start
		/// disabled, and the Enable methods near the end of the class switch them by group. Each
		/// Tag holds a text key.
		/// </summary>
		private System.Windows.Forms.ToolBarButton tt_btNew;
		private System.Windows.Forms.ToolBarButton tt_btOpen;
		private System.Windows.Forms.ToolBarButton tt_btSave;
		private System.Windows.Forms.ToolBarButton tt_btUndo;
		private System.Windows.Forms.ToolBarButton tt_btRedo;
		private System.Windows.Forms.ToolBarButton tt_btAutoLayoutPage;
		private System.Windows.Forms.ToolBarButton tt_btAutoLayoutDoc;
		private System.Windows.Forms.ToolBarButton tt_btAppendHor;
		private System.Windows.Forms.ToolBarButton tt_btAppendVer;
		private System.Windows.Forms.ToolBarButton tt_btInsertText;
		private System.Windows.Forms.ToolBarButton tt_btZoomIn;
		private System.Windows.Forms.ToolBarButton tt_btZoomOut;
		private System.Windows.Forms.ToolBarButton tt_btZoomMove;
		private System.Windows.Forms.ToolBarButton ignore_Sep2;
		private System.Windows.Forms.ToolBarButton ignore_Sep3;
		private System.Windows.Forms.ToolBarButton ignore_Sep4;
		private System.Windows.Forms.ToolBarButton ignore_Sep5;
		private System.Windows.Forms.ToolBarButton ignore_Sep6;
		private System.Windows.Forms.ToolBarButton ignore_Sep7;
		private System.Windows.Forms.ToolBarButton tt_btPrintPrev;
		private System.Windows.Forms.ToolBarButton tt_btPrint;
		private System.Windows.Forms.ToolBarButton tt_btAlignLeft;
		private System.Windows.Forms.ToolBarButton tt_btAlignCenter;
		private System.Windows.Forms.ToolBarButton tt_btAlignRight;
		private System.Windows.Forms.ToolBarButton tt_btAlignTop;
		private System.Windows.Forms.ToolBarButton tt_btAlignMiddle;
		private System.Windows.Forms.ToolBarButton tt_btAlignBottom;
		private System.Windows.Forms.ToolBarButton ignore_Sep1;
        /// <summary>
        /// Shared instance that owns the catalogue tab pages and finds them by catalogue file path.
        /// </summary>
        private Galrano.UI_Label.Utils.TabPageCtrl tabPageCtrl = TabPageCtrl.Instance();
        /// <summary>
        /// Created by InitSorter in LoadData. Before each sort its criteria are switched between
        /// menu items and tab pages, so it must exist before InitViewMenu and InitTabPages run.
        /// </summary>
        private SiemensSorter sorter = null;
        /// <summary>
        /// Holds saved document states. SaveForUndo feeds it before edits, and its UndoReduOccur
        /// event calls OnUndoReduOccured after an undo or a redo.
        /// </summary>
        private UndoTable undoTable = new UndoTable();
        /// <summary>
        /// Set after the first undo save of a drag or resize, so a long gesture adds only one undo
        /// step; mouse-up and EndMoveSelection clear it again.
        /// </summary>
        private bool bSaveForUndo = false;
        /// <summary>
        /// True only while PrintAdjustPage has the print dialog open, which makes OnPrintDocument
        /// print the calibration sheet instead of the document.
        /// </summary>
        private bool isPrintAdjustment = false;
        /// <summary>
        /// Selection, hover and drag state shared by painting, keyboard and mouse handlers. It
        /// stays null until SetMouseHandling is called, and those handlers do not test for null.
        /// </summary>
        private MouseHandling mouseHandling = null;
        /// <summary>
        /// Resize handle found under the cursor by GetResizableShape or SetCursor; OnMouseMove
        /// passes it to ResizeSelection while a resize drag lasts.
        /// </summary>
        private SizerType sizer = SizerType.None;
        /// <summary>
        /// Places, aligns and lays out labels. InitLayerManager and OnPageChanged give it the
        /// current layer manager and page size.
        /// </summary>
        private Positioner positioner = new Positioner();
        /// <summary>
        /// Main menu controller supplied through SetMainMenuCtrl. Load, the language handler and
        /// PosVisible use it without checks, so it must be set before the form loads.
        /// </summary>
        private MainMenuController menuCtrl = null;
        /// <summary>
        /// Source of the current document. The document object changes on new, open, close, undo
        /// and redo, so methods fetch it from here each time instead of keeping it.
        /// </summary>
        private IDocumentManager docManager = null;
        private UIToolBox uiTools = null;
        private IShapeToolBox shapeTools = ShapeToolBox.Instance();
        private DrawingTools drawTools = DrawingTools.Instance();
        /// <summary>
        /// Document file state: null means no document is open, an empty string a new document not
        /// yet saved, and anything else the path it was loaded from or saved to. CheckSaveFile,
        /// CloseFile, OpenFile and mi_New_Click depend on these three cases.
        /// </summary>
        private string curFileName = null;
        /// <summary>
        /// Path given by SetStartUpFile; LoadData opens it instead of creating a new document.
        /// </summary>
        private string startUpFile = null;
        /// <summary>
        /// Filled by CopySelection: whole labels here, shapes taken from labels that are not copied
        /// whole in copiedLabelShapes, and free page shapes in copiedShapes. PasteSelection reads
        /// all three.
        /// </summary>
        private System.Collections.ArrayList copiedLabels = new ArrayList();
        private System.Collections.ArrayList copiedLabelShapes = new ArrayList();
        private System.Collections.ArrayList copiedShapes = new ArrayList();
        /// <summary>
        /// Page shown before a print job began. InitPrinting sets it on the first page query, and
        /// OnPrintDocument makes it current again and sets this back to null after the last page.
        /// </summary>
        private IPage savedPage = null;
        /// <summary>
        /// Converts workbench coordinates into the values and unit names shown in the status bar.
        /// </summary>
        private UnitManager units = UnitManager.Instance();
        /// <summary>
        /// Off-screen bitmap the size of the workbench. OnPaint draws the page into it and copies
        /// it to the screen in one step; OnResize replaces it when the size changes.
        /// </summary>
        private Image img = null;		
        private LabelSettings settings = null;
        private UITextRes uiTextRes = UITextRes.Instance();

        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Context menus handed in from outside; a menu left null is not shown on right-click.
        /// </summary>
        private ContextMenu labelMenu = null;
        private ContextMenu pageMenu = null;
        private ContextMenu customShapeMenu = null;
        private ContextMenu textFieldMenu = null;

        /// <summary>
        /// One SymbolInfo per image file found under the symbol folder, with the name of its
        /// containing folder as owner; ShowSymbols filters it by owner.
        /// </summary>
        private System.Collections.ArrayList allSymbols = new ArrayList();
		/// <summary>
		/// Right-hand panel: propPanelTop stacks the property controls for the current selection,
		/// and propPanelBottom holds the layer list and the symbol library docked at its bottom.
		/// </summary>
		private System.Windows.Forms.Panel propPanel;
		private System.Windows.Forms.Panel propPanelTop;
		private System.Windows.Forms.Panel propPanelBottom;
		private System.Windows.Forms.Panel pSymbols;
		private System.Windows.Forms.Panel layerPanel1;
		private System.Windows.Forms.Panel layerPanel2;
		private System.Windows.Forms.Panel pSymbolTitle;
		private System.Windows.Forms.Label l_Library;
		private System.Windows.Forms.Panel pCBSymbols;
		private System.Windows.Forms.Panel panelSymbols;
		private System.Windows.Forms.Panel pSymbols_bt_add;
		private System.Windows.Forms.Panel pLayer;
        private System.Windows.Forms.Panel emptyPanel;
		private System.Windows.Forms.Panel panelPageCtrl;

        /// <summary>
        /// Whether text field position numbers are drawn. The setter keeps the check mark of the
        /// Special menu item in step, so it needs menuCtrl.
        /// </summary>
        private bool posVisible = false;
        public bool PosVisible
        {
            get { return posVisible; }
            set
            {
                posVisible = value;
                menuCtrl.CheckMenuItem("mi_Special", "mi_ShowPos", posVisible, false);
            }
        }

		/// <summary>
		/// InitializeComponent runs first because the bitmap below is sized from the workbench, 371
		/// by 505 at this point. The singletons are fetched and the language is set before the text
		/// and custom property controls are built.
		/// </summary>
		public UI_Main()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::UI_Main()");

            InitializeComponent();
			
            img = new Bitmap(workbench.Width, workbench.Height);
            uiTools = UIToolBox.Instance();

            uiTools.SetFileManager(new FileManager());
            docManager = DocumentManager.Instance();
            settings = LabelSettings.Instance();
            uiTextRes.InitLanguage(settings.Language);
            
            textProperties = new TextProperties(this);
            
            customProperties = new CustomProperties(this);            
            // The symbol library is a subfolder of the application data folder. Every image below
            // it is indexed once here, so it is ready when LoadSymbols runs; AddSymbol rescans
            // only the custom part later.
            String symbolPath = String.Format("{0}\\{1}", LabelSettings.Instance().AppDataPath, Defines.symbolPath);
            FindAllSymbols(symbolPath);
        }

		/// <summary>
		/// Releases the component container, which owns the image lists, and then the form's own
		/// resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// In WinForms, controls added later to Controls are docked first, so the toolbar and
		/// status bar take the edges, then the tab control and property panel, and the workbench
		/// fills what remains. The workbench starts hidden; EnablePanels shows it once a document
		/// exists. Toolbar buttons added here must stay in the order that mainToolBarClick expects.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UI_Main));
			this.tabControl = new Galrano.UI_Label.Controls.MyTabControl();
			this.workbench = new Galrano.UI_Utils.Controls.Workbench();
			this.propPanel = new System.Windows.Forms.Panel();
			this.propPanelTop = new System.Windows.Forms.Panel();
			this.propPanelBottom = new System.Windows.Forms.Panel();
			this.layerPanel1 = new System.Windows.Forms.Panel();
			this.pLayer = new System.Windows.Forms.Panel();
			this.layerPropertiesCtrl = new Galrano.UI_Utils.LayerPropertiesCtrl();
			this.layerPanel2 = new System.Windows.Forms.Panel();
			this.l_layer = new System.Windows.Forms.Label();
			this.emptyPanel = new System.Windows.Forms.Panel();
			this.pSymbols = new System.Windows.Forms.Panel();
			this.panelSymbols = new System.Windows.Forms.Panel();
			this.ignore_tbSymbols = new System.Windows.Forms.ToolBar();
			this.ilSymbols = new System.Windows.Forms.ImageList(this.components);
			this.pCBSymbols = new System.Windows.Forms.Panel();
			this.cbSymbols = new System.Windows.Forms.ComboBox();
			this.pSymbolTitle = new System.Windows.Forms.Panel();
			this.l_Library = new System.Windows.Forms.Label();
			this.pSymbols_bt_add = new System.Windows.Forms.Panel();
			this.bt_Add = new System.Windows.Forms.Button();
			this.constTextProperties = new Galrano.UI_Label.Controls.ConstTextProperties();
			this.cuttingEdgeProperties = new Galrano.UI_Label.Controls.CuttingEdgeProperties();
			this.labelProperties = new Galrano.UI_Label.Controls.LabelProperties();
			this.fontCtrl = new Galrano.UI_Utils.Controls.FontCtrl();
			this.theStatusBar = new Galrano.UI_Utils.MyStatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.ignore_mainToolBar = new System.Windows.Forms.ToolBar();
			this.tt_btNew = new System.Windows.Forms.ToolBarButton();
			this.tt_btOpen = new System.Windows.Forms.ToolBarButton();
			this.tt_btSave = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep1 = new System.Windows.Forms.ToolBarButton();
			this.tt_btPrintPrev = new System.Windows.Forms.ToolBarButton();
			this.tt_btPrint = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep2 = new System.Windows.Forms.ToolBarButton();
			this.tt_btUndo = new System.Windows.Forms.ToolBarButton();
			this.tt_btRedo = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep3 = new System.Windows.Forms.ToolBarButton();
			this.tt_btAppendHor = new System.Windows.Forms.ToolBarButton();
			this.tt_btAppendVer = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep4 = new System.Windows.Forms.ToolBarButton();
			this.tt_btInsertText = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep5 = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignLeft = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignCenter = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignRight = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignTop = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignMiddle = new System.Windows.Forms.ToolBarButton();
			this.tt_btAlignBottom = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep6 = new System.Windows.Forms.ToolBarButton();
			this.tt_btAutoLayoutPage = new System.Windows.Forms.ToolBarButton();
			this.tt_btAutoLayoutDoc = new System.Windows.Forms.ToolBarButton();
			this.ignore_Sep7 = new System.Windows.Forms.ToolBarButton();
			this.tt_btZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tt_btZoomOut = new System.Windows.Forms.ToolBarButton();
			this.tt_btZoomMove = new System.Windows.Forms.ToolBarButton();
			this.uiImages = new System.Windows.Forms.ImageList(this.components);
			this.cbZoom = new System.Windows.Forms.ComboBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.pageCtrl = new Galrano.UI_Label.Controls.PageCtrl();
			this.panelPageCtrl = new System.Windows.Forms.Panel();
			this.propPanel.SuspendLayout();
			this.propPanelBottom.SuspendLayout();
			this.layerPanel1.SuspendLayout();
			this.pLayer.SuspendLayout();
			this.layerPanel2.SuspendLayout();
			this.pSymbols.SuspendLayout();
			this.panelSymbols.SuspendLayout();
			this.pCBSymbols.SuspendLayout();
			this.pSymbolTitle.SuspendLayout();
			this.pSymbols_bt_add.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			this.panelPageCtrl.SuspendLayout();
			this.SuspendLayout();

			this.tabControl.Dock = System.Windows.Forms.DockStyle.Left;
			this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabControl.Font = new System.Drawing.Font("Arial Narrow", 8F);
			this.tabControl.Location = new System.Drawing.Point(0, 34);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(0, 0);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(250, 529);
			this.tabControl.TabIndex = 8;

			this.workbench.AllowDrop = true;
			this.workbench.AutoScroll = true;
			this.workbench.AutoScrollMinSize = new System.Drawing.Size(854, 1182);
			this.workbench.BackColor = System.Drawing.Color.WhiteSmoke;
			this.workbench.BHandMode = false;
			this.workbench.Dock = System.Windows.Forms.DockStyle.Fill;
			this.workbench.Location = new System.Drawing.Point(250, 34);
			this.workbench.Name = "workbench";
			this.workbench.Size = new System.Drawing.Size(371, 505);
			this.workbench.TabIndex = 3;
			this.workbench.TabStop = false;
			this.workbench.Visible = false;
			this.workbench.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressWorkbench);
			this.workbench.DragEnter += new System.Windows.Forms.DragEventHandler(this.workbench_OnDragEnter);
			this.workbench.Resize += new System.EventHandler(this.OnResize);
			this.workbench.DragLeave += new System.EventHandler(this.workbench_OnDragLeave);
			this.workbench.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.workbench.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.workbench.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUpWorkbench);
			this.workbench.DragDrop += new System.Windows.Forms.DragEventHandler(this.workbench_OnDrop);
			this.workbench.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownWorkbench);
			this.workbench.DragOver += new System.Windows.Forms.DragEventHandler(this.workbench_OnDragOver);
			this.workbench.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.workbench.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);

			this.propPanel.AutoScroll = true;
			this.propPanel.BackColor = System.Drawing.SystemColors.Control;
			this.propPanel.Controls.Add(this.propPanelTop);
			this.propPanel.Controls.Add(this.propPanelBottom);
			this.propPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.propPanel.Location = new System.Drawing.Point(624, 34);
			this.propPanel.Name = "propPanel";
			this.propPanel.Size = new System.Drawing.Size(180, 529);
			this.propPanel.TabIndex = 4;

			this.propPanelTop.AutoScroll = true;
			this.propPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propPanelTop.Location = new System.Drawing.Point(0, 0);
			this.propPanelTop.Name = "propPanelTop";
			this.propPanelTop.Size = new System.Drawing.Size(180, 114);
			this.propPanelTop.TabIndex = 4;

			this.propPanelBottom.AutoScroll = true;
			this.propPanelBottom.Controls.Add(this.layerPanel1);
			this.propPanelBottom.Controls.Add(this.emptyPanel);
			this.propPanelBottom.Controls.Add(this.pSymbols);
			this.propPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.propPanelBottom.Location = new System.Drawing.Point(0, 114);
			this.propPanelBottom.Name = "propPanelBottom";
			this.propPanelBottom.Size = new System.Drawing.Size(180, 415);
			this.propPanelBottom.TabIndex = 4;

			this.layerPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.layerPanel1.Controls.Add(this.pLayer);
			this.layerPanel1.Controls.Add(this.layerPanel2);
			this.layerPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.layerPanel1.Location = new System.Drawing.Point(0, 44);
			this.layerPanel1.Name = "layerPanel1";
			this.layerPanel1.Size = new System.Drawing.Size(180, 195);
			this.layerPanel1.TabIndex = 14;

			this.pLayer.AutoScroll = true;
			this.pLayer.Controls.Add(this.layerPropertiesCtrl);
			this.pLayer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pLayer.Location = new System.Drawing.Point(0, 32);
			this.pLayer.Name = "pLayer";
			this.pLayer.Size = new System.Drawing.Size(180, 163);
			this.pLayer.TabIndex = 1;

			this.layerPropertiesCtrl.BackColor = System.Drawing.SystemColors.Control;
			this.layerPropertiesCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layerPropertiesCtrl.Location = new System.Drawing.Point(0, 0);
			this.layerPropertiesCtrl.Name = "layerPropertiesCtrl";
			this.layerPropertiesCtrl.Size = new System.Drawing.Size(180, 163);
			this.layerPropertiesCtrl.TabIndex = 13;

			this.layerPanel2.Controls.Add(this.l_layer);
			this.layerPanel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.layerPanel2.Location = new System.Drawing.Point(0, 0);
			this.layerPanel2.Name = "layerPanel2";
			this.layerPanel2.Size = new System.Drawing.Size(180, 32);
			this.layerPanel2.TabIndex = 0;

			this.l_layer.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.l_layer.BackColor = System.Drawing.SystemColors.Control;
			this.l_layer.Location = new System.Drawing.Point(0, 8);
			this.l_layer.Name = "l_layer";
			this.l_layer.Size = new System.Drawing.Size(178, 16);
			this.l_layer.TabIndex = 14;
			this.l_layer.Text = "l_layer";

			this.emptyPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.emptyPanel.Location = new System.Drawing.Point(0, 239);
			this.emptyPanel.Name = "emptyPanel";
			this.emptyPanel.Size = new System.Drawing.Size(180, 8);
			this.emptyPanel.TabIndex = 15;

			this.pSymbols.AutoScroll = true;
			this.pSymbols.BackColor = System.Drawing.SystemColors.Control;
			this.pSymbols.Controls.Add(this.panelSymbols);
			this.pSymbols.Controls.Add(this.pCBSymbols);
			this.pSymbols.Controls.Add(this.pSymbolTitle);
			this.pSymbols.Controls.Add(this.pSymbols_bt_add);
			this.pSymbols.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pSymbols.Location = new System.Drawing.Point(0, 247);
			this.pSymbols.Name = "pSymbols";
			this.pSymbols.Size = new System.Drawing.Size(180, 168);
			this.pSymbols.TabIndex = 11;

			this.panelSymbols.AutoScroll = true;
			this.panelSymbols.AutoScrollMargin = new System.Drawing.Size(0, 58);
			this.panelSymbols.BackColor = System.Drawing.SystemColors.Control;
			this.panelSymbols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSymbols.Controls.Add(this.ignore_tbSymbols);
			this.panelSymbols.Location = new System.Drawing.Point(0, 52);
			this.panelSymbols.Name = "panelSymbols";
			this.panelSymbols.Size = new System.Drawing.Size(180, 90);
			this.panelSymbols.TabIndex = 4;

			this.ignore_tbSymbols.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ignore_tbSymbols.ButtonSize = new System.Drawing.Size(22, 22);
			this.ignore_tbSymbols.DropDownArrows = true;
			this.ignore_tbSymbols.ImageList = this.ilSymbols;
			this.ignore_tbSymbols.Location = new System.Drawing.Point(0, 0);
			this.ignore_tbSymbols.Name = "ignore_tbSymbols";
			this.ignore_tbSymbols.ShowToolTips = true;
			this.ignore_tbSymbols.Size = new System.Drawing.Size(180, 28);
			this.ignore_tbSymbols.TabIndex = 0;
			this.ignore_tbSymbols.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbSymbols_OnMouseDown);
			this.ignore_tbSymbols.Click += new System.EventHandler(this.tbSymbols_OnClick);

			this.ilSymbols.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ilSymbols.ImageSize = new System.Drawing.Size(22, 22);
			this.ilSymbols.TransparentColor = System.Drawing.Color.Transparent;

			this.pCBSymbols.BackColor = System.Drawing.SystemColors.Control;
			this.pCBSymbols.Controls.Add(this.cbSymbols);
			this.pCBSymbols.Dock = System.Windows.Forms.DockStyle.Top;
			this.pCBSymbols.Location = new System.Drawing.Point(0, 22);
			this.pCBSymbols.Name = "pCBSymbols";
			this.pCBSymbols.Size = new System.Drawing.Size(180, 30);
			this.pCBSymbols.TabIndex = 3;

			this.cbSymbols.BackColor = System.Drawing.SystemColors.Control;
			this.cbSymbols.Dock = System.Windows.Forms.DockStyle.Top;
			this.cbSymbols.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSymbols.Location = new System.Drawing.Point(0, 0);
			this.cbSymbols.Name = "cbSymbols";
			this.cbSymbols.Size = new System.Drawing.Size(180, 21);
			this.cbSymbols.Sorted = true;
			this.cbSymbols.TabIndex = 1;
			this.cbSymbols.SelectedIndexChanged += new System.EventHandler(this.cbSymbols_SelectedIndexChanged);

			this.pSymbolTitle.Controls.Add(this.l_Library);
			this.pSymbolTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pSymbolTitle.Location = new System.Drawing.Point(0, 0);
			this.pSymbolTitle.Name = "pSymbolTitle";
			this.pSymbolTitle.Size = new System.Drawing.Size(180, 22);
			this.pSymbolTitle.TabIndex = 2;

			this.l_Library.Dock = System.Windows.Forms.DockStyle.Top;
			this.l_Library.Location = new System.Drawing.Point(0, 0);
			this.l_Library.Name = "l_Library";
			this.l_Library.Size = new System.Drawing.Size(180, 62);
			this.l_Library.TabIndex = 0;
			this.l_Library.Text = "l_Library";

			this.pSymbols_bt_add.BackColor = System.Drawing.SystemColors.Control;
			this.pSymbols_bt_add.Controls.Add(this.bt_Add);
			this.pSymbols_bt_add.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pSymbols_bt_add.Location = new System.Drawing.Point(0, 142);
			this.pSymbols_bt_add.Name = "pSymbols_bt_add";
			this.pSymbols_bt_add.Size = new System.Drawing.Size(180, 26);
			this.pSymbols_bt_add.TabIndex = 3;

			this.bt_Add.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 1);
			this.bt_Add.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bt_Add.Location = new System.Drawing.Point(0, 0);
			this.bt_Add.Name = "bt_Add";
			this.bt_Add.Size = new System.Drawing.Size(180, 26);
			this.bt_Add.TabIndex = 10;
			this.bt_Add.Text = "bt_Add";
			this.bt_Add.Click += new System.EventHandler(this.bt_Add_Click);

			this.constTextProperties.Location = new System.Drawing.Point(0, 0);
			this.constTextProperties.Name = "constTextProperties";
			this.constTextProperties.Size = new System.Drawing.Size(160, 64);
			this.constTextProperties.TabIndex = 0;

			this.cuttingEdgeProperties.Location = new System.Drawing.Point(0, 0);
			this.cuttingEdgeProperties.Name = "cuttingEdgeProperties";
			this.cuttingEdgeProperties.Size = new System.Drawing.Size(180, 64);
			this.cuttingEdgeProperties.TabIndex = 0;

			this.labelProperties.Location = new System.Drawing.Point(0, 0);
			this.labelProperties.Name = "labelProperties";
			this.labelProperties.Size = new System.Drawing.Size(176, 24);
			this.labelProperties.TabIndex = 0;

			this.fontCtrl.Location = new System.Drawing.Point(0, 0);
			this.fontCtrl.Name = "fontCtrl";
			this.fontCtrl.Size = new System.Drawing.Size(176, 96);
			this.fontCtrl.TabIndex = 8;

			this.theStatusBar.Location = new System.Drawing.Point(0, 563);
			this.theStatusBar.Name = "theStatusBar";
			this.theStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.statusBarPanel1,
				this.statusBarPanel2,
				this.statusBarPanel3});
			this.theStatusBar.ShowPanels = true;
			this.theStatusBar.Size = new System.Drawing.Size(804, 22);
			this.theStatusBar.TabIndex = 5;

			this.statusBarPanel1.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.statusBarPanel1.Width = 250;

			this.statusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel2.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.statusBarPanel2.Width = 373;

			this.statusBarPanel3.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.statusBarPanel3.Width = 165;

			this.ignore_mainToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ignore_mainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.tt_btNew,
				this.tt_btOpen,
				this.tt_btSave,
				this.ignore_Sep1,
				this.tt_btPrintPrev,
				this.tt_btPrint,
				this.ignore_Sep2,
				this.tt_btUndo,
				this.tt_btRedo,
				this.ignore_Sep3,
				this.tt_btAppendHor,
				this.tt_btAppendVer,
				this.ignore_Sep4,
				this.tt_btInsertText,
				this.ignore_Sep5,
				this.tt_btAlignLeft,
				this.tt_btAlignCenter,
				this.tt_btAlignRight,
				this.tt_btAlignTop,
				this.tt_btAlignMiddle,
				this.tt_btAlignBottom,
				this.ignore_Sep6,
				this.tt_btAutoLayoutPage,
				this.tt_btAutoLayoutDoc,
				this.ignore_Sep7,
				this.tt_btZoomIn,
				this.tt_btZoomOut,
				this.tt_btZoomMove});
			this.ignore_mainToolBar.ButtonSize = new System.Drawing.Size(22, 22);
			this.ignore_mainToolBar.DropDownArrows = true;
			this.ignore_mainToolBar.ImageList = this.uiImages;
			this.ignore_mainToolBar.Location = new System.Drawing.Point(0, 0);
			this.ignore_mainToolBar.Name = "ignore_mainToolBar";
			this.ignore_mainToolBar.ShowToolTips = true;
			this.ignore_mainToolBar.Size = new System.Drawing.Size(804, 34);
			this.ignore_mainToolBar.TabIndex = 6;
			this.ignore_mainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolBarClick);

			this.tt_btNew.ImageIndex = 0;
			this.tt_btNew.Tag = "tt_btNew";

			this.tt_btOpen.ImageIndex = 1;
			this.tt_btOpen.Tag = "tt_btOpen";

			this.tt_btSave.ImageIndex = 2;
			this.tt_btSave.Tag = "tt_btSave";

			this.ignore_Sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btPrintPrev.ImageIndex = 3;
			this.tt_btPrintPrev.Tag = "tt_btPrintPrev";

			this.tt_btPrint.ImageIndex = 4;
			this.tt_btPrint.Tag = "tt_btPrint";

			this.ignore_Sep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btUndo.Enabled = false;
			this.tt_btUndo.ImageIndex = 5;
			this.tt_btUndo.Tag = "tt_btUndo";

			this.tt_btRedo.Enabled = false;
			this.tt_btRedo.ImageIndex = 6;
			this.tt_btRedo.Tag = "tt_btRedo";

			this.ignore_Sep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btAppendHor.Enabled = false;
			this.tt_btAppendHor.ImageIndex = 7;
			this.tt_btAppendHor.Tag = "tt_btAppendHor";

			this.tt_btAppendVer.Enabled = false;
			this.tt_btAppendVer.ImageIndex = 8;
			this.tt_btAppendVer.Tag = "tt_btAppendVer";

			this.ignore_Sep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btInsertText.Enabled = false;
			this.tt_btInsertText.ImageIndex = 9;
			this.tt_btInsertText.Tag = "tt_btInsertTextField";

			this.ignore_Sep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btAlignLeft.Enabled = false;
			this.tt_btAlignLeft.ImageIndex = 21;
			this.tt_btAlignLeft.Tag = "tt_AlignLeft";

			this.tt_btAlignCenter.Enabled = false;
			this.tt_btAlignCenter.ImageIndex = 22;
			this.tt_btAlignCenter.Tag = "tt_AlignCenter";

			this.tt_btAlignRight.Enabled = false;
			this.tt_btAlignRight.ImageIndex = 23;
			this.tt_btAlignRight.Tag = "tt_AlignRight";

			this.tt_btAlignTop.Enabled = false;
			this.tt_btAlignTop.ImageIndex = 25;
			this.tt_btAlignTop.Tag = "tt_AlignTop";

			this.tt_btAlignMiddle.Enabled = false;
			this.tt_btAlignMiddle.ImageIndex = 26;
			this.tt_btAlignMiddle.Tag = "tt_AlignCenter";

			this.tt_btAlignBottom.Enabled = false;
			this.tt_btAlignBottom.ImageIndex = 27;
			this.tt_btAlignBottom.Tag = "tt_AlignBottom";

			this.ignore_Sep6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btAutoLayoutPage.Enabled = false;
			this.tt_btAutoLayoutPage.ImageIndex = 10;
			this.tt_btAutoLayoutPage.Tag = "tt_btAutoLayoutPage";

			this.tt_btAutoLayoutDoc.Enabled = false;
			this.tt_btAutoLayoutDoc.ImageIndex = 11;
			this.tt_btAutoLayoutDoc.Tag = "tt_btAutoLayoutDoc";

			this.ignore_Sep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.tt_btZoomIn.Enabled = false;
			this.tt_btZoomIn.ImageIndex = 12;
			this.tt_btZoomIn.Tag = "tt_btZoomIn";

			this.tt_btZoomOut.Enabled = false;
			this.tt_btZoomOut.ImageIndex = 13;
			this.tt_btZoomOut.Tag = "tt_btZoomOut";

			this.tt_btZoomMove.Enabled = false;
			this.tt_btZoomMove.ImageIndex = 14;
			this.tt_btZoomMove.Tag = "tt_btZoomMove";

			this.uiImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.uiImages.ImageSize = new System.Drawing.Size(22, 22);
			this.uiImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("uiImages.ImageStream")));
			this.uiImages.TransparentColor = System.Drawing.Color.Transparent;

			this.cbZoom.BackColor = System.Drawing.SystemColors.Control;
			this.cbZoom.Enabled = false;
			this.cbZoom.Location = new System.Drawing.Point(672, 5);
			this.cbZoom.Name = "cbZoom";
			this.cbZoom.Size = new System.Drawing.Size(96, 21);
			this.cbZoom.TabIndex = 7;
			this.cbZoom.TabStop = false;
			this.cbZoom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbZoom_KeyDown);
			this.cbZoom.SelectedIndexChanged += new System.EventHandler(this.OnZoomChanged);
			this.cbZoom.Leave += new System.EventHandler(this.OnZoomChanged);
			this.cbZoom.Enter += new System.EventHandler(this.cbZoom_Enter);

			this.splitter1.Location = new System.Drawing.Point(250, 34);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 505);
			this.splitter1.TabIndex = 9;
			this.splitter1.TabStop = false;

			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Location = new System.Drawing.Point(621, 34);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 529);
			this.splitter2.TabIndex = 10;
			this.splitter2.TabStop = false;

			this.pageCtrl.BackColor = System.Drawing.Color.FromArgb(232, 238, 244);
			this.pageCtrl.Location = new System.Drawing.Point(0, 0);
			this.pageCtrl.Name = "pageCtrl";
			this.pageCtrl.Size = new System.Drawing.Size(240, 24);
			this.pageCtrl.TabIndex = 11;

			this.panelPageCtrl.Controls.Add(this.pageCtrl);
			this.panelPageCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelPageCtrl.Location = new System.Drawing.Point(250, 539);
			this.panelPageCtrl.Name = "panelPageCtrl";
			this.panelPageCtrl.Size = new System.Drawing.Size(371, 24);
			this.panelPageCtrl.TabIndex = 11;

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(804, 585);
			this.Controls.Add(this.cbZoom);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.workbench);
			this.Controls.Add(this.panelPageCtrl);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.propPanel);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.theStatusBar);
			this.Controls.Add(this.ignore_mainToolBar);
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "UI_Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownMain);
			this.Load += new System.EventHandler(this.UI_Main_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUpMain);
			this.propPanel.ResumeLayout(false);
			this.propPanelBottom.ResumeLayout(false);
			this.layerPanel1.ResumeLayout(false);
			this.pLayer.ResumeLayout(false);
			this.layerPanel2.ResumeLayout(false);
			this.pSymbols.ResumeLayout(false);
			this.panelSymbols.ResumeLayout(false);
			this.pCBSymbols.ResumeLayout(false);
			this.pSymbolTitle.ResumeLayout(false);
			this.pSymbols_bt_add.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			this.panelPageCtrl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The form is designed to open minimised and is maximised here only after the setup above.
		/// Documents and catalogues load after the window is shown.
		/// </summary>
		private void UI_Main_Load(object sender, System.EventArgs e)
		{
            // Colours and stored widths come first, then the page control, the event filters and
            // the other handlers. OnLanguageChanged then fills every text, the zoom list, the
            // caption and the symbol library for the current language.
            InitFormats();
            InitPageCtrl();
            InitEventManager();
            InitEvents();
            OnLanguageChanged();
            
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Maximized;
                this.Show();
                this.Update();
            }
            
            // After maximising, the form is brought to the front if another window is still
            // active.
            if (!(Form.ActiveForm == this))
            {
                this.Activate();
            }
			
            this.TopMost = false;
            // Catalogues and the first document load only now, with the maximised window already
            // painted.
            LoadData();            
		}
        
        /// <summary>
        /// Order matters: the sorter must exist before the View menu and tabs are sorted, and
        /// InitFileManager must register the catalogue files before InitViewMenu and InitTabPages
        /// read them. When a start-up file is given, no new document is created, even if opening
        /// that file fails.
        /// </summary>
        public void LoadData()
        {
            InitSorter();
            InitFileManager();
            InitViewMenu(menuCtrl.FindMenuItem("mi_View"));
            InitTabPages();
            uiTools.FireEvents();
            
            if (startUpFile != null)
            {
                OpenFile(startUpFile);
                SetCaptionModified(false);
            }
            else
            {
                CreateNewDocument();
            }
        }

		/// <summary>
		/// Applies the shared background colour and fonts, restores the widths of the tab control
		/// and the property panel, and attaches the handlers that store those widths.
		/// </summary>
		private void InitFormats()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::InitFormats()");

            this.BackColor = UI_Defines.BackColor;
            this.workbench.BackColor = UI_Defines.BackColor;
            this.propPanel.BackColor = UI_Defines.BackColor;
            this.propPanelTop.BackColor = UI_Defines.BackColor;
            this.propPanelBottom.BackColor = UI_Defines.BackColor;
            this.emptyPanel.BackColor = UI_Defines.BackColor;
            this.pCBSymbols.BackColor = UI_Defines.BackColor;
            this.ignore_mainToolBar.BackColor = UI_Defines.BackColor;
            this.panelSymbols.BackColor = UI_Defines.BackColor;
            this.pSymbols.BackColor = UI_Defines.BackColor;
            this.pSymbolTitle.BackColor = UI_Defines.BackColor;
            this.pLayer.BackColor = UI_Defines.BackColor;
            this.layerPanel1.BackColor = UI_Defines.BackColor;
            this.layerPanel2.BackColor = UI_Defines.BackColor;
            this.pageCtrl.BackColor = UI_Defines.BackColor;
            this.cbZoom.BackColor = UI_Defines.BackColor;

            // These three are set after the general pass, so white overrides the background colour
            // just given to panelSymbols.
            this.panelSymbols.BackColor = System.Drawing.Color.White;
            this.ignore_tbSymbols.BackColor = System.Drawing.Color.White;
            this.layerPropertiesCtrl.BackColor = System.Drawing.Color.White;

            this.tabControl.Font = UI_Defines.FontH2;

			this.bt_Add.BackColor = UI_Defines.ButtonColor;
			this.bt_Add.ForeColor = UI_Defines.TextColor;
			this.bt_Add.Font = UI_Defines.FontH2;

            this.cbSymbols.BackColor = System.Drawing.Color.White;
            this.cbSymbols.ForeColor = UI_Defines.TextColor;
			this.cbSymbols.Font = UI_Defines.FontH2;

            this.l_layer.BackColor = UI_Defines.BackColor;
			this.l_layer.Font = UI_Defines.FontH1Bold;
			this.l_layer.ForeColor = UI_Defines.TextColor;

			this.l_Library.BackColor = UI_Defines.BackColor;
			this.l_Library.Font = UI_Defines.FontH1Bold;
			this.l_Library.ForeColor = UI_Defines.TextColor;

            // The widths are restored before the SizeChanged handlers are attached, so this
            // restore neither writes the same values back to the settings nor resizes the status
            // bar panels.
            this.tabControl.Width = settings.TabWidth;
            this.propPanel.Width = settings.PropWidth;

			if (null != this.tabControl)
			{
				this.tabControl.SizeChanged += new System.EventHandler(this.tabControl_SizeChanged);
			}
			if (this.propPanel != null)
			{
				this.propPanel.SizeChanged += new System.EventHandler(this.propPanel_SizeChanged);
			}
		}

        /// <summary>
        /// Hands the page control the document the manager holds now; it is called again after
        /// every document replacement.
        /// </summary>
        private void InitPageCtrl()
        {            
            pageCtrl.Init(docManager.GetDocument());
        }

        private void InitPageCtrlPos()
        {            
            int x, y;
            // The page control is centred under the workbench and clamped at 0. With a workbench
            // 371 wide and a control 240 wide, x is 65.
            x = workbench.Width / 2 - pageCtrl.Size.Width / 2;			
            if ( x < 0)
            {
                x = 0;
            }
            // Only the horizontal position changes; the control keeps its vertical place inside
            // panelPageCtrl.
            y = pageCtrl.Location.Y;
            pageCtrl.Location = new Point(x, y);					
        }
        
        /// <summary>
        /// Takes effect only when called before the form loads, because LoadData reads it once.
        /// </summary>
        public void SetStartUpFile(String file)
		{
			startUpFile = file;
		}

        /// <summary>
        /// F1 and the help button are routed to ShowHelp, and the request is marked handled so no
        /// other handler processes it.
        /// </summary>
        private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp(sender, hlpevent);
            hlpevent.Handled = true;
        }

		/// <summary>
		/// The help file is chosen by the language setting; only the value "deutsch" selects the
		/// German file. The name has no folder, so File.Exists and Help.ShowHelp resolve it against
		/// the current working directory. If the file is absent, a localised error message is shown
		/// instead.
		/// </summary>
		public void ShowHelp(object sender, System.EventArgs e)
		{						
			HelpDialog hlpDlg = new HelpDialog();
			string file;
			if("deutsch" == settings.Language)            
			{
				
				file = "LabellingTool_de.chm";				
			}
			else
			{				
				file = "LabellingTool_en.chm";				
			}
			if (File.Exists(file))
			{
				Help.ShowHelp(hlpDlg, file);        
			}
			else
			{
				MessageBox.Show(uiTextRes.GetValue("msg_NoHelpFile"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);		
			}
		}

		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            // The page is first drawn into the off-screen bitmap and then copied to the workbench
            // in one step. The bitmap is recreated in OnResize whenever the workbench size
            // changes.
            if (null != img)
            {
                Graphics g = Graphics.FromImage(img);
                workbench.PaintBackground(g);
                workbench.PrepareGraphics(g);                                
                DoPaint(g);
	            e.Graphics.DrawImage(img, 0, 0);
                g.Dispose();
                workbench.InitOrientation();
            }	    
		}

		/// <summary>
		/// Draw order sets what ends up on top: shapes inside labels first, then free page shapes,
		/// then the hover highlight, then selection frames. Shapes on inactive layers are skipped,
		/// and shapes with no layer are only logged.
		/// </summary>
		private void DoPaint(Graphics g)
		{
            bool bShowRC = false;
            // Nothing is drawn without a document and a current page; the background OnPaint has
            // already painted stays.
            IDocument doc = docManager.GetDocument();
            if(doc == null || doc.GetCurrentPage() == null)
            {
                return;
            }            
            // Pixel units and the target's DPI are set here, so the same routine serves the screen
            // bitmap and, when called from OnPrintDocument, the printer page.
            g.PageUnit = System.Drawing.GraphicsUnit.Pixel;            
            drawTools.Init(g.DpiX, g.DpiY);            
            IPage page = doc.GetCurrentPage();
            ArrayList labels = page.GetLabels();
            if(null == labels)
            {
                return;
            }
            ILayer layer = null;
            IDrawer drawer = null;            
            ILayerManager layerMgr = doc.GetLayerManager();
            // Shapes inside labels come first. A shape is drawn only if the layer manager knows
            // its layer, the layer is active and the toolbox has a drawer for it.
            foreach(ILabel l in labels)
            {
                foreach(IShape shape in l.GetShapes(true, bShowRC))
                {   
                    layer = layerMgr.GetLayer(shape);
                    if(layer != null)
                    {
                        if(layer.IsActive)
                        {
                            drawer = shapeTools.GetDrawer(shape);
                            if(drawer != null)
                            {
                                drawer.Draw(shape, g, shape.LineColor, true);
                            }
                        }
                    }
                    else
                    {
                        Logger.Instance().Log(Logger.Severity.Error, String.Format("::DoPaint() Layer undefined: {0} ID: {1}", shape.ToString(), shape.GetHashCode().ToString()));                        
                    }
                }
            }

            // Free page shapes follow with the same layer test, so they are drawn over the label
            // contents.
            ArrayList shapes = page.GetShapes();
            if(null != shapes)
            {
                foreach(IShape shape in shapes)
                {
                    layer = layerMgr.GetLayer(shape);
                    if(layer != null)
                    {
                        if(layer.IsActive)
                        {
                            drawer = shapeTools.GetDrawer(shape);
                            if(drawer != null)
                            {
                                drawer.Draw(shape, g, shape.LineColor, true);
                            }
                        }
                    }
                    else
                    {
                        Logger.Instance().Log(Logger.Severity.Error, String.Format("::DoPaint() Layer undefined: {0} ID: {1}", shape.ToString(), shape.GetHashCode().ToString()));                        
                    }
                }
            }
            // The label under the mouse is turned into one visible group and gets a steel blue
            // hover frame.
            if(null != mouseHandling.GetCatchedLabel())
            {
                IShape catchedLabel = shapeTools.CreateVisibleGroup(mouseHandling.GetCatchedLabel());
                drawer = shapeTools.GetDrawer(catchedLabel);
                if(drawer != null)
                {
                    drawer.DrawCatched(catchedLabel, g, Color.SteelBlue);
                }
            }
            if(null != mouseHandling.GetCatchedShape())
            {
                IShape shape = mouseHandling.GetCatchedShape();
                // A hovered shape that is already selected gets no hover frame, so the selection
                // frame drawn later is not covered.
                if(!mouseHandling.GetSelectedShapes().Contains(shape))
                {
                    drawer = shapeTools.GetDrawer(shape);
                    if(drawer != null)
                    {
                        drawer.DrawCatched(shape, g, Color.SteelBlue);
                    }
                }
            }  
            // Selected labels are framed as groups built by CreateVisibleGroup, the same way as
            // the hover frame.
            foreach(ILabel l in mouseHandling.GetSelectedLabels())
            {
                IShape selectedLabel = shapeTools.CreateVisibleGroup(l);
                drawer = shapeTools.GetDrawer(selectedLabel);
                // The first selected label gets a dark red frame to mark it as the primary item;
                // any further selected labels are framed in steel blue.
                if(mouseHandling.GetSelectedLabels()[0] == l)
                {
                    if(drawer != null)
                    {
                        drawer.DrawSelected(selectedLabel, g, Color.Black, Color.DarkRed, true);
                    }
                }
                else
                {
                    if(drawer != null)
                    {
                        drawer.DrawSelected(selectedLabel, g, Color.Black, Color.SteelBlue, true);
                    }
                }
            }
            // Selection frames for shapes are drawn last, so they lie above everything else on the
            // page.
            foreach(IShape shape in mouseHandling.GetSelectedShapes())
            {
                drawer = shapeTools.GetDrawer(shape);
                if(drawer != null)
                {
                    // The first selected shape is the primary one and is framed dark red; the rest
                    // are framed steel blue, as with labels.
                    if(shape == mouseHandling.GetSelectedShapes()[0])
                    {
                        drawer.DrawSelected(shape, g, Color.Black, Color.DarkRed, true);
                    }
                    else
                    {
                        drawer.DrawSelected(shape, g, Color.Black, Color.SteelBlue, true);
                    }
                }         
            }            
            ShowLayerInfos(layerMgr);
		}

		/// <summary>
		/// Connects the settings, workbench, print document, font control, undo table, property
		/// controls and layer list to this form. The print document raises QueryPageSettings before
		/// each PrintPage, which lets InitPrinting choose the first page before OnPrintDocument
		/// draws.
		/// </summary>
		private void InitEvents()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::InitEvents()");

            if(null != settings)
            {
                settings.RegisterEventHandler(new LanguageChange(OnLanguageChanged));
                settings.RegisterEventHandler(new SettingsChange(OnSettingsChanged));
            }
            if (null != workbench)
            {
                workbench.RegisterEventHandler(new ZoomChange(OnChangeZoomCombo));
                workbench.printDocument.PrintPage += new PrintPageEventHandler(OnPrintDocument);
                workbench.printDocument.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(QueryPageSettings);                
                workbench.SizeChanged += new System.EventHandler(this.workbench_SizeChanged);
            }            
            if (null != fontCtrl)
            {
                fontCtrl.FontChange += new FontChangeEventHandler(OnFontChanged);
            }
            if (null != undoTable)
            {
                undoTable.RegisterEventHandler(new Galrano.Utils.UndoReduOccur(OnUndoReduOccured));
            }
            if (null != constTextProperties)
            {
                constTextProperties.RegisterEventHandler(new ShapePropertiesChange(OnShapePropertiesChanged));
            }
            if (null != customProperties)
            {
                customProperties.RegisterEventHandler(new ShapePropertiesChange(OnShapePropertiesChanged));
            }
            if (null != labelProperties)
            {
                labelProperties.RegisterEventHandler(new ShapePropertiesChange(OnShapePropertiesChanged));
            }
            // Layer changes are registered through a static method of the control class, not on
            // the instance in layerPropertiesCtrl.
            LayerPropertiesCtrl.RegisterEventHandler(new LayerChange(OnLayerChanged));
        }

        /// <summary>
        /// Hooks this form to three event filters; FireEvents calls elsewhere reach
        /// OnSelectionChanged, OnDocumentChanged and OnTabSelectionChanged through them. A filter
        /// that the event manager does not return is skipped.
        /// </summary>
        private void InitEventManager()
        {
            IEventManager eventMgr = uiTools.GetEventManager();
            if (eventMgr != null)
            {
                IEventFilter filter = eventMgr.GetEventFilter(Defines.mouseSelectionFilter);
                if (null != filter)
                {
                    filter.RegisterEventHandler(new EventFilterHandler(OnSelectionChanged));
                }
                filter = eventMgr.GetEventFilter(Defines.documentChangeFilter);
                if (null != filter)
                {
                    filter.RegisterEventHandler(new EventFilterHandler(OnDocumentChanged));
                }
                filter = eventMgr.GetEventFilter(Defines.tabSelectionFilter);
                if (null != filter)
                {
                    filter.RegisterEventHandler(new EventFilterHandler(OnTabSelectionChanged));
                }
            }
        }
        
        /// <summary>
        /// Reads the layer manager from the document manager, so it must run after the document is
        /// created, loaded or swapped by undo or redo.
        /// </summary>
        private void InitLayerManager()
        {
            ILayerManager layerMgr = docManager.GetLayerManager();
            // All tools must share the document's layer manager. After a document is replaced,
            // this is called again.
            shapeTools.SetLayerManager(layerMgr);
            uiTools.GetModelTools().SetLayerManager(layerMgr);
            positioner.SetLayerManager(layerMgr);
            layerPropertiesCtrl.SetLayerManager(layerMgr);            
        }

        /// <summary>
        /// Shared instance. RegisterEventHandler lets other code hear about page selection, and
        /// OnPageChanged fires it with the document's page list.
        /// </summary>
        private static PageSelectionChangedEvent onPageSelectionChanged = PageSelectionChangedEvent.Instance();
        public void RegisterEventHandler(PageSelectionChange handler)
        {
            onPageSelectionChanged.RegisterEventHandler(handler);
        }
        
        /// <summary>
        /// Lets other code follow changes of the undo table; without an undo table nothing is
        /// registered.
        /// </summary>
        public void RegisterEventHandler(UndoTableChange handler)
        {
            if(null != undoTable)
            {
                undoTable.RegisterEventHandler(handler);
            }
        }

        /// <summary>
        /// Runs when the mouse-selection filter fires: the property controls are rebuilt for the
        /// new selection, and the workbench and panel repaint.
        /// </summary>
        private void OnSelectionChanged()
        {
            this.ShowProperties();
            this.workbench.Invalidate();
            this.propPanel.Invalidate();
        }

        /// <summary>
        /// SetCaption rebuilds the title in the new language and so drops the modified mark;
        /// SetCaptionModified adds it back when the document is dirty. LoadSymbols and
        /// UpdateViewMenu then take up the titles in the new language.
        /// </summary>
        private void OnLanguageChanged()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::OnLanguageChanged()");

            uiTextRes.InitLanguage(settings.Language);            
            LanguageSwitcher.InitControlsText(this);
            this.layerPropertiesCtrl.InitItemsText();
            EnableLayers();
            InitZoom();
            fontCtrl.InitToolTipText();
            // InitZoom has just cleared the list, so the current zoom is written back as text, for
            // example "125%".
            this.cbZoom.Text = Convert.ToString(this.workbench.GetZoomPercentage())+"%";
            SetCaption(curFileName);
            SetCaptionModified(null != docManager.GetDocument() && docManager.GetDocument().IsDirty);
            ShowPageInfo();
            
            LoadSymbols();
            UpdateViewMenu();
        }

        private void OnSettingsChanged()
        {	   
        }

        /// <summary>
        /// Runs when another catalogue tab is chosen: the symbol library is rebuilt, and the shape
        /// drawers get the text resources of the model that is now current.
        /// </summary>
        private void OnTabSelectionChanged()
        { 
            LoadSymbols();
            shapeTools.SetDrawerAppTextRes(uiTools.GetModel().GetAppTextRessources());
        }

        /// <summary>
        /// Only shapes whose type name is "TextField" change. fontCategory decides which of the
        /// font control's values SetValues takes over, so one edit changes only that part of each
        /// field's font.
        /// </summary>
        private void OnFontChanged(Object sender, FontCategory fontCategory)
        {
            IDocumentAccessor docAccessor;
            FontManager fontMgr;
            FontManager newFontMgr;
            
            foreach(IShape shape in mouseHandling.GetSelectedShapes())
            {	
                if("TextField" == shape.GetShapeType())
                {
                    // The font of each text field is replaced by a copy, so fields never share one
                    // font manager with the font control.
                    docAccessor = docManager.GetDocumentTools().GetDocumentAccessor(shape);
                    fontMgr = (FontManager)(docAccessor.GetFontManager().GetCopy());
                    newFontMgr = (FontManager)(fontCtrl.GetFontManager().GetCopy());
                    fontMgr.SetValues(newFontMgr, fontCategory);                    
                    docAccessor.SetFontManager((FontManager)fontMgr.GetCopy());
                }   
            }      
            this.workbench.Invalidate();
            this.workbench.Focus();
        }

		/// <summary>
		/// With null the caption is only the localised title; with a name the title is followed by
		/// the name in double angle brackets, for example "Title &lt;&lt;labels.lfx&gt;&gt;".
		/// </summary>
		private void SetCaption(String text)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::SetCaption()");

            this.Text = uiTextRes.GetValue("s_TitleLabel");
            // An empty name is shown as "new"; a null name leaves only the application title.
            if("" == text)
            {
                text = "new";
            }
            if(text != null)
            {
                this.Text = this.Text + " <<" + text + ">>";
            }
        }

		/// <summary>
		/// Adds or removes the trailing asterisk only when it would change the caption, so repeated
		/// calls never stack asterisks.
		/// </summary>
		private void SetCaptionModified(bool modified)
		{
            if(!this.Text.EndsWith("*"))
            {			
                if(modified)
                {
                    this.Text = this.Text + "*";		
                }
            }
            else
            {
                if(!modified)
                {
                    this.Text = this.Text.Replace("*", "");
                }
            }
		}

        /// <summary>
        /// Must be called before the form loads; PosVisible, LoadData and OnLanguageChanged use the
        /// controller without null checks.
        /// </summary>
        public void SetMainMenuCtrl(MainMenuController menuCtrl)
        {
            this.menuCtrl = menuCtrl;
        }

        /// <summary>
        /// Must be called before the form is shown, because painting and the mouse handlers use
        /// this object directly. The workbench is handed to it here as well.
        /// </summary>
        public void SetMouseHandling(MouseHandling mouseHandling)
        {
            this.mouseHandling = mouseHandling;
            this.mouseHandling.SetWorkbench(this.workbench);
        }
        
		private void OnResize(object sender, System.EventArgs e)
		{
			// The bitmap is replaced only when both sides are positive, since a Bitmap cannot be
			// created with a zero size, for example while the window is minimised. The old bitmap
			// is disposed before the new one replaces it.
			if(this.workbench.Width > 0 & this.workbench.Height > 0)
            {
                if(null != img)
                {
                    img.Dispose();
                }
				img = new Bitmap(this.workbench.Width, this.workbench.Height);
			}
		}
        
        private void mainToolBarClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The index counts separators as buttons too, so 3, 6, 9, 12, 14, 21 and 24 never
			// match a case. Inserting or reordering a button in InitializeComponent shifts every
			// index after it, and the cases below must be renumbered to match.
			int index = this.ignore_mainToolBar.Buttons.IndexOf(e.Button);
			switch(index)
			{
				// The main toolbar has 28 entries, indexes 0 to 27; New is 0 and Zoom Move is the
				// last.
				case 0:
                    mi_New_Click(sender, e);
					break;
				case 1:
					mi_Open_Click(sender, e);
					break;
				case 2:
					mi_Save_Click(sender, e);
					break;
				case 4:
                    mi_PrintPreview_Click(sender, e);
					break;
				case 5:
                    mi_Print_Click(sender, e);
					break;
				case 7:
					mi_Undo_Click(sender, e);
					break;
				case 8:
					mi_Redo_Click(sender, e);
					break;
                case 10:
					mi_AppendHor_Click(sender, e);
                    break;
				case 11:
					mi_AppendVer_Click(sender, e);
					break;
				case 13:
					InsertTextField();
					break;
				case 15:                    
					AlignCustomShapeLeft_Click(sender, e);
					break;
				case 16:
					AlignCustomShapeCenter_Click(sender, e);
					break;
				case 17:
					AlignCustomShapeRight_Click(sender, e);
					break;
				case 18:
					AlignCustomShapeTop_Click(sender, e);
					break;
				case 19:
					AlignCustomShapeMiddle_Click(sender, e);
					break;
				case 20:
					AlignCustomShapeBottom_Click(sender, e);
					break;
                case 22:
					OnAutoLayoutPage(sender, e);
					break;
				case 23:					
					OnAutoLayoutDocument(sender, e);
					break;
				case 25:
					mi_ZoomIn_Click(sender, e);
					break;
				case 26:
					mi_ZoomOut_Click(sender, e);
					break;				
				case 27:
					mi_ZoomMove_Click(sender, e);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The settings, including the panel widths stored by the SizeChanged handlers, are saved
		/// once the form has closed.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			settings.Save();
			base.OnClosed(e);
		}

		/// <summary>
		/// Closing is cancelled when the user cancels the save question or when a save leaves the
		/// document dirty.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{	
			if (!CheckSaveFile())
			{
				e.Cancel = true;
			}
			base.OnClosing(e);
		}

        private void ShowPageInfo()
        {
            this.pageCtrl.ShowPageInfo();            
        }

        /// <summary>
        /// The point is in workbench document coordinates; the unit manager turns each axis into a
        /// value and a unit name for the middle status bar panel.
        /// </summary>
        private void ShowMousePosition(System.Drawing.Point point)
		{
            statusBarPanel2.Text = System.String.Format(" x = {0} {1}, y = {2} {3} ", 
                units.GetUnitValueX(point.X), units.GetUnitNameX(), units.GetUnitValueY(point.Y), units.GetUnitNameY());
		}

        private void ShowLayerInfos(ILayerManager layerMgr)
        {
        }

		/// <summary>
		/// Raised by the const text, custom and label property controls; images are rebuilt for the
		/// whole document before the repaint.
		/// </summary>
		private void OnShapePropertiesChanged()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::OnShapePropertiesChanged()");

            shapeTools.RecreateImages(docManager.GetDocument());
			this.workbench.Invalidate();            
		}
        
        /// <summary>
        /// Adds a free, editable text field with no label at (4, 4), 300 wide and 50 high, holding
        /// the localised placeholder in angle brackets. The selection is cleared first, and
        /// AddCustomObject then gives the field a new key, puts it on layer_8 and selects it.
        /// </summary>
        private void InsertTextField()
        {            
            this.mouseHandling.ClearAll();                            
            IShape field = shapeTools.CreateTextField(null, 300, 50, new Point(4,4));
            field.IsReadOnly = false;
            string fieldTitle = "<" + uiTextRes.GetValue("l_InsertText")+">";
            IDocumentAccessor docAccess = docManager.GetDocumentAccessor(field);
            docAccess.SetText(fieldTitle);
            this.AddCustomObject(field);            
            uiTools.FireEvents(); 
        }

		/// <summary>
		/// Empties the three local copy lists and the shared text-field clipboard, so a new copy
		/// never mixes with an older one.
		/// </summary>
		private void ClearCopyPaste()
		{			
			this.copiedLabels.Clear();
			this.copiedLabelShapes.Clear();
			this.copiedShapes.Clear();			
			CopyPasteCtrl.Instance().Clear();			
		}
        
        /// <summary>
        /// A single selected text field goes to the shared clipboard; any other selection is copied
        /// into the local lists.
        /// </summary>
        private void Copy()
        {
            ClearCopyPaste();
            if(!this.CopySelectionTextField())
            {
                this.CopySelection();
            }
            uiTools.FireEvents();                
        }

		/// <summary>
		/// Only references are stored; cloning happens in PasteLabel and PasteSelection, so a paste
		/// reflects the objects as they are when Paste runs.
		/// </summary>
		private void CopySelection()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::CopySelection()");

            this.copiedLabels.Clear();
			this.copiedLabelShapes.Clear();
			this.copiedShapes.Clear();
			copiedLabels.AddRange(mouseHandling.GetSelectedLabels());
			// Labels that own a selected shape are copied whole.
			foreach(ILabel label in mouseHandling.GetSelectedShapeLabels())
			{
				if(!copiedLabels.Contains(label))
				{
					copiedLabels.Add(label);
				}
			}
            bool bFound;  
			foreach(IShape shape in mouseHandling.GetSelectedShapes())
            {                            
				if(shape.GetLabel() == null)
				{
					copiedShapes.Add(shape);
				}
				else
				{
					// A shape already inside one of the copied labels is skipped, so it is not
					// pasted twice.
					bFound = false;
					foreach(ILabel l in copiedLabels)
					{
						if(l.GetShapes(true, false).Contains(shape))
						{
							bFound = true;
						}
					}
					if(!bFound)
					{
						this.copiedLabelShapes.Add(shape);
					}
				}
            }
		}

        /// <summary>
        /// Returns false without a document, and also for any selection other than one text field
        /// with no labels.
        /// </summary>
        private bool CopySelectionTextField()
        {
            IDocument doc = docManager.GetDocument();
            if(doc != null)
            {
                System.Collections.ArrayList shapes = mouseHandling.GetSelectedTextFields();
                // The text-field copy path is used only for exactly one text field with no labels
                // selected; anything else goes through CopySelection.
                if(1 == shapes.Count && mouseHandling.GetSelectedLabels().Count == 0)
                {                    
                    CopyPasteCtrl.Instance().Copy(shapes[0]);
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// The undo state is saved before either paste path runs. When the shared clipboard holds
		/// no text field, PasteSelectionTextField returns false and the local lists are pasted
		/// instead.
		/// </summary>
		private void Paste()
		{
			this.SaveForUndo();
			if(!PasteSelectionTextField())
			{
				this.PasteSelection();
			}
			uiTools.FireEvents();
		}

        /// <summary>
        /// Each shape gets a new key and joins the same layer as the shape it was copied from. The
        /// label is placed 75 units right and down from the original, so the copy does not cover
        /// it.
        /// </summary>
        private void PasteLabel(ILabel label)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::PasteLabel()");

            if(null == label)
            {
                return;
            }
            // The pasted label always goes to the current page, whichever page the original was
            // on.
            IPage actPage = docManager.GetDocument().GetCurrentPage();

            if(actPage != null)
            {
                ILayerManager layerMgr = docManager.GetLayerManager();  
                // CloneLabel copies the label's properties but none of its shapes; each shape is
                // cloned and attached in the loop below.
                ILabel newLabel = CloneLabel(label);
                ILayer layer;
                IShape newShape;
                foreach(IShape s in label.GetShapes(false, false))
                {         
                    layer = layerMgr.GetLayer(s);
                    newShape = (IShape)s.Clone();
                    
                    // Only shapes that are not CustomShape get new keys and layer entries for
                    // their children as well.
                    if(!typeof(Galrano.Utils.CustomShape).Equals(s.GetType()))
                    {		
                        foreach(IShape child in newShape.GetChildren())
                        {
                            child.Index = this.docManager.GetDocument().CreateKey();  
                            layerMgr.AddObject(layer, child);  
                        }
                    }
                    newShape.Index = this.docManager.GetDocument().CreateKey();  
                    newShape.SetLabel(newLabel);                    
                    newLabel.AddShape(newShape);
                    layerMgr.AddObject(layer, newShape);  
                }                       

                newLabel.Move(75, 75, workbench.GetPageFormat().GetPageSize());
                positioner.SetVisibleDimension(newLabel);
                
                actPage.AddLabel(newLabel);
                this.mouseHandling.SelectLabel(newLabel);                
                this.workbench.Invalidate();
            }
        }

		/// <summary>
		/// Labels are pasted first, then free shapes, then shapes from labels that were not copied
		/// whole; these last ones lose their label and become free page shapes. Each clone is moved
		/// 75 units right and down and passed to AddCustomObject, which gives it another key, a
		/// layer by its kind and selects it.
		/// </summary>
		private void PasteSelection()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::PasteSelection()");

            this.mouseHandling.ClearAll();
            
            foreach (ILabel label in this.copiedLabels)
			{
                PasteLabel(label);
			}
            foreach (IShape shape in this.copiedShapes)
			{
                IShape newShape = (IShape)shape.Clone();
                newShape.SetLabel(null);                
                newShape.Index = this.docManager.GetDocument().CreateKey();                
                shapeTools.GetMover(newShape).Move(newShape, 75, 75);
                AddCustomObject(newShape);                
			}
            foreach (IShape shape in this.copiedLabelShapes)
			{
                IShape newShape = (IShape)shape.Clone();
                newShape.SetLabel(null);                
                newShape.Index = this.docManager.GetDocument().CreateKey();
                shapeTools.GetMover(newShape).Move(newShape, 75, 75);
                AddCustomObject(newShape);                
			}
            // Label text fields are renumbered, because pasted labels add fields to the document
            // order.
            this.ResetTextPositions();            
            this.workbench.Invalidate();
		}

        /// <summary>
        /// Pasting a single copied text field copies its text, font and symbols into the selected
        /// field. Only the first selected field receives them, because the loop returns after one.
        /// </summary>
        private bool PasteSelectionTextField()
        {
            IDocument doc = uiTools.GetDocument();
            if (doc == null)
            {
                return false;
            }
            ILayerManager layerMgr = doc.GetLayerManager();
            TextField copiedField = (TextField) CopyPasteCtrl.Instance().Paste();
            if(copiedField != null)
            {
                IDocumentAccessor docAccessor = docManager.GetDocumentAccessor(copiedField);
                // Text and font are read from the copied field once and applied to the target
                // below.
                String copiedText = docAccessor.GetText();
                IFontManager copiedFontMgr = docAccessor.GetFontManager();
                ArrayList shapes = mouseHandling.GetSelectedTextFields();
                // Only text fields and no labels may be selected; otherwise false lets Paste fall
                // back to the general paste.
                if (shapes.Count > 0 && mouseHandling.GetSelectedLabels().Count == 0)
                {                    
                    foreach (TextField shape in shapes)
                    {   
                        docAccessor = docManager.GetDocumentAccessor(shape);
                        docAccessor.SetText(copiedText);
                        if (copiedFontMgr != null)
                        {
                            docAccessor.SetFontManager((IFontManager)copiedFontMgr.GetCopy());
                        }
                        // The target's old symbols are taken off their layer before being
                        // replaced; otherwise they would stay registered there.
                        foreach(IShape child in shape.GetSymbols())
                        {
                            layerMgr.RemoveObject(child);
                        }
                        shape.ClearSymbols();
                        foreach(IShape symbol in copiedField.GetSymbols())
                        {
                            // Each copied symbol is cloned, given a new key, marked as part of a
                            // text field, tied to the target's label and put on the same layer as
                            // the source symbol.
                            Symbol newSymbol = (Symbol)symbol.Clone();
                            newSymbol.Index = this.docManager.GetDocument().CreateKey(); 
                            newSymbol.IsInTextField = true;
                            ILabel label = shape.GetLabel();
                            newSymbol.SetLabel(label);
                            shape.AddSymbol(newSymbol);
                            layerMgr.AddObject(layerMgr.GetLayer(symbol), newSymbol);
                            // The symbols keep their position relative to the field: each is moved
                            // by the offset between the source field and the target field.
                            int dx = shape.SrcPoint.X - copiedField.SrcPoint.X;
                            int dy = shape.SrcPoint.Y - copiedField.SrcPoint.Y;
                            shapeTools.GetMover(newSymbol).Move(newSymbol, dx, dy);
                        }
                        ShowProperties();
                        return true;
                    }  
                }                	
            }
            return false;
        }

        /// <summary>
        /// Undo is saved first. When only text fields are selected their content is cleared;
        /// otherwise the selection itself is removed.
        /// </summary>
        private void Delete()
        {
            this.SaveForUndo();
            if (!this.DeleteSelectionTextField())
            {
                this.DeleteSelection();
            }
            uiTools.FireEvents();
        }
        
        private bool DeleteSelectionTextField()
        {            
            IDocumentAccessor docAccessor = null;
            IDocument doc = docManager.GetDocument();
            if (doc != null)
            {
                ArrayList shapes = mouseHandling.GetSelectedTextFields();
                // With text fields selected and no labels, Delete clears the fields' text and
                // symbols instead of removing the fields.
                if (shapes.Count > 0 && mouseHandling.GetSelectedLabels().Count == 0)
                {                     
                    foreach (IShape shape in shapes)
                    {
                        docAccessor = docManager.GetDocumentAccessor(shape);
                        docAccessor.SetText("");		
                        // Symbols inside the field are taken off the current page and their layer
                        // before the field's symbol list is cleared.
                        foreach (IShape child in shape.GetSymbols())
                        {
                            doc.GetCurrentPage().RemoveShape(child);
                            uiTools.GetDocument().GetLayerManager().RemoveObject(child);
                        }
                        shape.ClearSymbols();
                    }
                    ShowProperties();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs when a layer is switched in the layer list. Selected shapes on layers that are now
        /// inactive leave the selection before the repaint.
        /// </summary>
        private void OnLayerChanged()
        {
            if (docManager.GetDocument().GetCurrentPage() != null)
            {
                ClearInactiveSelections();
                this.workbench.Invalidate();
            }
        }

        /// <summary>
        /// Runs when the document's current page changes, and directly after a document is created
        /// or opened. The new page's format is applied to the workbench and positioner, the
        /// selection is cleared, and page-selection listeners receive the page list.
        /// </summary>
        private void OnPageChanged()
        {
            IDocument doc = docManager.GetDocument();
            if(null == doc)
            {
                return;
            }
            IPage actPage = doc.GetCurrentPage();
            if(actPage != null)
            {                 
                IPageFormat format = actPage.GetPageFormat();
                // The new page's format takes the workbench's client rectangle before being
                // applied, so a page switch does not change the visible area.
                format.ClRect = workbench.GetPageFormat().ClRect;                
                positioner.SetPageSize(format.GetPageSize());                
                mouseHandling.ClearAll();
                workbench.SetPageFormat(format);
                workbench.InitOrientation();
                this.workbench.Invalidate();
                onPageSelectionChanged.FireEvent(docManager.GetDocument().GetPages());
                ShowPageInfo();
                uiTools.FireEvents();
            }
            else
            {
                // With no current page, the first page is selected. The page-change event then
                // calls back into this method.
                doc.FirstPage();
            }
        }

        /// <summary>
        /// Returns null when the selection is not exactly one shape, when that shape is read-only
        /// or when no handle lies under the point. Only in the last case is sizer updated.
        /// </summary>
        private IShape GetResizableShape(Point curPoint)
        {
            IShape shape = null;
            if (mouseHandling.GetSelectedShapes().Count == 1)
            {
                shape = (IShape)mouseHandling.GetSelectedShapes()[0];
            }
            if(null == shape || shape.IsReadOnly)
            {
                return null;
            }
            // Only a single editable selected shape can be resized; the handle under the cursor is
            // stored in the sizer field.
            sizer = shapeTools.GetSizerType(curPoint, shape);
            if (sizer != SizerType.None)
            {
                return shape;
            }
            return null;
        }

        private void SetCursor(Point curPoint)
        {            
            // Hand mode always shows the move cursor; other modes change the cursor only while
            // catching.
            if(workbench.BHandMode)
            {                
                this.Cursor = System.Windows.Forms.Cursors.NoMove2D;
                return;
            }
            if(MouseMode.Catch != mouseHandling.mode)
            {
                return;
            }            
            IShape resizedShape = GetResizableShape(curPoint);            
            sizer = shapeTools.GetSizerType(curPoint, resizedShape);
            // Corner handles get diagonal cursors and side handles straight ones: TopLeft and
            // BottomRight share one cursor, as do TopRight and BottomLeft.
            switch (sizer)
            {
            case SizerType.None:
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
                break;
            case SizerType.TopLeft:
                this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                break; 
            case SizerType.BottomRight:
                this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                break;     
            case SizerType.Top:
                this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                break;
            case SizerType.TopRight:
                this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                break;   
            case SizerType.BottomLeft:
                this.Cursor = System.Windows.Forms.Cursors.SizeNESW;
                break;
            case SizerType.Left:
                this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                break;
            case SizerType.Right:
                this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                break;
            case SizerType.Bottom:
                this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                break;    
            default:
                break;
            }                 
        }
        
        /// <summary>
        /// curPoint is in document coordinates. The label under it is caught first, so
        /// EndMoveSelection knows the drop target; then the selection moves within the page size.
        /// Update repaints the invalidated area at once, and the custom properties are refreshed
        /// with the new position.
        /// </summary>
        private void MoveSelection(Point curPoint)
		{
			this.mouseHandling.CatchLabel(curPoint);
            this.mouseHandling.MoveSelection(curPoint, workbench.GetPageFormat().GetPageSize());			
			this.Update();
            this.ShowCustomProperties();
		}

		/// <summary>
		/// curPoint is in workbench pixels and is converted here; OnMouseUp and workbench_OnDrop
		/// both pass client pixels.
		/// </summary>
		private void EndMoveSelection(Point curPoint)
        {
            // The end of a move resets the undo flag. Shapes dropped onto a label are moved into
            // it and the selection is cleared.
            this.bSaveForUndo = false;
            Point pointInWorkbench = workbench.GetPoint_mm(curPoint);
            if (positioner.MoveShapesIntoLabel(mouseHandling.GetSelectedShapes(), mouseHandling.GetCatchedLabel(), pointInWorkbench))
            {
				this.mouseHandling.ClearAll();
                EnableLayers();
            }            
            mouseHandling.mode = MouseMode.Catch;
		}

        private void ClearInactiveSelections()
        {
			ArrayList inactiveShapes = new ArrayList();
			ILayer layer;
			foreach(IShape shape in mouseHandling.GetSelectedShapes())
			{
				layer = docManager.GetDocument().GetLayerManager().GetLayer(shape);
				if(layer != null && !layer.IsActive)
				{
					inactiveShapes.Add(shape);					
				}				
			}
			// Matches are collected first and removed afterwards, because removing items from a
			// collection while iterating over it throws.
			foreach(IShape shape in inactiveShapes)
			{
				mouseHandling.GetSelectedShapes().Remove(shape);				            
			}
			// The visible size is recalculated for every label in the document, not only those on
			// the current page.
			foreach(ILabel l in docManager.GetDocument().GetLabels())
            {
                positioner.RecalculateVisibleDimension(l);
            }
        }
        
		public void ShowInfo()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::ShowInfo()");

            // The info dialog opens modally with this form as its owner.
            Info info = new Info();
            info.ShowDialog(this);			
        }

        public ImageList GetUIImages()
        {
            return this.uiImages;
        }

        public Galrano.Utils.UndoTable GetUndoTable()
        {
            return this.undoTable;
        }

        /// <summary>
        /// Searches the data folder below the application data path, creating it if it is missing,
        /// for .cfx catalogues and zip archives. Neither search goes into subfolders, and both use
        /// the same folder. All paths found are registered at once, under a wait cursor.
        /// </summary>
        private void InitFileManager()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::InitFileManager()");

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            //Catalogs
            String catalogPath = String.Format("{0}\\{1}", LabelSettings.Instance().AppDataPath, Defines.dataPath);
            CheckOrCreatePath(catalogPath);
            IFileManager fileManager = uiTools.GetFileManager();
            ArrayList catalogFilePathes = fileManager.SearchFiles(catalogPath, "*.cfx", false);
            //Zip
            String zipPath = String.Format("{0}\\{1}", LabelSettings.Instance().AppDataPath, Defines.dataPath);
            ArrayList zipCatalogFilePathes = fileManager.SearchFiles(zipPath, "*.zip", false);
            foreach(String path in zipCatalogFilePathes)
            {
                catalogFilePathes.Add(path);
            }
            fileManager.AddCatalogs(catalogFilePathes);
            System.Windows.Forms.Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// Called from LoadData before anything is sorted.
        /// </summary>
        private void InitSorter()
        {
            sorter = new SiemensSorter(InitSortOrder());
        }

        /// <summary>
        /// The sorter receives this fixed list of four keys exactly as given.
        /// </summary>
        private ArrayList InitSortOrder()
        {
            ArrayList sortOrder = new ArrayList();
            sortOrder.Add("ALPHA");
            sortOrder.Add("BETA");
            sortOrder.Add("GAMMA");
            sortOrder.Add("DELTA");
            return sortOrder;
        }

        /// <summary>
        /// Every registered catalogue path, hidden ones included.
        /// </summary>
        private ArrayList GetData()
        {            
            return uiTools.GetFileManager().GetCatalogFilePathes();
        }

        /// <summary>
        /// Catalogue paths minus those the settings mark hidden. With no hidden files, the
        /// registered list itself is returned.
        /// </summary>
        private ArrayList GetVisibleData()
        {            
            ArrayList catalogFiles = new ArrayList();
            ArrayList hiddenFiles = LabelSettings.Instance().GetHiddenFiles();
            if (hiddenFiles.Count == 0)
            {
                catalogFiles = this.GetData();
            }
            else
            {
                catalogFiles = RemoveHiddenFiles(hiddenFiles, this.GetData());
            }
            return catalogFiles;
        }

        /// <summary>
        /// Brings the View menu, catalogue tabs and symbol library into line with the current
        /// catalogues and the hidden list, then saves the settings.
        /// </summary>
        public void UpdateData()
        {
            this.UpdateViewMenu();
            this.UpdateTabpages();
            this.LoadSymbols();
            settings.Save();
        }

        private void UpdateTabpages()
        {
            ArrayList files = GetData();
            ArrayList hiddenFiles = settings.GetHiddenFiles();
            MyTabPage page = null;
            IModel model = null;
            string title;
            foreach (String catalogFile in files)
            {
                page = tabPageCtrl.FindTabPage(catalogFile); 
                model = uiTools.GetFileManager().GetModel(catalogFile);
                // The tab title is the model's localised business unit name. A catalogue with no
                // model is skipped by both branches below.
                title = model != null ? model.GetAppTextRessources().GetValue(model.GetBusinessUnit().Name) : null;
                // A catalogue gets a new tab only if it has no tab yet and is not hidden. A tab
                // whose model has changed is rebuilt, and an unchanged one is only renamed.
                if (page == null && !hiddenFiles.Contains(catalogFile) && model != null)
                {                                        
                    tabPageCtrl.AddTabPage(model, catalogFile);
                    this.SortCatalogTabs();
                    this.SetActiveCatalog(catalogFile);
                }
                else if(page != null && model != null)
                {
                    if (hiddenFiles.Contains(catalogFile))
                    {
                        tabPageCtrl.RemoveTabPage(page);
                    }
                    else if (page.Tag.Equals(model))
                    {
                        // page.Tag holds the model the tab was built from, so an equal model means
                        // only the title may have changed.
                        page.Text = title;
                    }
                    else
                    {
                        tabPageCtrl.RemoveTabPage(page);
                        tabPageCtrl.AddTabPage(model, catalogFile);
                        this.SortCatalogTabs();
                        this.SetActiveCatalog(catalogFile);
                    }
                }
            }            
        }

        private void SetActiveCatalog(String file)
        {
            MyTabControl tabControl = tabPageCtrl.GetTabControl();
            // The first tab ever added also makes its model the current one.
            if(1 == tabControl.TabPages.Count)
            {
                IModel model = uiTools.GetFileManager().GetModel(file);
                if(null != model)
                {
                    uiTools.GetModelManager().SetModel(model);
                }
            }
            tabControl.SelectedTab = tabPageCtrl.FindTabPage(file);
        }

        /// <summary>
        /// Orders the View menu's catalogue items using the menu criteria.
        /// </summary>
        private void SortCatalogViewMenu()
        {
            this.sorter.SetCriteria(new MenuSortCriteria()); 
            sorter.Sort(menuCtrl.GetChildMenuItems("mi_View"));
        }

        /// <summary>
        /// Orders the catalogue tabs using the tab criteria; the callers select the wanted tab
        /// again afterwards.
        /// </summary>
        private void SortCatalogTabs()
        {
            MyTabControl theTC = tabPageCtrl.GetTabControl();
            this.sorter.SetCriteria(new TabPageSortCriteria()); 
            sorter.Sort(theTC.TabPages);            
        }

        /// <summary>
        /// Updates existing View menu items and adds a checked item for each new catalogue;
        /// catalogues without a model are skipped. A changed title sorts the menu again.
        /// </summary>
        private void UpdateViewMenu()
        {            
            ArrayList files = GetData();            
            foreach (String catalogFile in files)
            {
                IModel model = uiTools.GetFileManager().GetModel(catalogFile);
                if(model == null)
                {
                    continue;
                }
                String title = model.GetAppTextRessources().GetValue(model.GetBusinessUnit().Name);
                CustomMenuItem menuItem = menuCtrl.FindMenuItem(catalogFile);
                if(menuItem != null)
			    {
                    if (menuItem.Text != title)
                    {
                        menuItem.Text = title;
                        SortCatalogViewMenu();
                    }
				    // Hidden files show as unchecked; the settings entry is written again with the
				    // same visibility.
				    bool bIsHidden = LabelSettings.Instance().GetHiddenFiles().Contains(menuItem.Name);
				    menuCtrl.CheckMenuItem("mi_View", menuItem.Name, !bIsHidden, false);                    
				    settings.AddCatalogFile(menuItem.Name, !bIsHidden, false);
                }
                else
                {
                    menuCtrl.CreateMenuItem("mi_View", catalogFile, title,
                        new System.EventHandler(mi_ViewBU_Click), true, null);
                    menuCtrl.CheckMenuItem("mi_View", catalogFile, true, false);
                    SortCatalogViewMenu();
                }

			}            
        }

        /// <summary>
        /// Every catalogue with a model gets a menu item, and only those not hidden are checked.
        /// Each item is named by its catalogue path, which UpdateViewMenu and mi_ViewBU_Click use
        /// to find it again.
        /// </summary>
        public void InitViewMenu(System.Windows.Forms.MenuItem mItemView)
        {
            ArrayList files = GetData();
            ArrayList catalogFiles = GetVisibleData();
            
            foreach(String catalogFile in files)
			{
                IModel model = uiTools.GetFileManager().GetModel(catalogFile);				
                if(model != null)
			    {
				    String title = model.GetAppTextRessources().GetValue(model.GetBusinessUnit().Name);				
				    menuCtrl.CreateMenuItem(mItemView, catalogFile, title,
                        new System.EventHandler(mi_ViewBU_Click), true, null);				
			    }
                if(catalogFiles.Contains(catalogFile))
                {
                    menuCtrl.CheckMenuItem(mItemView, catalogFile, true, false);
                }
			}
            sorter.SetCriteria(new MenuSortCriteria()); 
            sorter.Sort(menuCtrl.GetChildMenuItems("mi_View"));  
        }

		/// <summary>
		/// Builds one tab per visible catalogue with a model, sorts the tabs and makes the first
		/// tab's model current.
		/// </summary>
		private void InitTabPages()
		{            			
			ArrayList catalogFiles = GetVisibleData();
			IModel model;
			foreach(String catalogFile in catalogFiles)
			{		
                model = uiTools.GetFileManager().GetModel(catalogFile);
                if(model != null)
			    {
                    tabPageCtrl.AddTabPage(model, catalogFile);                    
                }
			}
            sorter.SetCriteria(new TabPageSortCriteria()); 
            sorter.Sort(tabPageCtrl.GetTabControl().TabPages);              
        
            MyTabControl myTabCtrl = tabPageCtrl.GetTabControl();
            if (myTabCtrl.TabCount > 0)
            {
                myTabCtrl.SelectedIndex = 0;
                // Mono's tab control shows no page once the sort above has removed and added
                // back the selected one, and index 0 may already be selected.
                myTabCtrl.SelectedTab.Show();
                myTabCtrl.FireEvent();
                uiTools.GetModelManager().SetModel((IModel)myTabCtrl.TabPages[0].Tag);
            }
        }

        /// <summary>
        /// The order of storedFiles is kept: stored a, b, c with b hidden gives a, c.
        /// </summary>
        private ArrayList RemoveHiddenFiles(ArrayList hiddenFiles, ArrayList storedFiles)
        {
            ArrayList catalogFiles = new ArrayList();
            foreach (String catalogFile in storedFiles)
            {
                if (!hiddenFiles.Contains(catalogFile))
                {
                    catalogFiles.Add(catalogFile);
                }
            }
            return catalogFiles;
        }
        
        private void mi_ViewBU_Click(object sender, System.EventArgs e)
        {
            CustomMenuItem menuItem = (CustomMenuItem)sender;
            // Checked is read before the toggle is applied, so a checked item is recorded as
            // hidden.
            if (menuItem.Checked)
            {
                settings.AddCatalogFile(menuItem.Name, false, true);
            }
            else
            {
                settings.AddCatalogFile(menuItem.Name, true, true);
            }
        }
        
        /// <summary>
        /// Prints through the workbench's print dialog; the pages then come from QueryPageSettings
        /// and OnPrintDocument. Without a document nothing happens, and without a printer a message
        /// is shown.
        /// </summary>
        private void OnPrint()
        {
            if (docManager.GetDocument() != null)
            {
                if(PrinterInfo.CheckInstalledPrinters())
                {                    
                    workbench.ShowPrintDialog();
                    workbench.Invalidate();
                }
                else
                {
                    MessageBox.Show(uiTextRes.GetValue("msg_NoPrinter"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);		
                }                
            }
        }

		public void OnPrintDocument(object sender, PrintPageEventArgs e)
        {
            // The selection is cleared so that DoPaint draws no hover or selection frames on
            // paper.
            this.mouseHandling.ClearAll();
            try
            {
                // A calibration print draws only the adjustment sheet and skips the document.
                // PrintAdjustment clears the flag itself, so a single sheet is produced.
                if(isPrintAdjustment)
                {
                    PrintAdjustment(e.Graphics, e.PageBounds);
                    return;
                }
                IDocument doc = docManager.GetDocument();
                if(doc == null)
                {
                    return;
                }                
                //Init graphics
                drawTools.bPrinting = true;                
                drawTools.Init(e.Graphics.DpiX, e.Graphics.DpiY);
                // The calibration offsets are converted to pixels for the printer's DPI. The left
                // offset shifts right and the top offset is applied negated, matching the sign
                // PrintAdjustment uses for DivTop.
                float dx = drawTools.GetPixelX(settings.PrinterDiv.DivLeft);
                float dy = drawTools.GetPixelY(settings.PrinterDiv.DivTop);
                e.Graphics.TranslateTransform(dx, -dy);
                                                  
                DoPaint(e.Graphics);

                // One page is drawn per PrintPage call. More pages follow while NextPrintPage
                // advances; the printer makes the copies that PrinterSettings.Copies asks for.
                // After the last page the page shown before printing is made current again.
                if (this.NextPrintPage(doc, e.PageSettings.PrinterSettings))
                {
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                    doc.SetCurrentPage(savedPage);
                    savedPage = null;
                }
                drawTools.bPrinting = false;
            }
            catch(System.Exception ex)
            {
                Logger.Instance().Log(Logger.Severity.Error, "OnPrintDocument(): " + Convert.ToString(ex));
            }
        }

        /// <summary>
        /// The orientation is taken for each page from the current page's format, so landscape and
        /// portrait pages can be mixed in one job.
        /// </summary>
        private void QueryPageSettings (System.Object sender,QueryPageSettingsEventArgs e)
        {
            IDocument doc = docManager.GetDocument();
            if (doc != null)
            {
                InitPrinting(doc, e.PageSettings.PrinterSettings);

                IPage page = docManager.GetDocument().GetCurrentPage();
                if (page != null)
                {                    
                    e.PageSettings.Landscape = page.GetPageFormat().IsLandscape();
                }
            }
        }

        private void InitPrinting(IDocument doc, PrinterSettings printSettings)
        {
            // Only the first QueryPageSettings of a print job finds savedPage null. It remembers
            // the page shown on screen and moves to the first page to print; later calls in the
            // same job leave the current page alone. OnPrintDocument sets savedPage back to null
            // after the last page.
            if (savedPage == null)
            {
                savedPage = docManager.GetDocument().GetCurrentPage();
                if (printSettings.PrintRange == PrintRange.AllPages)
                {
                    doc.FirstPage();
                }
                else
                {
                    // FromPage counts from 1 and SetCurrentPage from 0, so a range starting at
                    // page 2 starts at index 1.
                    doc.SetCurrentPage(printSettings.FromPage - 1);
                }
            }
        }

        private bool NextPrintPage(IDocument doc, PrinterSettings printSettings)
        {
            if (doc.IsLastPage(doc.GetCurrentPage()))
            {
                return false;
            }
            // GetCurrentPagePos is compared with ToPage minus one, so a range ending at page 3
            // stops once the position reaches 2.
            if (printSettings.PrintRange == PrintRange.SomePages && doc.GetCurrentPagePos() >= printSettings.ToPage - 1)
            {
                return false;
            }
            doc.NextPage();
            return true;
        }

        private void PrintAdjustment(Graphics g, Rectangle pageBounds)
        {            
            // PageBounds come in hundredths of an inch, and one hundredth of an inch is 2.54
            // tenths of a millimetre.
            g.PageUnit = System.Drawing.GraphicsUnit.Pixel;            
            // Each page bound is multiplied by 2.54; a width of 850 becomes 2159.
            RectangleF pageInTenthMm = new RectangleF(pageBounds.X * 2.54f, 
                pageBounds.Y * 2.54f,
                pageBounds.Width * 2.54f,
                pageBounds.Height * 2.54f);
            Rectangle printBounds = System.Drawing.Rectangle.Ceiling(pageInTenthMm);
            drawTools.Init(g.DpiX, g.DpiY);

            IPageBorder border = workbench.GetPageFormat().PageBorder;
            PrinterDivergence div = settings.PrinterDiv;
            // The text box is inset by the page border plus the calibration offset. DivTop is
            // subtracted here, just as it is negated in OnPrintDocument.
            float x = border.Left + div.DivLeft;
            float y = border.Top - div.DivTop;
            float width = printBounds.Width - (border.Left + div.DivLeft + border.Right);
            float height = printBounds.Height - (border.Top - div.DivTop + border.Bottom);
            Rectangle descriptionPos = new Rectangle((int)x, (int)y, (int)width, (int)height);
            String title = uiTextRes.GetValue("msg_PrintAdjustmentTitle");
            String description = uiTextRes.GetValue("msg_PrintAdjustment");
            drawTools.DrawPrintAdjustmentDescription(g, descriptionPos, title, description);
            // The cross area is widened by twice the horizontal offset and grown by twice the
            // negated vertical offset before it is drawn.
            printBounds.Width += 2 * (int)div.DivLeft;
            printBounds.Height += 2 * (int)-div.DivTop;
            drawTools.DrawScaledCross(g, printBounds, 500);
            this.isPrintAdjustment = false;
            workbench.Invalidate();
        }

        /// <summary>
        /// OK in the calibration dialog leads to PrintAdjustPage.
        /// </summary>
        private void ShowPrintAdjustment()
        {
            PrinterAdjustmentDlg printAdjustmentDlg = new PrinterAdjustmentDlg(this);
            DialogResult result = printAdjustmentDlg.ShowDialog();
            if(result == DialogResult.OK)
            {
                this.PrintAdjustPage();
            }
        }

        /// <summary>
        /// Asks for confirmation and then prints one calibration sheet; without an installed
        /// printer it only shows a message.
        /// </summary>
        public void PrintAdjustPage()
        {
            if (PrinterInfo.CheckInstalledPrinters())
            {
                DialogResult result = MessageBox.Show(uiTextRes.GetValue("msg_PrintAdjust"),
                    uiTextRes.GetValue("s_TitleLabel"),
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Information);
                if (result == DialogResult.OK)
                {
                    // The flag must be set before ShowPrintDialog, because the PrintPage callbacks
                    // read it while the dialog prints. It is cleared again after the dialog
                    // returns.
                    this.isPrintAdjustment = true;
                    workbench.ShowPrintDialog();
                    this.isPrintAdjustment = false;
                    return;
                }
            }
            else
            {
                MessageBox.Show(uiTextRes.GetValue("msg_NoPrinter"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);		
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before the focused control. Only Control on its
        /// own counts, so Ctrl+Shift+S and similar combinations pass through. Save and Print need a
        /// document; Open and New do not.
        /// </summary>
        protected void OnKeyDownMain(object sender, System.Windows.Forms.KeyEventArgs e)
		{			
			if(ModifierKeys == Keys.Control && e.KeyCode != Keys.ControlKey)
			{					
				if(e.KeyCode == Keys.S && docManager.GetDocument() != null)
                {                    
					Save();
                }
                if(e.KeyCode == Keys.O)
                {
                    OpenFile();
                }
                if(e.KeyCode == Keys.N)
                {                    
                    mi_New_Click(sender, e);
                }
                if(e.KeyCode == Keys.P && docManager.GetDocument() != null)
                {
                    mi_Print_Click(sender, e);
                }
			}			
		}

		/// <summary>
		/// Each key release lets the event filters react to what the key changed.
		/// </summary>
		protected void OnKeyUpMain(object sender, System.Windows.Forms.KeyEventArgs e)
		{			
            uiTools.FireEvents();
		}
        
		/// <summary>
		/// A printable character starts editing in the text properties box: typing "a" with a field
		/// selected replaces that field's text with "a", and the key press goes no further.
		/// </summary>
		protected void OnKeyPressWorkbench(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(IsText(e.KeyChar))
			{				
				this.textProperties.rtbText.Focus();                
                // The typed character replaces the field's whole text, and the caret is placed
                // after it so typing continues.
                this.textProperties.rtbText.Text = Convert.ToString(e.KeyChar);
                this.textProperties.rtbText.SelectionStart = this.textProperties.rtbText.Text.Length;
                e.Handled = true;
                uiTools.FireEvents();
			}
		}

		/// <summary>
		/// The checks below are separate ifs, not an else chain. Arrow keys are tested first: with
		/// exactly one label text field selected they move between fields and stop; otherwise they
		/// move the selection further down.
		/// </summary>
		protected void OnKeyDownWorkbench(object sender, System.Windows.Forms.KeyEventArgs e)
		{		
			IDocument doc = this.docManager.GetDocument();
            if(doc == null)
			{				
				return;
            }
			IPage actPage = doc.GetCurrentPage();
            if(actPage == null)
            {
                return;
            }                        
            if(e.KeyCode == Keys.Left || e.KeyCode == Keys.Up || 
                e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
            {
                if(1 == mouseHandling.GetSelectedCount(doc.GetLabelTextFields()))
                {
                    if(e.KeyCode == Keys.Left)
                    {
                        GoToPreviousTextField();
                    }
                    else if(e.KeyCode == Keys.Up)
                    {
                        GoToAboveTextField();
                    }
                    else if(e.KeyCode == Keys.Right)
                    {
                        GoToNextTextField();
                    }
                    else if(e.KeyCode == Keys.Down)
                    {
                        GoToBelowTextField();
                    }
                    return;
                }
            }
            // Tab and Shift+Tab navigate only while the text properties control is shown in the
            // panel.
            if(this.propPanelTop.Controls.Contains(this.textProperties))
            {    
                if(e.KeyCode == Keys.Tab && (e.Modifiers == Keys.Shift))
                {
                    GoToPreviousTextField();
                    return;
                }
                else if(Keys.Tab == e.KeyCode && !(e.Modifiers == Keys.Shift))
                {
                    GoToNextTextField();
                    return;
                }
            }
            if(e.KeyCode == Keys.Delete)
            {
                Delete();
            }
            // Page Up and Page Down go through the page control.
            if(e.KeyCode == Keys.PageDown)
            {            
                pageCtrl.NextPage();			
            }
            if(e.KeyCode == Keys.PageUp)
            {			
                pageCtrl.PrevPage();			
            }
            if(e.KeyCode == Keys.Left || e.KeyCode == Keys.Up || 
                e.KeyCode == Keys.Right || e.KeyCode == Keys.Down)
            {
                // The state is saved before every arrow-key move, so each key press is a separate
                // undo step.
                SaveForUndo();
                int dx = 0;
                int dy = 0;
                // Holding Shift moves by 1 unit per key press; otherwise the step is 10 units.
                int distance = (Keys.Shift == ModifierKeys) ? 1 : 10;
                switch(e.KeyCode)
                {
                    case Keys.Left:
                        dx = -1;
                        break;
                    case Keys.Right:
                        dx = 1;
                        break;
                    case Keys.Up:
                        dy = -1;
                        break;
                    case Keys.Down:
                        dy = 1;
                        break;
                }
                dx *= distance;
                dy *= distance;
                mouseHandling.MoveSelection(dx, dy, workbench.GetPageFormat().GetPageSize());
                this.ShowCustomProperties();
                this.workbench.Invalidate();                
            }
            // Ctrl+C and Ctrl+V act on the workbench selection. Ctrl+A below selects every free
            // shape and label of the current page and then the shapes inside those labels.
            if(ModifierKeys == Keys.Control && e.KeyCode != Keys.ControlKey)
			{					
				if(e.KeyCode == Keys.C)
                {
					Copy();
                }
                if(e.KeyCode == Keys.V)
                {
					Paste();
				}							
			}
            if(ModifierKeys == Keys.Control && e.KeyCode != Keys.ControlKey)
			{					
				if(e.KeyCode == Keys.A)
                {			
                    this.mouseHandling.ClearAll();
                    // A copy of the page's shape list is passed, so the selection does not share
                    // that list.
                    ArrayList shapes = new ArrayList();
                    shapes.AddRange(actPage.GetShapes());
                    this.mouseHandling.SelectShapes(shapes);
                    this.mouseHandling.SelectLabels(actPage.GetLabels());
                    this.mouseHandling.SelectLabelShapes();                        
                    uiTools.FireEvents();
				}							
			}
            if(ModifierKeys == Keys.Control && e.KeyCode != Keys.ControlKey)
			{
                if(e.KeyCode == Keys.Z)
				{
					Undo();
				}
				else if(e.KeyCode == Keys.Y)
				{
					Redo();
				}				
			}
            // Enter moves to the field below, as Down does when one field is selected.
            if (e.KeyCode == Keys.Enter)
            {
                GoToBelowTextField();
            }
            if (ModifierKeys == Keys.Control && e.KeyCode != Keys.ControlKey)
            {
                // Both the main keyboard and the keypad plus and minus keys zoom.
                if (Keys.Oemplus == e.KeyCode || Keys.Add == e.KeyCode)
                {
                    this.mi_ZoomIn_Click(sender, e);
                }
                if (Keys.OemMinus == e.KeyCode || Keys.Subtract == e.KeyCode)
                {
                    this.mi_ZoomOut_Click(sender, e);
                }
            }           
		}
		
		protected void OnKeyUpWorkbench(object sender, System.Windows.Forms.KeyEventArgs e)
		{	
            uiTools.FireEvents();
		}

		/// <summary>
		/// Characters below 32 are control characters such as Backspace, Tab and Enter. They do not
		/// start text entry; printable characters are sent to the text box.
		/// </summary>
		private bool IsText(int charValue)
		{
			// Space, 32, counts as text; Backspace, 8, does not.
			if(charValue >= 32)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs through the document-change filter and does nothing without a document.
		/// </summary>
		public void OnDocumentChanged()
		{
			IDocument doc = this.docManager.GetDocument();            
            if(null != doc)
		    {
				this.EnablePanels(true);
				// Any document change marks it dirty and refreshes the layer manager that the
				// tools share.
				doc.IsDirty = true;
                IPage page = doc.GetCurrentPage();
                if(null != page)
                {
                    IPageFormat format = page.GetPageFormat();
                    // The current page takes the workbench's client rectangle, as OnPageChanged
                    // does on a page switch.
                    format.ClRect = workbench.GetPageFormat().ClRect;
                }
                this.ShowPageInfo();
                this.SetCaptionModified(true);
                this.SetCuttingEdgeValues();
				this.InitLayerManager();
                this.EnableLayers();
                this.workbench.Invalidate();
			}            
		}

		/// <summary>
		/// The undo history is cleared first because it belongs to the old document. The layer
		/// manager goes to the tools straight after creation and again after the page handler is
		/// registered. Dirty is reset after OnPageChanged, and the empty file name makes the
		/// caption read "new".
		/// </summary>
		public void CreateNewDocument()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::CreateNewDocument()");

            this.ClearUndo();
			this.docManager.CreateDocument();
            this.InitLayerManager();
            this.HideAllProperties();
			IDocument doc = this.docManager.GetDocument();
			if(null != doc)
			{
				this.InitPageCtrl();
                // Each new document needs the handler registered again; a previous document's
                // handlers do not carry over.
                doc.RegisterEventHandler(new PageChange(this.OnPageChanged));
                this.InitLayerManager();
				this.curFileName = "";
				this.OnPageChanged();
				doc.IsDirty = false;
                this.SetCaption("");
			}
			uiTools.FireEvents();
		}

		/// <summary>
		/// Adds a copy of the label at the next free position after the page's last label, and may
		/// move to another page. Labels with no shapes are ignored and return null. When the label
		/// is not pasted, a product-name text field is added under it if the model setting asks for
		/// one.
		/// </summary>
		public ILabel AddLabel(ILabel label, bool bPaste)
        {
            IDocument doc = docManager.GetDocument();
            if(null == doc || doc.GetCurrentPage() == null || null == label ||
                label.GetShapes(false, false).Count < 1)
            {
                return null;
            }      
            this.SaveForUndo();
            label.SetDimension();
            // Groups are removed from the source label and its size is recalculated before it is
            // cloned.
            uiTools.GetModelTools().RemoveGroupsFromLabel(label);
            ILabel newLabel = CloneLabel(label);            
            this.CloneLayerInfos(label, newLabel, bPaste);            	        
            newLabel.SetDimension();
            // The line data is rebuilt from the document and border before AppendLabel looks for a
            // free place. The page it returns may be a different one, which then becomes current.
            positioner.InitLines(doc, workbench.GetPageFormat().PageBorder);
            IPage page = positioner.AppendLabel(newLabel, doc.GetCurrentPage().GetLastLabel(),
                doc.GetCurrentPage(), this.workbench.GetPageFormat().PageBorder, false);
            doc.SetCurrentPage(page);            
            page.AddLabel(newLabel);            
            positioner.RecalculateVisibleDimension(newLabel);            
            // The offset is folded into the shape coordinates: each shape is moved back by the
            // offset, and then the offset is set to zero so it is not applied twice.
            foreach(IShape shape in newLabel.GetShapes(false, false))
            {
                IMover mover =  shapeTools.GetMover(shape);
                if(mover != null)
                {
                    mover.Move(shape, -newLabel.Offset.X, -newLabel.Offset.Y);
                }
            }
            newLabel.Offset = new Point(0, 0);
            if(!bPaste)
            {
                AddProductNameToLabel(newLabel);
            }            
            doc.RearrangePositions();
            uiTools.FireEvents();
            EnableLayers();
            return newLabel;
        }

        /// <summary>
        /// Does nothing unless the current model's setting asks for product names. The field holds
        /// the product's localised name, centred horizontally, goes on layer_7 and is added to both
        /// the label and the current page's shape list.
        /// </summary>
        private void AddProductNameToLabel(ILabel label)
        {
            if(!(bool)uiTools.GetModel().GetModelSetting(Defines.bInsertPN))
            {
                return;
            }
            Rectangle rect = label.GetBoundingRect();
            // The field spans the label's width and sits 50 units below its bounding box.
            IShape field = shapeTools.CreateTextField(label, rect.Width, 50, new Point(rect.Left, rect.Bottom + 50));
            field.IsReadOnly = false;
            if(field != null)
            {                
                field.Index = this.docManager.GetDocument().CreateKey();
                String productName = uiTools.GetAppTextRes().GetValue(label.Product.Name);                                
                IDocumentAccessor docAccessor = docManager.GetDocumentAccessor(field);
                docAccessor.SetText(productName);
                IFontManager fontMgr = uiTools.GetModelTools().GetModelAccessor(field).GetFontManager();
                fontMgr.FontAlignHor = StringAlignment.Center;
                docAccessor.SetFontManager(fontMgr);
                label.AddShape(field);
                ILayerManager layerMgr = this.docManager.GetLayerManager();
                layerMgr.AddObject(layerMgr.GetLayerFromId("layer_7"), field);                        
                IPage page = this.docManager.GetDocument().GetCurrentPage();
                if(page != null)
                {
                    page.AddShape(field);
                }

                positioner.SetVisibleDimension(label);                
            }
		}

		/// <summary>
		/// Copies position, offset, size, product, colour, name and comment to a fresh label from
		/// the model tools; shapes are not copied.
		/// </summary>
		private ILabel CloneLabel(ILabel label)
		{
			ILabel newLabel = uiTools.GetModelTools().CreateLabel();
            newLabel.Position = label.Position;
            newLabel.Offset = label.Offset;
            newLabel.Width = label.Width;
            newLabel.Height = label.Height;
            newLabel.Product = label.Product;
            newLabel.BackColor = label.BackColor;
            newLabel.Name = label.Name;
            newLabel.Comment = label.Comment;
            return newLabel;
		}

		/// <summary>
		/// Clones each shape of the label into the document's layer with the same Id. Shapes from a
		/// catalogue become read-only. Editable pasted shapes are also added to the current page's
		/// shape list. A shape whose layer cannot be found is logged and left out of the new label.
		/// </summary>
		public void CloneLayerInfos(ILabel label, ILabel newLabel, bool bPaste)
        {
            IDocument doc = this.docManager.GetDocument();
            ILayerManager modelLayerMgr = uiTools.GetModel().GetLayerManager();
            ILayerManager mainLayerMgr = doc.GetLayerManager();
            ILayer templateLayer, newLayer;
            IShape shape;
            foreach (IShape s in label.GetShapes(false, false))
            {                
                templateLayer = modelLayerMgr.GetLayer(s);
                if (null != templateLayer)
                {                    
                    shape = (IShape)s.Clone();					
                    shape.Index = doc.CreateKey();                    					
					if(!bPaste)
					{
						shape.IsReadOnly = true;
					}
					else if(!shape.IsReadOnly)
                    {
                        doc.GetCurrentPage().GetShapes().Add(shape);
                    }
                    shape.SetLabel(newLabel);
                    // Layers are matched by Id, because the catalogue model and the document have
                    // separate layer managers.
                    newLayer = mainLayerMgr.GetLayerFromId(templateLayer.Id);
                    if (newLayer == null)
                    {
                        Logger.Instance().Log(Logger.Severity.Error, "CloneLayerInfos(): newLayer = null, layer.Id = "+templateLayer.Id);
                    }
                    else
                    {		
                        mainLayerMgr.AddObject(newLayer, shape);
						newLabel.AddShape(shape);
                    }                    
                }
                else
                {
                    Logger.Instance().Log(Logger.Severity.Error, String.Format("::CloneLayerInfos() Layer undefined: {0} ID: {1}", s.ToString(), s.GetHashCode().ToString()));                    
                }
            }
        }

		/// <summary>
		/// Needs a shape, a document and a current page. The undo state is saved, the shape gets a
		/// fresh key, its layer by kind, a place in the current page and the selection; its layer
		/// is then checked in the layer list.
		/// </summary>
		public void AddCustomObject(IShape shape)
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::AddCustomObject()");

            IDocument doc = this.docManager.GetDocument();
			if(shape != null && doc != null && doc.GetCurrentPage() != null)
			{	
                SaveForUndo();                                
                shape.Index = doc.CreateKey();
				ILayerManager layerMgr = this.docManager.GetLayerManager();                
                ILayer layer = null;
                if(shapeTools.IsTextField(shape))
                {
                    // Text fields go on layer_8 and symbols on layer_9; other shapes get a null
                    // layer.
                    layer = layerMgr.GetLayerFromId("layer_8");
                }
                else if(shapeTools.IsSymbol(shape))
                {
                    layer = layerMgr.GetLayerFromId("layer_9");
                }
				layerMgr.AddObject(layer, shape);
                EnableLayers();
                doc.GetCurrentPage().AddShape(shape);               
                this.mouseHandling.SelectShape(shape);
                this.workbench.Focus();
                layerPropertiesCtrl.CheckLayer(layer, true);
                EnableLayers();
			}
		}

		
        private void DeleteSelection()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::DeleteSelection()");
            IDocument doc = docManager.GetDocument();
			if(null == doc || doc.GetCurrentPage() == null)
			{
				return;
			}
			// Every shape of a deleted label is added to the selected shapes so the loop below
			// takes them off their layers and page lists too.
			foreach(ILabel label in mouseHandling.GetSelectedLabels())
			{                                     
                doc.GetCurrentPage().RemoveLabel(label, true);           
                doc.GetCurrentPage().LineMgr.RemoveLabel(label, positioner.GetSpacing());
                foreach(IShape shape in label.GetShapes(true, false))
                {
                    mouseHandling.GetSelectedShapes().Add(shape);                              
					docManager.GetLayerManager().RemoveObject(shape);
				}
			}           
			// Free shapes leave the page; editable label shapes leave their label and the page; a
			// read-only label shape removes its whole label from the page. Every shape also leaves
			// its layer.
			foreach(IShape shape in mouseHandling.GetSelectedShapes())
			{
				ILabel label = shape.GetLabel();
				if(label == null)
                {
                    doc.GetCurrentPage().RemoveShape(shape);
                }
				else if(label != null && !shape.IsReadOnly)
				{
					label.RemoveShape(shape);
					doc.GetCurrentPage().RemoveShape(shape);
				}
				else if(!shape.IsReadOnly)
				{
					doc.GetCurrentPage().RemoveShape(shape);
				}
				else
				{					
					doc.GetCurrentPage().RemoveLabel(shape.GetLabel(), true);			
				}                
                docManager.GetLayerManager().RemoveObject(shape);
			}			
			this.ResetTextPositions();              		
			mouseHandling.ClearAll(); 
            EnableLayers();
        }

        /// <summary>
        /// Switches the drawing of text position numbers and the menu check mark together, then
        /// repaints.
        /// </summary>
        public void DrawTextPositions(bool bShow)
        {
            this.PosVisible = bShow;            
            shapeTools.SetDrawTextPos(bShow);
            this.workbench.Invalidate();
        }

        private void ResetTextPositions()
        {
            if(docManager.GetDocument() != null)
            {
                ArrayList shapes = docManager.GetDocument().GetLabelTextFields();
                // Label text fields are numbered 0, 1, 2 and so on in document order. These
                // numbers are the positions that the CSV import and Go-To navigation use.
                for(int i = 0; i < shapes.Count; i++)
                {
                    ((IShape)shapes[i]).Position = i;
                }            
            }
        }

        /// <summary>
        /// Gives the cutting edge panel the document and rebuilds images before copying the line
        /// settings into the shapes.
        /// </summary>
        private void SetCuttingEdgeValues()
        {
            IDocument doc = this.docManager.GetDocument();
            if(doc != null)
            {
                this.cuttingEdgeProperties.SetDocument(doc);
                shapeTools.RecreateImages(doc);
                ILayer layer;
                foreach(IShape shape in doc.GetLabelShapes())
                {
                    layer = this.docManager.GetDocument().GetLayerManager().GetLayer(shape);
                    // layer_1 shapes take the document's line settings.
                    if(layer != null && "layer_1" == layer.Id)
                    {
                        shape.LineColor = doc.LineColor;
                        shape.LineStyle = doc.LineStyle;
                        shape.LineWidth = doc.LineWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Only fields strictly to the right of the last edited field are candidates, and the
        /// nearest of them wins even if it lies in another row.
        /// </summary>
        public void GoToNextTextField()
        {
            TextField textField = (TextField)this.textProperties.GetLastShape();
            if(textField != null)
            {
                System.Collections.ArrayList shapes = new ArrayList();
                foreach(TextField field in docManager.GetDocument().GetLabelTextFields())
                {
                    if(field.SrcPoint.X > textField.SrcPoint.X)
                    {
                        shapes.Add(field);
                    }
                }
                TextField nearestTextField = GetNearestTextField(shapes, textField);
                if(null != nearestTextField)
                {
                    SelectTextField(nearestTextField);
                }
            }
        }

        /// <summary>
        /// Only fields strictly to the left of the last edited field are candidates.
        /// </summary>
        public void GoToPreviousTextField()
        {
            TextField textField = (TextField)this.textProperties.GetLastShape();
            if(textField != null)
            {
                System.Collections.ArrayList shapes = new ArrayList();
                foreach(TextField field in docManager.GetDocument().GetLabelTextFields())
                {
                    if(field.SrcPoint.X < textField.SrcPoint.X)
                    {
                        shapes.Add(field);
                    }
                }
                TextField previousTextField = GetNearestTextField(shapes, textField);
                if(null != previousTextField)
                {
                    SelectTextField(previousTextField);
                }
            }
        }

        /// <summary>
        /// Only fields strictly above the last edited field are candidates, and the nearest one is
        /// chosen whatever its horizontal offset.
        /// </summary>
        public void GoToAboveTextField()
        {
            TextField textField = (TextField)this.textProperties.GetLastShape();
            if(textField != null)
            {
                System.Collections.ArrayList shapes = new ArrayList();
                foreach(TextField field in docManager.GetDocument().GetLabelTextFields())
                {
                    if(field.SrcPoint.Y < textField.SrcPoint.Y)
                    {
                        shapes.Add(field);
                    }
                }
                TextField aboveTextField = GetNearestTextField(shapes, textField);
                if(null != aboveTextField)
                {
                    SelectTextField(aboveTextField);
                }
            }
        }

        /// <summary>
        /// Only fields strictly below the last edited field are candidates. Enter also leads here.
        /// </summary>
        public void GoToBelowTextField()
        {
            TextField textField = (TextField)this.textProperties.GetLastShape();
            if(textField != null)
            {
                System.Collections.ArrayList shapes = new ArrayList();
                foreach(TextField field in docManager.GetDocument().GetLabelTextFields())
                {
                    if(field.SrcPoint.Y > textField.SrcPoint.Y)
                    {
                        shapes.Add(field);
                    }
                }
                TextField belowTextField = GetNearestTextField(shapes, textField);
                if(null != belowTextField)
                {
                    SelectTextField(belowTextField);
                }
            }
        }

        /// <summary>
        /// Returns the field closest by straight-line distance between SrcPoints, or null if the
        /// list is empty. A field 30 to the right and 40 below is 50 away. Any field 99999 or more
        /// away is never picked.
        /// </summary>
        private TextField GetNearestTextField(ArrayList textFields, TextField srcTextField)
        {                
            TextField nearestField = null;
            try
            {
                double nearestDistance = 99999;
                foreach(TextField textField in textFields)
                {
                    int x1 = srcTextField.SrcPoint.X;
                    int y1 = srcTextField.SrcPoint.Y;
                    int x2 = textField.SrcPoint.X;
                    int y2 = textField.SrcPoint.Y;
                    // This is Euclidean distance in document units. The catch below turns any
                    // failure, such as a non-TextField element in the list, into a null result.
                    double distance = Math.Sqrt((x1-x2)*(x1-x2)+(y1-y2)*(y1-y2));
                    // The comparison is strict, so of two fields at equal distance the one met
                    // first in the list is kept.
                    if(distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearestField = textField;
                    }
                }   
            }
            catch
            {
            }
            return nearestField;
        }

        /// <summary>
        /// Moving focus to the workbench ends typing in a property control, so keys reach the
        /// workbench handlers again.
        /// </summary>
        public void StopEditting()
        {
            this.ActiveControl = this.workbench;
        }

        /// <summary>
        /// The field becomes the selection in place of whatever was selected before.
        /// </summary>
        private void SelectTextField(IShape textField)
        {
            if(null != textField)
            {            
                this.mouseHandling.ClearAll();
                this.mouseHandling.SelectShape(textField);
            }
        }
        
        /// <summary>
        /// A press starts what OnMouseMove carries on and OnMouseUp ends: panning in hand mode,
        /// else a resize by the handle under the cursor, a move of what was hit or a rubber band.
        /// A right press selects what lies under the cursor for the context menu.
        /// </summary>
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point point = workbench.GetPoint_mm(new Point(e.X, e.Y));
            // The pixel point is kept for hand-mode panning, and the document point as the base
            // for moves.
            mouseHandling.basePointPixel = new Point(e.X, e.Y);
            mouseHandling.SaveBasePt(point);
            this.workbench.Focus();
            if(workbench.BHandMode)
            {
                return;
            }
            // Resizing takes priority over selecting when the left button lands on a handle of the
            // single selected editable shape.
            if(e.Button == MouseButtons.Left && null != GetResizableShape(point))
            {
                mouseHandling.mode = MouseMode.Resize;
                return;
            }
            // Shapes are tried before labels, so a shape inside a label is caught rather than its
            // label.
            if(!mouseHandling.CatchShape(point))
            {
                mouseHandling.CatchLabel(point);
            }
            bool bHit = mouseHandling.SelectShape();
            if(!bHit)
            {
                mouseHandling.SelectLabel();
                bHit = null != mouseHandling.GetCatchedLabel();
            }
            if(e.Button == MouseButtons.Left)
            {
                mouseHandling.mode = bHit ? MouseMode.Move : MouseMode.CatchRect;
            }
            else if(e.Button == MouseButtons.Right)
            {
                // the selection events set the context menu that OnMouseUp shows
                uiTools.FireEvents();
            }
        }

        private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {			
			Point point = workbench.GetPoint_mm(new Point(e.X, e.Y));
            // The cursor and the status bar are updated on every move, in any mode.
            SetCursor(point);		
			ShowMousePosition(point);
            if(workbench.BHandMode)
            {
                if(e.Button == System.Windows.Forms.MouseButtons.Left)
                {                  
                    workbench.MoveByHandMode(new Point(e.X, e.Y), ref mouseHandling.basePointPixel);
                }
                return;
            }
            // In catch mode only the hover target changes; DoPaint then draws it.
            if(MouseMode.Catch == mouseHandling.mode)
			{					
				if(!mouseHandling.CatchShape(point))
				{
					mouseHandling.CatchLabel(point);
				}				
			}
			else if(MouseMode.CatchRect == mouseHandling.mode)
			{
                mouseHandling.RectangleCatch(new Point(e.X, e.Y));                				
			}
			else if(MouseMode.Move == mouseHandling.mode)
			{						
				// dx and dy, measured from the press point, only detect the first real movement;
				// MoveSelection works from the point itself.
				int dx = point.X - mouseHandling.basePoint.X;
				int dy = point.Y - mouseHandling.basePoint.Y;
                // A drag saves the document for undo only once, at the first real movement. A
                // click without movement adds no undo step. OnMouseUp clears the flag for the next
                // drag.
                if(!bSaveForUndo)
                {
                    if(dx != 0 || dy != 0)
                    {
                        this.SaveForUndo();
                        bSaveForUndo = true;
                    }
                }
				MoveSelection(point);
			}
            else if(MouseMode.Resize == mouseHandling.mode)
			{
                // A resize is saved on its first mouse-move event, even before the size changes.
                if(!bSaveForUndo)
                {
                    this.SaveForUndo();
                    bSaveForUndo = true;
                }
                mouseHandling.ResizeSelection(point, sizer);
                this.ShowCustomProperties();
            }			
        }

		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
            // Every mouse-up ends the current gesture: the undo flag, hand mode and the mouse mode
            // all return to their defaults.
            this.bSaveForUndo = false;
            this.workbench.BHandMode = false;
			if(MouseMode.CatchRect == mouseHandling.mode)
			{
				mouseHandling.CatchInsideRect();
				mouseHandling.ClearCatchRect();
				this.workbench.Invalidate();		
			}				
            else if(MouseMode.Move == mouseHandling.mode)
            {
                Point point = workbench.GetPoint_mm(new Point(e.X, e.Y));
                int dx = point.X - mouseHandling.basePoint.X;
                int dy = point.Y - mouseHandling.basePoint.Y;
                if(dx != 0 || dy != 0)
                {
                    EndMoveSelection(new Point(e.X, e.Y));
                    mouseHandling.basePoint = point;
                }				
            }
            else if(e.Button == MouseButtons.Right)
			{                
                // The context menu depends on what is selected: labels only, shapes only, text
                // fields only, or nothing. Mixed selections match none of these and show no menu.
                if(mouseHandling.GetSelectedLabels().Count > 0 && 
                    mouseHandling.GetSelectedShapes().Count == 0)
                {
                    ShowLabelMenu(new Point(e.X, e.Y));                                                
                }
                else if(mouseHandling.GetSelectedShapes().Count > 0 && 
                    mouseHandling.GetSelectedLabels().Count == 0)
                {
                    ShowCustomShapeMenu(new Point(e.X, e.Y));
                }
                else if(mouseHandling.GetSelectedTextFields().Count > 0 &&
                    mouseHandling.GetSelectedLabels().Count == 0 &&
                    mouseHandling.GetSelectedShapes().Count == 0)
                {
                    ShowTextFieldMenu(new Point(e.X, e.Y));
                }
                else if(mouseHandling.GetSelectedShapes().Count == 0 && 
                    mouseHandling.GetSelectedLabels().Count == 0)
                {
                    ShowPageMenu(new Point(e.X, e.Y));
                }
			}
			mouseHandling.mode = MouseMode.Catch;			
			uiTools.FireEvents();            
		}
        
		/// <summary>
		/// Searches the folder and all its subfolders and keeps image files. Each SymbolInfo takes
		/// the name of its containing folder as owner, so a file in a folder named arrows belongs
		/// to the arrows library.
		/// </summary>
		private void FindAllSymbols(String path)
		{  
            Logger.Instance().Log(Logger.Severity.Debug, "FindAllSymbols()");
			IFileManager fileManager = uiTools.GetFileManager();
			ArrayList pathes = fileManager.SearchFiles(path, "*.*", true);			
			foreach(String curPath in pathes)
			{	
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(curPath);
				if(fileInfo != null)
				{  
					String extension = fileInfo.Extension;
					extension = extension.ToLower();
					String filter = "Image files (*.jpg,*.jpeg,*.gif,*.png)|*.jpg;*.jpeg;*.gif;*.png";
					// The extension is matched as a substring of the filter text.
					int index = filter.IndexOf(extension);
					if(-1 != index)
					{						
						SymbolInfo symbolInfo = new SymbolInfo(fileInfo.Directory.Name, curPath);
						allSymbols.Add(symbolInfo);
					}
				}								
			}
		}

        private void ShowSymbols(String key)
        {
            // The localised name for custom symbols is mapped back to the custom folder name.
            // Owners are compared in lower case.
            if("l_Custom" == uiTextRes.GetKey(key))
            {
                key = Defines.customPath; 
            }
            key = key.ToLower();
                                    
            // The image list and the buttons are emptied together, so no old button index can
            // point at a new image.
            this.ilSymbols.Images.Clear();
            this.ignore_tbSymbols.Buttons.Clear();

            System.Windows.Forms.ToolBarButton childTB = null;
            Bitmap bitmap = null;
            // Each button's ImageIndex is the last image added, so images and buttons must be
            // added as pairs. An image that fails to load creates no button.
            foreach (SymbolInfo si in allSymbols)
			{
                if (key == si.Owner)
				{
					try
					{
						bitmap = new Bitmap(si.Path, false);
						ilSymbols.Images.Add(bitmap);
						childTB = new System.Windows.Forms.ToolBarButton();
						childTB.ImageIndex = ilSymbols.Images.Count - 1;
						childTB.Tag = si;
						ignore_tbSymbols.Buttons.Add(childTB);		
					}
					catch(Exception e)
					{
						Logger.Instance().Log(Logger.Severity.Error, String.Format("{0}: Exception: \"{1}\"", "UI_Main::ShowSymbols()", e) );
					}
				}				
			}
            LoadToolTips(ignore_tbSymbols.Buttons);            
        }

        /// <summary>
        /// Reads one XML file and sets each button's tooltip from the node for its symbol name and
        /// the current language. A missing file is only logged, and an exception stops the loop,
        /// leaving later buttons without tooltips.
        /// </summary>
        private void LoadToolTips(System.Windows.Forms.ToolBar.ToolBarButtonCollection buttons)
        {
            if(null == buttons || buttons.Count == 0 )
            {
                return;
            }
			try
            {
                String toolTipText = "";
                String xmlPath = GetXMLPath(buttons[0]);        
                MyXmlReader reader = new MyXmlReader(xmlPath);
                XmlDocument doc = reader.ReadXmlDoc();
                
                if(null != doc)
                {
                    foreach (System.Windows.Forms.ToolBarButton button in buttons)
                    {	
                        SymbolInfo si = (SymbolInfo)button.Tag;
                        toolTipText = reader.ReadNodeText(doc, si.Name, settings.Language);
                        button.ToolTipText = toolTipText;
                    }
                }
                else
                {
                    Logger.Instance().Log(Logger.Severity.Warning, String.Format("Cannot find tooltip file: \"{0}\"", xmlPath) );
                }
	        }
            catch (Exception e)
            {
                Logger.Instance().Log(Logger.Severity.Error, String.Format("{0}: Exception: \"{1}\"", "UI_Main::LoadToolTips()", e) );
            }        
        }

        /// <summary>
        /// Tooltips for all buttons are read from one file in the folder of the first button's
        /// symbol, so every button shown must come from the same folder.
        /// </summary>
        private String GetXMLPath(System.Windows.Forms.ToolBarButton button)
        {
            String path = "";
            SymbolInfo si = (SymbolInfo)button.Tag; 
            // Both separators are accepted: for dir\sub\a.png, the tooltip file name is appended
            // to dir\sub.
            int pos = si.Path.LastIndexOfAny(new char[] {'\\', '/'});
            if (pos != -1)
            {
                path = si.Path.Substring(0, pos);
            }
            path = String.Format("{0}\\{1}", path, Defines.toolTipFile);
            return path;
        }

        /// <summary>
        /// Drops every indexed symbol whose owner equals the lower-cased key, so the folder can be
        /// scanned again without duplicates.
        /// </summary>
        private void ClearSymbols(string key)
        {
            key = key.ToLower();
            ArrayList removeList = new ArrayList();
            foreach (SymbolInfo si in allSymbols)
			{
                if (key == si.Owner)
				{
                    removeList.Add(si);
				}
            }
            // Items to remove are collected first and removed afterwards for the same reason: the
            // list cannot change while it is being enumerated.
            foreach(SymbolInfo si in removeList)
            {
                allSymbols.Remove(si);
            }
        }

        /// <summary>
        /// Clearing the items resets the selection, so setting the current tab's title below raises
        /// SelectedIndexChanged, which fills the symbol bar for that library.
        /// </summary>
        private void LoadSymbols()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::LoadSymbols()");

            this.cbSymbols.Items.Clear();
            foreach (TabPage tabPage in tabControl.TabPages)
            {                    
                // The same tab title is added to the list only once; the custom library entry is
                // added last.
                if(!cbSymbols.Items.Contains(tabPage.Text))
                {
                    cbSymbols.Items.Add(tabPage.Text);					
                }
            }	
            if(!cbSymbols.Items.Contains(Defines.customPath))
            {
                cbSymbols.Items.Add(uiTextRes.GetValue("l_Custom"));
            }

            int index = tabControl.SelectedIndex;
            if(index > -1 && index < tabControl.TabPages.Count)
            {
                string title = tabControl.SelectedTab.Text;
                cbSymbols.SelectedItem = title;
            }
        }
		
        /// <summary>
        /// Creates the custom folder if needed and lets the user pick image files; the chosen
        /// folder is remembered. Files are copied without overwriting, and the library is rescanned
        /// and shown after each successful copy.
        /// </summary>
        private void AddSymbol()
        {
            String key = Defines.customPath;
            String path = String.Format("{0}\\{1}\\{2}", LabelSettings.Instance().AppDataPath,
                Defines.symbolPath, key);
            if (CheckOrCreatePath(path))
            {
				SelectFile selectFile = new SelectFile(LabelSettings.Instance().LastOpenedDir, true);
				String dir = "";
				ArrayList imageFiles = selectFile.SearchImageFile(out dir);
				LabelSettings.Instance().LastOpenedDir = dir;
				foreach(String curImageFilePath in imageFiles)
				{
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(curImageFilePath);
					if(fileInfo != null)
					{   
						String target = path + "\\" + fileInfo.Name;    
						try
						{
							fileInfo.CopyTo(target, false);
							this.ClearSymbols(key);		
							FindAllSymbols(path);
							// After each copy, the custom symbols are rescanned from disk and the
							// list is shown again. A copy that fails, for example because the
							// target already exists, is skipped without a message.
							this.cbSymbols.SelectedItem = key;
							ShowSymbols(key);
						}
						catch
						{                            
						}
					}								
				}
            }
        }

        /// <summary>
        /// Returns true when the folder exists or was created; a failure is logged and returns
        /// false.
        /// </summary>
        private bool CheckOrCreatePath(String path)
        {
            if (!System.IO.Directory.Exists(path))
			{
				try
				{
				    System.IO.Directory.CreateDirectory(path);
				}
				catch (Exception e)
				{
					Logger.Instance().Log(Logger.Severity.Error, "CheckOrCreatePath(): Cannot create directory '" + path + "' (" + Convert.ToString(e.Message) + ")");
                    return false;
				}
            }
			return true;
        }

        private void bt_Add_Click(object sender, System.EventArgs e)
        {
            this.AddSymbol();
        }

        /// <summary>
        /// Creates a symbol shape at (-1, -1) from the file of the button under the mouse and
        /// starts a drag; workbench_OnDragEnter adds it to the page. Only the first matching button
        /// is used.
        /// </summary>
        private void tbSymbols_OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            foreach (System.Windows.Forms.ToolBarButton button in this.ignore_tbSymbols.Buttons)
            {
                if (button.Rectangle.Contains(new Point(e.X, e.Y)))
                {
                    Image actImage = ilSymbols.Images[button.ImageIndex];
                    if (actImage != null)
                    {       
                        Point initPoint = new Point(-1, -1);
                        SymbolInfo si = (SymbolInfo)button.Tag;
                        IShape shape = shapeTools.CreateSymbol(si.Path, initPoint);
                        if(null != shape)
                        {
                            this.workbench.DoDragDrop(shape, DragDropEffects.Copy | DragDropEffects.Move);
                        }
                    }
                    break;
                }
            }
        }

        private void tbSymbols_OnClick(object sender, System.EventArgs e)
        {
            this.panelSymbols.Focus();
        }

        private void cbSymbols_SelectedIndexChanged(object sender, System.EventArgs e)
        {   
            if (this.cbSymbols.SelectedItem != null)
            {               
                ShowSymbols(Convert.ToString(this.cbSymbols.SelectedItem));
            }        
        }

        /// <summary>
        /// Does nothing without a document; callers call it before they change anything.
        /// </summary>
        public void SaveForUndo()
        {       
            IDocument doc = docManager.GetDocument();
            if(doc != null)
            {
                this.undoTable.Save(doc);
            }
        }

        /// <summary>
        /// The layer manager's saved objects are cleared along with the undo history.
        /// </summary>
        private void ClearUndo()
        {
            this.undoTable.Clear();
            ILayerManager layerMgr = docManager.GetLayerManager();            
            if(layerMgr != null)
            {
                layerMgr.ClearSavedObjects();
            }
        }

		/// <summary>
		/// Nothing happens without a document or an undo entry. Errors are logged, and the arrow
		/// cursor returns in every case.
		/// </summary>
		private void Undo()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::Undo()");

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				IDocument doc = this.docManager.GetDocument();
                if(null != doc && undoTable.GetUndoCount() > 0)
			    {
                    int pagePos = 0;
                    if(doc.GetCurrentPage() != null)
                    {
					    pagePos = doc.GetCurrentPage().PagePosition;
                    }					
					// The table gets a clone of the current document so the state before the undo
					// can be redone. It then installs another document, so that document is
					// fetched again and its page-change handler registered anew.
					undoTable.Undo((IUndoElement)doc.Clone());
                    doc = this.docManager.GetDocument();
                    doc.RegisterEventHandler(new PageChange(this.OnPageChanged));
                    // The page position read before the undo is restored so the view stays on the
                    // same page.
                    doc.SetCurrentPage(pagePos);	
					InitLayerManager();				
				}
            }
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, "UI_Main::Undo(): " + e.Message);                
			}
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

        private void Redo()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::Redo()");

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            
			try
			{
				IDocument doc = this.docManager.GetDocument();
                if(null != doc && undoTable.GetRedoCount() > 0)
			    {
                    int pagePos = 0;
                    if(doc.GetCurrentPage() != null)
                    {
					    pagePos = doc.GetCurrentPage().PagePosition;
                    }
                    // The clone of the current state is what a later undo returns to, in the same
                    // way Undo passes its clone.
                    IUndoElement docBeforeRedo = (IUndoElement)doc.Clone();
					undoTable.Redo(docBeforeRedo);
					doc = this.docManager.GetDocument();
                    doc.RegisterEventHandler(new PageChange(this.OnPageChanged));
                    doc.SetCurrentPage(pagePos);					
                    InitLayerManager();
				}
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, "UI_Main::Redo(): " + e.Message);                
            }
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// After the undo table has put another document in place, the old selection is cleared and
        /// the page control, property controls and layers are refreshed against the new one.
        /// </summary>
        private void OnUndoReduOccured()
        {        
            this.mouseHandling.ClearAll();
            this.InitPageCtrl();
            this.ShowProperties();
            this.layerPropertiesCtrl.EnableLayers();
            uiTools.FireEvents();
        }

        private bool CheckSaveFile()
		{	
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::CheckSaveFile()");

			// A null file name means there is no document, so there is nothing to save. An empty
			// name means a new, unsaved document, which is still asked about when dirty.
			if(null == curFileName || false == docManager.GetDocument().IsDirty)
			{                
				return true;
			}           
            DialogResult answer = System.Windows.Forms.MessageBox.Show(uiTextRes.GetValue("msg_Saving"), 
                uiTextRes.GetValue("s_TitleLabel"), 
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes saves, and SaveAs runs if the document has no name. Cancel returns false so the
            // caller stops, and so does a save that left the document dirty (SaveAs cancelled or
            // failed). No discards the changes.
            if(DialogResult.Yes == answer)
            {
                this.Save();				
                return !docManager.GetDocument().IsDirty;
            }
            else if(DialogResult.Cancel == answer)
            {
                return false;
            }				
			return true;
		}

        /// <summary>
        /// Returns true only for an existing file ending in .cfx or .CFX; in any other case a fixed
        /// message box is shown and false is returned.
        /// </summary>
        public bool CheckFile(String file)
		{
            Logger.Instance().Log(Logger.Severity.Debug, String.Format("UI_Main::CheckFile({0})", file));

			if(System.IO.File.Exists(file))
			{
				if(!file.EndsWith(".cfx") && !file.EndsWith(".CFX"))
				{
                    System.Windows.Forms.MessageBox.Show("Ungültiges Format!", "Galrano-Konfigurationstool", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
				return true;
			}
			else
			{
                System.Windows.Forms.MessageBox.Show("'" + file + "' wurde nicht gefunden!", "Galrano-Konfigurationstool", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
		}

		/// <summary>
		/// Opens the single chosen file; cancelling the dialog returns false.
		/// </summary>
		public bool OpenFile()
		{
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::OpenFile()");

			// OpenFile(path) asks about unsaved changes once the file is chosen.
			SelectFile selectFile = new SelectFile(settings.LastOpenedDir, false);
			String dir = "";
			ArrayList files = selectFile.SearchFile(out dir, "Label files|*.lfx");
			if(files.Count == 1)
			{
				String path = Convert.ToString(files[0]);
				LabelSettings.Instance().LastOpenedDir = dir;
				if("" != path)
				{
					return OpenFile(path);
				}
			}
			return false;
		}

        /// <summary>
        /// CloseFile asks about unsaved changes and clears curFileName when it goes ahead. A load
        /// failure or an exception shows a message, drops the file from the settings' catalogue
        /// list and returns false.
        /// </summary>
        public bool OpenFile(String file)
        {
            Logger.Instance().Log(Logger.Severity.Debug, String.Format("UI_Main::Open({0})", file));

            this.Cursor = Cursors.WaitCursor;
			CloseFile();
			// A cancelled question about unsaved changes leaves the document open.
			if(null == curFileName)
			{
				// The undo history and saved layer objects belong to the old document and are
				// cleared before it is replaced.
				this.ClearUndo();
                try
                {            
                    if (uiTools.LoadDocument(file))                    
                    {
                        this.InitLayerManager();
                        InitPageCtrl();
                        this.curFileName = file;
                        SetCaption(file);                        
						LabelSettings.Instance().AddLastOpenedFile(file);
                        docManager.GetDocument().RegisterEventHandler(new PageChange(this.OnPageChanged));
                        this.OnPageChanged();
                        // Loading counts as a change through the event handlers, so the dirty
                        // state is reset afterwards.
                        docManager.SetDirty(false);
                        SetCaptionModified(false);
					}
					else
					{
                        MessageBox.Show(uiTextRes.GetValue("msg_ErrorLoading"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A file that fails to load or parse is removed from the catalogue list in
                        // the settings.
                        settings.RemoveCatalogFile(file);                        
                        this.Cursor = Cursors.Arrow;
                        return false;
					}
				}
                catch(Exception)
                {
                    MessageBox.Show(uiTextRes.GetValue("msg_InvalidXML"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    settings.RemoveCatalogFile(file);                    
                    this.Cursor = Cursors.Arrow;
                    return false;
                }
			}            
			else
			{
				this.Cursor = Cursors.Arrow;
				return false;
			}
            // These repeat the setup done in the success branch before the layers are enabled and
            // the events fired.
            InitPageCtrl();
            InitLayerManager(); 
            layerPropertiesCtrl.EnableLayers();
            uiTools.FireEvents(); 
            this.Cursor = Cursors.Arrow;
            return true;
        }

		/// <summary>
		/// Acts only when a document is open and the save question is not cancelled: the document
		/// is cleared, the caption reset to the title and the panels hidden. A null curFileName
		/// afterwards tells callers that no document remains.
		/// </summary>
		private void CloseFile()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::CloseFile()");

			if(null != curFileName && CheckSaveFile())
			{
                curFileName = null;
                docManager.ClearDocument();
                SetCaption(null);
                EnablePanels(false);
                uiTools.FireEvents();       
                this.workbench.Invalidate();
			}
		}

		/// <summary>
		/// Shows or hides the zoom box, workbench, property panel and page control together.
		/// </summary>
		private void EnablePanels(bool enable)
		{
            cbZoom.Enabled = enable;
            workbench.AutoScroll = enable;
			workbench.Visible = enable;
			propPanel.Visible = enable;
            pageCtrl.Visible = enable;
		}

		/// <summary>
		/// Zip archives are unpacked and each file inside is imported; the folder from the dialog
		/// is remembered.
		/// </summary>
		private void ImportFile()
		{						
			String dir = settings.LastOpenedDir;
			SelectFile selectFile = new SelectFile(dir, false);
			ArrayList files = selectFile.SearchFile(out dir, "Configuration files (*.cfx;*.zip)|*.cfx;*.zip");                               
			if(files.Count == 1)
			{
				String path = Convert.ToString(files[0]);
				if("" != path)
				{
					if (path.EndsWith(".zip") || path.EndsWith(".ZIP"))
                    {
						ImportZipFile(path);
                    }
                    else
                    {
                        ImportFile(path);
                    }
					settings.LastOpenedDir = dir;
				}
			}
		}

        /// <summary>
        /// Copies a catalogue into the data folder, asking before overwriting, registers it and
        /// adds it to the settings as the last visible catalogue.
        /// </summary>
        public void ImportFile(String file)
        {
            // A file already in the settings is not imported again.
            if (!settings.ContainsFile(file))
            {
                IFileManager fileManager = uiTools.GetFileManager();
                FileInfo sourceFileInfo = new FileInfo(file);
                String destPath = String.Format("{0}\\{1}", LabelSettings.Instance().AppDataPath, Defines.dataPath);
                fileManager.CreateDirectory(destPath);
                // The full path takes the form the start-up search gives, so the catalogue keeps
                // one name in the tabs, the View menu and the settings.
                String destFilePath = Path.GetFullPath(String.Format("{0}\\{1}", destPath, sourceFileInfo.Name));
                if (fileManager.CopyFile(file, destFilePath, CheckOverriding(destFilePath)) == true)
                {
                    fileManager.AddCatalog(destFilePath);
                    //Add as last catalog file
                    settings.RemoveCatalogFile(destFilePath);
                    settings.AddCatalogFile(destFilePath, true, true); 
                }                
            }
        }

        /// <summary>
        /// Each unpacked file is deleted after the import call, whether or not it was imported.
        /// </summary>
        private void ImportZipFile(String file)
        {
            ArrayList decompressedFiles = uiTools.GetFileManager().DecompressFile(file, true);
            if(decompressedFiles != null)
            {
                foreach(String decompressedFile in decompressedFiles)
                {
                    ImportFile(decompressedFile);
                    uiTools.GetFileManager().DeleteFile(decompressedFile);
                }
            }            
        }

        /// <summary>
        /// Opens the import dialog, starting at the position of the first selected text field when
        /// there is one.
        /// </summary>
        private void ImportData()
        {            
            Galrano.UI_Label.Controls.Import dlgImport = new Galrano.UI_Label.Controls.Import(this);
            ArrayList shapes = shapeTools.GetTextFields(mouseHandling.GetSelectedShapes());
            if(shapes.Count > 0)
            {                
                IShape shape = (IShape)shapes[0];
                // Positions are zero-based and the dialog shows them from 1, hence the plus one.
                dlgImport.InitStartPos(shape.Position + 1);
            }
            dlgImport.ShowDialog() ;
        }

        public void ImportData(String file, int startPos)
        {
            IDocument doc = docManager.GetDocument();
            if(doc == null)
            {
                return;
            }
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            SaveForUndo(); 
            IDocumentAccessor docAccessor = null;
            IImportable importer = new CSVReader();
            ArrayList shapes = new System.Collections.ArrayList();
            IShape shape = null;
            // Line n goes to the text field at startPos + n. A missing field still uses up its
            // line, so later lines keep their positions.
            int pos = startPos;
            System.Collections.ArrayList lines = importer.ReadFile(file);
            foreach (String line in lines)
            {                
                shape = doc.GetLabelTextField(pos);
                if(null != shape)
                {   
                    docAccessor = docManager.GetDocumentAccessor(shape);
                    docAccessor.SetText(line);
                    // The true flag makes SetValidFontSize fit the font even though the field now
                    // holds text.
                    SetValidFontSize(shape, true);
                    shapes.Add(shape);
                }
                pos++;
            }
            uiTools.FireEvents(); 
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Returns true when the target does not exist or the user agrees; No is the default
        /// button.
        /// </summary>
        private bool CheckOverriding(String targetFile)
        {
            FileInfo fileInfo = new FileInfo(targetFile);
            if(fileInfo.Exists)
            {                
                DialogResult result = MessageBox.Show(String.Format("{0} ({1})",uiTextRes.GetValue("msg_Overriding"), fileInfo.Name),
                    uiTextRes.GetValue("s_TitleLabel"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2);
                if(result == DialogResult.No)
                {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// With no name yet, the save turns into SaveAs.
		/// </summary>
		private void Save()
		{
            this.Save(curFileName);
		}

        /// <summary>
        /// On success the caption, modified mark, file name and recent-file list are updated; on
        /// failure an error message is shown.
        /// </summary>
        private void Save(String file)
		{
            Logger.Instance().Log(Logger.Severity.Debug, String.Format("UI_Main::Save({0})", file));

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if(file == null || "" == file)
			{
                SaveAs();   
			}
            else if(this.docManager.SaveDocument(file))
            {
                SetCaption(file);			
                SetCaptionModified(false);
                curFileName = file;                
                LabelSettings.Instance().AddLastOpenedFile(file);
            }
			else
			{
                MessageBox.Show(uiTextRes.GetValue("msg_ErrorSaving"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

		/// <summary>
		/// An empty name saves nothing; the folder setting is written in either case.
		/// </summary>
		private void SaveAs()
        {
			SaveFile saveFile = new SaveFile("", settings.LastOpenedDir);
            String dir = "";
            String file = saveFile.Save("Label files|*.lfx", out dir);
			if("" != file)
			{
				Save(file);
			}
            settings.LastOpenedDir = dir;
		}

        public void SetMainMenu(System.Windows.Forms.MainMenu menu)
        {
            this.Menu = menu;
        }

        /// <summary>
        /// The context menus are stored here for the right-click handlers.
        /// </summary>
        public void SetLabelMenu(System.Windows.Forms.ContextMenu labelMenu)
        {
            this.labelMenu = labelMenu;
		}
        
        public void SetPageMenu(System.Windows.Forms.ContextMenu pageMenu)
        {
            this.pageMenu = pageMenu;
		}

        public void SetCustomShapeMenu(System.Windows.Forms.ContextMenu customShapeMenu)
        {
            this.customShapeMenu = customShapeMenu;
		}

        /// <summary>
        /// The point is in workbench pixels, as OnMouseUp passes it.
        /// </summary>
        private void ShowLabelMenu(System.Drawing.Point point)
        {
            if(null != this.labelMenu)
            {
                labelMenu.Show(this.workbench, point);
            }                
        }
        
        private void ShowCustomShapeMenu(System.Drawing.Point point)
        {
            if(null != this.customShapeMenu)
            {
                customShapeMenu.Show(this.workbench, point);
            }                
        }

        private void ShowTextFieldMenu(System.Drawing.Point point)
        {
            if(null != this.textFieldMenu)
            {
                textFieldMenu.Show(this.workbench, point);
            }                
        }

        private void ShowPageMenu(System.Drawing.Point point)
        {
            if(null != this.pageMenu)
            {
                pageMenu.Show(this.workbench, point);
            }                
        }

        public void mi_New_Click(object sender, System.EventArgs e)
        {
            CloseFile();
            // A cancelled question about unsaved changes leaves the document open.
            if(null == curFileName)
            {
                this.CreateNewDocument();
            }
        }

        public void mi_Open_Click(object sender, System.EventArgs e)
        {
            OpenFile();
        }

        public void mi_Save_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        public void mi_SaveAs_Click(object sender, System.EventArgs e)
        {
            SaveAs();
        }

        public void mi_Close_Click(object sender, System.EventArgs e)
        {
            CloseFile();
        }

        public void mi_Undo_Click(object sender, System.EventArgs e)
        {
            this.Undo();
        }

        public void mi_Redo_Click(object sender, System.EventArgs e)
        {
            this.Redo();
        }

        /// <summary>
        /// Adds 25 to the current percentage, so 100 becomes 125; zoom out subtracts 25 the same
        /// way.
        /// </summary>
        public void mi_ZoomIn_Click(object sender, System.EventArgs e)
        {
            if (workbench.Visible)
            {
                // Zoom changes in steps of 25 percent.
                int percents = workbench.GetZoomPercentage() + 25;
                workbench.SetZoomPercentage(percents);
            }
        }

        public void mi_ZoomOut_Click(object sender, System.EventArgs e)
        {
            if (workbench.Visible)
            {
                int percents = workbench.GetZoomPercentage() - 25;
                workbench.SetZoomPercentage(percents);
            }
        }

        /// <summary>
        /// Hand mode lasts until the next mouse-up, which switches it off.
        /// </summary>
        public void mi_ZoomMove_Click(object sender, System.EventArgs e)
        {
            if (workbench.Visible)
            {
                workbench.BHandMode = true;
                this.Cursor = System.Windows.Forms.Cursors.NoMove2D;                
            }
        }

        /// <summary>
        /// Arranges the selected labels horizontally after saving undo; the vertical variant below
        /// works the same way.
        /// </summary>
        public void mi_AppendHor_Click(object sender, System.EventArgs e)
        {
            SaveForUndo();
            positioner.AppendLabelsHorizontal(this.mouseHandling.GetSelectedLabels());
            this.workbench.Invalidate();
        }

        public void mi_AppendVer_Click(object sender, System.EventArgs e)
        {
            SaveForUndo();
            positioner.AppendLabelsVertical(this.mouseHandling.GetSelectedLabels());
            this.workbench.Invalidate();
        }

        /// <summary>
        /// The border values are copied into ints before the dialog, because the dialog may change
        /// the format object in place. A left border going from 10 to 15 moves this page's labels
        /// and free shapes 5 to the right.
        /// </summary>
        public void mi_PageSetup_Click(object sender, System.EventArgs e)
        {            
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::mi_PageSetup_Click()");

            if(PrinterInfo.CheckInstalledPrinters())
            {
                if (docManager.GetDocument() != null)
                {
                    IPageFormat oldformat = workbench.GetPageFormat();
                    int dx,dy;
                    int oldLeft = oldformat.PageBorder.Left;
                    int oldTop = oldformat.PageBorder.Top;
                    
                    workbench.ShowPageSetup();
                    IPage actPage = docManager.GetDocument().GetCurrentPage();
                    if(actPage != null)
                    {
                        actPage.SetPageFormat(workbench.GetPageFormat());                        
                        positioner.SetPageSize(oldformat.GetPageSize());
                        // After the page setup, the content of this page is moved by how much its
                        // left and top borders changed, so it keeps the same distance from them.
                        dx = actPage.GetPageFormat().PageBorder.Left - oldLeft; 
                        dy = actPage.GetPageFormat().PageBorder.Top - oldTop;                        
                        this.MoveLabels(dx, dy);
                        this.MoveShapes(dx, dy);
                    }                    
                }
            }
            else
            {
                MessageBox.Show(uiTextRes.GetValue("msg_NoPrinter"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);		
            }
        }

		/// <summary>
		/// Text position numbers are hidden while the preview runs and restored afterwards. The
		/// page control is set up again because previewing walks through the pages.
		/// </summary>
		public void mi_PrintPreview_Click(object sender, System.EventArgs e)
		{
           
            if(PrinterInfo.CheckInstalledPrinters())
            {
                IDocument doc = docManager.GetDocument();
                if(doc != null)
                {
                    bool bShowTextPos = shapeTools.GetDrawTextPos();
                    shapeTools.SetDrawTextPos(false);
                    IPage page = this.docManager.GetDocument().GetCurrentPage();
                    this.pageCtrl.FirstPage();
                    this.workbench.ShowPrintPreview();
                    InitPageCtrl();
                    shapeTools.SetDrawTextPos(bShowTextPos);
                    this.workbench.Invalidate();
                    this.Invalidate();
                }                
            }
            else
            {
                MessageBox.Show(uiTextRes.GetValue("msg_NoPrinter"), uiTextRes.GetValue("s_TitleLabel"), MessageBoxButtons.OK, MessageBoxIcon.Error);		
            }
		}

        /// <summary>
        /// Printing hides text position numbers the same way as the preview and sets up the page
        /// control again afterwards.
        /// </summary>
        public void mi_Print_Click(object sender, System.EventArgs e)
        {
            bool bShowTextPos = shapeTools.GetDrawTextPos();
            shapeTools.SetDrawTextPos(false);
            IPage page = this.docManager.GetDocument().GetCurrentPage();            
            this.pageCtrl.FirstPage();
            this.OnPrint();
            InitPageCtrl();
            shapeTools.SetDrawTextPos(bShowTextPos);
            this.workbench.Invalidate();
            this.Invalidate();
        }

        public void mi_PrinterAdjustment_Click(object sender, System.EventArgs e)
        {           
            ShowPrintAdjustment();
        }

        /// <summary>
        /// The menu item's text becomes the language setting; OnLanguageChanged is registered with
        /// the settings for language changes.
        /// </summary>
        public void mi_Language_Click(object sender, System.EventArgs e)
        {
            CustomMenuItem menuItem = (CustomMenuItem)sender;
            if (null != menuItem)
            {
                settings.Language = menuItem.Text;                
            }
        }

		public void mi_Exit_Click(object sender, System.EventArgs e)
		{
            this.Close();
		}

		public void mi_ImportFile_Click(object sender, System.EventArgs e)
		{
			this.ImportFile();
		}

        public void mi_ImportData_Click(object sender, System.EventArgs e)
        {
            this.ImportData();
        }

        /// <summary>
        /// Flips the position display and applies it.
        /// </summary>
        public void mi_DrawTextPositions_Click(object sender, System.EventArgs e)
        {
            this.PosVisible = !this.posVisible;
            DrawTextPositions(this.posVisible);
        }
        
		public void mi_Info_Click(object sender, System.EventArgs e)
		{
			ShowInfo();
		}
        
		/// <summary>
		/// The menu item's text is the file path.
		/// </summary>
		public void RecentFile_Click(object sender, System.EventArgs e)
		{
            CustomMenuItem menuItem = (CustomMenuItem)sender;   
			OpenFile(menuItem.Text);
        }

        /// <summary>
        /// Each selected shape is fitted to the text field found at its centre, if there is one.
        /// </summary>
        public void mi_AutoSizeCustomShape_Click(object sender, System.EventArgs e)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::mi_AutoSizeCustomShape_Click()");

            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            {                
                IShape targetShape = FindTargetShape(customShape, shapeTools);
                if(null != targetShape)
                {
                    positioner.AutoSizeShapeInLabel(customShape, targetShape);
                }
            }
            this.ShowCustomProperties();
            this.workbench.Invalidate();
		}

        /// <summary>
        /// Each editable selected shape is aligned to the text field found at its centre; read-only
        /// shapes and shapes over no field stay put. The other five align handlers work the same
        /// way.
        /// </summary>
        public void AlignCustomShapeLeft_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {   
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeLeft(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        public void AlignCustomShapeCenter_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeCenter(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        public void AlignCustomShapeRight_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeRight(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        public void AlignCustomShapeTop_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {   
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeTop(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        public void AlignCustomShapeMiddle_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeMiddle(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        public void AlignCustomShapeBottom_Click(object sender, System.EventArgs e)
        {
            this.SaveForUndo();
            foreach(IShape customShape in mouseHandling.GetSelectedShapes())
            { 
                if(!customShape.IsReadOnly)
                {
                    IShape targetShape = FindTargetShape(customShape, shapeTools);
                    if(null != targetShape)
                    {
                        positioner.AlignShapeBottom(customShape, targetShape, shapeTools);
                    }
                }
            }
            this.workbench.Invalidate();
		}

        /// <summary>
        /// Looks on the current page for a text field at the shape's centre point.
        /// </summary>
        private IShape FindTargetShape(IShape shape, IShapeToolBox shapeTools)
        {            
            Point customShapeCenter = shapeTools.GetCenterPoint(shape);
            return shapeTools.FindTextField(this.docManager.GetDocument().GetCurrentPage(),
                customShapeCenter);
        }

        /// <summary>
        /// A copy of the page's label list is passed rather than the list itself.
        /// </summary>
        public void OnAutoLayoutPage(object sender, System.EventArgs e)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::OnAutoLayoutPage()");

            this.Cursor = Cursors.WaitCursor;
            IDocument doc  = docManager.GetDocument();
            if(doc != null)
            {
                IPage page = doc.GetCurrentPage();
                if(page != null)
                {
                    this.SaveForUndo();
                    positioner.AutoLayout(new ArrayList(page.GetLabels()), page, this.workbench.GetPageFormat().PageBorder);
                    uiTools.FireEvents(); 
                }
            }
            this.Cursor = Cursors.Arrow;
        }

		/// <summary>
		/// All labels of the document are laid out starting from the first page. The page control
		/// is then set up again and returned to the first page, and empty pages are deleted.
		/// </summary>
		public void OnAutoLayoutDocument(object sender, System.EventArgs e)
        {
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::OnAutoLayoutDocument()");

            this.Cursor = Cursors.WaitCursor;
            IDocument doc  = docManager.GetDocument();
            if(doc != null)                
            {
                IPage page = doc.GetFirstPage();
                if(page != null)
                {
                    this.SaveForUndo();
                    positioner.AutoLayout(doc.GetLabels(), page, this.workbench.GetPageFormat().PageBorder);
                    this.InitPageCtrl();
                    this.pageCtrl.FirstPage();
                    doc.DeleteEmptyPages();
                    uiTools.FireEvents();  
                }
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Menu entry points that forward to the shared copy, paste, delete, undo and redo
        /// routines.
        /// </summary>
        public void OnCopy(object sender, System.EventArgs e)
        {
            this.Copy();
        }

        public void OnPaste(object sender, System.EventArgs e)
        {
            this.Paste();
        }

        public void OnDelete(object sender, System.EventArgs e)
        {
            this.Delete();
        }

        public void OnUndo(object sender, System.EventArgs e)
        {
            this.Undo();
        }
        
		public void OnRedo(object sender, System.EventArgs e)
        {
            this.Redo();
        }

        /// <summary>
        /// Page commands are handed to the page control.
        /// </summary>
        public void OnAddPage(object sender, System.EventArgs e)
        {
            this.pageCtrl.AddPage();
        }

        public void OnDeletePage(object sender, System.EventArgs e)
        {
            this.pageCtrl.DeletePage();
        }
        
        public void OnFirstPage(object sender, System.EventArgs e)
        {
            this.pageCtrl.FirstPage();
        }

        public void OnPrevPage(object sender, System.EventArgs e)
        {
            this.pageCtrl.PrevPage();
        }
        
        public void OnNextPage(object sender, System.EventArgs e)
        {
            this.pageCtrl.NextPage();
        }

        public void OnLastPage(object sender, System.EventArgs e)
        {
            this.pageCtrl.LastPage();
        }

        /// <summary>
        /// Fixed steps from 25 to 400 percent, followed by a localised entry that reaches the
        /// workbench as text like the others.
        /// </summary>
        private void InitZoom()
        {
            this.cbZoom.Items.Clear();
			this.cbZoom.Items.Add("25%");
			this.cbZoom.Items.Add("50%");
			this.cbZoom.Items.Add("75%");
			this.cbZoom.Items.Add("100%");
            this.cbZoom.Items.Add("125%");
            this.cbZoom.Items.Add("150%");
            this.cbZoom.Items.Add("200%");
            this.cbZoom.Items.Add("400%");
			this.cbZoom.Items.Add(uiTextRes.GetValue("s_Zoom"));
        }

        /// <summary>
        /// The box text, such as "150%", goes to the workbench unchanged; the workbench parses it.
        /// </summary>
        private void OnZoomChanged(object sender, System.EventArgs e)
        {
            workbench.SetZoomPercentage(this.cbZoom.Text);            
        }

        private void OnChangeZoomCombo()
        {
            this.cbZoom.Text = Convert.ToString(workbench.GetZoomPercentage())+"%";
        }

		/// <summary>
		/// Clearing AcceptButton keeps a default button from taking Enter, so cbZoom_KeyDown
		/// receives it.
		/// </summary>
		private void cbZoom_Enter(object sender, System.EventArgs e)
		{			
			this.AcceptButton = null;
		}

		private void cbZoom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(Keys.Enter == e.KeyCode)
			{
                OnZoomChanged(sender, e);
			}
		}

        /// <summary>
        /// Public switches for the toolbar button groups.
        /// </summary>
        public void EnableUndoButton(bool enable)
        {
            this.tt_btUndo.Enabled = enable;
        }

        public void EnableRedoButton(bool enable)
        {
            this.tt_btRedo.Enabled = enable;
        }

        public void EnableAppendButtons(bool enable)
        {
            this.tt_btAppendHor.Enabled = enable;
            this.tt_btAppendVer.Enabled = enable;
        }

        public void EnableDocumentButtons(bool enable)
        {
            this.tt_btSave.Enabled = enable;
            this.tt_btPrintPrev.Enabled = enable;
            this.tt_btPrint.Enabled = enable;
            this.tt_btInsertText.Enabled = enable;
            this.tt_btAutoLayoutPage.Enabled = enable;
            this.tt_btAutoLayoutDoc.Enabled = enable;            
            this.tt_btZoomIn.Enabled = enable;
            this.tt_btZoomOut.Enabled = enable;
            this.tt_btZoomMove.Enabled = enable;
        }        

        public void EnableShapeButtons(bool enable)
        {
            this.tt_btAlignLeft.Enabled = enable;
            this.tt_btAlignCenter.Enabled = enable;
            this.tt_btAlignRight.Enabled = enable;
            this.tt_btAlignTop.Enabled = enable;
            this.tt_btAlignMiddle.Enabled = enable;
            this.tt_btAlignBottom.Enabled = enable;
        }

        /// <summary>
        /// Starts a copy-or-move drag of the label; workbench_OnDragEnter adds a copy of it to the
        /// page.
        /// </summary>
        public void StartDragDrop(ILabel label)
        {
            if(label != null)
            {
                this.workbench.DoDragDrop(label, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

		/// <summary>
		/// A label dragged from a catalogue tab or a symbol dragged from the symbol bar is added
		/// and selected when the drag enters the page; OnDragOver then moves it under the cursor.
		/// </summary>
		private void workbench_OnDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only the first format offered by the data object is read.
			object data = e.Data.GetData(e.Data.GetFormats()[0]);
			mouseHandling.ClearAll();
			if(data is ILabel)
			{
				ILabel label = AddLabel((ILabel)data, false);
				if(null == label)
				{
					return;
				}
				mouseHandling.SelectLabel(label);
				mouseHandling.SaveBasePt(label.GetBoundingRect().Location);
			}
			else if(data is IShape)
			{
				AddCustomObject((IShape)data);
				mouseHandling.SaveBasePt(((IShape)data).GetBoundingRect().Location);
			}
			else
			{
				return;
			}
			e.Effect = DragDropEffects.Copy;
		}

		private void workbench_OnDragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{			
			// Drag coordinates are screen pixels, so they go through PointToClient and then
			// GetPoint_mm.
			Point clientPos = workbench.PointToClient(new Point(e.X, e.Y));
			Point theMousePos = workbench.GetPoint_mm(clientPos);
			// A drag moves the selection live, the same way a mouse move does.
			MoveSelection(theMousePos);
		}

		private void workbench_OnDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{			
			Point point = new Point(e.X, e.Y);
			point = workbench.PointToClient(point);
			// EndMoveSelection expects Move mode, so the mode is set for the call and put back to
			// Catch afterwards.
			mouseHandling.mode = MouseMode.Move;
			EndMoveSelection(point);
			this.ShowProperties();
			mouseHandling.mode = MouseMode.Catch;
			Point theMousePos = workbench.GetPoint_mm(point);
			mouseHandling.basePoint = theMousePos;
		}

		/// <summary>
		/// Leaving the workbench during a drag removes the item the drag had added. Errors are
		/// ignored so the drag can finish.
		/// </summary>
		private void workbench_OnDragLeave(object sender, System.EventArgs e)
		{
            try
            {
                IPage page = this.docManager.GetDocument().GetCurrentPage();				
                IShape shape = mouseHandling.GetSelectedShapes().Count > 0 ? 
					(IShape)mouseHandling.GetSelectedShapes()[0] : null;                
				ILabel label = mouseHandling.GetSelectedLabels().Count > 0 ? 
					(ILabel)mouseHandling.GetSelectedLabels()[0] : null;
                if(null != shape)
                {   
                    page.RemoveShape(shape);
					this.docManager.GetLayerManager().RemoveObject(shape);
				}						
				if(null != label)
				{				
					page.RemoveLabel(label, true);
				}
                mouseHandling.ClearAll();		        
			    this.workbench.Invalidate();
                EnableLayers();
				ShowProperties();
            }
            catch
            {
            }
		}

		/// <summary>
		/// The control is placed below those already shown and made visible; one already present is
		/// not added again.
		/// </summary>
		private void AddToPropPanel(System.Windows.Forms.Control theControl)
		{
			if(null != this.propPanel && null != theControl && !this.propPanelTop.Controls.Contains(theControl))
			{			
				theControl.Location = GetPropLocation();
				theControl.Visible = true;
				this.propPanelTop.Controls.Add(theControl);            
			}
		}

		private void RemoveFromPropPanel(System.Windows.Forms.Control theControl)
		{
			if(null != theControl && this.propPanelTop.Controls.Contains(theControl))
			{
				this.propPanelTop.Controls.Remove(theControl);			
			}
		}

		/// <summary>
		/// Property controls are stacked from the top: each new one goes below the total height of
		/// those already shown.
		/// </summary>
		private System.Drawing.Point GetPropLocation()
		{
			// With label properties, 24 high, and the font control, 96 high, already shown, the
			// next control goes at y = 120.
			int height = 0;
			foreach(System.Windows.Forms.Control c in this.propPanelTop.Controls)
			{
				height += c.Height;
			}
			return new System.Drawing.Point(0, height);
		}

		/// <summary>
		/// Everything is hidden first, then each panel is shown again only if the selection needs
		/// it, so the stacking order follows the order of the calls below.
		/// </summary>
		private void ShowProperties()
		{			
            this.HideAllProperties();
            this.ShowCuttingEdgeProperties();
			this.ShowCustomProperties();
            // Label properties cover the selected labels and the labels that own selected shapes.
            if(mouseHandling.GetSelectedLabels().Count > 0 || mouseHandling.GetSelectedLabelShapes().Count > 0)
            {
                ArrayList labels = new ArrayList();
                labels.AddRange(mouseHandling.GetSelectedLabels());
                labels.AddRange(mouseHandling.GetSelectedShapeLabels());                
                ShowLabelProperties(labels);           
            }
            else
            {
                this.HideLabelProperties();
            }
            if(mouseHandling.GetSelectedShapes().Count > 0)
			{
				ArrayList textFields = new ArrayList();                
				ArrayList constTexts = new ArrayList();                
				foreach(IShape shape in mouseHandling.GetSelectedShapes())
				{
					if(shapeTools.IsTextField(shape))
					{
						textFields.Add(shape);	
					}
					else if(shapeTools.IsConstText(shape))
					{
						constTexts.Add(shape);	
					}
				}				 
				if(constTexts.Count > 0)
				{
                    this.ShowConstTextProperties(constTexts);					
				}
                else
                {
                    this.HideConstTextProperties();
                }
				if(textFields.Count > 0)
				{
					this.ShowTextProperties(textFields);
					this.ShowFontProperties(textFields);							
				}
				else
				{
					this.HideTextProperties();
					this.HideFontProperties();
				}			
			}
			else
			{
				this.HideTextProperties();
				this.HideFontProperties();
                this.HideConstTextProperties();
			}
            base.Update();
		}

        /// <summary>
        /// Removes every property control from the panel.
        /// </summary>
        private void HideAllProperties()
        {
            this.HideTextProperties();
			this.HideConstTextProperties();
			this.HideCuttingEdgeProperties();
			this.HideCustomProperties();
			this.HideFontProperties();
			this.HideLabelProperties();
        }

		private void HideTextProperties()
		{
			RemoveFromPropPanel(this.textProperties);
		}

		private void HideConstTextProperties()
		{
			RemoveFromPropPanel(this.constTextProperties);
		}

		private void HideCuttingEdgeProperties()
        {
			RemoveFromPropPanel(this.cuttingEdgeProperties);
		}

		private void HideCustomProperties()
        {
			RemoveFromPropPanel(this.customProperties);
		}

		private void HideFontProperties()
		{
			RemoveFromPropPanel(this.fontCtrl);
		}

        private void HideLabelProperties()
        {
            RemoveFromPropPanel(this.labelProperties);
        }

        /// <summary>
        /// The control gets the shapes and the document manager, and then fields without text get a
        /// font that fits their box.
        /// </summary>
        private void ShowTextProperties(System.Collections.ArrayList shapes)
		{	
			if(null != shapes && shapes.Count > 0)
			{
				this.textProperties.SetDocumentManager(this.docManager);
                this.textProperties.SetShapes(shapes);                
                LanguageSwitcher.InitControlsText(this.textProperties);    
				AddToPropPanel(this.textProperties);	
                this.textProperties.Invalidate();
                SetValidFontSize(shapes);
            }
		}

        private void SetValidFontSize(System.Collections.ArrayList shapes)
        {
            if(shapes == null)
            {
                return;
            }
            foreach(IShape shape in shapes)
            {
                SetValidFontSize(shape, false);
            }
        }

        /// <summary>
        /// Fits the font to the field's bounding box. A field that already has text is left alone
        /// unless this is an import. The size is first capped at 10, then reduced one point at a
        /// time, never below 4.
        /// </summary>
        private void SetValidFontSize(IShape shape, bool isImport)
        {
            if(shape == null)
            {
                return;
            }
            IDocumentToolBox docTools = docManager.GetDocumentTools();
                IDocumentAccessor docAccessor = null;
            IFontManager fontMgr = null;
            Font font = null;
                        
            docAccessor = docTools.GetDocumentAccessor(shape);            
            String text = docAccessor.GetText();
            // Text already present is left as the user set it, except during an import.
            if(text != "" && !isImport)
            {
                return;
            }
            // The box is converted to pixels so it can be compared with MeasureString results from
            // this form's graphics.
            Rectangle rect = drawTools.ConvertToPixelRect(shape.GetBoundingRect());
            Graphics g = this.CreateGraphics();
                        
            // The work is done on a copy of the font manager, which is written back once at the
            // end.
            fontMgr = (FontManager)(docAccessor.GetFontManager().GetCopy());
            font = fontMgr.GetFont();
            int fontSize = (int)font.Size;
            // Starting at 10 means a size-14 font first becomes 10 and then shrinks to 9, 8 and so
            // on until the text fits.
            if(fontSize > 10)
            {
                font = new System.Drawing.Font(font.FontFamily, 10);
                fontMgr.SetFont(font);
                fontSize = 10;
            }
            System.Drawing.SizeF textSize = g.MeasureString(text, font);            
            // The loop stops at size 4 even if the text still overflows the box.
            while((textSize.Height > rect.Height || textSize.Width > rect.Width) && fontSize > 4)
            {
                fontSize--;
                System.Drawing.Font sizedFont = new System.Drawing.Font(font.FontFamily, fontSize);
                fontMgr.SetFont(sizedFont);
                textSize = g.MeasureString(text, sizedFont);
            }
            g.Dispose();
            docAccessor.SetFontManager(fontMgr);
        }

		/// <summary>
		/// The control edits the font of the first const text, and all selected const texts are
		/// handed to it.
		/// </summary>
		private void ShowConstTextProperties(System.Collections.ArrayList shapes)
		{	
            Logger.Instance().Log(Logger.Severity.Debug, "UI_Main::ShowConstTextProperties()");

			if(!(null == shapes) & shapes.Count > 0)
			{		
				IDocumentAccessor docAccessor = docManager.GetDocumentAccessor((IShape)shapes[0]);
				this.constTextProperties.SetFontManager(docAccessor.GetFontManager());
                constTextProperties.SetShapes(shapes);
                LanguageSwitcher.InitControlsText(constTextProperties);				
				AddToPropPanel(constTextProperties);			
			}
		}

        /// <summary>
        /// Shown whenever any label of the document has a layer_1 shape, whatever is selected.
        /// </summary>
        private void ShowCuttingEdgeProperties()
        {
            IDocument doc = this.docManager.GetDocument();
            if(doc == null || doc.GetLabels() == null)
            {
                return;
            }
            ArrayList shapes = new System.Collections.ArrayList();
            ILayer layer;
            foreach(ILabel l in doc.GetLabels())
            {
                foreach(IShape shape in l.GetShapes(true, false))
                {
                    layer = docManager.GetDocument().GetLayerManager().GetLayer(shape);
                    if(layer != null && "layer_1" == layer.Id)
                    {
                        shapes.Add(shape);
                    }
                }
            }
            if(shapes.Count > 0)
			{
				LanguageSwitcher.InitControlsText(this.cuttingEdgeProperties);
                AddToPropPanel(this.cuttingEdgeProperties);
            }
        }

		private void ShowCustomProperties()
        {
			ArrayList shapes = new ArrayList();
            foreach(IShape shape in mouseHandling.GetSelectedShapes())
			{
				if(shapeTools.IsTextField(shape) || shapeTools.IsSymbol(shape))
				{
                    if(!shape.IsReadOnly)
                    {
					    if(!shapes.Contains(shape))
					    {
						    shapes.Add(shape);	
					    }
                    }
				}
			}
			// Custom properties are shown only when exactly one editable text field or symbol is
			// selected.
			if(shapes.Count == 1)
			{				
				customProperties.SetProperties((IShape)shapes[0]);
                LanguageSwitcher.InitControlsText(this.customProperties);                
				AddToPropPanel(customProperties);
			}
			else
			{
				HideCustomProperties();
			}
		}

		/// <summary>
		/// The flag is raised only while the first field's font is loaded into the control.
		/// </summary>
		private void ShowFontProperties(System.Collections.ArrayList shapes)
		{	
			if(!(null == shapes) & shapes.Count > 0)
			{				
				IDocumentAccessor docAccessor = docManager.GetDocumentAccessor((IShape)shapes[0]);
                fontCtrl.bInitializing = true;
                fontCtrl.SetFontManager(docAccessor.GetFontManager());
                fontCtrl.bInitializing = false;
                LanguageSwitcher.InitControlsText(fontCtrl);
                AddToPropPanel(fontCtrl);
			}
		}

        /// <summary>
        /// The list can hold a label twice when it is both selected and the owner of a selected
        /// shape.
        /// </summary>
        private void ShowLabelProperties(System.Collections.ArrayList labels)
        {
            if(!(null == labels) & labels.Count > 0)
            {                
                this.labelProperties.SetLabels(labels);
                LanguageSwitcher.InitControlsText(this.labelProperties);
                AddToPropPanel(this.labelProperties);
            }
        }

        /// <summary>
        /// The new width is stored in the settings, and the third status bar panel is given the
        /// same width.
        /// </summary>
        private void propPanel_SizeChanged(object sender, System.EventArgs e)
		{
			Panel panel = (Panel)sender;
            settings.PropWidth = panel.Width;
            this.statusBarPanel3.Width = panel.Width;
        }

        private void workbench_SizeChanged(object sender, System.EventArgs e)
        {            
            InitPageCtrlPos();
        }
        
        private void EnableLayers()
        {
            layerPropertiesCtrl.EnableLayers();
        }

        public Galrano.UI_Label.Controls.MyTabControl GetTabControl()
        {
            return tabControl;
        }
        
		/// <summary>
		/// The new width is stored in the settings, and the first status bar panel is given the
		/// same width.
		/// </summary>
		private void tabControl_SizeChanged(object sender, System.EventArgs e)
		{
            Galrano.UI_Label.Controls.MyTabControl tabControl = (Galrano.UI_Label.Controls.MyTabControl)sender;            
            settings.TabWidth = tabControl.Width;
            this.statusBarPanel1.Width = tabControl.Width;
		}

        private void MoveLabels(int dx, int dy)
        {
            IDocument doc = docManager.GetDocument();
            if(doc != null)
            {
                Rectangle dim;
                // A label spanning 100 to 180 on a page 200 wide moves by 5 to span 105 to 185; a
                // move of 30 would reach 210 and fail the test, so that axis stays put.
                foreach (ILabel label in doc.GetCurrentPage().GetLabels())
                {
                    dim = label.GetBoundingRect();
                    // Each axis is moved separately, and only while the label stays inside the
                    // page; Position follows the shapes.
                    if(dim.Right + dx < this.workbench.GetPageFormat().PageWidth && dim.X + dx > 0)
                    {
                        this.MoveLabelShapes(label, dx, 0);                        
                        label.Position = new Point(label.Position.X + dx, label.Position.Y);
                    }
                    if(dim.Bottom + dy < this.workbench.GetPageFormat().PageHeight && dim.Y + dy > 0)
                    {
                        this.MoveLabelShapes(label, 0, dy);                        
                        label.Position = new Point(label.Position.X, label.Position.Y + dy);
                    }
                }                
            }
        }
        
        /// <summary>
        /// Moves each shape the label returns through its mover; a shape without a mover stays
        /// where it is.
        /// </summary>
        private void MoveLabelShapes(ILabel label, int dx, int dy)
        {
            IMover mover = null;
            foreach(IShape shape in label.GetShapes(false, false))
            {
                mover = shapeTools.GetMover(shape);
                if(mover != null)
                {
                    mover.Move(shape, dx, dy);
                }
            }
        }

        private void MoveShapes(int dx, int dy)
        {
            IMover mover = null;
            IDocument doc = docManager.GetDocument();
            if(doc != null)
            {
                foreach(IShape shape in doc.GetCurrentPage().GetShapes())
                {
                    mover = shapeTools.GetMover(shape);
                    // A label's product name is a page shape too; MoveLabels has moved it already.
                    if(mover != null && shape.GetLabel() == null)
                    {
                        mover.Move(shape, dx, dy);
                    }
                }
            }            
        }
    }
}
