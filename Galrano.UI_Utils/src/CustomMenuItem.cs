using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Customized MenuItem to support coloring of the MenuItem.
	/// </summary>
	public class CustomMenuItem : System.Windows.Forms.MenuItem
	{
		
		#region Constructor

		public CustomMenuItem ( string name, 
			string text, 
			Menu.MenuItemCollection menuItems, 
			EventHandler handler , 
			bool ignore, 
			Image img ) 
		{ 
			// The image list has to be loaded before any drawing can read images.Images[0].
			InitializeComponent();
			InitFormats();

			this.Ignore = ignore;
			this.Img = img;

			this.Text = text;
			this.ClickHandler = handler;

			// OwnerDraw makes Windows Forms call OnMeasureItem and OnDrawItem instead of using the
			// default rendering.
			this.OwnerDraw = true;
			// Mono calls OnMeasureItem only for items with a MeasureItem handler.
			this.MeasureItem += delegate { };
			if (null != menuItems)
			{ 
				// Sub-items are copied recursively through Clone rather than shared, so every item
				// in the collection must be a CustomMenuItem.
				foreach (CustomMenuItem elem in menuItems)
				{ 
					this.MenuItems.Add(elem.Clone());
				} 
			} 
			// A null name falls back to the text, so lookups by name then use the display text.
			if ( null == name ) 
			{ 
				this.Name = text ; 
			}
			else
			{ 
				this.Name = name ;
			}
			if ( null != handler )
			{ 
				// The handler is also kept in ClickHandler so that Clone can attach it to the
				// copy.
				Click += handler;
			} 
		} 
		#endregion

		#region Clone
		public CustomMenuItem Clone()
		{ 
			return ( new CustomMenuItem(this.Name, this.Text, this.MenuItems, 
				this.ClickHandler, this.Ignore, this.Img) );
		} 
		
		#endregion

		#region Attribute
		private System.Drawing.StringFormat format = null;
		private System.Drawing.Pen whitePen = new Pen(Color.White,1f);
		private System.Drawing.Pen textPen = new Pen(UI_Defines.TextColor,1f);

		private System.Drawing.Brush backBrush = new SolidBrush(UI_Defines.BackColor);
		private System.Drawing.Brush textBrush = new SolidBrush(UI_Defines.TextColor);
		private System.Drawing.Brush textBrushReadOnly =  new SolidBrush(UI_Defines.TextColorReadOnly);

		private int imageWidth = 15;
		#endregion

		#region Properties

		/// <summary>
		/// Need to be an own property, because OwnerDraw (MenuItem) will reset the Name property.
		/// </summary>
		public new string Name 
		{ 
			get { return name; } 
				
			set { name = value; }
		} private string name;

		public bool Ignore 
		{ 
			get { return ignore; } 
				
			set { ignore = value; }
		} private bool ignore;

		public System.Drawing.Image Img 
		{ 
			get { return img; } 
				
			set { img = value; }
		} private System.Drawing.Image img;

		public EventHandler ClickHandler{ 
			
			get { return clickHandler; } 
				
			set { clickHandler = value; }
		} private EventHandler clickHandler;

		#endregion

		#region ImageList
		/// <summary>
		/// ImageList contains the Siemens logo.
		/// </summary>
		private System.Windows.Forms.ImageList images ; 
				#endregion
		
		#region InitFormats

		private void InitFormats()
		{ 
			this.format = new System.Drawing.StringFormat();
			format.Alignment = System.Drawing.StringAlignment.Near;
			format.LineAlignment = System.Drawing.StringAlignment.Center;
		} 
		#endregion

		#region ONDRAW METHODS
		#region OnDrawItem
		/// <summary>
		/// Window event that gets called when an item gets drawn.
		/// </summary>
		/// <param name="e">Draw parameters.</param>
		protected override void OnDrawItem( DrawItemEventArgs e )
		{ 
			// "-" draws a separator, an empty text draws the background strip with the logo, and
			// any other text draws a normal entry.
			if ( "-" == this.Text )
			{ 
				this.DrawSeperator(e);
			}
			else if ( Text != "" ) 
			{ 
				// Enable MenuItem
				if ( this.Enabled ) 
				{ 
					this.DrawFilledRectangle(e, backBrush, 0,0);
					this.DrawFilledRectangle(e, backBrush, 0,1);
					
					this.DrawString(e, this.Text, textBrush, 0, 0);
					this.DrawImage(e, 0,0);

					// The state is compared for exact equality. Any additional state flag falls
					// through, and only the plain drawing above is shown.
					if ( e.State == (DrawItemState.NoAccelerator | DrawItemState.HotLight) )
					{ 
						this.DrawFilledRectangle(e, backBrush, 0,0);
						// Text and image move down by one pixel and a white frame is drawn, so the
						// entry appears pressed.
						this.DrawString(e, this.Text, textBrush, 0, 1);
						this.DrawRectangle(e, -1, 0);

						this.DrawImage(e, 0, 1);
					} 
					else if ( e.State == (DrawItemState.NoAccelerator | DrawItemState.Selected) )
					{ 
						this.DrawFilledRectangle(e, backBrush, 0,0);
						this.DrawString(e, this.Text, textBrush, 0, 1);
						this.DrawRectangle(e, -1, 0);
						
						this.DrawImage(e, 0, 1);
					} 

					if ( this.Checked ) { this.DrawCheckMark(e); }

					e.DrawFocusRectangle();
				} 
				// No click entry, only read
				else 
				{ 
					this.DrawFilledRectangle(e, backBrush, 0,0);
					this.DrawFilledRectangle(e, backBrush, 0,1);

					this.DrawString(e, this.Text, textBrushReadOnly, 0, 0);
					this.DrawImage(e, 0,0);
				} 
			} 
			else if (this.Text == "")
			{ 
				this.DrawSpecial(e);			
			} 
		} 
		#endregion

		#region OnMeasureItem
		/// <summary>
		/// Window event that gets called when the item gets measured.
		/// </summary>
		/// <param name="e">Measure parameters.</param>
		protected override void OnMeasureItem ( MeasureItemEventArgs e )
		{ 
			SizeF size = e.Graphics.MeasureString(this.Text, UI_Defines.FontH2);
			// Width is the text plus the 15-pixel image column; for example, 60 pixels of text
			// gives 75. Height is always 20.
			e.ItemWidth = Convert.ToInt32(size.Width) + this.imageWidth ;
			e.ItemHeight = 20;
		} 
		#endregion
		
		#region DrawSpecial
		/// <summary>
		/// Draws the Siemens logo on the right side of the mainmenu.
		/// </summary>
		/// <param name="e">Draw parameters.</param>
		private void DrawSpecial( DrawItemEventArgs e )
		{ 
			// if empty then paint background and draw a logo
			if ( "-" != this.Text )
			{ 
				int x = e.Bounds.X;
				int y = e.Bounds.Y;
				// The fill runs from the item's left edge to 4 pixels short of the form's width.
				int width = this.GetMainMenu().GetForm().Bounds.Width - x - 4;
				int height = e.Bounds.Height + 1;
                					
				Rectangle rc = new Rectangle( x, y, width, height );
				e.Graphics.FillRectangle( this.backBrush, rc);
			} 
			this.DrawSiemensLogo(e);
		} 
		#endregion

		#region DrawSiemensLogo
		/// <summary>
		/// Draws the Siemens logo on the right side of each menu.
		/// </summary>
		/// <param name="e">Draw parameters.</param>
		private void DrawSiemensLogo( DrawItemEventArgs e )
		{ 
			Rectangle rc = new Rectangle(0,0,0,0);
			// Index 0 of the resource image list is always used. An empty list throws here.
			Image img = this.images.Images[0];
    		
			if ( null != img )
			{
				// The logo is right-aligned 3 pixels in from the form's width, regardless of where
				// the item itself sits.
				int x = this.GetMainMenu().GetForm().Width- img.Width-3;
				rc = new Rectangle(x, e.Bounds.Y, img.Width, e.Bounds.Height);
				e.Graphics.DrawImage(img, rc);
			} 
		} 
		#endregion
		
		#region DrawSeperator
		/// <summary>
		/// Draws a seperator from left to right inside one menu.
		/// </summary>
		/// <param name="e">Draw parameters.</param>
		private void DrawSeperator( DrawItemEventArgs e )
		{ 
			e.Graphics.FillRectangle ( this.backBrush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height );
			// The line sits one pixel above the middle; for example, Y=40 with height 20 gives 49.
			int height = e.Bounds.Y + e.Bounds.Height/2 -1;
			e.Graphics.DrawLine( this.textPen, 
				e.Bounds.X, height, 
				e.Bounds.Right, height );			
		} 
		#endregion
		
		#region DrawCheckMark
		/// <summary>
		/// If the menu item is checked then this method will draw the check symbol.
		/// </summary>
		/// <param name="e">Draw parameters.</param>
		private void DrawCheckMark( DrawItemEventArgs e )
		{ 
			Rectangle rc = new Rectangle(e.Bounds.X,e.Bounds.Y,imageWidth,e.Bounds.Height);
			// The check glyph is drawn in the same 15-pixel left column that DrawImage uses.
			ControlPaint.DrawMenuGlyph(e.Graphics, rc, MenuGlyph.Checkmark);
		} 
		#endregion

		#region DrawImage
		private void DrawImage( DrawItemEventArgs e, int offsetX, int offsetY )
		{ 
			if (null != this.img)
			{ 
				Rectangle rc = e.Bounds;
				// The image is inset 2 pixels at the top and bottom, so a 20-pixel row gives a
				// 16-pixel image.
				rc.Y+=2;
				rc.Width = imageWidth;
				rc.Height -=4;
				rc.X += offsetX;
				rc.Y += offsetY;
				e.Graphics.DrawImage(this.img, rc );
			} 
		} 
		#endregion
		
		#region DrawRectangle / DrawFilledRectangle
		private void DrawRectangle( DrawItemEventArgs e, int offsetWidth, int offsetHeight )
		{ 
			Rectangle rc = e.Bounds;
			rc.Width += offsetWidth;
			rc.Height += offsetHeight;
			e.Graphics.DrawRectangle(whitePen, rc);
		} 

		private void DrawFilledRectangle( DrawItemEventArgs e, Brush brush, int offsetX, int offsetY )
		{ 
			Rectangle rc = e.Bounds;
			rc.X += offsetX;
			rc.Y += offsetY;
			e.Graphics.FillRectangle( brush, rc);
		} 
		#endregion

		#region DrawString
		private void DrawString( DrawItemEventArgs e, string text, Brush brush, int offsetX, int offsetY )
		{ 
			Rectangle rc = e.Bounds;
			// The text starts 15 pixels in, past the image column.
			rc.X += offsetX + imageWidth;
			rc.Y += offsetY;
			e.Graphics.DrawString(text, UI_Defines.FontH2 , brush, rc, format );
		} 
		#endregion

		#endregion
		
		#region Siemens Logo

		/// <summary>
		/// This method loads the Siemens picture into the resources.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomMenuItem));
			this.images = new System.Windows.Forms.ImageList(this.components);
			this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.images.ImageSize = new System.Drawing.Size(105, 22);
			this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
			this.images.TransparentColor = System.Drawing.Color.Transparent;

		}

		private System.ComponentModel.IContainer components;

		#endregion

	}
}
