/*
 * A user control that shows an image in a child PictureBox set to StretchImage and sizes that box
 * to keep the image's aspect ratio. Setting Image, loading and every resize run SetLayout, which
 * calls Stretch to choose the box size and then CenterImage to place it. An image that fits is
 * shown at its own size, and a larger one is shrunk to the control's bounds; images are never
 * enlarged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils.Controls
{
	public class RatioPictureBox : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.PictureBox pictureBox;

		private System.ComponentModel.IContainer components = null;

		public RatioPictureBox()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Allocate picture box a bitmap immediately 
			Image = new Bitmap(96,88);		
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public Image Image
		{
			get 
			{
				return pictureBox.Image;
			}
			set
			{
				pictureBox.Image = value;
				SetLayout();
			}
		}

		/// <summary>
		/// Covers four cases. If the image fits, it keeps its size. If only the height is too
		/// large, the height is fitted; if only the width is too large, the width is fitted. If
		/// both are too large, the side that limits the scale is fitted. For example, a 200 × 100
		/// control with a 400 × 300 image (ratio 1.33, below the control's 2.0) gets height 100 and
		/// width 133.
		/// </summary>
		void Stretch()
		{
			float containerRatio    = (float) Width / (float) Height;
			float imageRatio =  (float) pictureBox.Image.Width / (float) pictureBox.Image.Height;

			if (Width >= pictureBox.Image.Width && Height >= pictureBox.Image.Height)
			{
				pictureBox.Width  = pictureBox.Image.Width;
				pictureBox.Height = pictureBox.Image.Height;
			}
			else if (Width >= pictureBox.Image.Width && Height < pictureBox.Image.Height)
			{
				pictureBox.Height = Height;
				pictureBox.Width = (int)((Height * imageRatio) + 0.5);
			}
			else if (Width < pictureBox.Image.Width && Height >= pictureBox.Image.Height)
			{
				// With a 200 × 100 control and a 400 × 100 image, only the width is too large, so
				// the box becomes 200 wide and 200 / 4 = 50 high.
				pictureBox.Width = Width;
				pictureBox.Height = (int)((Width / imageRatio) + 0.5);
			}
			else if (Width < pictureBox.Image.Width && Height < pictureBox.Image.Height)
			{
				if (Width >= Height)
				{
					if (pictureBox.Image.Width >= pictureBox.Image.Height &&
						imageRatio >= containerRatio)
					{
						pictureBox.Width  = Width;
						pictureBox.Height = (int)((Width / imageRatio) + 0.5);
					}
					else
					{
						pictureBox.Height  = Height;
						pictureBox.Width = (int)((Height * imageRatio) + 0.5);
					}
				}
				else // Width < Height
				{
					if (pictureBox.Image.Width < pictureBox.Image.Height &&
						imageRatio < containerRatio)
					{
						pictureBox.Height  = Height;
						pictureBox.Width = (int)((Height * imageRatio) + 0.5);
					}
					else
					{
						pictureBox.Width  = Width;
						pictureBox.Height = (int)((Width / imageRatio) + 0.5);
					}
				}
			}
			CenterImage();
		}

		// 1. Draw original size
		// 2. If picture is bigger as window or window is empty,
		//    downsize picture to window border
		private void SetLayout()
		{
			// The null check is what makes Stretch safe. Stretch divides by the image size, and
			// the constructor supplies a blank bitmap so an image is present from the start.
			if (pictureBox.Image != null)
			{
				Stretch();
			}
		}
		
		private void CenterImage()
		{
			// Places the box at half the spare space on each axis, rounded. If the box is larger
			// than the control, the negative offset is clamped so the box sits at the top-left
			// corner.
			int top = (int) (((Height - pictureBox.Height) / 2.0) + 0.5);
			int left = (int) (((Width - pictureBox.Width) / 2.0) + 0.5);

			if (top < 0) {top = 0;}
			if (left < 0) {left =0;}

			pictureBox.Top = top;
			pictureBox.Left = left;
		}

		#region [Elements]
		private void Viewer_Load(object sender, System.EventArgs e)
		{
			// Resets the box to the designer size and centers it before the fit is computed.
			pictureBox.Width = 96;
			pictureBox.Height = 88;
			CenterImage();
			SetLayout();
		}
		private void Viewer_Resize(object sender, System.EventArgs e)
		{
			SetLayout();
		}
		#endregion [Elements]

		#region Component Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(96, 88);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// Viewer
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.pictureBox);
			this.Name = "RatioPictureBox";
			this.Size = new System.Drawing.Size(96, 88);
			this.Resize += new System.EventHandler(this.Viewer_Resize);
			this.Load += new System.EventHandler(this.Viewer_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
