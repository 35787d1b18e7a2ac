using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.GraphicTools
{
	/// <summary>
	/// Converts between model units (0.1 mm) and device pixels and draws frames, handles and the
	/// printer adjustment sheet. Singleton; Init sets the resolution of the device drawn on.
	/// </summary>
	public sealed class DrawingTools
	{
		private const float mm_per_Inch = 254.0f;

		private static DrawingTools theInstance = null;

		private float dpiX = 96.0f;
		private float dpiY = 96.0f;

		/// <summary>
		/// Set while a page is printed; text field positions are not drawn then.
		/// </summary>
		public bool bPrinting = false;

		private DrawingTools()
			{}

		public static DrawingTools Instance()
		{
			if (theInstance == null)
			{
				theInstance = new DrawingTools();
			}
			return theInstance;
		}

		/// <summary>
		/// Width in pixels of selection frames and resizer handles.
		/// </summary>
		public int FrameSize
		{
			get { return 6; }
		}

		public void Init(float dpiX, float dpiY)
		{
			this.dpiX = dpiX;
			this.dpiY = dpiY;
		}

		public int GetPixelX(double units)
		{
			return (int)Math.Floor(units * dpiX / mm_per_Inch + 0.5);
		}

		public int GetPixelY(double units)
		{
			return (int)Math.Floor(units * dpiY / mm_per_Inch + 0.5);
		}

		public float GetMillimeterX(int pixels)
		{
			return pixels * mm_per_Inch / dpiX;
		}

		public float GetMillimeterY(int pixels)
		{
			return pixels * mm_per_Inch / dpiY;
		}

		/// <summary>
		/// Length in model units of a number of pixels at the given resolution.
		/// </summary>
		public int GetMillimeter(double dpi, int pixels)
		{
			return (int)(pixels * mm_per_Inch / dpi + 0.5);
		}

		/// <summary>
		/// Converts the edges, so that neighbouring rectangles stay flush.
		/// </summary>
		public Rectangle ConvertToPixelRect(Rectangle rect)
		{
			int x = GetPixelX(rect.Left);
			int y = GetPixelY(rect.Top);
			return new Rectangle(x, y, GetPixelX(rect.Right) - x, GetPixelY(rect.Bottom) - y);
		}

		/// <summary>
		/// The rectangle spanned by two corner points in any order.
		/// </summary>
		public Rectangle GetDrawingRect(Point pt1, Point pt2)
		{
			return Rectangle.FromLTRB(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y),
				Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y));
		}

		/// <summary>
		/// Bounds of the rectangle turned by angle degrees (counter-clockwise, as drawn) around
		/// its centre.
		/// </summary>
		public Rectangle GetRotatetBound(Rectangle rect, float angle)
		{
			if (angle % 360.0f == 0.0f)
			{
				return rect;
			}
			PointF[] corners = { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
			Matrix mtx = new Matrix();
			mtx.RotateAt(-angle, GetSrcPoint(rect));
			mtx.TransformPoints(corners);
			float left = corners[0].X, top = corners[0].Y, right = left, bottom = top;
			foreach (PointF pt in corners)
			{
				left = Math.Min(left, pt.X);
				top = Math.Min(top, pt.Y);
				right = Math.Max(right, pt.X);
				bottom = Math.Max(bottom, pt.Y);
			}
			return Rectangle.FromLTRB((int)Math.Round(left), (int)Math.Round(top), (int)Math.Round(right), (int)Math.Round(bottom));
		}

		/// <summary>
		/// True when p lies inside rect or on its edge.
		/// </summary>
		public bool CatchRectangle(Rectangle rect, Point p)
		{
			return p.X >= rect.Left && p.X <= rect.Right && p.Y >= rect.Top && p.Y <= rect.Bottom;
		}

		/// <summary>
		/// The rotation that ShapeDrawer.RotateShape applies to the shape, for paths in pixels.
		/// </summary>
		public Matrix GetTransformMatrix(IShape shape)
		{
			Matrix mtx = new Matrix();
			mtx.Scale(mm_per_Inch / dpiX, mm_per_Inch / dpiY);
			mtx.Multiply(ShapeToolBox.Instance().GetRotateMatrix(shape), MatrixOrder.Append);
			mtx.Scale(dpiX / mm_per_Inch, dpiY / mm_per_Inch, MatrixOrder.Append);
			return mtx;
		}

		/// <summary>
		/// Paints a hatched frame of the given width inside rect.
		/// </summary>
		public void DrawFrame(Graphics g, Rectangle rect, Color color, int width, HatchStyle hatchStyle)
		{
			Region frame = new Region(rect);
			Rectangle inner = rect;
			inner.Inflate(-width, -width);
			frame.Exclude(inner);
			using (HatchBrush brush = new HatchBrush(hatchStyle, color, Color.Transparent))
			{
				g.FillRegion(brush, frame);
			}
			frame.Dispose();
		}

		/// <summary>
		/// Title and text of the printer adjustment sheet in rect (model units).
		/// </summary>
		public void DrawPrintAdjustmentDescription(Graphics g, Rectangle rect, string title, string description)
		{
			Rectangle pixRect = ConvertToPixelRect(rect);
			using (Font titleFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold))
			using (Font textFont = new Font(FontFamily.GenericSansSerif, 11))
			{
				int titleHeight = (int)g.MeasureString(title, titleFont, pixRect.Width).Height;
				g.DrawString(title, titleFont, Brushes.Black, pixRect);
				pixRect.Y += 2 * titleHeight;
				pixRect.Height -= 2 * titleHeight;
				g.DrawString(description, textFont, Brushes.Black, pixRect);
			}
		}

		/// <summary>
		/// A cross in the middle of bounds (model units), each arm length units long, with a tick
		/// every millimetre and a longer one every 5 and 10 mm to read the divergence from.
		/// </summary>
		public void DrawScaledCross(Graphics g, Rectangle bounds, int length)
		{
			Point center = GetSrcPoint(bounds);
			using (Pen pen = new Pen(Color.Black, 1))
			{
				g.DrawLine(pen, GetPixelX(center.X - length), GetPixelY(center.Y), GetPixelX(center.X + length), GetPixelY(center.Y));
				g.DrawLine(pen, GetPixelX(center.X), GetPixelY(center.Y - length), GetPixelX(center.X), GetPixelY(center.Y + length));
				for (int d = -length; d <= length; d += 10)
				{
					int tick = (d % 100 == 0) ? 30 : (d % 50 == 0) ? 20 : 10;
					g.DrawLine(pen, GetPixelX(center.X + d), GetPixelY(center.Y - tick), GetPixelX(center.X + d), GetPixelY(center.Y + tick));
					g.DrawLine(pen, GetPixelX(center.X - tick), GetPixelY(center.Y + d), GetPixelX(center.X + tick), GetPixelY(center.Y + d));
				}
			}
		}

		/// <summary>
		/// Saves the state; restore it with g.EndContainer. The container keeps the page unit and
		/// scale, which Mono's BeginContainer sets back to Display (1/100 inch on a printer), and
		/// the clip is set again inside it, since Mono's BeginContainer moves it by the transform.
		/// </summary>
		public static GraphicsContainer SaveGraphicsContainer(Graphics g)
		{
			GraphicsUnit unit = g.PageUnit;
			float scale = g.PageScale;
			Region clip = g.Clip;
			GraphicsContainer container = g.BeginContainer();
			g.PageUnit = unit;
			g.PageScale = scale;
			g.ResetClip();
			g.SetClip(clip, CombineMode.Replace);
			clip.Dispose();
			return container;
		}

		/// <summary>
		/// The centre of rect: rotation pivot of shapes and centre point of ellipses.
		/// </summary>
		public static Point GetSrcPoint(Rectangle rect)
		{
			return ShapeToolBox.GetCenterPt(rect);
		}

		/// <summary>
		/// Eight handles of width x width inside rect, in reading order: the corners and edge
		/// middles from top left to bottom right. ShapeToolBox.GetSizerType maps them to
		/// TopLeft, Top, TopRight, Right, Left, BottomLeft, Bottom, BottomRight, and its
		/// GetResizeRectangle moves the left edge for Right and the right edge for Left.
		/// </summary>
		public static Rectangle[] GetResizerHandles(Rectangle rect, int width)
		{
			int left = rect.Left;
			int midX = rect.Left + (rect.Width - width) / 2;
			int right = rect.Right - width;
			int top = rect.Top;
			int midY = rect.Top + (rect.Height - width) / 2;
			int bottom = rect.Bottom - width;
			return new Rectangle[] {
				new Rectangle(left, top, width, width), new Rectangle(midX, top, width, width),
				new Rectangle(right, top, width, width), new Rectangle(left, midY, width, width),
				new Rectangle(right, midY, width, width), new Rectangle(left, bottom, width, width),
				new Rectangle(midX, bottom, width, width), new Rectangle(right, bottom, width, width) };
		}
	}
}
