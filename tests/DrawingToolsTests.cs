/*
 * Checks the singleton DrawingTools conversions between model units and screen pixels, its
 * rectangle helpers and its hit-testing. It also covers how ShapeToolBox finds and applies resize
 * handles, and how text fields draw and clone. The constructor sets a 96 dpi scale and registers a
 * RectSizer for Rect before each test. Resizing a Rect needs that sizer, and the expected pixel
 * values assume that scale.
 */
using System.Drawing;
using Galrano.GraphicTools;
using Galrano.Interfaces;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	public class DrawingToolsTests
	{
		private readonly DrawingTools drawTools = DrawingTools.Instance();

		public DrawingToolsTests()
		{
			drawTools.Init(96, 96);
			// Without this registration, GetSizer would have no sizer for Rect to give the resize
			// test.
			ShapeToolBox.Instance().AddSizer(typeof(Rect), new RectSizer());
		}

		[Fact]
		public void ConvertsModelUnitsAndPixels()
		{
			// A4 width (210 mm) at 96 dpi, and back
			Assert.Equal(794, drawTools.GetPixelX(2100));
			Assert.Equal(1123, drawTools.GetPixelY(2970));
			// Going back, 794 × 254 / 96 = 2100.79, so the rounding of the first conversion is not
			// undone.
			Assert.Equal(2100.79f, drawTools.GetMillimeterX(794), 2);
			// 300 pixels at 300 dpi are one inch, that is 254 tenths of a millimetre.
			Assert.Equal(254, drawTools.GetMillimeter(300, 300));
			// At 96 dpi, 100 units give 37.8, rounded to 38, and 50 units give 18.9, rounded to
			// 19, for both position and size.
			Assert.Equal(new Rectangle(38, 19, 38, 19), drawTools.ConvertToPixelRect(new Rectangle(100, 50, 100, 50)));
			// With 254 and 127 dpi, one unit is one pixel across and half a pixel down, so (10,
			// 10, 20, 20) becomes (10, 5, 20, 10); the scale is then put back to what the
			// constructor sets.
			drawTools.Init(254, 127);
			Assert.Equal(new Rectangle(10, 5, 20, 10), drawTools.ConvertToPixelRect(new Rectangle(10, 10, 20, 20)));
			drawTools.Init(96, 96);
		}

		[Fact]
		public void RectanglesFromPointsRotationAndCatching()
		{
			// The rectangle spans the two points in whichever order they are given.
			Assert.Equal(new Rectangle(10, 20, 30, 40), drawTools.GetDrawingRect(new Point(40, 60), new Point(10, 20)));
			Rectangle rect = new Rectangle(0, 0, 200, 100);
			Assert.Equal(rect, drawTools.GetRotatetBound(rect, 0));
			// Turning the 200 by 100 rectangle by 90 degrees about its centre (100, 50) gives a
			// 100 by 200 box at (50, -50).
			Assert.Equal(new Rectangle(50, -50, 100, 200), drawTools.GetRotatetBound(rect, 90));
			// The far corner still counts as a hit, and one unit past the right edge does not.
			Assert.True(drawTools.CatchRectangle(rect, new Point(200, 100)));
			Assert.False(drawTools.CatchRectangle(rect, new Point(201, 50)));
			Assert.Equal(new Point(100, 50), DrawingTools.GetSrcPoint(rect));
		}

		[Theory]
		// handle index, expected sizer, drag, expected bounds after the drag
		[InlineData(0, SizerType.TopLeft, -10, -10, 90, 190, 210, 110)]
		[InlineData(1, SizerType.Top, 0, -10, 100, 190, 200, 110)]
		[InlineData(2, SizerType.TopRight, 10, -10, 100, 190, 210, 110)]
		[InlineData(3, SizerType.Right, -10, 0, 90, 200, 210, 100)]
		[InlineData(4, SizerType.Left, 10, 0, 100, 200, 210, 100)]
		[InlineData(5, SizerType.BottomLeft, -10, 10, 90, 200, 210, 110)]
		[InlineData(6, SizerType.Bottom, 0, 10, 100, 200, 200, 110)]
		[InlineData(7, SizerType.BottomRight, 10, 10, 100, 200, 210, 110)]
		public void EachHandleResizesItsEdges(int handle, SizerType expected, int dx, int dy, int x, int y, int w, int h)
		{
			ShapeToolBox shapeTools = ShapeToolBox.Instance();
			// The rectangle starts at (100, 200) with size 200 by 100; in the first data row,
			// dragging the top-left handle by (-10, -10) gives (90, 190, 210, 110).
			IShape rect = shapeTools.CreateRect(null, 200, 100, new Point(100, 200));
			// the handles as ShapeToolBox hit-tests them (model units)
			Rectangle area = rect.GetBoundingRect();
			// The handles lie around the shape's bounds widened by the frame size on each side,
			// the area ShapeToolBox hit-tests.
			area.Inflate(drawTools.FrameSize, drawTools.FrameSize);
			Rectangle r = ShapeToolBox.GetResizerHandles(rect, area, 18)[handle];
			// The grip is the centre of the chosen handle, so GetSizerType must find that handle
			// from it.
			Point grip = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

			Assert.Equal(expected, shapeTools.GetSizerType(grip, rect));
			shapeTools.GetSizer(rect).Resize(rect, new Point(grip.X + dx, grip.Y + dy), grip, expected);
			Assert.Equal(new Rectangle(x, y, w, h), rect.GetBoundingRect());
		}

		[Fact]
		public void SymbolsHaveNoCornerHandlesAndCustomShapesNone()
		{
			ShapeToolBox shapeTools = ShapeToolBox.Instance();
			IShape symbol = new Symbol(new Bitmap(20, 20), new Point(0, 0));
			Rectangle[] handles = ShapeToolBox.GetResizerHandles(symbol, new Rectangle(0, 0, 100, 100), 10);
			// Handles 0, 2, 5 and 7, the four corners, are empty for a symbol; only the edge
			// handles remain.
			Assert.Equal(new[] { true, false, true, false, false, true, false, true },
				System.Array.ConvertAll(handles, hr => hr.IsEmpty));
			Assert.Equal(SizerType.None, shapeTools.GetSizerType(new Point(0, 0), new CustomShape(null)));
		}

		[Fact]
		public void ATurnedTextFieldWithoutAFontLeavesTheGraphicsUnturned()
		{
			TextField field = (TextField)ShapeToolBox.Instance().CreateTextField(null, 400, 80, new Point(100, 100));
			field.Angle = 90;
			// A font size of 0 makes GetFont return null, the case under test.
			field.FontMgr.FontSize = 0;
			Assert.Null(field.GetFont());
			using (Bitmap bitmap = new Bitmap(100, 100))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				new TextFieldDrawer().Draw(field, g, Color.Black, true);
				// The drawer must leave the graphics transform as it found it, though the field
				// has a 90-degree angle.
				Assert.True(g.Transform.IsIdentity);
			}
		}

		[Fact]
		public void AClonedTextFieldOrConstTextHasAFontOfItsOwn()
		{
			TextField field = (TextField)ShapeToolBox.Instance().CreateTextField(null, 400, 80, new Point(100, 100));
			((TextField)field.Clone()).FontMgr.FontBold = true;
			Assert.False(field.FontMgr.FontBold);
			ConstText text = (ConstText)ShapeToolBox.Instance().CreateConstText(null, 100, 50, new Point(3, 4), "Achtung");
			((ConstText)text.Clone()).FontMgr.FontColor = Color.Red;
			Assert.Equal(Color.Black, text.FontMgr.FontColor);
		}
	}
}
