/*
 * Builds a document directly through the document and model APIs, saves it, loads it back and
 * checks that the result matches. The document has a product label with a rectangle and a text
 * field, a free constant text and a second page holding a circle label. The text field is also
 * listed among the page's shapes. The test runs once with an .lfx name and once with a .zip name.
 * It ends by showing that a failed load keeps the loaded document current.
 */
using System.Drawing;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.Model;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Model parts")]
	public class DocumentFileTests
	{
		/// <summary>
		/// A shape put on a label of the document as UI_Main.CloneLayerInfos does it.
		/// </summary>
		private static IShape OnLabel(IDocument doc, ILabel label, IShape shape, string layerId)
		{
			// Each shape gets a fresh document key and is entered on a layer, found by its id
			// string, before it joins the label.
			ILayerManager layerMgr = doc.GetLayerManager();
			shape.Index = doc.CreateKey();
			layerMgr.AddObject(layerMgr.GetLayerFromId(layerId), shape);
			label.AddShape(shape);
			return shape;
		}

		[Theory]
		[InlineData("document.lfx")]
		[InlineData("document.zip")]
		public void NewDocumentComesBackFromItsFile(string name)
		{
			IDocumentManager docMgr = DocumentManager.Instance();
			ShapeToolBox st = ShapeToolBox.Instance();
			docMgr.CreateDocument();
			IDocument doc = docMgr.GetDocument();
			Assert.Equal(10, doc.GetLayerManager().GetLayers().Count);
			Assert.Equal(1, doc.GetPageCount());

			// a label of a catalogue product, as UI_Main.AddLabel copies it into the document
			ModelManager.Instance().CreateModel();
			IProduct product = (IProduct)((IProductLine)ModelManager.Instance().GetModel().GetBusinessUnit().AddChildren()).AddChildren();
			product.AddChildren();
			ILabel label = ModelToolBox.Instance().CreateLabel();
			label.Product = product;
			label.Position = new Point(100, 200);
			// The rectangle is added before the field, so on the label the rectangle is shape 0
			// and the field shape 1; the checks after loading rely on that order.
			OnLabel(doc, label, st.CreateRect(label, 420, 100, new Point(100, 200)), "layer_1");
			// an editable text field of the label is on the page too (UI_Main.AddProductNameToLabel)
			IShape field = OnLabel(doc, label, st.CreateTextField(label, 400, 80, new Point(110, 210)), "layer_7");
			docMgr.GetDocumentAccessor(field).SetText("Hallo");
			doc.GetCurrentPage().AddLabel(label);
			// The field also goes among the page's own shapes; after loading it must be the very
			// object the label holds as shape 1, not a second copy.
			doc.GetCurrentPage().AddShape(field);
			IShape free = st.CreateConstText(null, 300, 40, new Point(50, 900), "frei");
			free.Index = doc.CreateKey();
			// The free text has no label and goes onto the current layer, which the checks after
			// loading expect to be layer_1.
			doc.GetLayerManager().AddObjectToCurrentLayer(free);
			doc.GetCurrentPage().AddShape(free);
			// AddPage makes the new page current, so the second label lands on page 2, where the
			// loaded document is checked for it.
			doc.AddPage();
			ILabel second = ModelToolBox.Instance().CreateLabel();
			// The circle's bounds are taken before saving so the loaded circle can be compared
			// with them.
			Rectangle circle = OnLabel(doc, second, st.CreateCircle(second, 70, new Point(600, 700)), "layer_2").GetBoundingRect();
			doc.GetCurrentPage().AddLabel(second);

			string file = ShapeFileTests.TempFile(name);
			Assert.True(docMgr.SaveDocument(file));
			Assert.True(docMgr.LoadDocument(file));

			IDocument loaded = docMgr.GetDocument();
			Assert.NotSame(doc, loaded);
			Assert.Equal(2, loaded.GetPageCount());
			// Page 2 was current when saving, yet the first page must be current after loading.
			Assert.Same(loaded.GetPage(0), loaded.GetCurrentPage());
			IPage page = loaded.GetPage(0);
			ILabel label2 = (ILabel)Assert.Single(page.GetLabels());
			Assert.Equal(new Point(100, 200), label2.Position);
			// The product must come back linked to this one label only.
			Assert.Single(label2.Product.GetLabels());
			Assert.Equal(new Rectangle(100, 200, 420, 100), ((IShape)label2.GetShapes(false, false)[0]).GetBoundingRect());
			IShape field2 = (IShape)label2.GetShapes(false, false)[1];
			Assert.Same(field2, page.GetShapes()[0]);
			Assert.Same(label2, field2.GetLabel());
			Assert.Equal("Hallo", docMgr.GetDocumentAccessor(field2).GetText());
			Assert.Equal(new Rectangle(110, 210, 400, 80), field2.GetBoundingRect());
			ConstText free2 = (ConstText)page.GetShapes()[1];
			Assert.Equal("frei", free2.Text);
			Assert.Equal(new Rectangle(50, 900, 300, 40), free2.GetBoundingRect());
			ILabel second2 = (ILabel)loaded.GetPage(1).GetLabels()[0];
			Assert.Equal(circle, ((IShape)second2.GetShapes(false, false)[0]).GetBoundingRect());

			// the loaded document keeps its layers and takes new labels
			ILayerManager layerMgr = loaded.GetLayerManager();
			Assert.Equal(10, layerMgr.GetLayers().Count);
			Assert.Equal("layer_7", layerMgr.GetLayer(field2).Id);
			Assert.Equal("layer_1", layerMgr.GetLayer(free2).Id);
			Assert.Equal("layer_2", layerMgr.GetLayer(second2.GetShapes(false, false)[0]).Id);
			page.AddLabel(ModelToolBox.Instance().CreateLabel());
			Assert.Equal(2, page.GetLabels().Count);

			// a file that gives no document leaves the open one
			Assert.False(docMgr.LoadDocument(ShapeFileTests.TempFile("missing.lfx")));
			Assert.Same(loaded, docMgr.GetDocument());
		}
	}
}
