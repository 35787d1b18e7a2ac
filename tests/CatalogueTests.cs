/*
 * Checks the catalogue model without the main window. A catalogue is written through the model API
 * and read back by FileManager from a Data folder, with its object links, texts in both languages,
 * shapes and layers checked. ModelManager must accept a model that is set twice and cleared.
 * Adding objects to each other must set their parent links.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Galrano.Interfaces;
using Galrano.Model;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Model parts")]
	public class CatalogueTests
	{
		[Fact]
		public void CatalogueWrittenWithTheModelApiIsReadFromTheDataFolder()
		{
			// TempFile of Data\x is a path inside a Data folder among the temp files; its
			// directory is that folder.
			string dataDir = Path.GetDirectoryName(ShapeFileTests.TempFile(Path.Combine("Data", "x")));
			Directory.CreateDirectory(dataDir);
			IModel model = TestCatalogue.Write(Path.Combine(dataDir, "catalogue.cfx"), "Gefahrstoffe", "Hazardous substances", 1);
			// A truncated file among the catalogues; the search finds both files, but only the
			// readable one is listed.
			File.WriteAllText(Path.Combine(dataDir, "broken.cfx"), "<SOAP-ENV:Envelope");

			// as UI_Main.InitFileManager and UpdateTabpages read Data\*.cfx; an unreadable one is left out
			IFileManager fileMgr = new FileManager();
			fileMgr.AddCatalogs(fileMgr.SearchFiles(dataDir, "*.cfx", false));
			ArrayList files = fileMgr.GetCatalogFilePathes();
			Assert.Single(files);
			IModel read = fileMgr.GetModel((string)files[0]);
			// The model is newly read from the file and is not the one the writer returned.
			Assert.NotSame(model, read);
			IAppTextRes readTexts = read.GetAppTextRessources();
			IProductLine readLine = (IProductLine)read.GetBusinessUnit().GetProductLines()[0];
			IProduct readProduct = (IProduct)readLine.GetProducts()[0];
			ILabel readLabel = (ILabel)readProduct.GetLabels()[0];
			// Each object that was read points back to the object holding it.
			Assert.Same(read.GetBusinessUnit(), readLine.BusinessUnit);
			Assert.Same(readLine, readProduct.ProductLine);
			Assert.Same(readProduct, readLabel.Product);
			Assert.True((bool)read.GetModelSetting(Defines.bInsertPN));

			// Each row gives a language, then the business unit, product line, product, label and
			// plName texts as TestCatalogue wrote them.
			string[][] expected = {
				new string[] { "deutsch", "Gefahrstoffe", "Flaschen", "Flasche 1", "Etikett", "Produktlinien" },
				new string[] { "english", "Hazardous substances", "Bottles", "Bottle 1", "Label", "Product lines" } };
			foreach (string[] names in expected)
			{
				// InitLanguage switches the same text resources, so one read model serves both
				// rows.
				readTexts.InitLanguage(names[0]);
				Assert.Equal(names[1], readTexts.GetValue(read.GetBusinessUnit().Name));
				Assert.Equal(names[2], readTexts.GetValue(readLine.Name));
				Assert.Equal(names[3], readTexts.GetValue(readProduct.Name));
				Assert.Equal(names[4], readTexts.GetValue(((IModelObject)readLabel).Name));
				Assert.Equal(names[5], readTexts.GetValue((string)read.GetModelSetting(Defines.plName)));
			}

			ArrayList shapes = readLabel.GetShapes(false, false);
			// The second shape keeps its rectangle and its link to the label, and each of the two
			// shapes keeps its own layer.
			Assert.Equal(2, shapes.Count);
			Assert.Equal(new Rectangle(10, 20, 400, 80), ((IShape)shapes[1]).GetBoundingRect());
			Assert.Same(readLabel, ((IShape)shapes[1]).GetLabel());
			Assert.Equal("layer_1", read.GetLayerManager().GetLayer(shapes[0]).Id);
			Assert.Equal("layer_3", read.GetLayerManager().GetLayer(shapes[1]).Id);
		}

		[Fact]
		public void AModelSetTwiceAndClearedLeavesItsObjectsFreeToChange()
		{
			// a catalogue tab chosen again sets its model again (MyTabControl.SelectedTabChanged)
			IModelManager modelMgr = ModelManager.Instance();
			// There are no asserts; the test passes when none of these calls throws.
			modelMgr.CreateModel();
			IModel model = modelMgr.GetModel();
			modelMgr.SetModel(model);
			modelMgr.ClearModel();
			// The unit is changed after ClearModel and the model is then set again; any exception
			// fails the test.
			model.GetBusinessUnit().SetAttributes("", "", null);
			modelMgr.SetModel(model);
		}

		[Fact]
		public void ObjectsAddedTogetherKnowTheirParent()
		{
			IBusinessUnit unit = new BusinessUnit("", "", null);
			IProductLine line = new ProductLine("", "", null);
			IProduct product = new Product("", "", null);
			ILabel label = ModelToolBox.Instance().CreateLabel();
			// The add calls, not the constructors, set the parent links checked below.
			unit.AddProductLines(new ArrayList { line });
			line.AddProducts(new ArrayList { product });
			product.AddLabels(new ArrayList { label });
			Assert.Same(unit, line.BusinessUnit);
			Assert.Same(line, product.ProductLine);
			Assert.Same(product, label.Product);
		}
	}
}
