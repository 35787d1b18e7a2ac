/*
 * Checks how Positioner places labels on pages: filling pages row by row, either one append at a
 * time or through a full automatic layout; butting labels against the one before; keeping row
 * lines after a deletion; and dropping free shapes into a label. The constructor builds a fresh
 * document through the DocumentManager singleton and gives the positioner that document's layer
 * manager and page size, and xunit runs it again before each test. NewLabel gives each label one
 * rectangle on the active layer, so label and shape positions can be compared after a move.
 */
using System.Collections;
using System.Drawing;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.Model;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Model parts")]
	public class PositionerTests
	{
		private readonly IDocument doc;
		/// <summary>
		/// A new positioner for each test instance, holding the layer manager and page size set in
		/// the constructor.
		/// </summary>
		private readonly Positioner positioner = new Positioner();
		/// <summary>
		/// A border of 100 on each side, used both to set up the lines and to place labels.
		/// </summary>
		private readonly IPageBorder border = new PageBorder(100, 100, 100, 100);

		public PositionerTests()
		{
			// as AppManagerLabel.InitShapeTools registers it
			ShapeToolBox.Instance().AddMover(typeof(Rect), new RectMover());
			DocumentManager.Instance().CreateDocument();
			doc = DocumentManager.Instance().GetDocument();
			// the layer panel switches on the layers that hold shapes (LayerPropertiesCtrl.EnableLayers)
			doc.GetLayerManager().GetLayerFromId("layer_1").IsActive = true;
			// Set only after CreateDocument, so the layer manager and page size belong to the
			// document that the test uses.
			positioner.SetLayerManager(doc.GetLayerManager());
			positioner.SetPageSize(doc.GetCurrentPage().GetPageFormat().GetPageSize());
		}

		/// <summary>
		/// A label holding one rectangle of the given size.
		/// </summary>
		private ILabel NewLabel(int width, int height)
		{
			ILabel label = ModelToolBox.Instance().CreateLabel();
			IShape rect = ShapeToolBox.Instance().CreateRect(label, width, height, new Point(0, 0));
			// Each shape gets its own key from the document.
			rect.Index = doc.CreateKey();
			doc.GetLayerManager().AddObject(doc.GetLayerManager().GetLayerFromId("layer_1"), rect);
			label.AddShape(rect);
			// Called once the rectangle is in the label.
			label.SetDimension();
			return label;
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void LabelsFillThePageInReadingOrderThenTheNextPage(bool autoLayout)
		{
			// A4 (2100 x 2970) less a border of 100 takes three labels of 600 x 900 a row, three rows a page
			ArrayList labels = new ArrayList();
			// Worked: a usable width of 2100 − 200 = 1900 takes 1800 for three labels but not 2400
			// for four, and a usable height of 2770 takes 2700 for three rows, so labels 9 and 10
			// go to a second page.
			for (int i = 0; i < 11; i++)
			{
				ILabel label = NewLabel(600, 900);
				labels.Add(label);
				if (autoLayout)
				{
					// In auto layout the labels start scattered at (10i, 20i) on one page, so only
					// AutoLayout can bring them into rows and onto a second page.
					label.Move(i * 10, i * 20, doc.GetCurrentPage().GetPageFormat().GetPageSize());
					doc.GetCurrentPage().AddLabel(label);
				}
				else
				{
					// as UI_Main.AddLabel inserts a label
					positioner.InitLines(doc, border);
					// The page that AppendLabel returns becomes current, so once page one is full
					// the following labels are added to the new page.
					IPage page = positioner.AppendLabel(label, doc.GetCurrentPage().GetLastLabel(), doc.GetCurrentPage(), border, false);
					doc.SetCurrentPage(page);
					page.AddLabel(label);
				}
			}
			if (autoLayout)
			{
				// as UI_Main.OnAutoLayoutDocument
				positioner.AutoLayout(doc.GetLabels(), doc.GetFirstPage(), border);
			}

			Assert.Equal(2, doc.GetPageCount());
			for (int i = 0; i < 11; i++)
			{
				ILabel label = (ILabel)labels[i];
				// Worked: label 10 has n = 1, so it is expected at (700, 100) on page index 1;
				// label 4 has n = 4 and is expected at (700, 1000) on page index 0.
				int n = i % 9;
				Assert.Equal(new Point(100 + n % 3 * 600, 100 + n / 3 * 900), label.Position);
				// The rectangle must have moved together with its label.
				Assert.Equal(label.GetBoundingRect(), ((IShape)label.GetShapes(false, false)[0]).GetBoundingRect());
				Assert.Same(doc.GetPage(i / 9), doc.FindPage(label));
			}
		}

		[Theory]
		[InlineData(true, 700, 100, 1000, 100)]
		[InlineData(false, 100, 1000, 100, 1200)]
		public void AppendedLabelsButtAgainstTheOneBefore(bool horizontal, int x1, int y1, int x2, int y2)
		{
			Size pageSize = doc.GetCurrentPage().GetPageFormat().GetPageSize();
			ArrayList labels = new ArrayList();
			// Each spec is width, height, x, y; the second and third labels start at scattered
			// places, so the test shows those places are overwritten.
			int[][] labelSpecs = { new int[] { 600, 900, 100, 100 }, new int[] { 300, 200, 1000, 1500 }, new int[] { 400, 500, 50, 2000 } };
			foreach (int[] spec in labelSpecs)
			{
				ILabel label = NewLabel(spec[0], spec[1]);
				label.Move(spec[2], spec[3], pageSize);
				doc.GetCurrentPage().AddLabel(label);
				labels.Add(label);
			}

			if (horizontal)
				positioner.AppendLabelsHorizontal(labels);
			else
				positioner.AppendLabelsVertical(labels);

			// Worked horizontally: the first label stays at (100, 100) and is 600 wide, so the
			// second goes to x 700; that label is 300 wide, so the third goes to x 1000, all at y
			// 100. Vertically, heights 900 and 200 give y 1000 and 1200 at x 100.
			Assert.Equal(new Point(100, 100), ((ILabel)labels[0]).Position);
			Assert.Equal(new Point(x1, y1), ((ILabel)labels[1]).Position);
			Assert.Equal(new Point(x2, y2), ((ILabel)labels[2]).Position);
			// The third label's rectangle moves with it to the same location.
			Assert.Equal(new Point(x2, y2), ((IShape)((ILabel)labels[2]).GetShapes(false, false)[0]).GetBoundingRect().Location);
		}

		[Fact]
		public void ADeletedLabelLeavesTheOtherRowsOutOfItsRow()
		{
			// as UI_Main.AddLabel inserts them: three labels in the first row, the fourth in the second
			IPage page = doc.GetCurrentPage();
			ILabel first = null;
			for (int i = 0; i < 4; i++)
			{
				ILabel label = NewLabel(600, 900);
				positioner.InitLines(doc, border);
				positioner.AppendLabel(label, page.GetLastLabel(), page, border, false);
				page.AddLabel(label);
				// Keeps only the first of the four labels.
				first = first ?? label;
			}
			// as UI_Main.DeleteSelection
			page.RemoveLabel(first, true);
			page.LineMgr.RemoveLabel(first, positioner.GetSpacing());
			// Worked: rows of 900-high labels span 100 to 1000 and 1000 to 1900, and both bottoms
			// stay after a label is removed from the first row, which still holds two.
			Assert.Equal(1000, ((Line)page.LineMgr.GetLines()[0]).Bottom);
			Assert.Equal(1900, ((Line)page.LineMgr.GetLines()[1]).Bottom);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AShapeDroppedOnALabelJoinsItUnlessReadOnly(bool readOnly)
		{
			// as UI_Main.EndMoveSelection drops a free rectangle onto a label
			IPage page = doc.GetCurrentPage();
			ILabel label = NewLabel(600, 900);
			page.AddLabel(label);
			// A null label makes the rectangle a free shape on the page.
			IShape rect = ShapeToolBox.Instance().CreateRect(null, 50, 50, new Point(10, 10));
			rect.Index = doc.CreateKey();
			rect.IsReadOnly = readOnly;
			page.AddShape(rect);
			// The return value tells whether the shapes were moved; a read-only shape is refused
			// and stays among the page's shapes.
			Assert.Equal(!readOnly, positioner.MoveShapesIntoLabel(new ArrayList { rect }, label, new Point(20, 20)));
			Assert.Equal(!readOnly, label.GetShapes(false, false).Contains(rect));
			Assert.Equal(readOnly, page.GetShapes().Contains(rect));
		}
	}
}
