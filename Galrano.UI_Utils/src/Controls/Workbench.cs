/*
 * Displays one page of an IPageFormat as a scrollable, zoomable sheet with rulers along the top
 * and left edges, and hosts the page setup, print and preview dialogs, which share one
 * PrintDocument. The page size becomes a pixel rectangle at zoom 1 (Rect), and OnResize stores the
 * area to the right of and below the rulers as ClRect. GetDrawingOffset, zoom and
 * AutoScrollPosition together map page pixels to client pixels: PrepareGraphics applies the
 * mapping to a Graphics, DrawBackground uses it for the sheet, and GetPoint_mm inverts it.
 * SetZoomPercentage and the mouse wheel recompute the scroll extent, repaint and fire the shared
 * zoom event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

using Galrano.Utils;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.UI_Utils.Controls
{
	public class Workbench : System.Windows.Forms.UserControl
	{
		private const float		mm_per_Inch		= 254.0f;
		/// <summary>
		/// Pixel thickness of each ruler strip; it is also the inset of ClRect and part of the
		/// page's drawing offset and scroll extent.
		/// </summary>
		private const int		scaleSize		= 20;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The field is static, so every Workbench fires its zoom changes into this one object, and
		/// a handler registered through any instance hears all of them.
		/// </summary>
		private static ViewChangedEvent onViewChanged	= ViewChangedEvent.Instance();
		private UnitManager unitMgr						= UnitManager.Instance();
		private DrawingTools drawTools					= DrawingTools.Instance();

		private Brush scaleBrush						= null;
		private Brush textBkgBrush						= null;
		private Brush outerScaleBrush					= null;
		private Brush bgBrush							= null;

		/// <summary>
		/// Scale factor where 1.0 is 100 percent; the wheel keeps it within 0.25 to 4.0, while
		/// SetZoomPercentage(int) takes any positive percentage.
		/// </summary>
		private float zoom								= 1.0f;

		/// <summary>
		/// Replaced by SetPageFormat or an accepted page setup; Rect holds the page in pixels at
		/// zoom 1 and ClRect the client area past the rulers.
		/// </summary>
		private IPageFormat pageFormat					= new PageFormat();
		private MyPageSetup pageSetupDialog;

		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		public System.Drawing.Printing.PrintDocument printDocument;
		private System.Windows.Forms.PrintDialog printDialog;

		/// <summary>
		/// Only stored and exposed here; no method of this class reads it.
		/// </summary>
		private bool bHandMode = false;

		public bool BHandMode
		{
			get { return bHandMode; }
			set { bHandMode = value; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				scaleBrush.Dispose();
				textBkgBrush.Dispose();
				outerScaleBrush.Dispose();
				bgBrush.Dispose();
				printDocument.Dispose();
				printPreviewDialog.Dispose();
				printDialog.Dispose();
				pageSetupDialog.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Designer

		private void InitializeComponent()
		{
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Workbench));
			this.pageSetupDialog = new MyPageSetup();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(res.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Location = new System.Drawing.Point(262, 12);
			this.printPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog.UseAntiAlias = true;
			this.printPreviewDialog.Visible = false;
			// 
			// printDialog
			// 
			this.printDialog.AllowSomePages = true;
			this.printDialog.Document = this.printDocument;
			// 
			// Workbench
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Name = "Workbench";
			this.Size = new System.Drawing.Size(280, 240);
			this.Resize += new System.EventHandler(this.OnResize);

		}
		#endregion

		#region VirtualMethods

		protected override void WndProc(ref Message m) 
		{
			// The rulers stay at fixed client positions while their labels and the sheet follow
			// AutoScrollPosition, so every scroll message repaints the whole control.
			if ((m.Msg == UI_Defines.WM_HScroll) || (m.Msg == UI_Defines.WM_VScroll)) 
			{
				this.Invalidate();
			}
			base.WndProc(ref m);
		}
		#endregion

		#region PublicMethods
		public Workbench()
		{
			InitializeComponent();
			// The brushes must exist before the first paint and before Dispose, which disposes
			// them without a null check.
			InitFormats();
		}

		private void InitFormats()
		{
			scaleBrush		= new System.Drawing.SolidBrush(UI_Defines.BackColor);
			textBkgBrush	= new System.Drawing.SolidBrush(System.Drawing.Color.WhiteSmoke);
			outerScaleBrush	= new System.Drawing.SolidBrush(UI_Defines.BackColor);
			bgBrush			= new System.Drawing.SolidBrush(UI_Defines.PageColor);
		}

		public void RegisterEventHandler(ZoomChange handler)
		{
			onViewChanged.RegisterEventHandler(handler);
		}

		public void SetPageFormat(IPageFormat pageFormat)
		{
			this.pageFormat = pageFormat;
			// InitPageRectangle must run first because SetScrollMinSize reads the new Rect.
			InitPageRectangle();
			SetScrollMinSize();
		}

		public IPageFormat GetPageFormat()
		{
			return pageFormat;
		}
		
		public void SetPageBorder(IPageBorder pageBorder)
		{
			// Changes the current format in place only; nothing is recomputed or repainted here.
			pageFormat.PageBorder = pageBorder;
		}

		public void ShowPageSetup()
		{
			// With no printer installed, the dialog is never opened and only an error box appears.
			if (!PrinterInfo.CheckInstalledPrinters())
			{	
				System.Windows.Forms.MessageBox.Show("No printer installed!", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				InitPageSetupDialog();
				DialogResult result = pageSetupDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					pageFormat = pageSetupDialog.GetPageFormat();
					pageFormat.PageBorder.Left		= pageFormat.PageBorder.Left;	
					pageFormat.PageBorder.Right		= pageFormat.PageBorder.Right;
					pageFormat.PageBorder.Top		= pageFormat.PageBorder.Top;
					pageFormat.PageBorder.Bottom	= pageFormat.PageBorder.Bottom;
					pageFormat.SetLandscape(pageFormat.IsLandscape());

					// On OK the dialog's format has replaced the current one; InitOrientation
					// rebuilds Rect before SetScrollMinSize reads it, and then the control
					// repaints.
					InitOrientation();
					SetScrollMinSize();
					this.Invalidate();
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged with their message only and are not rethrown; if one
				// occurs before the assignment above, the previous format stays.
				Logger.Instance().Log(Logger.Severity.Error, "ShowPageSetup() " + Convert.ToString(ex.Message)); 
			}
		}

		private void InitPageSetupDialog()
		{
			// Seeds the dialog with the document's printer settings and the current format, so it
			// opens on the present state.
			pageSetupDialog.SetPrinterSettings(printDocument.PrinterSettings);
			pageSetupDialog.SetPageFormat(pageFormat);
		}

		public void ShowPrintPreview()
		{
			try
			{
				// Mono's print dialog and preview each leave their own controller on the document,
				// and the one left by the other would take the pages; each starts from the standard one.
				printDocument.PrintController = new StandardPrintController();
				printPreviewDialog.Document = printDocument;
				printPreviewDialog.WindowState = System.Windows.Forms.FormWindowState.Maximized;

				printPreviewDialog.ShowDialog(this);

				// Runs after the modal preview closes and rebuilds the page rectangle from the
				// format's orientation.
				InitOrientation();
			}
			catch (Exception ex)
			{
				Logger.Instance().Log(Logger.Severity.Error, "ShowPrintPreview(): " + Convert.ToString(ex)); 
			}
		}

		public void ShowPrintDialog()
		{
			Logger.Instance().Log(Logger.Severity.Info, "Workbench::ShowPrintDialog()");
			try
			{
				printDocument.PrintController = new StandardPrintController();
				printDialog.PrinterSettings = printDocument.PrinterSettings;
				if (printDialog.ShowDialog(this) == DialogResult.OK)
				{
					printDocument.PrinterSettings = printDialog.PrinterSettings;
					printDocument.Print();
					// After printing, the page range goes back to all pages and the copies to one,
					// so a later print or preview does not reuse the previous choice.
					printDocument.PrinterSettings.PrintRange =  System.Drawing.Printing.PrintRange.AllPages;  
					printDocument.PrinterSettings.Copies =  1;  
				}
			}
			catch (Exception ex)
			{
				Logger.Instance().Log(Logger.Severity.Error, "ShowPrintDialog(): " + Convert.ToString(ex)); 
			}
		}

		/// <summary>
		/// Scrolls by the mouse travel since basePt, scaled by zoom. AutoScrollPosition reads back
		/// negative but is set with positive values, hence Math.Abs. Example: at zoom 2, a mouse
		/// move of 5 pixels right with a scroll X reading of -30 gives a new position of 40. basePt
		/// advances only when a move happens, so at zoom 0.5 single-pixel moves give 0 and keep
		/// adding up until they reach a whole pixel.
		/// </summary>
		public void MoveByHandMode(Point curPt, ref Point basePt)
		{
			int x = (int)((curPt.X - basePt.X) * GetZoom());
			int y = (int)((curPt.Y - basePt.Y) * GetZoom());

			if (x != 0 || y != 0)
			{
				this.Validate();
				Point pt = new Point(Math.Abs(this.AutoScrollPosition.X), Math.Abs(this.AutoScrollPosition.Y));
				pt.Offset(+ x, + y);
				this.AutoScrollPosition = pt;
				basePt = curPt;
				this.Invalidate();
			}
		}

		public void PaintBackground(Graphics g)
		{
			DrawBackground(g);
		}
		
		/// <summary>
		/// Leaves g clipped to ClRect, so page drawing cannot cover the rulers. It also leaves g
		/// transformed so callers draw in page pixels at zoom 1: points are scaled by zoom, then
		/// moved by the drawing offset plus the negative scroll position.
		/// </summary>
		public void PrepareGraphics(Graphics g)
		{
			Point drawingOffset		= GetDrawingOffset();

			Matrix m				= g.Transform;
			g.SetClip(this.ClientRectangle, CombineMode.Exclude);
			g.SetClip(pageFormat.ClRect, CombineMode.Replace);
			m.Translate(drawingOffset.X + AutoScrollPosition.X, drawingOffset.Y + AutoScrollPosition.Y);
			m.Scale(zoom, zoom);
			g.Transform = m;
			m.Dispose();
		}

		/// <summary>
		/// Inverts PrepareGraphics: it removes the drawing offset and scroll, converts the pixel
		/// distance with GetMillimeterX/Y, divides by zoom and rounds by adding 0.5 before
		/// truncating. Example: offset 40, scroll -100, zoom 2 and pt.X 140 give 200 pixels, whose
		/// converted value is then halved.
		/// </summary>
		public Point GetPoint_mm(Point pt)
		{
			Point drawingOffset		= GetDrawingOffset();
			int x					= (int)((drawTools.GetMillimeterX(pt.X - drawingOffset.X - AutoScrollPosition.X)/zoom) + 0.5f);			
			int y					= (int)((drawTools.GetMillimeterY(pt.Y - drawingOffset.Y - AutoScrollPosition.Y)/zoom) + 0.5f);			
			return new Point(x, y);
		}

		public float GetZoom()
		{
			return zoom;
		}

		public int GetZoomPercentage()
		{
			// Rounds to the nearest whole percent, so a zoom of 0.333 reports 33.
			return (int)(zoom * 100 + 0.5f);
		}

		public void SetZoomPercentage(int zoomPercentage)
		{
			// Zero or negative percentages are ignored, with no change and no event.
			if (zoomPercentage > 0)
			{
				zoom = zoomPercentage/100.0f;
				SetScrollMinSize();
				onViewChanged.FireZoomEvent();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Parses zoom combo-box text and returns the applied value as text such as "150%". The
		/// localized fit-to-page entry uses GetFitToPageZoom. Any other text of four or more
		/// characters keeps only its first two and last characters, so "1000" becomes "100". The
		/// rest must parse as a signed whole number in the current culture, otherwise 100 is used,
		/// and results below 25 become 25.
		/// </summary>
		public string SetZoomPercentage(string cbValue)
		{
			double d			= 0;
			int z				= 100;

			int indexOfPercent	= cbValue.IndexOf("%");			

			// A "%" in the first position is kept, so such text fails to parse and yields 100.
			if (indexOfPercent > 0)
			{
				cbValue	= cbValue.Replace("%", "");
			}

			if (UITextRes.Instance().GetValue("s_Zoom") == cbValue)
			{
				// The fit-to-page result skips the 25 minimum; a value of 0 is then ignored by
				// SetZoomPercentage(int).
				z = GetFitToPageZoom();
			}
			else
			{
				if (cbValue.Length >= 4)
				{
					cbValue = cbValue.Remove(2, cbValue.Length - 3);
				}
				System.Globalization.CultureInfo cultureInfo	= System.Threading.Thread.CurrentThread.CurrentCulture;
				
				if(Double.TryParse(cbValue, NumberStyles.AllowLeadingSign | 
					NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, 
					cultureInfo, out d))
				{
					z = Convert.ToInt32(d);
				}
				else
				{
					z = 100;
				}
				
				if (z < 25)
				{
					z = 25;
				}
			}
			SetZoomPercentage(z);
			this.Focus();
			this.Invalidate();
			
			return Convert.ToString(z) + "%";
		}

		/// <summary>
		/// Divides the control's full width and height, converted to page units, by the page size
		/// plus its borders on each axis and takes the smaller ratio, so the whole bordered page
		/// fits. Example: 180 units across for a page of 210 with borders of 10 and 10 gives 0.78,
		/// returned as 78. A very small control can yield 0.
		/// </summary>
		private int GetFitToPageZoom()
		{
			float z					= 0.0f;

			float width				= drawTools.GetMillimeterX(this.Width);
			float height			= drawTools.GetMillimeterY(this.Height);
			
			float zWidth			= width/(pageFormat.PageWidth + pageFormat.PageBorder.Left + pageFormat.PageBorder.Right);
			float zHeight			= height/(pageFormat.PageHeight + pageFormat.PageBorder.Top + pageFormat.PageBorder.Bottom);

			if(zWidth < zHeight)
			{
				z = zWidth;
			}
			else
			{
				z = zHeight;
			}
			return Convert.ToInt32(z * 100.0f);
		}
		
		public void InitOrientation()
		{
			InitPageSize();
			pageFormat.InitOrientation();
			// Must follow pageFormat.InitOrientation because it reads PageWidth and PageHeight as
			// they are afterwards.
			InitPageRectangle();
		}

		public void InitPageSize()
		{
			if (PrinterInfo.CheckInstalledPrinters())
			{
			}
		}

		public void InitPageRectangle()
		{
			int x				= drawTools.GetPixelX(pageFormat.PageWidth);
			int y				= drawTools.GetPixelY(pageFormat.PageHeight);
			// Rect sits at the origin with the page size in pixels at zoom 1; zoom and offset are
			// applied later by transforms.
			pageFormat.Rect		= new Rectangle(0, 0, x, y);
		}

		#endregion

		#region PrivateMethods

		/// <summary>
		/// Returns the page's top-left corner in client pixels before scrolling: 40 on each axis,
		/// plus half the surplus when ClRect, inset by scaleSize on every side, is larger than the
		/// zoomed page. Example: a ClRect width of 800 is inset to 760; with a zoomed page of 500
		/// this gives x = 40 + 130 = 170.
		/// </summary>
		private Point GetDrawingOffset()
		{
			int x			= scaleSize + 20;
			int y			= scaleSize + 20;

			int w			= (int)((pageFormat.Rect.Width) * zoom + 0.5f);
			int h			= (int)((pageFormat.Rect.Height) * zoom + 0.5f);
		
			Rectangle rect	= pageFormat.ClRect;
			rect.Inflate(-scaleSize, -scaleSize);

			if (rect.Width > w)
			{
				x += (rect.Width - w)/2; 
			}

			if (rect.Height > h)
			{
				y += (rect.Height - h)/2;
			}

			return new Point(x, y);
		}

		/// <summary>
		/// Rounds val to the nearest multiple of prec by adding half a step and truncating; prec 0
		/// returns val unchanged. Example: 347 with prec 100 gives 3.97, truncated to 3, so the
		/// result is 300.
		/// </summary>
		private double RoundPrec(double val, double prec)
		{
			if ( prec == 0.0)
			{
				return val;
			}
			val			= (val/prec) + 0.5;
			int ival	= (int)val;
			val			= ival * prec;
			return val;
		}

		private void SetScrollMinSize()
		{
			// The scrollable extent is the zoomed page plus its offset plus one ruler width beyond
			// it, so it depends on zoom and ClRect and must be recomputed after either changes.
			Point drawingOffset			= GetDrawingOffset();
			int w						= (int)(pageFormat.Rect.Width * zoom + 0.5f) + drawingOffset.X + scaleSize + 0;
			int h						= (int)(pageFormat.Rect.Height * zoom + 0.5f) + drawingOffset.Y + scaleSize + 0;							
			this.AutoScrollMinSize		= new Size(w, h);
		}
			
		/// <summary>
		/// Paints in layers: the page color over the whole client area, then the ruler strips, the
		/// label bands, the horizontal ruler, the vertical ruler and finally the sheet. Each ruler
		/// is removed from the clip right after it is drawn, so the later layers cannot paint over
		/// it.
		/// </summary>
		private void DrawBackground(Graphics g)
		{
			g.FillRectangle(this.bgBrush, this.ClientRectangle);

			// draw horizontal scale
			Rectangle hRect			= GetHScaleRect();
			g.FillRectangle(this.scaleBrush, hRect);

			// draw vertical scale
			Rectangle vRect			= GetVScaleRect();
			g.FillRectangle(this.scaleBrush, vRect);

			//draw background of undraw ruler part
			DrawScaleTextBackground(g);

			// draw horizontal scale
			DrawHScale(g);

			// clip horizontal scale
			g.SetClip(hRect, CombineMode.Exclude);

			// draw vertical scale
			DrawVScale(g);

			// clip vertical scale
			g.SetClip(vRect, CombineMode.Exclude);

			// save old graphics matrix for restore later
			GraphicsContainer graphicsContainer = DrawingTools.SaveGraphicsContainer(g);

			Point drawingOffset = GetDrawingOffset();
			// Same page-to-client mapping as PrepareGraphics, set inside a saved container so the
			// original transform comes back afterwards.
			g.TranslateTransform(drawingOffset.X + AutoScrollPosition.X, drawingOffset.Y + AutoScrollPosition.Y);
			g.ScaleTransform(zoom, zoom);
			g.FillRectangle(this.textBkgBrush, this.pageFormat.Rect);

			// restore graphics matrix
			g.EndContainer(graphicsContainer);
		}

		/// <summary>
		/// Printable area inside the page borders, in pixels at zoom 1, relative to the page
		/// origin.
		/// </summary>
		private Rectangle GetMarginRectPixel()
		{
			int x		= drawTools.GetPixelX(pageFormat.PageBorder.Left);
			int y		= drawTools.GetPixelY(pageFormat.PageBorder.Top);
			int w		= drawTools.GetPixelX(pageFormat.PageWidth - pageFormat.PageBorder.Left - pageFormat.PageBorder.Right);
			int h		= drawTools.GetPixelY(pageFormat.PageHeight - pageFormat.PageBorder.Top - pageFormat.PageBorder.Bottom);
			return new Rectangle(x, y, w, h);
		}

		private void DrawMargins(Graphics g)
		{
			Rectangle r	= GetMarginRectPixel();
			Pen p		= new Pen(Color.Gray, 1.0f);
			p.DashStyle	= DashStyle.Dot;
			g.DrawRectangle(p, r);
			p.Dispose();
		}
		
		private void DrawScaleTextBackground(Graphics g)
		{
					
			Point drawingOffset	= GetDrawingOffset();
			// The label band starts where the scrolled page starts, but never left of or above the
			// ruler corner at scaleSize.
			drawingOffset.Offset(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
			if (drawingOffset.X <= scaleSize)
			{
				drawingOffset.X		= scaleSize;
			}
			if (drawingOffset.Y <= scaleSize)
			{
				drawingOffset.Y		= scaleSize;
			}

			//hScale
			g.FillRectangle(this.outerScaleBrush, scaleSize, 3, this.ClientRectangle.Width, 14);
			
			int w		= drawTools.GetPixelX((int)(pageFormat.PageWidth*zoom + 0.5f));	
			g.FillRectangle(this.textBkgBrush, drawingOffset.X, 3, w, 14);

			//vScale
			g.FillRectangle(this.outerScaleBrush, 3, scaleSize, 14, this.ClientRectangle.Height);
			
			int h		= drawTools.GetPixelY((int)(pageFormat.PageHeight*zoom + 0.5f));	
			g.FillRectangle(this.textBkgBrush, 3, drawingOffset.Y, 14, h);
		}

		private void DrawHScale(Graphics g)
		{
			StringFormat sf		= new StringFormat();
			sf.Alignment		= StringAlignment.Center;
			
			// Picks the tick step: 40 client pixels at this zoom are converted to page units and
			// rounded to a multiple of 100, then converted to display units, rounded to a whole
			// number and converted back. Example: if 40 pixels come to 347 units, the first
			// rounding gives 300. A step of 0 becomes 100, and a step wider than the page is cut
			// to the page width.
			int u = (int)RoundPrec(drawTools.GetMillimeterX((int)(40.0f/zoom)), 100.0);		
			int v = (int)RoundPrec(unitMgr.GetUnitValueX(u), 1.0);	
			u	  = unitMgr.GetDataValueX(v);
		
			int w		= drawTools.GetPixelX(pageFormat.PageWidth);

			if (u == 0)
			{
				u = 100;
			}
			else
			{
				if (u > pageFormat.PageWidth)
				{
					u	= pageFormat.PageWidth;
				}
			}			
	
			int px			= (int)(drawTools.GetPixelX(u) * zoom + 0.5f);
			Point d			= GetDrawingOffset();
			int m			= d.X + ((int)((w) * zoom + 0.5f));
						
			int col			= 0;
			// t is a quarter of the step in zoomed pixels. Each step draws short ticks at one and
			// three quarters and a long one at the half, and puts its label in a box 4t wide
			// starting 2t to the left, which centers the label on the position.
			int t			= px/4;
			System.Drawing.Rectangle rect	= new System.Drawing.Rectangle(0, 5, 4*t, 10);

			for(int i = 0; i <= pageFormat.PageWidth; i += u)
			{
				int x		= (int)((drawTools.GetPixelX(i) * zoom + 0.5f));
				x			= x + d.X + this.AutoScrollPosition.X;
				int y		= x + t;
				int z		= y + t;
				int w2		= z + t;

				// Positions scrolled under the ruler corner get neither ticks nor a label.
				if (x >= scaleSize)
				{
					if (y <= m)
					{
						g.DrawLine(Pens.Black, y, 9, y, 11);
					}
					if (z <= m)
					{
						g.DrawLine(Pens.Black, z, 7, z, 13);
					}
					if (w2 <= m)
					{
						g.DrawLine(Pens.Black, w2, 9, w2, 11);
					}
					rect.X	= x - 2*t;
					// Labels show the position in display units times the unit manager's scale
					// factor, rounded.
					int label	= (int)(unitMgr.GetUnitValueX(i)*unitMgr.GetScaleFactorX() + 0.5);
					g.DrawString(Convert.ToString(label), UI_Defines.FontH3, Brushes.Black, rect, sf);
					col++;
				}
			}
			sf.Dispose();
		}

		private void DrawVScale(Graphics g)
		{
			StringFormat sf		= new StringFormat();
			sf.Alignment		= StringAlignment.Center;
			
			// Uses the same step selection as the horizontal ruler, with the Y conversions and the
			// page height.
			int u = (int)RoundPrec(drawTools.GetMillimeterY((int)(40.0f/zoom)), 100.0);
			int v = (int)RoundPrec(unitMgr.GetUnitValueY(u), 1.0);	
			u     = unitMgr.GetDataValueY(v);
		
			int w		= drawTools.GetPixelY(pageFormat.PageHeight);

			if (u == 0)
			{
				u = 100;
			}
			else
			{
				if (u > pageFormat.PageHeight)
				{
					u	= pageFormat.PageHeight;
				}
			}			
	
			int px			= (int)(drawTools.GetPixelY(u) * zoom + 0.5f);
			Point d			= GetDrawingOffset();
			int col			= 0;
			int m			= d.Y + ((int)((w) * zoom + 0.5f));
			int t			= px/4;
			System.Drawing.Rectangle rect	= new System.Drawing.Rectangle(0, 5, 4*t, 10);
			// Each rotation below is undone per label, and the container restores the original
			// transform when the loop ends.
			System.Drawing.Drawing2D.GraphicsContainer graphicsContainer = DrawingTools.SaveGraphicsContainer(g);
			for(int i = 0; i <= pageFormat.PageHeight; i += u)
			{
				int x		= (int)((drawTools.GetPixelY(i) * zoom + 0.5f));
				x			= x + d.Y + this.AutoScrollPosition.Y;
				int y		= x + t;
				int z		= y + t;
				int w2		= z + t;

				if (x >= scaleSize)
				{
					if (y < m)
					{
						g.DrawLine(Pens.Black, 9, y, 11, y);
					}
					if (z < m)
					{
						g.DrawLine(Pens.Black, 7, z, 13, z);
					}
					if (w2 < m)
					{
						g.DrawLine(Pens.Black, 9, w2, 11, w2);
					}
					rect.X	= 0 - x + -2*t;			//Belegt den RectX mit kleinem Wert, durch -270 Drehung im transform aber weit entfernt gezeichnet;
					int label	= (int)(unitMgr.GetUnitValueY(i)*unitMgr.GetScaleFactorY() + 0.5);

					// With the 270-degree turn, a box at X = -x - 2t and Y = 5 lands on client
					// rows x - 2t to x + 2t and columns 5 to 15, so the rotated label is centered
					// on its tick.
					g.RotateTransform(270.0f);
					g.DrawString(Convert.ToString(label), UI_Defines.FontH3, Brushes.Black, rect, sf);
					g.RotateTransform(-270.0f);

					col++;
				}
			}
			g.EndContainer(graphicsContainer);
			sf.Dispose();
		}

		private System.Drawing.Rectangle GetHScaleRect()
		{
			return new System.Drawing.Rectangle(0, 0, this.ClientRectangle.Width, scaleSize);
		}

		private System.Drawing.Rectangle GetVScaleRect()
		{
			return new System.Drawing.Rectangle(0, 0, scaleSize, this.ClientRectangle.Height);
		}
		#endregion

		#region overridden user event routines

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Each wheel event changes zoom by 25 percent whatever its delta size, clamped to 25 to
		/// 400 percent, and only while AutoScroll is on. Example: zooming out from 110 percent
		/// gives 85. base.OnMouseWheel is not called, so the wheel does not scroll.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if ((e.Delta != 0) && (this.AutoScroll))
			{
				bool zoomOut = (e.Delta < 0);
				int zoomValue = (int)(this.zoom * 100.0f + 0.5f);
				if (zoomOut)
				{
					zoomValue -= 25;
				}
				else
				{
					zoomValue += 25;
				}
				zoom = zoomValue / 100.0f;
				if (zoom < 0.25)
				{
					zoom = 0.25f;
				}
				if (zoom > 4.0f)
				{
					zoom = 4.0f;
				}
				SetScrollMinSize();
				this.Invalidate();
				onViewChanged.FireZoomEvent();
			}
		}

		protected override bool IsInputKey(System.Windows.Forms.Keys keyData) 
		{
			// Returning true makes every key, arrows and Tab included, reach the key events
			// instead of focus navigation.
			return (true);
		}

		private void OnResize(object sender, EventArgs e)
		{
			if (pageFormat != null)
			{
				// ClRect starts after both rulers and extends to the right and bottom client
				// edges.
				pageFormat.ClRect = new Rectangle(scaleSize, scaleSize, this.ClientRectangle.Width - scaleSize, this.ClientRectangle.Height - scaleSize);

				SetScrollMinSize();
                this.Invalidate();
			}
		}
		#endregion
	}
}
